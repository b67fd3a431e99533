namespace ZenviNia.Structure
{
    /// <summary>
    /// Export switches; IFC4 and Compliant are on by default, GenerateVerticalColumns is off.
    /// </summary>
    public class ExportOptions
    {
        private bool mIFC4 = true;
        /// <summary>
        /// Export IFCTriangulatedFaceSet instead of IFCPolyLoop
        /// </summary>
        public bool IFC4 { get { return mIFC4; } set { mIFC4 = value; } }
        private bool mCompliant = true;
        /// <summary>
        /// Ensure that all loads are also assigned to IfcStructuralActivity
        /// </summary>
        public bool Compliant { get { return mCompliant; } set { mCompliant = value; } }
        private bool mGenerateVerticalColumns = false;

        /// <summary>
        /// Generates vertical ogrid surfaces for each column line and generates an analytical column over each column
        /// </summary>
        public bool GenerateVerticalColumns { get { return mGenerateVerticalColumns; } set { mGenerateVerticalColumns = value; } }
    }
}
