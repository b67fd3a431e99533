// Stands in for the analysis program's API: the helper that gives the application object, and that object (cOAPI) in this process.
namespace CSiAPIv1
{
    public interface cHelper
    {
        cOAPI CreateObject(string fullPath);
        cOAPI CreateObjectProgID(string progID);
        cOAPI GetObject(string typeName);
    }

    /// <summary>Makes the application object in this process; GetObject finds the one made last, while it has not exited.</summary>
    public class Helper : cHelper
    {
        static cOAPI running;

        public cOAPI CreateObject(string fullPath) => running = new cOAPI();
        public cOAPI CreateObjectProgID(string progID) => running = new cOAPI();
        public cOAPI GetObject(string typeName) => running != null && !running.Exited ? running : null;
    }

    /// <summary>The application object: its model, its window state and its start and exit.</summary>
    public class cOAPI
    {
        public cSapModel SapModel { get; } = new cSapModel();
        public bool Started { get; private set; }
        public bool Exited { get; private set; }
        public bool IsVisible { get; private set; }

        public int ApplicationStart()
        {
            Started = true;
            IsVisible = true;
            return 0;
        }
        /// <summary>Ends the application; with fileSave the model is saved to its file first, when it has one.</summary>
        public int ApplicationExit(bool fileSave)
        {
            if (fileSave && !string.IsNullOrEmpty(SapModel.GetModelFilename(true)))
                SapModel.File.Save("");
            Exited = true;
            Started = IsVisible = false;
            return 0;
        }
        public int Hide()
        {
            IsVisible = false;
            return Code();
        }
        public int Unhide()
        {
            IsVisible = Started;
            return Code();
        }
        int Code() => Started ? 0 : 1;
    }
}
