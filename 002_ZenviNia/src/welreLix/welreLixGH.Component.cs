/*
 * A Grasshopper component that bridges to a CSi model through the CSiAPIv1 interface. In
 * BridgeMode 0 it only shows the method menu for the type chosen in typeWithIORadio. In BridgeMode
 * 1 it reads a command from its first input, gathers the inputs that command needs, and dispatches
 * to a handler. Fields carry state between solutions: the modes, the collected geometry and text
 * inputs, the JSON exchanged with the bridge, and the values waiting to be written out.
 * PrintResults and getGH_PersistentDataTree turn strOut and lastReturnJson into output data,
 * shaped by printMode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using Grasshopper.Kernel.Attributes;


using Newtonsoft.Json.Linq;
using zalteZa;


namespace welreLix
{
    public partial class welreLixGH : GH_Component
    {
        /// <summary>
        /// The keys of the reply JSON: the index rows, the returned values and the get result.
        /// </summary>
        internal static class globalObject
        {
            /// <summary>
            /// Key names read from lastReturnJson.
            /// </summary>
            internal static class term
            {
                internal const string idx = "idx", value = "value", getValue = "getValue";
            }
        }
        /// <summary>
        /// The CSi model used by the test method. It stays null until something sets it.
        /// </summary>
        internal CSiAPIv1.cSapModel mSapModel = null;
        internal Rhino.RhinoDoc document = null;
        /// <summary>
        /// BridgeMode 0 shows the menu and 1 runs commands. rhMode 2 adds geometry inputs.
        /// printMode chooses the shape of the text inputs and of the outputs, from 0 to 4.
        /// pathDepth is the number of index levels used when building output paths.
        /// </summary>
        internal int BridgeMode = 0, lastConvertMode = 0, rhMode = 0, printMode = 0, pathDepth = 0;
        /// <summary>
        /// typeWithIORadio picks the menu and decides which inputs getData reads. When typeWithIO
        /// is convert, SolveInstance stops before dispatch, and results adds the save_csv command.
        /// When cmd_s is convert, a curve input is read.
        /// </summary>
        internal string typeWithIORadio = "", typeWithIO = "", cmd_s = "", strInput2 = "";
        internal List<string> strIn = new List<string>();
        internal GH_Structure<GH_String> strTree = null;
        internal List<Point3d> ggPoints = new List<Point3d>();
        internal List<Line> ggLines = new List<Line>();
        internal List<Curve> ggCurves = new List<Curve>();
        internal List<JObject> inletsJson = new List<JObject>();
        /// <summary>
        /// The JSON in transit. load_json outputs sendingJson, save_json makes sure receivedJson
        /// exists, and the readers in PrintResults take lastReturnJson.
        /// </summary>
        internal JObject receivedJson = null, sendingJson = null, lastReturnJson = null;
        /// <summary>
        /// The output values: one text in print mode 0 with a string header, otherwise an array
        /// whose items are texts, numbers or lists, as printMode says.
        /// </summary>
        internal dynamic strOut = null;
        /// <summary>
        /// Result holder read through its mjo member, to find the type name that marks point
        /// values.
        /// </summary>
        internal dynamic runResults = null;
        /// <summary>
        /// Per output item: a name, and the branch path strings for each value, used by print modes
        /// 2 and 4.
        /// </summary>
        internal object[] strItem = null;
        internal object[][] strBranch = null;
        /// <summary>
        /// Path {0}, where single-list outputs are added.
        /// </summary>
        internal GH_Path listIdxLast = new GH_Path(0);

        /// <summary>
        /// Subscribes to parameter changes, so that the handler can react when inputs or outputs
        /// are edited. It starts in menu mode.
        /// </summary>
        public welreLixGH()
          : base("PririZo", "CSiB",
              "Bridging with CSi-API",
              "calviVik", "Other")
        {

            Params.ParameterChanged += Params_ParameterChanged;

            BridgeMode = 0;
            lastConvertMode = 0;
        }        

        /// <summary>
        /// Grasshopper identifies the component by this fixed value in saved definitions.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("227adb57-39fe-4dc9-932d-1b929ca0bbd5"); } }

        /// <summary>
        /// No fixed inputs or outputs: the mode chosen from the menu sets them.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) { }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { }

        /// <summary>
        /// Runs once per solution. In menu mode it maps typeWithIORadio to a menu name, with
        /// Methods_unknown for any other value, and shows it. In command mode it reads the command,
        /// handles the JSON file commands, gathers inputs for the commands that need them, and
        /// calls the matching handler. Unknown commands do nothing.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (BridgeMode == 0)
            {
                //Show Menu
                string bridgemenu = "Methods_unknown";
                if (typeWithIORadio == "generic")
                    bridgemenu = "Methods";
                else if (typeWithIORadio == "model")
                    bridgemenu = "Model_methods";
                else if (typeWithIORadio == "mesh")
                    bridgemenu = "Mesh_methods";
                else if (typeWithIORadio == "analysis")
                    bridgemenu = "Analysis_methods";
                else if (typeWithIORadio == "results")
                    bridgemenu = "Results_methods";
                MessagePrompt(bridgemenu);
                return;
            } 
            else if (BridgeMode == 1) // normal
            {
                //Method calls.
                
                List<string> cmdList = new List<string>() { "method", "get", "set", "convert", "save_json", "load_json", "gh_mesher", "save_to_blend", "render", "move_model", "analyze"};
                // The commands listed in the check_input prompt. save_csv is offered only for
                // results.
                if(typeWithIO == "results")
                    cmdList.Add("save_csv");
                string cmd = "";
                // The command comes from input 0. If input 1 also gives a value into cmd, a
                // check_input prompt listing the commands, headed INVALID INPUT, is shown and
                // nothing runs.
                if (DA.GetData(0, ref cmd))
                    if (DA.GetData(1, ref cmd))
                    {
                        cmdList.Insert(0, "INVALID INPUT");
                        MessagePrompt("check_input", int.MaxValue, cmdList);
                        return;
                    }
                // A missing command becomes empty text, so ToLower cannot fail and no handler
                // matches.
                if (cmd == null)
                    cmd = "";
                cmd = cmd.ToLower();


                // Before saving, receivedJson is made non-null, and an existing object with no
                // values is replaced by a fresh one.
                if (cmd == "save_json")
                {
                    if (receivedJson == null)
                        receivedJson = new JObject();
                    else
                        if (receivedJson != null)
                        if (!receivedJson.HasValues)
                            receivedJson = new JObject();

                    saveJSON(DA);
                }
                else if (cmd == "load_json")
                {
                    // load_json writes sendingJson to output 0 and ends here, without reaching the
                    // dispatch below.
                    loadJSON(DA);
                    DA.SetData(0, sendingJson);
                    return;
                }
                else if (cmd == "set" || cmd == "convert" || cmd == "gh_mesher" || cmd == "save_to_blend" || cmd == "render" || cmd == "move_model" || cmd == "analyze" || cmd == "save_csv")
                    getData(DA);


                // In convert mode nothing is dispatched after the inputs are gathered.
                if (typeWithIO == "convert")
                {
                    return;
                }


                if (cmd == "method")
                {
                    Method(DA);
                }
                else if (cmd == "get")
                {
                    Get(DA);
                }
                else if (cmd == "set")
                {
                    Set(DA);
                }
                else if (cmd == "convert")
                {
                    Convert(DA);
                }
                else if (cmd == "gh_mesher")
                {
                    ghMesher(DA);
                }
                else if (cmd == "save_to_blend")
                {
                    saveToBlend(DA);
                }
                else if (cmd == "render")
                {
                    Render(DA);
                }
                else if (cmd == "move_model")
                {
                    moveModel(DA);
                }
                else if (cmd == "analyze")
                {
                    Analyze(DA);
                }
                else if (cmd == "save_csv")
                {
                    //Results methods
                    saveCSV(DA);
                }

            }            
        }

        #region inputs


        private void getData(IGH_DataAccess DA)
        {
            var count = 0;

            // Point and curve inputs are not read for the generic type. A remark tells the user
            // which types accept them.
            if (rhMode == 2 && typeWithIORadio == "generic")
            {

                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "To use point or curve input, select Model Mesh or Analysis Model.");
            }
            else if (rhMode == 2 && (typeWithIORadio == "model" || typeWithIORadio == "mesh" || typeWithIORadio == "analysis"))
            {
                DA.GetDataList(count++, ggPoints);
                DA.GetDataList(count++, ggLines);

                if(cmd_s == "convert")
                    DA.GetDataList(count++, ggCurves);
            }

            if (printMode == 0)
                DA.GetData(count++, ref strInput2);
            if (printMode == 1)
                DA.GetDataList(count++, strIn);
            if (printMode == 2)
                DA.GetDataTree(count++, out strTree);
            // Cleared first, so JSON from an earlier solution is not mixed in.
            inletsJson = new List<JObject>();
            DA.GetDataList(count++, inletsJson);
        }

        #endregion




        #region printing results

        /// <summary>
        /// Writes the pending values to the outputs in the shape that printMode selects. Mode 0
        /// looks at the header from GetHeader: one text, numbers from the getValue entry, a point
        /// tree, or otherwise each item as text. Modes 1 to 4 write a text list, a text tree, a
        /// number list and a number tree.
        /// </summary>
        private void PrintResults()
        {
            if (printMode == 0)
            {
                string header = GetHeader(externalDataStructure, 2, 0);
                if (header == "string")
                {
                    List<string> allStringsOut = new List<string>() { strOut };
                    Params.Output[0].ClearData();
                    Params.Output[0].AddVolatileDataList(new GH_Path(0), allStringsOut);
                }
                else if (header == "value")
                {
                    Params.Output[0].ClearData();
                    List<double> allDoubleOut = lastReturnJson[globalObject.term.getValue]["out"].ToObject<List<double>>();
                    foreach (double item in allDoubleOut)
                        Params.Output[0].AddVolatileData(listIdxLast, new GH_ggValue(item));
                }
                else if (header == "point")
                {
                    List<Point3d> listOut;
                    // The point tree has already been written to output 0. Here each of its paths
                    // goes to the output with the same index, so there must be at least as many
                    // outputs as paths.
                    GH_PersistentDataTree<GH_ggPoint> tree = getGH_PersistentDataTree<GH_ggPoint>(out listOut);
                    for (int i = 0; i < tree.Paths.Count; ++i)
                    {
                        GH_Path p = tree.Paths[i];
                        IList<GH_ggPoint> branch = tree[p];
                        Params.Output[i].ClearData();
                        Params.Output[i].AddVolatileDataList(p, branch);
                    }
                }
                else
                {
                    Params.Output[0].ClearData();
                    foreach (object item in strOut)
                    {
                        // A null item becomes empty text, which keeps one output entry per item.
                        if (item == null)
                            Params.Output[0].AddVolatileData(listIdxLast, new GH_ggString(""));
                        else
                            Params.Output[0].AddVolatileData(listIdxLast, new GH_ggString(item.ToString()));
                    }
                }
            }
            else if (printMode == 1)
            {
                List<string> allStringsOut = new List<string>();
                for (int i = 0; i < strOut.Length; ++i)
                {
                    allStringsOut.Add((string)strOut[i]);
                }
                Params.Output[0].ClearData();
                Params.Output[0].AddVolatileDataList(new GH_Path(0), allStringsOut);

            }
            else if (printMode == 2)
            {

                // Each value goes to the branch named by its path string in strBranch[i][j], so
                // strBranch must have an entry for every value.
                Grasshopper.DataTree<string> strTreeOut = new Grasshopper.DataTree<string>();
                for (int i = 0; i < strOut.Length; i++)
                {
                    string itemName = strItem[i] as string;
                    GH_String val = new GH_String(itemName);
                    List<string> list = (List<string>)strOut[i];
                    for (int j = 0; j < list.Count; j++)
                    {
                        GH_Path branch = new GH_Path(this.strBranch[i][j] as string);
                        strTreeOut.Add(list[j], branch);
                    }
                }
                Params.Output[0].ClearData();
                Params.Output[0].AddVolatileDataTree(strTreeOut);

            }
            else if (printMode == 3)
            {
                List<double> allDoubleOut = new List<double>();
                for (int i = 0; i < strOut.Length; i++)
                {
                    allDoubleOut.Add(System.Convert.ToDouble(strOut[i]));
                }                    

                Params.Output[0].ClearData();
                Params.Output[0].AddVolatileDataList(new GH_Path(0), allDoubleOut);                
            }
            else if (printMode == 4)
            {
                Grasshopper.DataTree<double> strTreeOut = new Grasshopper.DataTree<double>();
                for (int i = 0; i < strOut.Length; i++)
                {
                    string itemName = strItem[i] as string;
                    GH_String val = new GH_String(itemName);
                    List<double> list = (List<double>)strOut[i];
                    for (int j = 0; j < list.Count; j++)
                    {
                        GH_Path branch = new GH_Path(this.strBranch[i][j] as string);
                        strTreeOut.Add(list[j], branch);
                    }
                }

                Params.Output[0].ClearData();
                Params.Output[0].AddVolatileDataTree(strTreeOut);
            }

        }

        /// <summary>
        /// Builds a point tree from lastReturnJson. Each value row, under a property whose name
        /// matches the convert type, gives one point and one path taken from its idx array. The
        /// tree is written to output 0 and returned. listOut receives the points in the same order.
        /// </summary>
        private GH_PersistentDataTree<T> getGH_PersistentDataTree<T>(out List<Point3d> listOut) where T : class, Grasshopper.Kernel.Types.IGH_Goo
        {
            listOut = new List<Point3d>();
            List<int[]> pathsList = new List<int[]>();
            int k = 0;
            int maxpath = 0;
            {
                // Finds the largest index value among the first pathDepth entries of every idx
                // row. Each raw path array is sized to that value plus one.
                for (int i = 0; i < lastReturnJson[globalObject.term.idx].Count(); i++)
                {
                    for (int j = 0; j < pathDepth; j++)
                    {
                        if (j >= lastReturnJson[globalObject.term.idx][i].Count())
                            break;
                        if ((int)lastReturnJson[globalObject.term.idx][i][j] > maxpath)
                            maxpath = (int)lastReturnJson[globalObject.term.idx][i][j];
                    }
                }
            }
            bool convertAll = false;
            foreach (JObject returncol_j in lastReturnJson[globalObject.term.value])
            {
                foreach (JProperty prop in returncol_j.Properties())
                {
                    // The name match ignores case. The type name is read from runResults at
                    // as_ggPoint, convert_by, type.
                    if(convertAll || prop.Name.ToLower()== (runResults.mjo["as_ggPoint"]["subterms"]["convert_by"]["subterms"]["type"]).ToString().ToLower()){

                        List<double> XYZ = prop.Value.ToObject<List<double>>();
                        int X = (int)returncol_j[globalObject.term.idx][0];
                        int Y = (int)returncol_j[globalObject.term.idx][1];
                        // Z comes from idx[2] only when idx has more than three entries and idx[3]
                        // equals pathDepth. The point is (X − 10·Z, Y, Z). For example, idx
                        // [5,2,1,3] with pathDepth 3 gives (−5, 2, 1).
                        int Z = 0;
                        if (3 < returncol_j[globalObject.term.idx].Count())
                            if ((int)returncol_j[globalObject.term.idx][3] == pathDepth)
                                Z = (int)returncol_j[globalObject.term.idx][2];
                        Point3d p = new Point3d(X - Z * 10, Y, Z);
                        listOut.Add(p);
                        int[] pathList = new int[maxpath + 1];
                        for (int j = 0; j < returncol_j[globalObject.term.idx].Count(); j++)
                        {
                            if (j >= pathList.Count())
                                break;
                            pathList[j] = (int)returncol_j[globalObject.term.idx][j];
                        }
                        pathsList.Add(pathList);
                        k++;
                    }
                }
            }
            List<GH_Path> pathlistOut = new List<GH_Path>();
            foreach (int[] pi in pathsList)
            {
                System.Collections.Generic.List<int> t = new List<int>();
                // Right-aligns the raw indices into pathDepth slots. Extra leading indices that
                // are not −1 are pushed in front.
                for (int i = 0; i < pathDepth; i++)
                    t.Add(0);
                int fill = 0;
                for (int i = pi.Count() - 1; i >= 0; --i)
                {
                    if (fill < pathDepth)
                        t[pathDepth - 1 - fill] = pi[i];
                    else if (pi[i] != -1)
                    {
                        for (int j = 0; j < pathDepth; j++)
                            t.Add(0);
                        t.Insert(0, pi[i]);
                    }
                    fill += 1;
                }
                // Drops trailing zeros. For example, [3,1,0] becomes the path {3;1}. An all-zero
                // list gives an empty path.
                List<int> t1 = new List<int>();
                bool first = true;
                for (int i = t.Count() - 1; i >= 0; --i)
                {
                    if (!(first && t[i] == 0))
                    {
                        first = false;
                        t1.Add(t[i]);
                    }
                }
                t1.Reverse();
                pathlistOut.Add(new GH_Path(t1.ToArray()));
            }
            GH_PersistentDataTree<T> tree = new GH_PersistentDataTree<T>();
            for (int pi = 0; pi < listOut.Count; pi++)
            {
                GH_Point GHp = new GH_Point(listOut[pi]);

                // Picks the goo by type name. A GH_String item holds the text of the point goo's
                // GripFaceID.
                if (typeof(T).Name == "GH_ggPoint")
                {
                    tree.Append(new GH_ggPoint(GHp) as T, pathlistOut[pi]);
                }
                else if (typeof(T).Name == "GH_String")
                {
                    tree.Append(new GH_String(GHp.GripFaceID.ToString()) as T, pathlistOut[pi]);
                }
            }

            Params.Output[0].ClearData();
            Params.Output[0].AddVolatileDataTree(tree);

            return tree;
        }

        #endregion
    }
}
