// Stands in for the built-in parameters of Grasshopper.Kernel.Parameters (Param_Number, Param_Integer, Param_Point...).
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public partial class Param_Boolean : GH_PersistentParam<GH_Boolean>
    {
        public Param_Boolean() : base(new GH_InstanceDescription("Boolean", "Bool", "Contains a collection of boolean values", "Params", "Primitive")) { }
        public override Guid ComponentGuid { get { return new Guid("e122ce48-ad75-47c0-bd9f-65fbddebe4fc"); } }
    }

    public partial class Param_Integer : GH_PersistentParam<GH_Integer>
    {
        private readonly List<KeyValuePair<string, int>> m_namedValues = new List<KeyValuePair<string, int>>();

        public Param_Integer() : base(new GH_InstanceDescription("Integer", "Int", "Contains a collection of integer numbers", "Params", "Primitive")) { }
        public override Guid ComponentGuid { get { return new Guid("11923c33-84f0-4b54-88ff-3e8ceb1ff0bf"); } }

        /// <summary>Names a value for the parameter's menu.</summary>
        public void AddNamedValue(string name, int value) { m_namedValues.Add(new KeyValuePair<string, int>(name, value)); }

        /// <summary>Names the values 0, 1, 2... after the names given.</summary>
        public void AddNamedValues(string[] names)
        {
            for (int i = 0; i < names.Length; i++)
                AddNamedValue(names[i], i);
        }
    }

    public partial class Param_Number : GH_PersistentParam<GH_Number>
    {
        public Param_Number() : base(new GH_InstanceDescription("Number", "Num", "Contains a collection of floating point numbers", "Params", "Primitive")) { }
        public override Guid ComponentGuid { get { return new Guid("af5599db-b18b-4c81-b8a5-0023ad30cdf3"); } }

        /// <summary>Whether an angle input takes degrees rather than radians.</summary>
        public bool UseDegrees { get; set; }
    }

    public partial class Param_String : GH_PersistentParam<GH_String>
    {
        public Param_String() : base(new GH_InstanceDescription("Text", "Txt", "Contains a collection of text fragments", "Params", "Primitive")) { }
        public override Guid ComponentGuid { get { return new Guid("0afc0e81-ae4c-481b-ab55-e61bc34e3025"); } }
    }

    public partial class Param_Colour : GH_PersistentParam<GH_Colour>
    {
        public Param_Colour() : base(new GH_InstanceDescription("Colour", "Col", "Contains a collection of colours", "Params", "Primitive")) { }
        public override Guid ComponentGuid { get { return new Guid("0656856f-82fa-46ab-90ef-54877a16414f"); } }
    }

    public partial class Param_GenericObject : GH_PersistentParam<IGH_Goo>
    {
        public Param_GenericObject() : base(new GH_InstanceDescription("Data", "D", "Contains a collection of generic data", "Params", "Primitive")) { }
        public override Guid ComponentGuid { get { return new Guid("15d114db-8782-4c0f-b8b5-3d6ccb706bc3"); } }
    }

    public partial class Param_Transform : GH_PersistentParam<GH_Transform>
    {
        public Param_Transform() : base(new GH_InstanceDescription("Transform", "X", "Contains a collection of transformations", "Params", "Primitive")) { }
        public override Guid ComponentGuid { get { return new Guid("65f2f736-8530-4082-908c-0e32f9be5fe2"); } }
    }

    public partial class Param_Geometry : GH_PersistentParam<IGH_GeometricGoo>
    {
        public Param_Geometry() : base(new GH_InstanceDescription("Geometry", "Geo", "Contains a collection of generic geometry", "Params", "Geometry")) { }
        public override Guid ComponentGuid { get { return new Guid("dc9aa737-585a-471e-9644-fa3f2e842af5"); } }
    }

    public partial class Param_Point : GH_PersistentParam<GH_Point>
    {
        public Param_Point() : base(new GH_InstanceDescription("Point", "Pt", "Contains a collection of three-dimensional points", "Params", "Geometry")) { }
        public override Guid ComponentGuid { get { return new Guid("76a4a8d3-a40b-421a-916c-83c713ed4043"); } }
    }

    public partial class Param_Vector : GH_PersistentParam<GH_Vector>
    {
        public Param_Vector() : base(new GH_InstanceDescription("Vector", "Vec", "Contains a collection of three-dimensional vectors", "Params", "Geometry")) { }
        public override Guid ComponentGuid { get { return new Guid("320abd54-9d3f-401a-af55-a16fb0fb962a"); } }
    }

    public partial class Param_Plane : GH_PersistentParam<GH_Plane>
    {
        public Param_Plane() : base(new GH_InstanceDescription("Plane", "Pln", "Contains a collection of three-dimensional planes", "Params", "Geometry")) { }
        public override Guid ComponentGuid { get { return new Guid("af8dc0fe-c820-402b-890a-7393e08848c1"); } }
    }

    public partial class Param_Curve : GH_PersistentParam<GH_Curve>
    {
        public Param_Curve() : base(new GH_InstanceDescription("Curve", "Crv", "Contains a collection of generic curves", "Params", "Geometry")) { }
        public override Guid ComponentGuid { get { return new Guid("315b8ac6-fc98-4b19-90f9-5c82ea76d09b"); } }
    }

    public partial class Param_Brep : GH_PersistentParam<GH_Brep>
    {
        public Param_Brep() : base(new GH_InstanceDescription("Brep", "B", "Contains a collection of Breps (Boundary REPresentations)", "Params", "Geometry")) { }
        public override Guid ComponentGuid { get { return new Guid("54bfec9b-8077-4d3c-95e8-8e0904a901da"); } }
    }

    public partial class Param_Mesh : GH_PersistentParam<GH_Mesh>
    {
        public Param_Mesh() : base(new GH_InstanceDescription("Mesh", "M", "Contains a collection of polygon meshes", "Params", "Geometry")) { }
        public override Guid ComponentGuid { get { return new Guid("d3497039-62ad-48a9-9bee-29253083f657"); } }
    }
}
