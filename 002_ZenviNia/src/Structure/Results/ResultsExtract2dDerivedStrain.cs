/*
 * Builds per-shell derived strain result sets for one load case or combination. Four constructor
 * flags decide which of four ResultSet2dElements are built, labelled E-max, E-min, G-max and
 * E-vonMises. ExtractResults selects the case for output, creates the enabled sets, then walks
 * every id and reads that shell's strains through ResultsExtractAreaStrain.Extract. For each
 * enabled set it appends one value list and one node-id list per shell, and updates the running
 * largest and smallest value over all shells. The returned list holds only the enabled sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSiAPIv1;
using Rhino.Geometry;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Structure.Results
{
    public class ResultsExtract2dDerivedStrain : ResultsExtract2d
    {
        /// <summary>
        /// The first four flags choose which result sets ExtractResults builds and fills; each is
        /// false unless the full constructor sets it.
        /// </summary>
        internal bool m_Max, m_Min, m_shear, m_vonMises, m_reserved;
        /// <summary>
        /// With this constructor every flag stays false, so ExtractResults creates and fills no
        /// set.
        /// </summary>
        public ResultsExtract2dDerivedStrain() : base() { }
        public ResultsExtract2dDerivedStrain(List<int> elements, int resultcase, bool max, bool min, bool shear, bool vonMises, Results2DOption opt, bool combo, StructureAnalysisModel mb) : base(elements, resultcase, opt, combo, mb)
        {
            m_Max = max;
            m_Min = min;
            m_shear = shear;
            m_vonMises = vonMises;
        }
        /// <summary>
        /// The single-object form yields nothing here; this class's results come from the
        /// list-returning ExtractResults.
        /// </summary>
        internal override object extractResults(CSiAPIv1.cSapModel model, string sDir, string sDescrip)
        {
            return null;
        }
        internal override List<object> ExtractResults(cSapModel model, string sDir, string sDescrip)
        {
            List<object> objs = new List<object>();
            List<Point3d> pts = new List<Point3d>();
            string sUnits = "";
            // sUnits is filled by reference before any set exists; each set keeps the value it was
            // built with, so reassigning sUnits from pj.mResultCase later does not relabel them.
            setCaseSelectedReturnFalse(model, ref sUnits);
            // A set stays null unless its flag is on, and every use of it inside the loop sits
            // behind the same flag test.
            ResultSet2dElements E11 = null, E22 = null, G12 = null, vonMises = null;
            if (m_Max)
            {
                // objs receives the sets in the order of these blocks (E-max, E-min, G-max,
                // E-vonMises), which differs from the order they are filled per shell.
                E11 = new ResultSet2dElements(ids, sUnits, sDerivedStrain + "E-max", sStrainUnit);
                objs.Add(E11);
            }
            if (m_Min)
            {
                E22 = new ResultSet2dElements(ids, sUnits, sDerivedStrain + "E-min", sStrainUnit);
                objs.Add(E22);
            }
            if (m_shear)
            {
                // The shear set holds the largest transverse shear strain, so it is labelled
                // "G-max", apart from the maximum set's "E-max".
                G12 = new ResultSet2dElements(ids, sUnits, sDerivedStrain + "G-max", sStrainUnit);
                objs.Add(G12);
            }
            if (m_vonMises)
            {
                vonMises = new ResultSet2dElements(ids, sUnits, sDerivedStrain + "E-vonMises", sStrainUnit);
                objs.Add(vonMises);
            }
            foreach (int id in ids)
            {
                SAPArea area = mModel.mData.mSAPAreas[id];
                if(area==null)
                {
                    valleBex.printMessage("Result2DElementShell - area is null: " + id);
                    continue;
                }
                // A null extraction adds nothing for that shell, though the set was already built
                // with every id in ids.
                ResultsExtractAreaStrain pj = ResultsExtractAreaStrain.Extract(model, mModel, area, sUnits);
                if (pj != null)
                {
                    int iCount = pj.mE11Top.Count;
                    // From the first shell that yields data on, the value passed to the next
                    // Extract call is the previous shell's mResultCase, not the one from
                    // setCaseSelectedReturnFalse.
                    sUnits = pj.mResultCase;
                    // This one node-id list is added to every enabled set for the shell, so all
                    // sets hold the same list object for it.
                    List<int> ptids = area.Nodes().ToList();
                    if (m_Max)
                    {
                        List<double> vals = new List<double>();
                        // mTopSurface selects the top face lists; otherwise the bottom face lists
                        // are used.
                        if (mOption.mTopSurface)
                            vals = pj.mEMaxTop;
                        else
                            vals = pj.mEMaxBot;
                        if (mOption.mAbsoluteXYZ)
                            vals = vals.ConvertAll(Math.Abs);

                        E11.mResults.Add(vals);
                        E11.mNodes.Add(ptids);
                        // Max and Min throw InvalidOperationException on an empty list, so each
                        // selected list must hold at least one value; mMax and mMin fold this
                        // shell into the extremes over all shells read so far.
                        E11.mMax = Math.Max(E11.mMax, vals.Max());
                        E11.mMin = Math.Min(E11.mMin, vals.Min());
                    }
                    if (m_Min)
                    {
                        List<double> vals = new List<double>();
                        if (mOption.mTopSurface)
                            vals = pj.mEMinTop;
                        else
                            vals = pj.mEMinBot;
                        if (mOption.mAbsoluteXYZ)
                            vals = vals.ConvertAll(Math.Abs);

                        E22.mResults.Add(vals);
                        E22.mNodes.Add(ptids);
                        E22.mMax = Math.Max(E22.mMax, vals.Max());
                        E22.mMin = Math.Min(E22.mMin, vals.Min());
                    }
                    if (m_vonMises)
                    {
                        List<double> vals = new List<double>();
                        if (mOption.mTopSurface)
                            vals = pj.mEVMTop;
                        else
                            vals = pj.mEVMBot;
                        if (mOption.mAbsoluteXYZ)
                            vals = vals.ConvertAll(Math.Abs);

                        vonMises.mResults.Add(vals);
                        vonMises.mNodes.Add(ptids);
                        vonMises.mMax = Math.Max(vonMises.mMax, vals.Max());
                        vonMises.mMin = Math.Min(vonMises.mMin, vals.Min());
                    }
                    // Shear has no top or bottom variant, so mTopSurface does not change it.
                    if (m_shear)
                    {
                        // Without mAbsoluteXYZ this is the extractor's own list, not a copy, so
                        // later changes to the result set reach it.
                        List<double> vals = pj.mGMaxAvg;
                        if (mOption.mAbsoluteXYZ)
                            vals = vals.ConvertAll(Math.Abs);
                        G12.mResults.Add(vals);
                        G12.mNodes.Add(ptids);
                        G12.mMax = Math.Max(G12.mMax, vals.Max());
                        G12.mMin = Math.Min(G12.mMin, vals.Min());

                    }
                }
            }
            return objs;
        }
    }
 }
