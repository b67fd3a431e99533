// Stands in for GH_Component.GH_ParamManager, GH_InputParamManager and GH_OutputParamManager: how a component registers its parameters.
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public abstract partial class GH_Component
    {
        public abstract partial class GH_ParamManager
        {
            protected readonly GH_Component m_owner;
            private readonly bool m_input;

            protected GH_ParamManager(GH_Component owner, bool input)
            {
                m_owner = owner;
                m_input = input;
            }

            private List<IGH_Param> Parameters { get { return m_input ? m_owner.Params.Input : m_owner.Params.Output; } }

            public int ParamCount { get { return Parameters.Count; } }
            public IGH_Param this[int index] { get { return Parameters[index]; } }
            public IGH_Param Param(int index) { return Parameters[index]; }

            /// <summary>Names the parameter, sets its access and adds it to the component; returns its index.</summary>
            protected int Register(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
            {
                param.Name = name;
                param.NickName = nickname;
                param.Description = description;
                param.Access = access;
                if (m_input)
                    m_owner.Params.RegisterInputParam(param);
                else
                    m_owner.Params.RegisterOutputParam(param);
                return Parameters.Count - 1;
            }

            protected int Register<T>(GH_PersistentParam<T> param, string name, string nickname, string description, GH_ParamAccess access, object defaultValue) where T : class, IGH_Goo
            {
                param.SetPersistentData(defaultValue);
                return Register(param, name, nickname, description, access);
            }
        }

        public partial class GH_InputParamManager : GH_ParamManager
        {
            public GH_InputParamManager(GH_Component owner) : base(owner, true) { }

            public int AddParameter(IGH_Param param) { return Register(param, param.Name, param.NickName, param.Description, param.Access); }
            public int AddParameter(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access) { return Register(param, name, nickname, description, access); }

            /// <summary>
            /// This registers a plain Param_Number. Grasshopper's AddAngleParameter sets the number
            /// parameter's AngleParameter flag, which lets the user switch the input between
            /// radians and degrees; this stub has no such flag.
            /// </summary>
            public int AddAngleParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Number(), name, nickname, description, access); }
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Boolean(), name, nickname, description, access); }
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool @default) { return Register(new Param_Boolean(), name, nickname, description, access, @default); }
            public int AddBrepParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Brep(), name, nickname, description, access); }
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Colour(), name, nickname, description, access); }
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access, Color @default) { return Register(new Param_Colour(), name, nickname, description, access, @default); }
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Curve(), name, nickname, description, access); }
            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_GenericObject(), name, nickname, description, access); }
            public int AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Geometry(), name, nickname, description, access); }
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Integer(), name, nickname, description, access); }
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int @default) { return Register(new Param_Integer(), name, nickname, description, access, @default); }
            public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Mesh(), name, nickname, description, access); }
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Number(), name, nickname, description, access); }
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double @default) { return Register(new Param_Number(), name, nickname, description, access, @default); }
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Plane(), name, nickname, description, access); }
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access, Plane @default) { return Register(new Param_Plane(), name, nickname, description, access, @default); }
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Point(), name, nickname, description, access); }
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access, Point3d @default) { return Register(new Param_Point(), name, nickname, description, access, @default); }
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_String(), name, nickname, description, access); }
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access, string @default) { return Register(new Param_String(), name, nickname, description, access, @default); }
            public int AddTransformParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Transform(), name, nickname, description, access); }
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Vector(), name, nickname, description, access); }
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access, Vector3d @default) { return Register(new Param_Vector(), name, nickname, description, access, @default); }

            /// <summary>Turns off the preview of a geometry input; nothing is drawn here, so it changes nothing.</summary>
            public void HideParameter(int index) { }
        }

        public partial class GH_OutputParamManager : GH_ParamManager
        {
            public GH_OutputParamManager(GH_Component owner) : base(owner, false) { }

            public int AddParameter(IGH_Param param) { return Register(param, param.Name, param.NickName, param.Description, param.Access); }
            public int AddParameter(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access) { return Register(param, name, nickname, description, access); }

            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Boolean(), name, nickname, description, access); }
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Curve(), name, nickname, description, access); }
            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_GenericObject(), name, nickname, description, access); }
            public int AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Geometry(), name, nickname, description, access); }
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Integer(), name, nickname, description, access); }
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Number(), name, nickname, description, access); }
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Plane(), name, nickname, description, access); }
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Point(), name, nickname, description, access); }
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_String(), name, nickname, description, access); }
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access) { return Register(new Param_Vector(), name, nickname, description, access); }

            public void Register_MeshParam(string name, string nickname, string description) { Register(new Param_Mesh(), name, nickname, description, GH_ParamAccess.item); }
            public void Register_PlaneParam(string name, string nickname, string description) { Register(new Param_Plane(), name, nickname, description, GH_ParamAccess.item); }
            public void Register_PointParam(string name, string nickname, string description) { Register(new Param_Point(), name, nickname, description, GH_ParamAccess.item); }
        }
    }
}
