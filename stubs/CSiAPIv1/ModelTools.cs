// Stands in for the analysis program's API: model files, selection, view refresh and point, frame and area editing.
using System.Linq;

namespace CSiAPIv1
{
    /// <summary>Model files: a blank model, and saving and opening the in-memory model (see cSapModel.SaveModel).</summary>
    public class cFile : ModelPart
    {
        public cFile(cSapModel model) : base(model) { }

        public int NewBlank()
        {
            Model.Clear();
            return 0;
        }
        public int OpenFile(string FileName) => Model.OpenModel(FileName);
        public int Save(string FileName) => Model.SaveModel(FileName);
        /// <summary>The folder of the model's file; empty while the model has none.</summary>
        public int GetFilePath(ref string FilePath)
        {
            FilePath = Model.GetModelFilepath();
            return 0;
        }
    }

    /// <summary>Selection of objects, used by the calls that address the selected objects.</summary>
    public class cSelect : ModelPart
    {
        public cSelect(cSapModel model) : base(model) { }

        public int All(bool DeSelect)
        {
            foreach (ModelItem item in Model.AllObjects)
                item.Selected = !DeSelect;
            return 0;
        }
        public int ClearSelection() => All(true);
    }

    /// <summary>The windows; there is nothing to redraw.</summary>
    public class cView : ModelPart
    {
        public cView(cSapModel model) : base(model) { }

        public int RefreshView(int Window, bool Zoom) => 0;
        public int RefreshWindow(int Window) => 0;
    }

    public class cEditPoint : ModelPart
    {
        public cEditPoint(cSapModel model) : base(model) { }

        public int ChangeCoordinates_1(string Name, double X, double Y, double Z, bool NoRefresh) => Model.PointObj.MoveTo(Name, X, Y, Z);
    }

    public class cEditFrame : ModelPart
    {
        public cEditFrame(cSapModel model) : base(model) { }

        public int ChangeConnectivity(string Name, string Point1, string Point2)
        {
            ModelTable points = Model.Table("Point");
            ModelItem frame = Model.Table("Frame")[Name];
            if (frame == null || points[Point1] == null || points[Point2] == null)
                return 1;
            frame.Set("Points", (object)new[] { points[Point1].Name, points[Point2].Name });
            return 0;
        }
    }

    public class cEditArea : ModelPart
    {
        public cEditArea(cSapModel model) : base(model) { }

        public int ChangeConnectivity(string Name, int NumberPoints, ref string[] Point)
            => Point != null && Point.Length >= NumberPoints ? Model.AreaObj.SetPoints(Name, Point.Take(NumberPoints).ToArray()) : 1;
    }
}
