using System;
using System.Collections.Generic;
using System.Drawing;

using Rhino.Geometry;

using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.StructLists;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia
{
    public partial class pelnoVan
    {
#region Database
        /// <summary>
        /// Empties the active model's registers; the drawing objects are left in the document.
        /// </summary>
        public static void resetDatabase()
        {
            initStructs();
            activeGroup.mData.Reset(false);
        }
#endregion
#region Analysis Case
        /// <summary>
        /// Gives the object the lowest free id at or above its own and stores it.
        /// </summary>
        static void store<T>(StructureArray<T> register, T item) where T : class, IStructObj, IDisposable
        {
            item.ID = register.findLowestAvailableID(Math.Max(item.ID, 1));
            register.Add(item);
        }
        /// <summary>
        /// The caller's case and the stored one are the same object.
        /// </summary>
        public static void allocateAnalysisCase(SAPLoadCase lc)
        {
            licenseLevelCheckDesign();
            store(activeGroup.mData.mLoadCases, lc);
        }
        public static void releaseAnalysisCase(int id)
        {
            activeGroup.mData.mLoadCases.lockable_physdeleteByID(id);
        }
#endregion
#region Load Pattern
        /// <summary>
        /// Load patterns are the load cases the loads refer to by id.
        /// </summary>
        public static void allocateLoadCase(SAPLoadPattern lp)
        {
            licenseLevelCheckDesign();
            store(activeGroup.mData.mLoadPatterns, lp);
        }
        public static void releaseLoadCase(int id)
        {
            activeGroup.mData.mLoadPatterns.lockable_physdeleteByID(id);
        }
        /// <summary>
        /// Removes every load whose id is listed. Ids with no load are skipped.
        /// </summary>
        public static void clearLoads(List<int> ids)
        {
            foreach (int id in ids)
                activeGroup.mData.mLoads.lockable_physdeleteByID(id);
        }
#endregion
#region Case Combination
        public static StructLoadCaseCombination allocateCaseCombination(int loID, string name, StructLoadCaseCombination.Type type, List<StructAnalysisCase> cases, List<double> factorsCases, List<StructLoadCaseCombination> combos, List<double> factorsCombos, string note)
        {
            licenseLevelCheckDesign();
            int id = activeGroup.mData.mLoadCombinations.findLowestAvailableID(Math.Max(loID, 1));
            StructLoadCaseCombination combo = new StructLoadCaseCombination(id, name, type, cases, factorsCases, combos, factorsCombos, note);
            activeGroup.mData.mLoadCombinations.Add(combo);
            return combo;
        }
        public static void releaseCaseCombination(int id)
        {
            activeGroup.mData.mLoadCombinations.lockable_physdeleteByID(id);
        }
#endregion
#region List
        /// <summary>
        /// A null options value keeps the list's default options.
        /// </summary>
        public static StructList allocateList(int loID, string name, IEnumerable<int> nodes, IEnumerable<int> frames, IEnumerable<int> areas, SAPListOptions options, Color colour)
        {
            licenseLevelCheckDesign();
            int id = activeGroup.mData.mLists.findLowestAvailableID(Math.Max(loID, 1));
            StructList list = new StructList(id, name, nodes, frames, areas) { Color = colour };
            if (options != null)
                list.mOptions = options;
            activeGroup.mData.mLists.Add(list);
            return list;
        }
        public static void releaseList(int id)
        {
            activeGroup.mData.mLists.lockable_physdeleteByID(id);
        }
#endregion
#region Stage
        public static void allocateStage(SAPStage stage)
        {
            licenseLevelCheckDesign();
            store(activeGroup.mData.mStages, stage);
        }
        public static void releaseStage(int id)
        {
            activeGroup.mData.mStages.lockable_physdeleteByID(id);
        }
#endregion
#region Axis
        /// <summary>
        /// An invalid plane gives null and nothing is stored.
        /// </summary>
        public static IStructAxis allocateAxis(int loID, string name, Plane plane, STRUCTAXISTYPE type)
        {
            licenseLevelCheckDesign();
            if (!plane.IsValid)
                return null;
            StructAxis axis = new StructAxis(activeGroup.mData.mAxes.findLowestAvailableID(Math.Max(loID, 1)), name, type, plane);
            activeGroup.mData.mAxes.Add(axis);
            return axis;
        }
        public static void releaseAxis(int id)
        {
            activeGroup.mData.mAxes.lockable_physdeleteByID(id);
        }
#endregion
#region Material
        /// <summary>
        /// Null when no material of the model has this name.
        /// </summary>
        public static StructMaterial findMaterial(string name)
        {
            return activeGroup.mData.mMaterials.getByName(name);
        }
        /// <summary>
        /// Stores a material of the analysis program's library, found by region and name (an empty
        /// region searches every region). Null when the library has no such material.
        /// </summary>
        public static StructMaterial allocateLibraryMaterial(string region, string name)
        {
            licenseLevelCheckDesign();
            SAPMaterialLibrary material = SAPMaterialLibrary.FindLibraryMaterial(region, name);
            if (material == null)
                return null;
            allocateMaterial(material);
            return material;
        }
        /// <summary>
        /// The standard grade's material from the program's library, found by the grade's name in
        /// every region (ASTM_A36 gives A36). Null when the library has no such material.
        /// </summary>
        public static StructMaterial allocateSteel(SapMaterial.SapMaterialStdSteel grade)
        {
            licenseLevelCheckDesign();
            return allocateLibraryMaterial("", SapMaterial.getAISCName(grade));
        }
        /// <summary>
        /// As allocateSteel, for a rebar grade (ASTM_A615Gr60 gives A615Gr60).
        /// </summary>
        public static StructMaterial allocateRebar(SapMaterial.SapMaterialStdRebar grade)
        {
            licenseLevelCheckDesign();
            return allocateLibraryMaterial("", libraryGradeName(grade));
        }
        /// <summary>
        /// As allocateSteel, for a tendon grade (ASTM_A416Gr270 gives A416Gr270).
        /// </summary>
        public static StructMaterial allocateTendon(SapMaterial.SapMaterialStdTendon grade)
        {
            licenseLevelCheckDesign();
            return allocateLibraryMaterial("", libraryGradeName(grade));
        }
        /// <summary>
        /// The concrete class's material from the library of its region. Null when the class has no
        /// library name or the library has no such material.
        /// </summary>
        public static StructMaterial allocateConcrete(SapMaterial.SapMaterialStdConcrete grade)
        {
            licenseLevelCheckDesign();
            Tuple<string, string> names = SapMaterial.getCSINames(grade);
            if (names == null)
                return null;
            return allocateLibraryMaterial(names.Item1, names.Item2);
        }
        /// <summary>
        /// The grade's name without its standard: the parts after the first underscore, joined.
        /// </summary>
        static string libraryGradeName(Enum grade)
        {
            string[] fields = grade.ToString().Split(valleBex.csUnderscore);
            return string.Join("", fields, 1, fields.Length - 1);
        }
#endregion
#region FE
        /// <summary>
        /// Each corner is an existing node when its id is positive, otherwise a node found or made
        /// at its point (drawing units). A fourth corner with neither gives a triangle. With
        /// triangulate, a quadrilateral whose fourth corner is off the plane of the first three is
        /// split; the second triangle comes back in triAdditional.
        /// </summary>
        public static SAPArea allocateFE(int prop, int nodeIDOne, int nodeIDTwo, int nodeIDThree, int nodeIDFour
            , Point3d pt1, Point3d pt2, Point3d pt3, Point3d pt4, IStructNode orientNode, Vector3d orientation, double orientAngle, ref SAPArea triAdditional, StructElem.StructFiniteElemAtts atts, bool triangulate)
        {
            licenseLevelCheckDesign();
            if (atts == null)
                atts = new StructElem.StructFiniteElemAtts();
            int[] ids = new int[] { nodeIDOne, nodeIDTwo, nodeIDThree, nodeIDFour };
            Point3d[] pts = new Point3d[] { pt1, pt2, pt3, pt4 };
            List<int> corners = new List<int>(4);
            for (int i = 0; i < 4; i++)
            {
                if (ids[i] > 0)
                    corners.Add(ids[i]);
                else if (pts[i].IsValid)
                    corners.Add(allocateNode(pts[i], null, Plane.Unset, Math.Max(1, atts.mLowNodeID), 0, atts.mCoincTol, true).ID);
                else if (i < 3)
                    return null;
            }
            if (corners.Count == 4 && (corners[3] == corners[0] || corners[3] == corners[2]))
                corners.RemoveAt(3);
            if (corners.Count == 4 && triangulate)
            {
                SAPNode a = activeGroup.mData.mJoints[corners[0]], b = activeGroup.mData.mJoints[corners[1]], c = activeGroup.mData.mJoints[corners[2]], d = activeGroup.mData.mJoints[corners[3]];
                if (a != null && b != null && c != null && d != null)
                {
                    Plane plane = new Plane(a.ModelPoint, b.ModelPoint, c.ModelPoint);
                    if (plane.IsValid && Math.Abs(plane.DistanceTo(d.ModelPoint)) > activeGroup.mTolerance)
                    {
                        triAdditional = newFE(prop, new int[] { corners[0], corners[2], corners[3] }, orientNode, orientation, orientAngle, atts);
                        corners.RemoveAt(3);
                    }
                }
            }
            return newFE(prop, corners.ToArray(), orientNode, orientation, orientAngle, atts);
        }
        static SAPArea newFE(int prop, int[] corners, IStructNode orientNode, Vector3d orientation, double orientAngle, StructElem.StructFiniteElemAtts atts)
        {
            SAPArea fe = new SAPArea(activeGroup.mData.mSAPAreas.findLowestAvailableID(Math.Max(1, atts.mLowID)), prop, corners) { Model = activeGroup };
            atts.applyTo(fe);
            fe.mDummy = atts.mDummy;
            fe.mGroupID = atts.mGroup;
            if (orientation.IsValid)
                fe.setOrientation(orientation, orientAngle);
            else
            {
                if (orientNode != null)
                    fe.mOrientNode = orientNode.ID;
                fe.RotationAngleInternal = orientAngle;
            }
            activeGroup.mData.AddArea(fe);
            return fe;
        }
        /// <summary>
        /// Removes the element and then each of its nodes that nothing else uses, as releaseSolid
        /// does for solids.
        /// </summary>
        public static void releaseFE(int id)
        {
            SAPArea fe = activeGroup.mData.mSAPAreas[id];
            if (fe == null)
                return;
            List<int> nodes = new List<int>(fe.mNodes);
            activeGroup.mData.DeleteArea(fe, false);
            foreach (int n in nodes)
            {
                SAPNode node = activeGroup.mData.mJoints[n];
                if (node != null)
                    activeGroup.mData.RemoveJointIfUnused(node);
            }
        }
        /// <summary>
        /// Meshes each face of the brep (drawing units) with edges no longer than length and makes
        /// an element of the 2D property for each mesh face, as MeshGenFE does. The points are not
        /// used by the mesh.
        /// </summary>
        public static List<SAPArea> MeshFacetedBrep(int prop, Brep brep, StructElem.StructFiniteElemAtts atts, List<Point3d> points, double length, out List<StructNode> nodes, bool triangulate)
        {
            Mesh mesh = new Mesh();
            Mesh[] faces = Mesh.CreateFromBrep(brep, new MeshingParameters() { MaximumEdgeLength = length });
            if (faces != null)
                mesh.Append(faces);
            Mesh reshapedFaces;
            return MeshGenFE(new List<int>() { prop }, mesh, atts, out nodes, triangulate, null, null, null, out reshapedFaces);
        }
#endregion
#region Section Property
        static T addSection<T>(T section) where T : SAPSect
        {
            activeGroup.mData.mSections.Add(section);
            return section;
        }
        /// <summary>
        /// A section held by name in the analysis program; it is marked EXTERNAL.
        /// </summary>
        public static SAPSect allocateReferenceSection(string name)
        {
            licenseLevelCheckDesign();
            return addSection(new SAPSect(activeGroup.mData.mSections.findLowestAvailableID(1), name) { Status = StructObj.STATUS.EXTERNAL });
        }
        public static SAPSectLink allocateReferenceLink(string name)
        {
            licenseLevelCheckDesign();
            return addSection(new SAPSectLink(activeGroup.mData.mSections.findLowestAvailableID(1), name) { Status = StructObj.STATUS.EXTERNAL });
        }
        public static StructPropSec allocationPropertyHingeByRef(string name)
        {
            licenseLevelCheckDesign();
            return addSection(new SAPHingeUser(activeGroup.mData.mSections.findLowestAvailableID(1), name) { Status = StructObj.STATUS.EXTERNAL });
        }
        public static StructPropSec allocationPropertyHingeUserNonIterating(string name, SAPNonInteractingHingeControl control, SAPHingeNonInteracting.DOFTYPE type)
        {
            licenseLevelCheckDesign();
            return addSection(new SAPHingeNonInteracting(activeGroup.mData.mSections.findLowestAvailableID(1), name, control, type));
        }
        /// <summary>
        /// The value passed as the diameter is a length, so callers scale it once.
        /// </summary>
        public static StructPropSec allocatePropertyCable(string name, double diameter, StructMaterial material, double areaModifier, double massModifier, double weightModifier, Color colour, string notes)
        {
            licenseLevelCheckDesign();
            return addSection(new SAPSectCable(activeGroup.mData.mSections.findLowestAvailableID(1), name, diameter, material, areaModifier, massModifier, weightModifier, colour, notes));
        }
        public static StructPropSec allocatePropertyTendon(string name, double area, StructMaterial material, bool tendonAsLoads, Color colour, string notes)
        {
            licenseLevelCheckDesign();
            return addSection(new SAPSectTendon(activeGroup.mData.mSections.findLowestAvailableID(1), name, area, material, tendonAsLoads, colour, notes));
        }
        public static StructPropSec allocatePropertyLink(string name, bool[] dof, bool[] fixity, double[] ke, double[] ce, double dj2, double dj3, double mass, double rotation1Inertia, double rotation2Inertia, double rotation3Inertia, double springLength, double springArea, string notes)
        {
            licenseLevelCheckDesign();
            return addSection(new SAPSectLinearLink(activeGroup.mData.mSections.findLowestAvailableID(1), name, dof, fixity, ke, ce, dj2, dj3, mass, rotation1Inertia, rotation2Inertia, rotation3Inertia, springLength, springArea, notes));
        }
        public static StructPropSec allocatePropertyGapLink(string name, bool[] dof, bool[] fixity, bool[] nonLinear, double[] ke, double[] ce, double[] k, double[] openings, double dj2, double dj3, double mass, double rotation1Inertia, double rotation2Inertia, double rotation3Inertia, double springLength, double springArea, string notes)
        {
            licenseLevelCheckDesign();
            return addSection(new SAPSectGapLink(activeGroup.mData.mSections.findLowestAvailableID(1), name, dof, fixity, nonLinear, ke, ce, k, openings, dj2, dj3, mass, rotation1Inertia, rotation2Inertia, rotation3Inertia, springLength, springArea, notes));
        }
        /// <summary>
        /// dofs and definitions are parallel lists: each definition goes to the direction number,
        /// 1 to 6, at the same position.
        /// </summary>
        public static SAPSectMultiLinearLink allocatePropertyMultiLinearLink(string name, bool[] dof, bool[] fixity, bool[] nonLinear, double[] ke, double[] ce, bool isPlastic, List<int> dofs, List<SAPSectMultiLinearLink.MultiLinearDirParameters> definitions, double dj2, double dj3, double mass, double rotation1Inertia, double rotation2Inertia, double rotation3Inertia, double springLength, double springArea, string notes)
        {
            licenseLevelCheckDesign();
            SAPSectMultiLinearLink link = new SAPSectMultiLinearLink(activeGroup.mData.mSections.findLowestAvailableID(1), name, dof, fixity, nonLinear, ke, ce, isPlastic, dj2, dj3, mass, rotation1Inertia, rotation2Inertia, rotation3Inertia, springLength, springArea, notes);
            link.SetForceDeformationDefs(dofs, definitions);
            return addSection(link);
        }
        /// <summary>
        /// The values follow the general section's order: depth, width, area, the two shear areas,
        /// torsion constant, the two inertias, the two elastic and the two plastic moduli and the
        /// two radii of gyration.
        /// </summary>
        public static StructPropSec allocateGeneralSection(string name, StructMaterial material, double depth, double width, double area, double shearAreaY, double shearAreaZ, double torsion, double inertiaY, double inertiaZ, double elasticModulusY, double elasticModulusZ, double plasticModulusY, double plasticModulusZ, double radiusY, double radiusZ, StructPropSec.Parameters parameters)
        {
            licenseLevelCheckDesign();
            SAPSect section = new SAPSect(activeGroup.mData.mSections.findLowestAvailableID(1), name, material, parameters);
            section.setProperties(new StructBaseProperties(depth, width, area, shearAreaY, shearAreaZ, torsion, inertiaY, inertiaZ, elasticModulusY, elasticModulusZ, plasticModulusY, plasticModulusZ, radiusY, radiusZ), name, 1);
            return addSection(section);
        }
        /// <summary>
        /// A null profile gives null. An empty name takes the profile's title. An id that reads as
        /// a Guid becomes the section's Guid; any other id is ignored.
        /// </summary>
        public static StructPropSec allocateSection(StructBaseProperties profile, string name, StructMaterial material, string id, StructPropSec.Parameters parameters)
        {
            licenseLevelCheckDesign();
            if (profile == null)
                return null;
            if (string.IsNullOrEmpty(name))
                name = profile.Title;
            SAPSect section = new SAPSect(activeGroup.mData.mSections.findLowestAvailableID(1), name, material, parameters);
            section.setProperties(profile, name, 1);
            Guid guid;
            if (Guid.TryParse(id, out guid))
                section.Guid = guid;
            return addSection(section);
        }
        /// <summary>
        /// The shape is read from its name, for example a catalogue designation; a name that is not
        /// recognised gives null.
        /// </summary>
        public static StructPropSec allocateSection(string shape, string name, StructMaterial material, string id, StructPropSec.Parameters parameters)
        {
            licenseLevelCheckDesign();
            return allocateSection(StructBaseProperties.Parse(shape), name, material, id, parameters);
        }
        /// <summary>
        /// A shape for the section designer; the level is kept as the section's description.
        /// </summary>
        public static SAPSect allocateSDShape(StructBaseProperties shape, string name, StructMaterial material, string level)
        {
            licenseLevelCheckDesign();
            if (shape == null)
                return null;
            SAPSect section = new SAPSect(activeGroup.mData.mSections.findLowestAvailableID(1), name, material) { Description = level };
            section.setProperties(shape, name, 1);
            return addSection(section);
        }
        public static SAPSect allocateSDShape(string shape, string name, StructMaterial material, string level)
        {
            licenseLevelCheckDesign();
            return allocateSDShape(StructBaseProperties.Parse(shape), name, material, level);
        }
        public static StructPropSec allocateTaperedSection(string name, List<SAPSect> start, List<SAPSect> end, List<double> locations, List<bool> isLength, List<SapSectNonPrismatic.Variation> startVariations, List<SapSectNonPrismatic.Variation> endVariations, StructPropSec.Parameters parameters)
        {
            licenseLevelCheckDesign();
            if (start.Count == 0 || end.Count == 0)
                return null;
            return addSection(new SapSectNonPrismatic(activeGroup.mData.mSections.findLowestAvailableID(1), name, parameters, start, end, locations, isLength, startVariations, endVariations));
        }
        /// <summary>
        /// Null when no section of the model has this name.
        /// </summary>
        public static StructPropSec findSection(string name)
        {
            return activeGroup.mData.mSections.getByName(name);
        }
        /// <summary>
        /// A square tube: outside width, wall thickness and the inner and outer corner radii. The
        /// mitre offset is not part of the section.
        /// </summary>
        public static StructPropSec allocateTubeSection(string name, double outside, double thickness, double innerRadius, double outerRadius, double mitres, StructMaterial material, StructPropSec.Parameters parameters)
        {
            licenseLevelCheckDesign();
            return allocateSection(new StructRHSProperties(name, outside, outside, thickness, thickness, outerRadius, innerRadius), name, material, "", parameters);
        }
        /// <summary>
        /// Exceptions are printed and swallowed, as for the other property releases.
        /// </summary>
        public static void releaseSectionProperty(int id)
        {
            try
            {
                SAPSect section = activeGroup.mData.mSections[id];
                if (section != null)
                    activeGroup.mData.mSections[id] = new SAPSect(id) { Dummy = true };
            }
            catch (Exception ex)
            {
                valleBex.printMessage("release Section " + id.ToString() + " Exception: " + ex.Message + "\r" + ex.StackTrace);
            }
        }
        public static void releaseSectionProperty(List<int> ids)
        {
            foreach (int id in ids)
                releaseSectionProperty(id);
        }
#endregion
    }
}
