/*
 * Windows Forms controls for editing solver options, area units and node restraints, plus text and
 * file-path helpers for Grasshopper components. The three enum controls fill an inherited list box
 * with an enum's names and turn the selection back into an enum value, either by parsing the
 * selected name or by casting the index. The restraint control keeps a GH_NodeRestraint in m_data.
 * Set fills it and ticks six check boxes, and each box's CheckedChanged handler rebuilds the
 * restraint with one flag replaced. The helpers build size-tagged remark text, register named
 * integer values and resolve file paths against the Grasshopper document's own path.
 */
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.IO;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.GH.Structure;
using ZenviNia.SolviFen;
using System.Windows.Forms;
using Rhino.Geometry;
using System.Drawing;

namespace ZenviNia.Forms
{   /// <summary>Control to display and specify <see cref="ZenviNia.Structure.SAP.SAPSolverOptions.Nature"/></summary>
    public class SolverNatureUI : SSIenumUI
    {
        /// <summary>Initalises a new instance of the <see cref="SolverNatureUI"/> class </summary>
        public SolverNatureUI() { listBox.DataSource = Enum.GetNames(typeof(SAPSolverOptions.Nature)); listBox.SelectedIndex = 0; }
        /// <summary>
        /// Value parses the selected name, so it follows the name rather than its position. Set
        /// casts the enum to a list index, so it only selects the matching name when the enum's
        /// underlying values run 0, 1, 2 and so on in order.
        /// </summary>
        internal SAPSolverOptions.Nature Value() { return (SAPSolverOptions.Nature)Enum.Parse(typeof(SAPSolverOptions.Nature), listBox.SelectedItem.ToString()); }
        internal void Set(SAPSolverOptions.Nature value) { listBox.SelectedIndex = (int)value; }
    }
    /// <summary>Control to display and specify <see cref="ZenviNia.Structure.SAP.SAPSolverOptions.Process"/></summary>
    public class SolverProcessUI : SSIenumUI
    {
        /// <summary>Initalises a new instance of the <see cref="SolverProcessUI"/> class </summary>
        public SolverProcessUI() { listBox.DataSource = Enum.GetNames(typeof(SAPSolverOptions.Process)); listBox.SelectedIndex = 0; }
        /// <summary>
        /// The new modifier hides a Value member inherited from SSIenumUI, so calls made through a
        /// base-typed reference reach the inherited member instead.
        /// </summary>
        internal new SAPSolverOptions.Process Value() { return (SAPSolverOptions.Process)Enum.Parse(typeof(SAPSolverOptions.Process), listBox.SelectedItem.ToString()); }
        internal void Set(SAPSolverOptions.Process value) { listBox.SelectedIndex = (int)value; }
    }
    /// <summary>Control to display and specify <see cref="ZenviNia.Structure.Units.Area"/></summary>
    public class AreaUnitUI : SSIenumUI
    {
        /// <summary>Initalises a new instance of the <see cref="AreaUnitUI"/> class </summary>
        public AreaUnitUI() { listBox.DataSource = Enum.GetNames(typeof(Units.Area)); listBox.SelectedIndex = 0; }
        /// <summary>
        /// The selected index is cast straight to the enum, so selecting the third name gives
        /// (Units.Area)2.
        /// </summary>
        internal Units.Area Value() { return (Units.Area)listBox.SelectedIndex; }
        internal void Set(Units.Area value) { listBox.SelectedIndex = (int)value; }
    }
    /// <summary>Control to display and specify <see cref="ZenviNia.Structure.StructNodeRestraint"/></summary>
    public class NodeRestraintUI : UserControl
    {
        private global::System.ComponentModel.IContainer components = null;
        private CheckBox enableXTrans;
        private CheckBox enableYTrans;
        private CheckBox enableZTrans;
        private CheckBox enableXRot;
        private CheckBox enableYRot;
        private CheckBox enableZRot;
        /// <summary>
        /// Holds the restraint being edited. Value() returns this same instance, and each handler
        /// replaces its Value.
        /// </summary>
        internal GH_NodeRestraint m_data = new GH_NodeRestraint();
        /// <summary>Initalises a new instance of the <see cref="NodeRestraintUI"/> class</summary>
        public NodeRestraintUI() 
        { 
            InitializeComponent(); 
        }
        internal GH_NodeRestraint Value() { return m_data; }
        internal void Set(GH_NodeRestraint value)
        {
            // Setting Checked below raises CheckedChanged whenever a box's state changes. Each
            // handler then rebuilds m_data.Value from flags that already match the boxes, so the
            // result keeps the same six flags.
            m_data = new GH_NodeRestraint(value);
            enableXTrans.Checked = m_data.Value.X;
            enableYTrans.Checked = m_data.Value.Y;
            enableZTrans.Checked = m_data.Value.Z;
            enableXRot.Checked = m_data.Value.XX;
            enableYRot.Checked = m_data.Value.YY;
            enableZRot.Checked = m_data.Value.ZZ;
        }
        /// <summary>
        /// Each handler builds a new StructNodeRestraint in the order X, Y, Z, XX, YY, ZZ. Five
        /// flags come from the current value and one comes from its own box.
        /// </summary>
        void valueXTransChanged(object sender, EventArgs e) { m_data.Value = new StructNodeRestraint(enableXTrans.Checked, m_data.Value.Y, m_data.Value.Z, m_data.Value.XX, m_data.Value.YY, m_data.Value.ZZ); }
        void valueYTransChanged(object sender, EventArgs e) { m_data.Value = new StructNodeRestraint(m_data.Value.X, enableYTrans.Checked, m_data.Value.Z, m_data.Value.XX, m_data.Value.YY, m_data.Value.ZZ); }
        void valueZTransChanged(object sender, EventArgs e) { m_data.Value = new StructNodeRestraint(m_data.Value.X, m_data.Value.Y, enableZTrans.Checked, m_data.Value.XX, m_data.Value.YY, m_data.Value.ZZ); }
        void valueXRotChanged(object sender, EventArgs e) { m_data.Value = new StructNodeRestraint(m_data.Value.X, m_data.Value.Y, m_data.Value.Z, enableXRot.Checked, m_data.Value.YY, m_data.Value.ZZ); }
        void valueYRotChanged(object sender, EventArgs e) { m_data.Value = new StructNodeRestraint(m_data.Value.X, m_data.Value.Y, m_data.Value.Z, m_data.Value.XX, enableYRot.Checked, m_data.Value.ZZ); }
        void valueZRotChanged(object sender, EventArgs e) { m_data.Value = new StructNodeRestraint(m_data.Value.X, m_data.Value.Y, m_data.Value.Z, m_data.Value.XX, m_data.Value.YY, enableZRot.Checked); }
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so only the base disposal runs here.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
            
        }
        /// <summary>
        /// Layout is suspended while the six boxes are placed in one column at x 18, with their
        /// TabIndex running 0 to 5 from top to bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.enableXTrans = new System.Windows.Forms.CheckBox();
            this.enableYTrans = new System.Windows.Forms.CheckBox();
            this.enableZTrans = new System.Windows.Forms.CheckBox();
            this.enableXRot = new System.Windows.Forms.CheckBox();
            this.enableYRot = new System.Windows.Forms.CheckBox();
            this.enableZRot = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // enableXTrans
            // 
            this.enableXTrans.AutoSize = true;
            this.enableXTrans.Location = new System.Drawing.Point(18, 16);
            this.enableXTrans.Name = "enableXTrans";
            this.enableXTrans.Size = new System.Drawing.Size(78, 17);
            this.enableXTrans.TabIndex = 0;
            this.enableXTrans.Text = "X trans.";
            this.enableXTrans.UseVisualStyleBackColor = true;
            this.enableXTrans.CheckedChanged += new System.EventHandler(valueXTransChanged);
            
            // 
            // enableYTrans
            // 
            this.enableYTrans.AutoSize = true;
            this.enableYTrans.Location = new System.Drawing.Point(18, 37);
            this.enableYTrans.Name = "enableYTrans";
            this.enableYTrans.Size = new System.Drawing.Size(78, 17);
            this.enableYTrans.TabIndex = 1;
            this.enableYTrans.Text = "Y trans.";
            this.enableYTrans.UseVisualStyleBackColor = true;
            this.enableYTrans.CheckedChanged += new System.EventHandler(valueYTransChanged);
            
            // 
            // enableZTrans
            // 
            this.enableZTrans.AutoSize = true;
            this.enableZTrans.Location = new System.Drawing.Point(18, 60);
            this.enableZTrans.Name = "enableZTrans";
            this.enableZTrans.Size = new System.Drawing.Size(78, 17);
            this.enableZTrans.TabIndex = 2;
            this.enableZTrans.Text = "Z trans.";
            this.enableZTrans.UseVisualStyleBackColor = true;
            this.enableZTrans.CheckedChanged += new System.EventHandler(valueZTransChanged);
            
            // 
            // enableXRot
            // 
            this.enableXRot.AutoSize = true;
            this.enableXRot.Location = new System.Drawing.Point(18, 83);
            this.enableXRot.Name = "enableXRot";
            this.enableXRot.Size = new System.Drawing.Size(85, 17);
            this.enableXRot.TabIndex = 3;
            this.enableXRot.Text = "XX rotation";
            this.enableXRot.UseVisualStyleBackColor = true;
            this.enableXRot.CheckedChanged += new System.EventHandler(valueXRotChanged);
            
            // 
            // enableYRot
            // 
            this.enableYRot.AutoSize = true;
            this.enableYRot.Location = new System.Drawing.Point(18, 106);
            this.enableYRot.Name = "enableYRot";
            this.enableYRot.Size = new System.Drawing.Size(85, 17);
            this.enableYRot.TabIndex = 4;
            this.enableYRot.Text = "YY rotation";
            this.enableYRot.UseVisualStyleBackColor = true;
            this.enableYRot.CheckedChanged += new System.EventHandler(valueYRotChanged);
            
            // 
            // enableZRot
            // 
            this.enableZRot.AutoSize = true;
            this.enableZRot.Location = new System.Drawing.Point(18, 129);
            this.enableZRot.Name = "enableZRot";
            this.enableZRot.Size = new System.Drawing.Size(85, 17);
            this.enableZRot.TabIndex = 5;
            this.enableZRot.Text = "ZZ rotation";
            this.enableZRot.UseVisualStyleBackColor = true;
            this.enableZRot.CheckedChanged += new System.EventHandler(valueZRotChanged);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.enableZRot);
            this.Controls.Add(this.enableYRot);
            this.Controls.Add(this.enableXRot);
            this.Controls.Add(this.enableZTrans);
            this.Controls.Add(this.enableYTrans);
            this.Controls.Add(this.enableXTrans);
            this.Name = "NodeRestraintUI";
            this.Size = new System.Drawing.Size(113, 161);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
namespace ZenviNia.GH
{
    /// <summary>Utility functions for ZenviNia</summary>
    public static partial class ggGHBasic
    {
        internal static string ggSCwarn() { return "33° symbol was not caught in xml!!!"; }
        internal static string ggSCbarCmt() { return "Create a structural bar member. This component uses 'dot' to individually select which modifiers to use. 'Modifiers' not connected to this component will be ignored."; }
        internal static string formatAsRemarks(string[] value)
        {
            // The first entry is an unnumbered heading and later entries are numbered from 1. For
            // example, {"Mode","Fast"} gives "<size=10>Mode</size><p><size=10>1: Fast</size>". An
            // empty array throws at value[0].
            string res = ("<size=10>" + value[0]);
            for (int ind = 1; ind < value.Length; ++ind)
                res += ("</size><p><size=10>" + ind + ": " + value[ind]);
            return res + "</size>";
        }
        internal static void AddNamedValues(Grasshopper.Kernel.Parameters.Param_Integer p, string[] values, bool noupdate) { AddNamedValues(p, values); }
        internal static void AddNamedValues(Grasshopper.Kernel.Parameters.Param_Integer p, string[] values)
        {
            // Each name gets its array index as its integer, so {"A","B"} maps A to 0 and B to 1,
            // matching the index casts used by the enum controls.
            for (int ind = 0; ind < values.Length; ++ind)
                p.AddNamedValue(values[ind], ind);
        }
        internal static string printTitle(string title) { return "<size=15>" + title + "</size>"; }
        internal static string printText(string value) { return "<size=10>" + value + "</size>"; }
        internal static bool isFilePath(string value, string ext, bool checkInclusion)
        {
            // Path.GetExtension returns the extension with its dot, so ext must include the dot,
            // e.g. ".xml". The comparison ignores case. When checkInclusion is true, the path must
            // also exist as a file or a directory.
            return (string.Compare(ext, Path.GetExtension(value), true) == 0 && (!checkInclusion || Directory.Exists(value) || File.Exists(value)));
        }
        internal static string prepareFilePath(string value, Grasshopper.Kernel.GH_Document doc, string extension, bool checkInclusion)
        {
            string file = doc.FilePath;
            // An empty value takes the document's folder and file name with the new extension, so
            // a document saved as model.gh with ".xml" gives model.xml beside it.
            if (string.IsNullOrEmpty(value))
            {
                if (string.IsNullOrEmpty(file))
                    throw new Exception("File path could not be determined");
                value = Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file) + extension);
            }
            else if (string.IsNullOrEmpty(Path.GetDirectoryName(value)))
            {
                // A bare file name with no folder is placed in the document's folder. An unsaved
                // document has no FilePath, so this throws.
                if (string.IsNullOrEmpty(file))
                    throw new Exception("File path could not be determined");
                value = Path.Combine(Path.GetDirectoryName(file), value);
            }
            // The value is lowercased only for this check, so "Out.XML" already matches ".xml" and
            // is left as it is. Otherwise the extension is appended.
            if(checkInclusion && !value.ToLower().EndsWith(extension))
                value = value + extension;
            return value;
        }
    }
}
