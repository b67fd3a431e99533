/*
 * Builds the cable attribute object that fensaNoCreateCable reads on its attribute input.
 * SolveInstance reads the eleven inputs by the index at which RegisterInputParams added them, so
 * the two must stay in the same order. The required value is converted in one of two ways, chosen
 * by cable type, and the weights are divided by the force-unit factor. The result is wrapped in
 * GH_CableAtts on the single output. Nothing is output when the type input gives no value.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using GH_IO.Serialization;

using ZenviNia.Ifc;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class fensaNoCableAtts : ggGHCompStructureAttributeFrame
    {
        public fensaNoCableAtts() : base(AuxGH.Gen, AuxGH.Cbl, "Create object to define cable loads and forces to create") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Input indices 0 to 10 are fixed by the order of the calls below. Each trailing number
        /// comment records the index that SolveInstance uses with DA.GetData.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParameterCableType pModel = new ParameterCableType();
            ggGHBasic.AddNamedValues(pModel, Enum.GetNames(typeof(SAPCableType)));
            // The default is the cable-type value 2. The named values come from the SAPCableType
            // names in declaration order.
            pModel.SetPersistentData(2);
            pManager.AddParameter(pModel, AuxGH.Type, AuxGH.T, AuxGH.iCableType + ggGHBasic.createOptionString(Enum.GetNames(typeof(SAPCableType))), GH_ParamAccess.item);//, 0
            pManager.AddNumberParameter(AuxGH.Cable_Length, AuxGH.L, AuxGH.dUndeformedLength, GH_ParamAccess.item, 0); // 1
            pManager.AddIntegerParameter(AuxGH.NumSegments, AuxGH.NoOfSeg, AuxGH.iNoOfSeg, GH_ParamAccess.item, 3); //2
            pManager.AddNumberParameter(AuxGH.CableWeight, AuxGH.dCblWeight, AuxGH.CableWeight, GH_ParamAccess.item, 0); //3
            pManager.AddNumberParameter(AuxGH.AddLoadWeight, AuxGH.dAddLoadWgt, AuxGH.AddLoadWeight, GH_ParamAccess.item, 0); //4
            ParameterForceUnit unit = new ParameterForceUnit();
            ggGHBasic.AddNamedValues(unit, Enum.GetNames(typeof(ZenviNia.Units.Force)));
            // The default force unit is the value 1 of ZenviNia.Units.Force.
            unit.SetPersistentData(1);
            pManager.AddParameter(unit, AuxGH.LoadNoUnits, AuxGH.R, AuxGH.iDist + ggGHBasic.createOptionString(Enum.GetNames(typeof(ZenviNia.Units.Force))), GH_ParamAccess.item);//5
            pManager.AddBooleanParameter(AuxGH.OutputForces, AuxGH.OF, AuxGH.OutputForces, GH_ParamAccess.item, true);//6
            pManager.AddBooleanParameter(AuxGH.OutputGeometry, AuxGH.OD, AuxGH.OutputGeometry, GH_ParamAccess.item, false);//7
            pManager.AddIntegerParameter(AuxGH.LoadNodes, AuxGH.LN, AuxGH.iLdNodes, GH_ParamAccess.item, 1);//8
            pManager.AddIntegerParameter(AuxGH.LoadElemSub, AuxGH.LE, AuxGH.iLdElems, GH_ParamAccess.item, 1); //9
            pManager.AddNumberParameter(AuxGH.Tolerance, AuxGH.T, AuxGH.dCblTol, GH_ParamAccess.item, 0); //10
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(AuxGH.Attribute, AuxGH.A, AuxGH.dCableAttribute, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int iEnumValue = 0;
            // Every later step depends on the cable type, so the component leaves its output empty
            // when this input gives nothing.
            if (DA.GetData(0, ref iEnumValue))
            {
                SAPCableType ct = SAPCableType.TensionI;
                try
                {
                    ct = (SAPCableType)iEnumValue;
                }
                catch (Exception) { }
                double dReq = 0, dWeight = 0, dLoad = 0, dTol = 0;
                // Locals start at the same defaults as their inputs, so an input that gives no
                // data leaves that default in place.
                int iNumSeg = 3;
                DA.GetData(1, ref dReq);
                DA.GetData(2, ref iNumSeg);
                DA.GetData(3, ref dWeight);
                DA.GetData(4, ref dLoad);
                Units.Force forceUnit = Units.Force.kN;
                // iEnumValue still holds the cable-type number read from input 0. If input 5 gives
                // no data, that number is cast to the force unit instead.
                DA.GetData(5, ref iEnumValue);
                try
                {
                    forceUnit = (Units.Force)iEnumValue;
                }
                catch (Exception)
                {
                }
                // The factor is 1 for newtons. For example, with kN getForceUnitFactor returns
                // 0.001, and a tension of 5 is divided by it and stored as 5000.
                double dForceUnitFactor = forceUnit== Units.Force.N ? 1 : Units.getForceUnitFactor(forceUnit);

                bool frame = true,  deform = false;

                DA.GetData(6, ref frame);
                DA.GetData(7, ref deform);
                int iLoad = 1, iLoadSub = 1;
                DA.GetData(8, ref iLoad);
                DA.GetData(9, ref iLoadSub);

                // dTol is passed on without any unit conversion.
                DA.GetData(10, ref dTol);
                // Cable types that are neither tension nor sag/length types keep the raw input
                // value.
                double dval = dReq;
                // Tension types are divided by the force unit factor. Sag and length types are
                // converted from model units with mScaleFromCAD.
                if (ct == SAPCableType.TensionI || ct == SAPCableType.TensionJ || ct == SAPCableType.HorizontalTension)
                    dval = dReq / dForceUnitFactor;
                else if (ct == SAPCableType.LowVertSag || ct == SAPCableType.MaxVertSag || ct == SAPCableType.UndeformedLen)
                    dval = dReq * ZenviNia.SolviFen.SolviFen.mScaleFromCAD;

                // Weight and added load are divided by the factor, like
                // tension.
                ZenviNia.Structure.SAP.SAPCableAtts att = new SAPCableAtts(ct, dval, iNumSeg, dWeight/dForceUnitFactor, dLoad / dForceUnitFactor, frame, deform, iLoad, iLoadSub, dTol);
                // The SAPCableAtts fields are exposed through GH_CableAtts.Value, and
                // fensaNoCreateCable reads them from there.
                DA.SetData(0, new GH.Structure.GH_CableAtts(att));
            }
        }
        /// <summary>
        /// Only the base class data is written; this component adds nothing of its own.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            return base.Write(writer);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("a66feab3-d882-4fd0-8c5d-a06b7ebeb1bd"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.icon_StationFrame;
            }
        }
    }
}
