/*
 * Defines the beam load types that the structure model pushes into a SAP model and exports to IFC,
 * plus the task, result and analysis case records that group loads for analysis. Each load keeps
 * the index of the frame it acts on (mAppliedTo) and of its load case (_CaseId). create resolves
 * both through Model.mData and calls the matching CSi FrameObj or CableObj setter with length and
 * force scale factors. Ifc builds the IFC load object and attaches it to the given IFC load case.
 * Each create looks up the frame before any API call, so a missing frame makes it return false.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using CSiAPIv1;
using ZenviNia.Ifc;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.Elements;
using System.Threading.Tasks;

namespace ZenviNia.Structure
{
    /// <summary>
    /// Namespace for classes and enums defining structural loads
    /// </summary>
    namespace StructLoads
    {

        /// <summary>
        /// A point force applied to a single Beam at a consistent position (see <see cref="Position"/>. <see cref="StructLoadDist"/>
        /// </summary>
        public class StructLoadBeamPoint : StructLoadDist
        {
            /// <summary>
            /// Position of the point load. Zero or positive is a length along the member, negative
            /// is a fraction of the member length, e.g. -0.5 for midspan. The constructor always
            /// replaces the 0.5 default.
            /// </summary>
            internal double mPosition = 0.5;

            /// <summary>
            /// The value named entireLength is passed to the base constructor as the magnitude, and
            /// create and Ifc read it back as mLoad.
            /// </summary>
            internal StructLoadBeamPoint(int loadCaseId, int elemId, AxisReference displacementDefinedBy, bool projected, DIRECTION magnitudeDirection, double position, double entireLength) : base(elemId, loadCaseId, displacementDefinedBy, projected, magnitudeDirection, entireLength)
            {
                mPosition = position;
            }
            /// <summary>
            /// Sends this point load to SAP for the frame at mAppliedTo, under the load pattern
            /// whose index is _CaseId.
            /// </summary>
            internal override bool create(cSapModel model, double lengthFactor, double cFactor)
            {
                SAPFrame f = Model.mData.mFrames[mAppliedTo];
                if (f == null)
                    return false;
                int iDir = 1;
                // path2 stays "Default" for global loads and becomes "Local" only for local loads;
                // iDir is replaced in every branch below.
                string path2 = "Default";
                // Local loads use direction code 1 for X, 2 for Y and 3 for everything else.
                // Global loads use 4 to 6, or 7 to 9 when projected.
                if (mAxisRef == AxisReference.LOCAL)
                {
                    path2 = "Local";
                    iDir = (mDir == DIRECTION.X || mDir == DIRECTION.XX) ? 1 : (mDir == DIRECTION.Y || mDir == DIRECTION.YY) ? 2 : 3;
                }
                else
                {
                    if (!mProjected)
                    {
                        if (mDir == DIRECTION.X || mDir == DIRECTION.XX)
                            iDir = 4;
                        else if (mDir == DIRECTION.Y || mDir == DIRECTION.YY)
                            iDir = 5;
                        else
                            iDir = 6;
                    }
                    else
                    {
                        if (mDir == DIRECTION.X || mDir == DIRECTION.XX)
                            iDir = 7;
                        else if (mDir == DIRECTION.Y || mDir == DIRECTION.YY)
                            iDir = 8;
                        else
                            iDir = 9;
                    }
                }
                int retVal = 0;
                // Cable frames only print a message; retVal stays 0, so create still returns true.
                if (f is SAPCableFrame)
                    valleBex.printMessage("Load not supported for strain load cases");
                else
                    retVal = model.FrameObj.SetLoadPoint(f.Name, Model.mData.mLoadPatterns[_CaseId].Name, (mDir == DIRECTION.X || mDir == DIRECTION.Y || mDir == DIRECTION.Z) ? 1 : 2
                        , iDir, mPosition < 0 ? -mPosition : mPosition * lengthFactor, mLoad * cFactor, path2, (mPosition < 0 ? true : false), false, StructObj.mItemTypeObjects);
                // The CSi API returns 0 on success, so any other code makes create return false.
                return retVal == 0;
            }
            /// <summary>
            /// Appends the position to the base text.
            /// </summary>
            public override string ToString()
            {
                return base.ToString() + ", " + mPosition.ToString();
            }
            /// <summary>
            /// Gets or sets the position of the load in su, where a negative position indicates a fractional distance along the full applied member length.
            /// </summary>
            public double Position
            {
                get { return mPosition; }
                set { mPosition = value; }
            }
            /// <summary>
            /// Splits the string with getFields and forwards the fields with a default
            /// ScaleFactors.
            /// </summary>
            internal static StructLoadBeamPoint Parse(string str)
            {
                return Parse(getFields(str), new StructureModel.ScaleFactors());
            }
            internal static StructLoadBeamPoint Parse(List<string> list, StructureModel.ScaleFactors scale)
            {
                return null;
            }

            internal override void Ifc(IfcStructuralAnalysisModel m, IfcStructuralLoadCase lc)
            {
                List<int> elements = new List<int>() { mAppliedTo };
                bool bGlobal = true;
                Vector3d force = Vector3d.Zero;
                Vector3d moment = Vector3d.Zero;
                // Local axes send Y to the IFC z component and Z to the negated y component, as in
                // the distributed loads; global axes map straight across.
                if (mAxisRef == AxisReference.LOCAL)
                {
                    bGlobal = false;
                    if (mDir == DIRECTION.X)
                        force = new Vector3d(mLoad, 0, 0);
                    else if (mDir == DIRECTION.Y)
                        force = new Vector3d(0, 0, mLoad);
                    else if (mDir == DIRECTION.Z)
                        force = new Vector3d(0, -mLoad, 0);
                    if (mDir == DIRECTION.XX)
                        moment = new Vector3d(mLoad, 0, 0);
                    else if (mDir == DIRECTION.YY)
                        moment = new Vector3d(0, 0, mLoad);
                    else if (mDir == DIRECTION.ZZ)
                        moment = new Vector3d(0, -mLoad, 0);
                }
                else
                {
                    if (mDir == DIRECTION.X)
                        force = new Vector3d(mLoad, 0, 0);
                    else if (mDir == DIRECTION.Y)
                        force = new Vector3d(0, mLoad, 0);
                    else if (mDir == DIRECTION.Z)
                        force = new Vector3d(0, 0, mLoad);
                    if (mDir == DIRECTION.XX)
                        moment = new Vector3d(mLoad, 0, 0);
                    else if (mDir == DIRECTION.YY)
                        moment = new Vector3d(0, mLoad, 0);
                    else if (mDir == DIRECTION.ZZ)
                        moment = new Vector3d(0, 0, mLoad);
                }
                // Both Force and Moment are assigned, so the vector that mDir does not choose is
                // written as zero.
                IfcStructuralLoadSingleForce load = new IfcStructuralLoadSingleForce(m.Database) { Name = "PointLoad" + _CaseId.ToString() + "_" + Name, Force = force, Moment = moment };
                double position = mPosition;
                IfcStructuralLoadConfiguration configuration = null;
                // A zero or positive position gives one configuration that every element shares.
                if (mPosition >= 0)
                    configuration = new IfcStructuralLoadConfiguration(load, position);
                List<IfcStructuralAction> actions = new List<IfcStructuralAction>();
                foreach (int id in elements)
                {
                    IfcStructuralLoadConfiguration config = configuration;
                    StructElem elem = Model.mData.mFrames[id];
                    IfcStructuralCurveMember member = elem.mIfcMember as IfcStructuralCurveMember;
                    // Frames without an IFC curve member are skipped, so no action is made for
                    // them.
                    if (member == null)
                        continue;
                    if (mPosition < 0)
                    {
                        // A negative position becomes a length for each element, e.g. -0.5 on a
                        // line of length 6 gives 3.
                        position = elem.lineOfElem().Length * -mPosition;
                        config = new IfcStructuralLoadConfiguration(load, position);
                    }
                    // The point load is attached as a DISCRETE curve action and is never marked
                    // projected.
                    actions.Add(new IfcStructuralCurveAction(lc, member, config, bGlobal, false, IfcStructuralCurveActivityTypeEnum.DISCRETE));
                }
            }
        }

        /// <summary>
        /// A Load applied as an axial temperature change to all or a portion of a Beam. <see cref="StructLoad"/>
        /// </summary>
        public class StructLoadBeamTemp : StructLoad
        {
            /// <summary>
            /// Kind of temperature load. Its integer values 0 to 2 become the SAP temperature types
            /// 1 to 3 in create.
            /// </summary>
            public enum TYPE
            {
                TEMP = 0,
                GRAD2 = 1,
                GRAD3 = 2
            }
            /// <summary>
            /// Defaults to a uniform temperature change.
            /// </summary>
            internal TYPE mType = TYPE.TEMP;
            internal double d1 = 0, d2 = 0, d3 = 0;
            /// <summary>
            /// The magnitude goes to the base as the temperature value, which create and Ifc read
            /// back as mLoad.
            /// </summary>
            internal StructLoadBeamTemp(int loadCaseId, int elemId, double magnitude, TYPE type) : base(elemId, loadCaseId, magnitude)
            {
                mType = type;
            }
            internal override bool create(cSapModel model, double lengthFactor, double cFactor)
            {
                SAPFrame f = Model.mData.mFrames[mAppliedTo];
                if (f == null)
                    return false;
                // The load pattern name is looked up by the case index.
                string path3 = Model.mData.mLoadPatterns[_CaseId].Name;
                int retVal = 0;
                // Only uniform temperature loads on cable frames go to CableObj; a gradient load
                // on a cable frame still goes to FrameObj.
                if (f is SAPCableFrame && mType == TYPE.TEMP)
                    retVal = model.CableObj.SetLoadTemperature(f.Name, path3, mLoad, "", false, StructObj.mItemTypeObjects);
                else
                    retVal = model.FrameObj.SetLoadTemperature(f.Name, path3, (1 + (int)mType), mLoad, "", false, StructObj.mItemTypeObjects);
                // Success only when the API returns 0.
                return retVal == 0;
            }
            /// <summary>
            /// Splits the text into fields and forwards them with the given scale.
            /// </summary>
            internal static StructLoadBeamTemp Parse(string str, StructureModel.ScaleFactors scale)
            {
                return Parse(getFields(str), scale);
            }
            internal static StructLoadBeamTemp Parse(List<string> list, StructureModel.ScaleFactors scale)
            {
                if(list != null)
                {
                    TextParsing.StripQuotes(list[0]);
                }
                return null;
            }

            internal override void Ifc(IfcStructuralAnalysisModel m, IfcStructuralLoadCase lc)
            {
                IfcStructuralLoadTemperature t = null;
                t = new IfcStructuralLoadTemperature(m.Database);
                t.Name = Name;
                // Each type fills one IFC temperature field: TEMP the constant change, GRAD2 the
                // change along z and GRAD3 the change along y. The load is then added with the
                // targets from parents1D and an empty id list.
                switch (mType)
                {
                    case TYPE.TEMP:
                        t.DeltaT_Constant = mLoad;
                        break;
                    case TYPE.GRAD2:
                        t.DeltaT_Z = mLoad;
                        break;
                    case TYPE.GRAD3:
                        t.DeltaT_Y = mLoad;
                        break;
                }
                if (t != null)
                    lc.AddLoad(Name, parents1D(), t, true, false, IfcStructuralCurveActivityTypeEnum.CONST, new List<int>());

            }

        }

        /// <summary>
        /// Trapezoidal load applied to all or portion of a beam. <see cref="StructLoadDist"/>
        /// </summary>
        public class StructLoadBeamUDL : StructLoadDist
        {
            /// <summary>
            /// Keeps only the ID of the load case object. The element index comes first, in the
            /// base's argument order.
            /// </summary>
            internal StructLoadBeamUDL(int iID, StructLoadCase lc, AxisReference displacementDefinedBy, bool projected, DIRECTION magnitudeDirection, double udl) : base(iID, lc.ID, displacementDefinedBy, projected, magnitudeDirection, udl) { }

            /// <summary>
            /// Looks up the frame this load acts on by mAppliedTo in Model.mData.mFrames.
            /// </summary>
            public SAPFrame Element()
            {

                return Model.mData.mFrames[mAppliedTo];
            }
            /// <summary>
            /// Parameterless constructor; it sets no fields itself.
            /// </summary>
            public StructLoadBeamUDL()
            {
            }

            internal static StructLoadBeamUDL Parse(List<string> list, StructureModel.ScaleFactors scale)
            {


                if (list != null)
                {
                    string.Compare(TextParsing.StripQuotes(list[0]), "mLt", true);
                }
                return null;
            }
           

            internal override void Ifc(IfcStructuralAnalysisModel m, IfcStructuralLoadCase lc)
            {
                // Only local loads use member axes; every other reference is exported as global.
                bool bGlobal = (mAxisRef != AxisReference.LOCAL);
                Vector3d force = Vector3d.Zero;
                Vector3d moment = Vector3d.Zero;
                // Local Y goes to the IFC z component and local Z to the negated y component,
                // while global axes map directly. Only one of force and moment can be non-zero,
                // because mDir holds one direction.
                if (mAxisRef == AxisReference.LOCAL)
                {
                    {
                        if (mDir == DIRECTION.X)
                        {
                            force = new Vector3d(mLoad, 0, 0);
                        }
                        else if (mDir == DIRECTION.Y)
                        {
                            force = new Vector3d(0, 0, mLoad);
                        }
                        else if (mDir == DIRECTION.Z)
                        {
                            force = new Vector3d(0, -mLoad, 0);
                        }
                        if (mDir == DIRECTION.XX)
                        {
                            moment = new Vector3d(mLoad, 0, 0);
                        }
                        else if (mDir == DIRECTION.YY)
                        {
                            moment = new Vector3d(0, 0, mLoad);
                        }
                        else if (mDir == DIRECTION.ZZ)
                        {
                            moment = new Vector3d(0, -mLoad, 0);
                        }

                     
                    }

                }
                else
                {
                    if (mDir == DIRECTION.X)
                    {
                        force = new Vector3d(mLoad, 0, 0);
                    }
                    else if (mDir == DIRECTION.Y)
                    {
                        force = new Vector3d(0, mLoad, 0);
                    }
                    else if (mDir == DIRECTION.Z)
                    {
                        force = new Vector3d(0, 0, mLoad);
                    }
                    if (mDir == DIRECTION.XX)
                    {
                        moment = new Vector3d(mLoad, 0, 0);
                    }
                    else if (mDir == DIRECTION.YY)
                    {
                        moment = new Vector3d(0, mLoad, 0);
                    }
                    else if (mDir == DIRECTION.ZZ)
                    {
                        moment = new Vector3d(0, 0, mLoad);
                    }
                }
                IfcStructuralLoadLinearForce load = new IfcStructuralLoadLinearForce(m.Database) { Name = Name };
                // Zero vectors are left unset, so the IFC load carries only the component in use.
                if(!force.IsZero)
                    load.LinearForce = force;
                if(!moment.IsZero)
                    load.LinearMoment = moment;
               

                // The load is added without any element ids. The source from parents1D decides the
                // target.
                lc.AddLoad(Name, parents1D(), load, bGlobal, mProjected, new List<int>());
            }
            internal override bool create(cSapModel model, double lengthFactor, double cFactor)
            {
                SAPFrame f = Model.mData.mFrames[mAppliedTo];
                if (f == null)
                    return false;

                int retVal = 0;
                int val = 0, iDir = 1;
                string path2 = "GLOBAL";
                // IdentifyDirection replaces the defaults with the direction code, coordinate
                // system and load type.
                IdentifyDirection(out iDir, out path2, out val);
                // Frames get the same value at both ends over relative distances 0 to 1 with the
                // relative flag true, so the load covers the whole member.
                if (f is SAPCableFrame)
                {
                    // Cable loads take one per-length value scaled by cFactor / lengthFactor, e.g.
                    // 4 × 1000 / 500 = 8. The load type is fixed at 1 here instead of the val from
                    // IdentifyDirection.
                    retVal = model.CableObj.SetLoadDistributed(f.Name, Model.mData.mLoadPatterns[_CaseId].Name, 1, iDir, (mLoad * cFactor / lengthFactor), path2, false, StructObj.mItemTypeObjects);
                }
                else
                    retVal = model.FrameObj.SetLoadDistributed(f.Name, Model.mData.mLoadPatterns[_CaseId].Name, val, iDir,0,1, (mLoad * cFactor / lengthFactor), (mLoad * cFactor / lengthFactor), path2, true, false, StructObj.mItemTypeObjects);

                // Returns true only when the API call returned 0.
                return retVal == 0;
            }

        }

        /// <summary>
        /// Strain applied to all or portion of a beam. <see cref="StructLoad"/>
        /// </summary>
        public class StructLoadBeamStrain : StructLoad
        {
            /// <summary>
            /// Strain direction. create uses it for frames only, where the SAP component is one
            /// more than its integer value.
            /// </summary>
            internal DIRECTION mDir = DIRECTION.X;
            internal StructLoadBeamStrain(int loadCaseId, int elemId, double strain, DIRECTION direction) : base(elemId, loadCaseId, strain)
            {
                mDir = direction;
            }
            internal override bool create(cSapModel model, double lengthFactor, double cFactor)
            {
                SAPFrame f = Model.mData.mFrames[mAppliedTo];
                if (f == null)
                    return false;
                // Cable frames take only the magnitude; other frames also get a direction
                // component. The API return values are not kept, so create returns true whenever
                // the frame exists.
                if (f is SAPCableFrame)
                    model.CableObj.SetLoadStrain(f.Name, Model.mData.mLoadPatterns[_CaseId].Name, mLoad, false, "", StructObj.mItemTypeObjects);
                else
                    model.FrameObj.SetLoadStrain(f.Name, Model.mData.mLoadPatterns[_CaseId].Name, 1 + (int)mDir, mLoad, false, "", StructObj.mItemTypeObjects);
                return true;
            }

            internal override void Ifc(IfcStructuralAnalysisModel m, IfcStructuralLoadCase lc)
            {
                // A strain of magnitude 1e-8 or less exports nothing. Otherwise it is written as
                // an IFC single displacement along X with mLoad as its value, on the members from
                // parents1D.
                if (Math.Abs(mLoad) > 1e-8)
                {
                    IfcStructuralLoadSingleDisplacement load = new IfcStructuralLoadSingleDisplacement(m.Database) { Name = "StrainLoad", Displacement = new Vector3d(mLoad, 0, 0) };
                    lc.AddLoad(Name, parents1D(), load, true, false, IfcStructuralCurveActivityTypeEnum.CONST, new List<int>());
                }
            }
        }

        /// <summary>
        /// A case for a single Load Case associated with a specific analysis solution procedure. <see cref="StructObj"/> and  <seealso cref="StructLoadAggregate"/>
        /// </summary>
        public class StructTask : StructObj
        {
            /// <summary>
            /// Type code given to the constructor as t.
            /// </summary>
            internal int mType;
            /// <summary>
            /// A request for specified Task results. <see cref="StructObj"/>
            /// </summary>
            public Result mResult = new Result();
            /// <summary>
            /// Analysis cases grouped under this task.
            /// </summary>
            internal List<StructAnalysisCase> mCases = new List<StructAnalysisCase>();
            public StructTask()
            {
            }
            internal StructTask(int id, string name, int t) : base(id, name)
            {
                mType = t;
            }
       
            /// <summary>
            /// Splits the text with getFields and forwards the fields.
            /// </summary>
            internal static StructTask Parse(string str)
            {
                return Parse(getFields(str));
            }
            internal static StructTask Parse(List<string> list)
            {
               
                return null;
            }
            /// <summary>
            /// Builds the task header text: four SOLUTION values get fixed keywords and any other
            /// value uses its enum name. E.g. STATIC_PD gives "TASK(  :  LINEAR".
            /// </summary>
            internal string getMethodTasked(SOLUTION sol)
            {
                String str = "TASK(  :  ";
                String methodTasked;
                switch (sol)
                {
                    case SOLUTION.MODAL_PD:
                        methodTasked = "RITZEIGEN";
                        break;
                    case SOLUTION.STATIC_PD:
                        methodTasked = "LINEAR";
                        break;
                    case SOLUTION.STATIC_NL_PD:
                        methodTasked = "NONLINEAR";
                        break;
                    case SOLUTION.RITZ_PD:
                        methodTasked = "RITZ";
                        break;
                    default:
                        methodTasked = sol.ToString();
                        break;
                }
                
                return str + methodTasked;
            }
        }

        /// <summary>
        /// A request for specified Task results. <see cref="StructObj"/>
        /// </summary>
        public class Result
        { 
            /// <summary>
            /// Whether joint displacements are reported; the default constructor sets it to true.
            /// </summary>
            internal bool mDisplacements = false;

            /// <summary>
            /// Gets or sets whether joint velocities are reported. 
            /// </summary>
            internal bool mVelocities = false;

            /// <summary>
            /// Gets or sets whether joint accelerations are reported.
            /// </summary>
            internal bool mAccelerations = false;

            /// <summary>
            /// Gets or sets whether joint restraint reactions are reported.
            /// </summary>
            internal bool mReactions = false;

            /// <summary>
            /// Gets or sets whether joint constraint forces are reported.
            /// </summary>
            internal bool mConstraint = false;

            /// <summary>
            /// Gets or sets whether joint mass is reported.
            /// </summary>
            internal bool mMass = false;

            /// <summary>
            ///  Gets or sets whether frame element joint displacements are reported.
            /// </summary>
            internal bool mElementDisplacements = false;

            /// <summary>
            /// Gets or sets whether frame ForcesAndMoments are reported.
            /// </summary>
            internal bool mForcesAndMoments = false;

            /// <summary>
            /// Gets or sets whether frame NDforcesNQAndMoments are reported.
            /// </summary>
            internal bool mNDforcesNQAndMoments = false;

            /// <summary>
            /// Gets or sets whether S2DStresses are reported.
            /// </summary>
            internal bool mS2DStresses = false;

            /// <summary>
            ///  Gets or sets whether Q2DStressesGlobal are reported.
            /// </summary>
            internal bool mQ2DStressesGlobal = false;

            /// <summary>
            /// Gets or sets whether B3DStresses are reported.
            /// </summary>
            internal bool mB3DStresses = false;

            /// <summary>
            ///  Gets or sets whether H3DStressesGlobal are reported.
            /// </summary>
            internal bool mH3DStressesGlobal = false;

            /// <summary>
            ///  Gets or sets whether UStrainEnergy are reported.
            /// </summary>
            internal bool mUStrainEnergy = false;

            /// <summary>
            ///Default constructor where velocities, accelerations, mass, B3DStresses and H3DStressesGlobal are not reported
            /// </summary>
            public Result()
            {
                // The defaults turn on displacements, reactions, constraint forces, element
                // displacements, forces and moments, NDforcesNQAndMoments, S2D and Q2D stresses
                // and strain energy; the rest stay off.
                mDisplacements = true;
                mVelocities = false;
                mAccelerations = false;
                mReactions = true;
                mConstraint = true;
                mMass = false;
                mElementDisplacements = true;
                mForcesAndMoments = true;
                mNDforcesNQAndMoments = true;
                mS2DStresses = true;
                mQ2DStressesGlobal = true;
                mB3DStresses = false;
                mH3DStressesGlobal = false;
                mUStrainEnergy = true;
            }
            /// <summary>
            ///Constructor setting which results to report.
            /// </summary>
            public Result(bool displacements, bool Velocities, bool Accelerations, bool Reactions, bool Constraints, bool Mass, bool ElementDisplacements,
                bool ForcesAndMoments, bool NDforcesNQAndMoments, bool S2DStresses, bool Q2DStressesGlobal, bool B3DStresses, bool H3DStressesGlobal, bool UStrainEnergy )
            {
                // Each argument is copied into the field of the same name, in the same order as
                // the fields are declared.
                mDisplacements = displacements;
                mVelocities = Velocities;
                mAccelerations = Accelerations;
                mReactions = Reactions;
                mConstraint = Constraints;
                mMass = Mass;
                mElementDisplacements = ElementDisplacements;
                mForcesAndMoments = ForcesAndMoments;
                mNDforcesNQAndMoments = NDforcesNQAndMoments;
                mS2DStresses = S2DStresses;
                mQ2DStressesGlobal = Q2DStressesGlobal;
                mB3DStresses = B3DStresses;
                mH3DStressesGlobal = H3DStressesGlobal;
                mUStrainEnergy= UStrainEnergy;
            }
            /// <summary>
            /// Concatenates one short code for each enabled flag in a fixed order, e.g. the default
            /// flags give "DRCEdFmNnS2QgU". Disabled flags add nothing, so all false gives an empty
            /// string.
            /// </summary>
            public override string ToString()
            {
                return (mDisplacements?"D":"") +(mVelocities ? "V" : "") + (mAccelerations ? "A" : "") + (mReactions ? "R" : "") + (mConstraint ? "C" : "") + (mMass ? "m" : "") + (mElementDisplacements ? "Ed" : "")+
                    (mForcesAndMoments ? "Fm" : "") + (mNDforcesNQAndMoments ? "Nn" : "") + (mS2DStresses ? "S2" : "") + (mQ2DStressesGlobal ? "Qg" : "")+ (mB3DStresses ? "b3" : "")+ (mH3DStressesGlobal ? "hG" : "")+ (mUStrainEnergy ? "U" : "");
            }
        }
        /// <summary>
        /// load case for the analysis request, e.g. GRAV, DEAD etc.
        /// </summary>
        public class StructAnalysisCase : StructLoadAggregate
        {
            /// <summary>
            /// Id of the task this case belongs to.
            /// </summary>
            internal int mTask;
            internal string mDescription = "";
            public StructAnalysisCase()
            {
            }
            /// <summary>
            /// Copy constructor: the base copies its part, then the description and task id are
            /// copied.
            /// </summary>
            public StructAnalysisCase(StructAnalysisCase c) : base(c)
            {
                mDescription = c.mDescription;
                mTask = c.mTask;
            }
            /// <summary>
            /// The id and name go to the base; the task id and description are stored here.
            /// </summary>
            public StructAnalysisCase(int id, string name, int taskID, string desc) : base(id, name)
            {
                mTask = taskID;
                mDescription = desc;
            }
        }

       

        /// <summary>
        /// Structure for defining how displacements are represented
        /// </summary>
        public struct StructLoadDirection
        {
            public AxisReference mDefinedBy;
            public DIRECTION mDir;
            /// <summary>
            /// Stores the axis reference and the direction as given, with no checks on the pair.
            /// </summary>
            public StructLoadDirection(AxisReference reference, DIRECTION axis)
            {
                mDefinedBy = reference;
                mDir = axis;
            }
           
        }
        /// <summary>
        /// Base for analysis cases. It adds no members and only forwards its constructors to
        /// StructObj.
        /// </summary>
        public class StructLoadAggregate : StructObj
        {
            public StructLoadAggregate()
            {
            }
            public StructLoadAggregate(StructLoadAggregate a) : base(a)
            {
            }
            public StructLoadAggregate(int id, string name) : base(id, name)
            {
            }
           
        }
       
    }



}
