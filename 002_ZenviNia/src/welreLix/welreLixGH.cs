/*
 * Handles the method command. It reads a method name from input 0 and runs one of its actions:
 * showing the CSi model's name and file path, meshing breps face by face, hiding Rhino objects by
 * Guid, collecting Guids of instance references and their brep or mesh parts, or adding meshes to
 * the active document. MeshBrep and toTree support the meshing action.
 */
using System;
using System.Collections.Generic;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

namespace welreLix
{
    public partial class welreLixGH : GH_Component
    {
        public void Method(IGH_DataAccess DA)
        {
            int index = 0;
            string method = "";
            // Nothing happens without a method name. The name is matched in lower case.
            if (!DA.GetData(index++, ref method))
                return;
            method = method.ToLower();
            // Shows the model name and file path only when a CSi model is attached.
            if (method == "test" && mSapModel != null)
                System.Windows.Forms.MessageBox.Show(mSapModel.Name + " : " + mSapModel.GetModelFilepath());
            else if (method == "mesh_from_breps")
            {
                // Mesh density defaults to 0.01 when that input is missing.
                double tol = 0.01;
                DA.GetData("Mesh density", ref tol);
                List<Brep> bs = new List<Brep>();
                if (DA.GetDataList("Breps", bs))
                {
                    List<Mesh> meshes = new List<Mesh>();
                    List<List<int>> iParent = new List<List<int>>();
                    for (int i = 0; i < bs.Count; i++)
                        if (bs[i] != null)
                            MeshBrep(bs[i], tol, ref meshes, ref iParent);
                    DA.SetDataList("Meshes", meshes);
                    // Output 1 gets one branch per meshed brep, holding the parent face index of
                    // each mesh. Null breps are skipped, so the branch numbers count only the
                    // breps that were meshed.
                    DA.SetDataTree(1, toTree<int>(iParent));
                }
            }
            else if (method == "delete")
            {
                // Hides each object and commits the change, so the object stays in the document.
                // It does nothing while document is null.
                List<Guid> guids = new List<Guid>();
                if (DA.GetDataList("Guids", guids))
                {
                    if (document != null)
                    {
                        foreach (Guid g in guids)
                        {
                            ObjRef oref = new ObjRef(document, g);
                            RhinoObject delObj = oref.Object();
                            delObj.Attributes.Visible = false;
                            delObj.CommitChanges();
                        }
                    }
                }
            }
            else if (method == "recover")
            {
                // Goes through instance references in the active document, hidden and locked ones
                // included. For each instance it collects the Guids of the brep and mesh objects
                // in its definition.
                List<Guid> brepGuids = new List<Guid>();
                RhinoDoc doc = RhinoDoc.ActiveDoc;
                var objFilter = Rhino.DocObjects.ObjectType.InstanceReference;
                Rhino.DocObjects.ObjectEnumeratorSettings settings = new Rhino.DocObjects.ObjectEnumeratorSettings() { NormalObjects = true, IncludeLights = false, IncludeGrips = false, HiddenObjects = true, ObjectTypeFilter = objFilter, ActiveObjects = true, ReferenceObjects = false, VisibleFilter = true, DeletedObjects = false, LockedObjects = true };
                foreach (Rhino.DocObjects.RhinoObject rhobj in doc.Objects.GetObjectList(settings))
                {
                    if (rhobj is Rhino.DocObjects.InstanceObject)
                    {
                        var instObj = rhobj as Rhino.DocObjects.InstanceObject;
                        var instRef = instObj.InstanceDefinition;
                        var instObjs = instRef.GetObjects();
                        foreach (var obj in instObjs)
                        {
                            if (obj.Geometry is Rhino.Geometry.Brep || obj.Geometry is Rhino.Geometry.Mesh)
                                brepGuids.Add(obj.Id);
                        }
                    }
                    else
                        brepGuids.Add(rhobj.Id);
                }
                DA.SetDataList(0, brepGuids);
            }
            else if(method == "new_mesh")
            {
                // Adds each mesh to the active document, names it bridge_ followed by its index,
                // and redraws once at the end.
                List<Mesh> meshes = new List<Mesh>();
                if (DA.GetDataList("Meshes", meshes))
                {
                    for (int i = 0; i < meshes.Count; i++)
                    {
                        Guid gMesh = RhinoDoc.ActiveDoc.Objects.AddMesh(meshes[i]);
                        RhinoObject rhobj = RhinoDoc.ActiveDoc.Objects.Find(gMesh);
                        rhobj.Attributes.Name = "bridge_" + i.ToString();
                        rhobj.CommitChanges();
                    }
                    RhinoDoc.ActiveDoc.Views.Redraw();
                }
            }
            return;
        }
        #region methods

        /// <summary>
        /// Meshes each face of the brep on its own, with minimum and maximum edge length both set
        /// to Density and no tolerances. Every mesh therefore maps to one face, whose
        /// OriginalFaceIndex is recorded. The brep's face indices are appended as one list to
        /// iParent.
        /// </summary>
        private void MeshBrep(Brep brep, double Density, ref List<Mesh> meshes, ref List<List<int>> iParent)
        {
            MeshingParameters mpScratch = new MeshingParameters();

            mpScratch = new MeshingParameters();
            mpScratch.JaggedSeams = false;
            mpScratch.RefineGrid = true;
            mpScratch.SimplePlanes = false;
            mpScratch.MinimumEdgeLength = Density;
            mpScratch.MaximumEdgeLength = Density;
            mpScratch.GridAspectRatio = 1.0;
            mpScratch.GridMinCount = 0;
            mpScratch.GridMaxCount = 0;
            mpScratch.GridAngle = 0.0;
            mpScratch.GridAmplification = 0.0;
            mpScratch.Tolerance = 0.0;
            mpScratch.MinimumTolerance = 0.0;
            mpScratch.RelativeTolerance = 0.0;
            List<int> _iParent = new List<int>();
            foreach (BrepFace bFace in brep.Faces)
            {
                Mesh[] faceMeshes = Mesh.CreateFromBrep(bFace.DuplicateFace(false), mpScratch);
                foreach (Mesh mesh in faceMeshes)
                {
                    var parent = bFace.OriginalFaceIndex;
                    meshes.Add(mesh);
                    _iParent.Add(parent);
                }
            }
            iParent.Add(_iParent);
        }

        /// <summary>
        /// One branch per list, on path {i} for list i; an empty list still gives its branch.
        /// </summary>
        private Grasshopper.DataTree<T> toTree<T>(List<List<T>> lists)
        {
            Grasshopper.DataTree<T> tree = new Grasshopper.DataTree<T>();
            for (int i = 0; i < lists.Count; i++)
            {
                GH_Path path = new GH_Path(i);
                tree.EnsurePath(path);
                foreach (T item in lists[i])
                    tree.Add(item, path);
            }
            return tree;
        }
        #endregion
    }
}
