/*
 * Configures and runs steel design through the CSI API and collects the results. StructDesign
 * stores a design code, group ids and load combination ids, and set resolves them to names through
 * Model before sending them to DesignSteel. set then starts the design and sorts member names into
 * passed, failed and section-verified lists. Objectives subclasses add target displacement or
 * target period constraints, which set applies after the code and before the groups.
 */
using System;
using System.Collections.Generic;
using ZenviNia.Ifc;
using CSiAPIv1;
using System.Linq;
using ZenviNia.Structure.Elements;

namespace ZenviNia.Structure
{
    public class StructDesign : StructObj
    {
        internal string designCode = DesignCode.AISCvASD01.ToString();
        /// <summary>
        /// Ids of member lists; set maps an id of 0 to the unassigned group name.
        /// </summary>
        internal List<int> mGroups = new List<int>();
        internal List<int> strengthCombos = new List<int>();
        internal List<int> deflectionCombos = new List<int>();
        internal List<Objectives> mObj = new List<Objectives>();

        internal StructDesign(DesignCode _designCode, List<StructLists.StructList> groups)
        {
            designCode = adjust(_designCode);
            mGroups = groups.ConvertAll(x => x.mID);
        }
        /// <summary>
        /// Turns an enum name into the code string the API takes by swapping characters: underscore
        /// to space, x to hyphen, v to slash, z to colon. Example: AISCvASD01 becomes AISC/ASD01.
        /// Every lowercase x, v or z is replaced, not only the separators.
        /// </summary>
        public static string adjust(DesignCode c)
        {
            return c.ToString().Replace('_',' ').Replace('x', '-').Replace('v', '/').Replace('z', ':');
        }
        /// <summary>
        /// Rebuilds a design from stored lists; the code string is used as given, without adjust.
        /// </summary>
        internal StructDesign(int id, string code, List<StructLists.StructList> c, List<StructLoads.StructLoadCaseCombination> scomb, List<StructLoads.StructLoadCaseCombination> dcomb
            , List<Objectives> obj)
        {
            mID = id;
            designCode = code;
            mGroups = c.ConvertAll(x => x.mID);
            strengthCombos = scomb.ConvertAll(x => x.mID);
            deflectionCombos = dcomb.ConvertAll(x => x.mID);
            mObj = obj;
        }
        /// <summary>
        /// The steps run in order: code, objectives, groups and combinations, then the design
        /// starts. passed receives the first numberPassed names returned by VerifyPassed and failed
        /// receives the rest. vert receives the frames named by VerifySections, looked up by name.
        /// </summary>
        internal bool set(cSapModel baseModel, double spanFactor, List<string> passed, List<string> failed, List<IStructBeam> vert)
        {
            int ret = baseModel.DesignSteel.SetCode(designCode);
            for(int i=0; i < mObj.Count; ++i)
            {
                mObj[i].set(baseModel, spanFactor, Model);
            }
            for (int i = 0; i < mGroups.Count; ++i)
            {
                if (mGroups[i] == 0)
                    ret = baseModel.DesignSteel.SetGroup(StructLists.StructList.UNASSIGNED, true);
                else
                {
                    StructLists.StructList group = Model.mData.mLists[mGroups[i]];
                    ret = baseModel.DesignSteel.SetGroup(group.mName, true);
                }
            }
            for (int i = 0; i < strengthCombos.Count; ++i)
            {
                StructLoads.StructLoadAggregate group = Model.mData.mLoadCases[strengthCombos[i]];
                ret = baseModel.DesignSteel.SetComboStrength(group.mName, true);
            }
            for (int i = 0; i < deflectionCombos.Count; ++i)
            {
                StructLoads.StructLoadAggregate group = Model.mData.mLoadCases[deflectionCombos[i]];
                ret = baseModel.DesignSteel.SetComboDeflection(group.mName, true);
            }
            ret = baseModel.DesignSteel.StartDesign();
            int numberItems = 0;
            int numberPassed = 0;
            int numberFailed = 0;
            string[] names = new String[0];
            ret = baseModel.DesignSteel.VerifyPassed(ref numberItems, ref numberPassed, ref numberFailed, ref names);
            // j carries over between the two loops, so the second loop starts where the passed
            // names end. Example: 5 items with 3 passed put names 0 to 2 in passed and names 3 to
            // 4 in failed.
            int j = 0;
            for (; j < numberPassed; j++)
                passed.Add(names[j]);
            for (; j < numberItems; j++)
                failed.Add(names[j]);
            ret = baseModel.DesignSteel.VerifySections(ref numberItems, ref names);
            for (int i = 0; i < numberItems; ++i)
            {
                string name = names[i];
                var f = Model.mData.mFrames.getByName(name);
                // Each frame is added exactly as getByName returns it.
                vert.Add(f);
            }
            return true;
        }
    }
    public class Objectives
    {
        /// <summary>
        /// The base objective sets nothing and reports false; subclasses override it.
        /// </summary>
        internal virtual bool set(cSapModel baseModel, double spanFactor, StructureAnalysisModel model)
        {
            return false;
        }
    }
    public class TargetDisp : Objectives
    {
        internal int mLCid;
        internal List<int> nodes = new List<int>();
        /// <summary>
        /// Target values matched to nodes by index; set scales each of them by spanFactor.
        /// </summary>
        internal List<double> cardinal = new List<double>();
        internal TargetDisp(StructLoads.StructLoadCase mCase, List<StructNode> n, List<double> c)
        {
            mLCid = mCase.mID;
            nodes = n.ConvertAll(x => x.mID);
            cardinal = c;
        }
        /// <summary>
        /// Sends one entry per node, all under the same load pattern name. Example: spanFactor 2
        /// and cardinal 0.005 give a target of 0.01. Returns true only when the API returns 0, and
        /// false when the pattern is missing or there are no nodes.
        /// </summary>
        internal override bool set(cSapModel baseModel, double spanFactor, StructureAnalysisModel model)
        {
            var lcase = model.mData.mLoadPatterns[mLCid];
            if (lcase != null)
            {
                int nEntries = nodes.Count;
                if (nEntries > 0)
                {
                    string[] patname = new string[nodes.Count];
                    string[] node = new string[nodes.Count];
                    double[] val = new double[nodes.Count];
                    for (int i = 0; i < nodes.Count; ++i)
                    {
                        patname[i] = lcase.mName;
                        node[i] = model.mData.mJoints[nodes[i]].mName;
                        val[i] = spanFactor * cardinal[i];
                    }
                    return (baseModel.DesignSteel.SetTargetDispl(nodes.Count, ref patname, ref node, ref val, true) == 0);
                }
            }
            return false;
        }
    }
    public class TargetModes : Objectives
    {
        internal int mLCid;
        internal List<int> modes = new List<int>();
        internal List<double> cardinal = new List<double>();
        /// <summary>
        /// Mode numbers are padded so there is one for each target value, continuing after the last
        /// given mode. Example: modes [1, 2] with four values become [1, 2, 3, 4]; no modes with
        /// two values give [1, 2].
        /// </summary>
        internal TargetModes(StructLoads.StructLoadCase mCase, List<int> m, List<double> c)
        {
            mLCid = mCase.mID;
            if (m != null)
                modes.AddRange(m);
            cardinal = c;
            if (modes.Count < c.Count)
            {
                int mode = (m == null || m.Count == 0 ? 0 : m[m.Count - 1]) + 1;
                for (int i = modes.Count; i < cardinal.Count; i++)
                    modes.Add(mode++);
            }
        }
        /// <summary>
        /// The count passed to the API is the number of target values, and the constructor padded
        /// the modes to at least that length. Returns true only when the API returns 0.
        /// </summary>
        internal override bool set(cSapModel baseModel, double spanFactor, StructureAnalysisModel model)
        {
            var lcase = model.mData.mLoadPatterns[mLCid];
            if (lcase != null && cardinal.Count > 0)
            {
                var modesArr = modes.ToArray();
                var cardinalArr = cardinal.ToArray();
                return (baseModel.DesignSteel.SetTargetPeriod(cardinal.Count, lcase.mName, ref modesArr, ref cardinalArr, true) == 0);
            }
            return false;
        }
    }
}
