/*
 * Provides Grasshopper canvas buttons and two hidden "bake" objects that share a context menu of
 * export and model actions. The attributes class makes its component taller and draws one or two
 * clickable capsules under it. A left press inside a capsule sets its Activate flag and captures
 * the mouse; releasing inside the same capsule clears the flag and expires the owner's solution,
 * and Render reads the flags to pick the capsule colour. Both bake classes send their menu actions
 * to pelnoVan, ggGHComp and ggGuidComp. They read their options from the document-level settings
 * object returned by ggGHSettingsDocObject.EnsureSettings.
 */
using System;
using System.Drawing;
using System.Linq;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Rhino;
namespace ZenviNia.GH
{
    /// <summary>
    /// Component attributes that add one or two full-width button strips, each 22 pixels high,
    /// below the standard component body. Layout works out the rectangles, Render draws them, and
    /// the mouse handlers test clicks against them.
    /// </summary>
    public class ggGHButtonComponent_Attributes : GH_ComponentAttributes
    {
        string symbolText1, symbolText2;
        /// <summary>
        /// Set to true only in the constructor, and only when a non-empty second label is given.
        /// Layout and Render both branch on it.
        /// </summary>
        readonly bool twoButtons;
        Rectangle symbolText1_Bounds__, symbolText2_Bounds__;
        /// <summary>
        /// Pressed state of the first and second button. A mouse-down inside the button sets it and
        /// a mouse-up inside the button clears it. Render draws a set button grey and an unset one
        /// black.
        /// </summary>
        public bool Activate, Activate2;
        private Rectangle symbolText1_Bounds
        {
            get { return symbolText1_Bounds__; }
            set { symbolText1_Bounds__ = value; }
        }
        private Rectangle symbolText2_Bounds
        {
            get { return symbolText2_Bounds__; }
            set { symbolText2_Bounds__ = value; }
        }
        /// <summary>
        /// When the second label is null or empty, twoButtons stays false, the second label is
        /// never stored and only one strip is laid out.
        /// </summary>
        public ggGHButtonComponent_Attributes(GH_Component owner, string buttonText1, string buttonText2) : base(owner)
        {
            symbolText1 = buttonText1;
            if (!string.IsNullOrEmpty(buttonText2))
            {
                twoButtons = true;
                symbolText2 = buttonText2;
            }
        }
        /// <summary>
        /// The body is laid out by the base first, then stretched down by 22 pixels per button.
        /// Example: base bounds at Y=100, height 40, one button. The new height is 62 and the
        /// bottom is 162. The strip starts at Y=140 and Inflate(-2,-2) turns it into Y=142, height
        /// 18, inset 2 pixels on each side.
        /// </summary>
        protected override void Layout()
        {
            base.Layout();
            Rectangle rectangle = GH_Convert.ToRectangle(Bounds);
            if (!twoButtons)
            {
                int hExtension = 1;
                rectangle.Height += 22 * hExtension;
                Rectangle rectangle2 = rectangle;
                rectangle2.Y = rectangle2.Bottom - 22 * hExtension;
                rectangle2.Height = 22;
                rectangle2.Inflate(-2, -2);
                symbolText1_Bounds = rectangle2;
            }
            else
            {
                // With two buttons the body grows by 44, so for the same example the bottom is
                // 184. The first strip starts 44 above the bottom (Y=140, drawn 142 to 160) and
                // the second strip starts 22 above it (Y=162, drawn 164 to 182).
                int hExtension = 2;
                rectangle.Height += 22 * hExtension;
                Rectangle rectangle3 = rectangle;
                rectangle3.Y = rectangle3.Bottom - 22 * hExtension;
                rectangle3.Height = 22;
                rectangle3.Inflate(-2, -2);
                symbolText1_Bounds = rectangle3;

                Rectangle rectangle4 = rectangle;
                rectangle4.Y = rectangle4.Bottom - 22;
                rectangle4.Height = 22;
                rectangle4.Inflate(-2, -2);
                symbolText2_Bounds = rectangle4;
            }
            // Bounds is written back last, so the taller rectangle is the one the canvas uses.
            // Both strips were measured from it, which keeps them inside the object.
            Bounds = rectangle;
        }
        /// <summary>
        /// Capsules are drawn only on the Objects channel and after the base render, so they sit on
        /// top of the normal component body. Wires and other channels are left to the base.
        /// </summary>
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (channel == GH_CanvasChannel.Objects)
            {
                // Both corner-radius and highlight arguments stay fixed; only the palette changes
                // with the pressed state, grey while held and black otherwise.
                GH_Capsule capsule = Activate ? GH_Capsule.CreateTextCapsule(symbolText1_Bounds, symbolText1_Bounds, GH_Palette.Grey, symbolText1, 2, 0) : GH_Capsule.CreateTextCapsule(symbolText1_Bounds, symbolText1_Bounds, GH_Palette.Black, symbolText1, 2, 0);
                capsule.Render(graphics, Selected, Owner.Locked, false);
                // A new capsule is created on every render pass and disposed at once, so none is
                // kept between frames.
                capsule.Dispose();
                if (twoButtons)
                {
                    GH_Capsule capsule2 = Activate2 ? GH_Capsule.CreateTextCapsule(symbolText2_Bounds, symbolText2_Bounds, GH_Palette.Grey, symbolText2, 2, 0) : GH_Capsule.CreateTextCapsule(symbolText2_Bounds, symbolText2_Bounds, GH_Palette.Black, symbolText2, 2, 0);
                    capsule2.Render(graphics, Selected, Owner.Locked, false);
                    capsule2.Dispose();
                }
            }
        }
        /// <summary>
        /// A left release inside a button expires the owner's solution with recompute, clears that
        /// button's pressed flag and redraws the canvas. The first button is tested first. Releases
        /// anywhere else, or with another mouse button, go to the base handler.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            switch (e.Button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    RectangleF rectangleF = symbolText1_Bounds;
                    if (rectangleF.Contains(e.CanvasLocation))
                    {
                        Owner.ExpireSolution(true);
                        Activate = false;
                        sender.Refresh();
                        return GH_ObjectResponse.Handled;
                    }
                    // In single-button mode symbolText2_Bounds is never assigned and stays an
                    // empty rectangle. Contains returns false for zero width, so this branch
                    // cannot fire.
                    RectangleF rectangleF2 = symbolText2_Bounds;
                    if (rectangleF2.Contains(e.CanvasLocation))
                    {
                        Owner.ExpireSolution(true);
                        Activate2 = false;
                        sender.Refresh();
                        return GH_ObjectResponse.Handled;
                    }
                    break;
            }
            return base.RespondToMouseUp(sender, e);
        }
        /// <summary>
        /// A left press inside a button marks it pressed and redraws. Returning Capture makes the
        /// canvas send the matching mouse-up to these attributes even if the pointer has moved.
        /// Presses outside both buttons fall through to the base handler.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            switch (e.Button)
            {
                case System.Windows.Forms.MouseButtons.Left:
                    {
                        RectangleF rectangleF = symbolText1_Bounds;
                        if (rectangleF.Contains(e.CanvasLocation))
                        {
                            Activate = true;
                            sender.Refresh();
                            return GH_ObjectResponse.Capture;
                        }
                        RectangleF rectangleF2 = symbolText2_Bounds;
                        if (rectangleF2.Contains(e.CanvasLocation))
                        {
                            Activate2 = true;
                            sender.Refresh();
                            return GH_ObjectResponse.Capture;
                        }

                        break;
                    }
            }

            return base.RespondToMouseDown(sender, e);
        }
    }

    /// <summary>
    /// Hidden bake component whose toolbar button is labelled "Export". Its context menu either
    /// asks for a solve, through menuActivated, or calls export, open, new-model and SSI actions
    /// directly.
    /// </summary>
    public abstract class ggBakeAbstract : ggGHButtonComponentSolveBase, IGH_StateAwareObject
    {
        /// <summary>
        /// Set in Read to the most recently deserialized instance, so it refers to the last one
        /// loaded and not necessarily to one still on the canvas.
        /// </summary>
        internal static ggBakeAbstract activeComponent = null;
        static string _description = "Bakealizes to not one but two common and multi-level analysis formats (CIS/2 and SAF)";
        /// <summary>
        /// One-shot request flag. Menu_Clicked sets it before expiring the solution, and
        /// MenuActivate consumes it.
        /// </summary>
        internal bool menuActivated;
        internal ZenviNia.Structure.LicenseLevel MenuSelectLicense;
        public ggBakeAbstract() : base(ggGHConstants.AppName + " Bake", "Bake", _description, ggGHConstants.Category, ggGHConstants.SubCategory)
        { }
        /// <summary>
        /// Returns true once after each "Bake to Managing Client" click and resets the flag in the
        /// same call. A second call during the same solve, or any later solve, returns false until
        /// the menu is used again.
        /// </summary>
        protected bool MenuActivate()
        {
            if (menuActivated)
            {
                menuActivated = false;
                return true;
            }
            return false;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tgv; } }
        public override string getButtonText() { return "Export"; }
        /// <summary>
        /// Loading any state string, including an empty one, only expires the solution without
        /// recompute; the state text itself is not read.
        /// </summary>
        public void LoadState(string state)
        {
          ExpireSolution(false);
        }
        /// <summary>
        /// Checkable items take their checked state from the current flag value when the menu
        /// opens. This is why the toggles need no separate refresh. "Bake to Managing Client" is
        /// always shown unchecked.
        /// </summary>
        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);

            ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
            Menu_AppendItem(menu, "Suppress Limited License Pop-up", LicenseToggle, true, pelnoVan.LicenseSuppression);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Bake to Managing Client", Menu_Clicked, true, false);
            System.Windows.Forms.ToolStripMenuItem baketoIFC = Menu_AppendItem(menu, "Write to Industry Foundation Class (IFC) File");
            Menu_AppendItem(baketoIFC.DropDown, "IFC 4", BakeToIFC4);
            Menu_AppendItem(baketoIFC.DropDown, "IFC 2x3", BakeToIFC2x3);
            Menu_AppendItem(menu, "Open " + ggGlobal.SAP, OpenMenu_Clicked);
            Menu_AppendItem(menu, "New " + ggGlobal.SAP + " Model", NewMenu_Clicked);
            System.Windows.Forms.ToolStripMenuItem selectssi = Menu_AppendItem(menu, ggGHConstants.AppName + " SSI");
            Menu_AppendItem(selectssi.DropDown, "Select " + ggGHConstants.AppName + " SSI", SelectSSI);
            Menu_AppendItem(selectssi.DropDown, "Enable " + ggGHConstants.AppName + " SSI", EnableSSI);
            Menu_AppendItem(selectssi.DropDown, "Disable " + ggGHConstants.AppName + " SSI", DisableSSI);
            Menu_AppendItem(selectssi.DropDown, "Enable Preview " + ggGHConstants.AppName + " SSI", EnablePreviewSSI);
            Menu_AppendItem(selectssi.DropDown, "Disable Preview " + ggGHConstants.AppName + " SSI", DisablePreviewSSI);
            Menu_AppendItem(menu, "Minimize Unique IDs", MinimizeUniqueIDs);
        }
        protected void LicenseToggle(object sender, EventArgs e) { pelnoVan.LicenseSuppression = !pelnoVan.LicenseSuppression; }
        /// <summary>
        /// The flag must be set before ExpireSolution(true). Then the solve that follows sees
        /// MenuActivate() return true.
        /// </summary>
        protected void Menu_Clicked(object sender, EventArgs e)
        {
            menuActivated = true;
            this.ExpireSolution(true);
        }
        protected void SelectSSI(object sender, EventArgs e) { ggGHComp.SelectSSI(OnPingDocument()); }
        protected void DisableSSI(object sender, EventArgs e) { ggGHComp.enableSSI(OnPingDocument(), false); }
        protected void EnableSSI(object sender, EventArgs e) { ggGHComp.enableSSI(OnPingDocument(), true); }
        protected void DisablePreviewSSI(object sender, EventArgs e) { ggGHComp.previewStatusSSI(OnPingDocument(), true); }
        protected void EnablePreviewSSI(object sender, EventArgs e) { ggGHComp.previewStatusSSI(OnPingDocument(), false); }
        protected void MinimizeUniqueIDs(object sender, EventArgs e) { ggGuidComp.MinimizeUniqueIds(OnPingDocument()); }
        protected void BakeToIFC4(object sender, EventArgs e) { pelnoVan.ExportToIFC(Ifc.ModelView.Ifc4DesignTransfer, "", new ZenviNia.Structure.StructureAnalysisModel.ConvertToIfcOptions()); }
        protected void BakeToIFC2x3(object sender, EventArgs e) { pelnoVan.ExportToIFC(Ifc.ModelView.Ifc2x3Coordination, "", new ZenviNia.Structure.StructureAnalysisModel.ConvertToIfcOptions()); }
        protected void OpenMenu_Clicked(object sender, EventArgs e) { pelnoVan.remoteOpen("", false); }
        protected void NewMenu_Clicked(object sender, EventArgs e) { pelnoVan.comNew(MenuSelectLicense, false); }
        /// <summary>
        /// Restores PlaceInClipboard into the document settings only when the key exists in the
        /// file. Otherwise the existing setting is kept. The base Read runs last to restore the
        /// standard component data.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
          activeComponent = this;
          bool b = false; 
          ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
          if(reader.TryGetBoolean("PlaceInClipboard", ref b))
            settings.BakeOptions.PlaceInClipboard = b;
          return base.Read(reader);
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
          return base.Write(writer);
        }
    }
    /// <summary>
    /// Hidden floating parameter of string type. Its menu can bake directly through RunScript,
    /// change model units and toggle the new-model, tag and license options. Its unit and id
    /// settings are saved with the Grasshopper file.
    /// </summary>
    public class GH_GGBakeStructure : GH_Param<GH_String>, IGH_StateAwareObject
    {
        /// <summary>
        /// Points to the instance most recently deserialized by Read.
        /// </summary>
        internal static GH_GGBakeStructure activeComponent = null;
        /// <summary>
        /// The only value this parameter outputs; see CollectVolatileData_Custom.
        /// </summary>
        internal string activeString = "";
        /// <summary>
        /// Flipped by SwitchBaked and restored from the "MaintainUniqueIds" key in Read.
        /// </summary>
        internal bool maintainUniqueIds = true;
        /// <summary>
        /// Double-clicking the switch turns keeping the ids unique on or off.
        /// </summary>
        internal void SwitchBaked()
        {
            maintainUniqueIds = !maintainUniqueIds;
        }
        public GH_GGBakeStructure() : base(new GH_InstanceDescription(ggGHConstants.AppName + " Transfer", ggGHConstants.AppName + "Transfer", "Bake structural model", ggGHConstants.Category, ggGHConstants.SubCategory)) { }
        public GH_GGBakeStructure(GH_InstanceDescription description) : base(description) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        /// <summary>
        /// Bakes with the document's current BakeOptions. pelnoVan.bakeVirtual reports a problem
        /// through the owner string, and a non-empty result is shown as an error balloon on this
        /// parameter; an empty string adds no message.
        /// </summary>
        internal void RunScript()
        {
            ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
            string owner = "";
            bool write = pelnoVan.bakeVirtual(settings.BakeOptions, ref owner);
            if (!string.IsNullOrEmpty(owner)) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, owner);
        }
        /// <summary>
        /// Volatile data is cleared and then replaced by exactly one GH_String holding
        /// activeString, so the parameter always carries a single item and never accumulates values
        /// across solves.
        /// </summary>
        protected override void CollectVolatileData_Custom()
        {
            m_data.Clear();
            m_data.Append(new GH_String(activeString));
        }
        public override void CreateAttributes() { m_attributes = new GH_GGBakeSwitchAttributes(this); }
        public void LoadState(string state) { ExpireSolution(false); }

        /// <summary>
        /// Settings is fetched so the "New Model" item can show the stored NewFile flag as its
        /// check state. The units submenu lists every UNITS enum name as a checkable item.
        /// </summary>
        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            Menu_AppendSeparator(menu);

            ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
            System.Windows.Forms.ToolStripMenuItem unitsMenu = Menu_AppendItem(menu, "Model Units");
            EventHandler unitsHandler = new EventHandler(UpdateUnits);
            // The checked entry is found by position: index Units-1 in declaration order. This
            // assumes the enum values run 1, 2, 3… in declaration order. Example: a Units value of
            // 3 checks the third listed name (index 2).
            int selUnits = (int)pelnoVan.Units - 1;
            string[] items = Enum.GetNames(typeof(ZenviNia.Structure.StructureAnalysisModel.UNITS));
            for (int i = 0; i < items.Length; i++)
                Menu_AppendItem(unitsMenu.DropDown, items[i], unitsHandler, true, selUnits == i);
            Menu_AppendItem(menu, "New Model", NewModelToggle, true, settings.BakeOptions.NewFile);
            Menu_AppendItem(menu, "Update Tags", UpdateTagToggle, true, pelnoVan.UpdateTag);
            Menu_AppendItem(menu, "Suppress Limited License Pop-up", LicenseToggle, true, pelnoVan.LicenseSuppression);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Bake to Managing Client", Menu_Clicked, true, false);
            System.Windows.Forms.ToolStripMenuItem baketoIFC = Menu_AppendItem(menu, "Write to Industry Foundation Class (IFC) File");
            Menu_AppendItem(baketoIFC.DropDown, "IFC 4", BakeToIFC4);
            Menu_AppendItem(baketoIFC.DropDown, "IFC 2x3", BakeToIFC2x3);
            Menu_AppendItem(menu, "Open Model", OpenMenu_Clicked);
            Menu_AppendItem(menu, "Create Model", NewMenu_Clicked);
            System.Windows.Forms.ToolStripMenuItem selectssi = Menu_AppendItem(menu, ggGHConstants.AppName + " SSI");
            Menu_AppendItem(selectssi.DropDown, "Select " + ggGHConstants.AppName + " SSI", SelectSSI);
            Menu_AppendItem(selectssi.DropDown, "Enable " + ggGHConstants.AppName + " SSI", EnableSSI);
            Menu_AppendItem(selectssi.DropDown, "Disable " + ggGHConstants.AppName + " SSI", DisableSSI);
            Menu_AppendItem(selectssi.DropDown, "Enable Preview " + ggGHConstants.AppName + " SSI", EnablePreviewSSI);
            Menu_AppendItem(selectssi.DropDown, "Disable Preview " + ggGHConstants.AppName + " SSI", DisablePreviewSSI);
            Menu_AppendItem(menu, "Minimize Unique IDs", MinimizeUniqueIDs);
        }
        /// <summary>
        /// Turns the clicked item's text back into a UNITS value. A sender that is not a menu item,
        /// or text that is not an enum name, throws inside the try and is ignored, leaving Units
        /// unchanged.
        /// </summary>
        protected void UpdateUnits(object sender, EventArgs e)
        {
            System.Windows.Forms.ToolStripMenuItem item = sender as System.Windows.Forms.ToolStripMenuItem;
            try
            {
                pelnoVan.Units = (ZenviNia.Structure.StructureAnalysisModel.UNITS)Enum.Parse(typeof(ZenviNia.Structure.StructureAnalysisModel.UNITS), item.Text);
            }
            catch (Exception ) { }
        }
        protected void ClipboardToggle(object sender, EventArgs e) 
        {
            ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
            settings.BakeOptions.PlaceInClipboard = !settings.BakeOptions.PlaceInClipboard;
        }
        protected void NewModelToggle(object sender, EventArgs e)
        {
            ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
            settings.BakeOptions.NewFile = !settings.BakeOptions.NewFile;
        }
        protected void UpdateTagToggle(object sender, EventArgs e) { pelnoVan.UpdateTag = !pelnoVan.UpdateTag; }
        protected void LicenseToggle(object sender, EventArgs e) { pelnoVan.LicenseSuppression = !pelnoVan.LicenseSuppression; }
        /// <summary>
        /// Unlike ggBakeAbstract, which only sets a flag and expires its solution, this bakes
        /// immediately on the UI thread through RunScript.
        /// </summary>
        protected void Menu_Clicked(object sender, EventArgs e) { RunScript(); }
        protected void SelectSSI(object sender, EventArgs e) { ggGHComp.SelectSSI(OnPingDocument()); }
        protected void DisableSSI(object sender, EventArgs e) { ggGHComp.enableSSI(OnPingDocument(), false); }
        protected void EnableSSI(object sender, EventArgs e) { ggGHComp.enableSSI(OnPingDocument(), true); }
        protected void DisablePreviewSSI(object sender, EventArgs e) { ggGHComp.previewStatusSSI(OnPingDocument(), true); }
        protected void EnablePreviewSSI(object sender, EventArgs e) { ggGHComp.previewStatusSSI(OnPingDocument(), false); }
        protected void MinimizeUniqueIDs(object sender, EventArgs e) { ggGuidComp.MinimizeUniqueIds(OnPingDocument()); }
        protected void BakeToIFC4(object sender, EventArgs e) { pelnoVan.ExportToIFC(Ifc.ModelView.Ifc4DesignTransfer, "", new ZenviNia.Structure.StructureAnalysisModel.ConvertToIfcOptions()); }
        protected void BakeToIFC2x3(object sender, EventArgs e) { pelnoVan.ExportToIFC(Ifc.ModelView.Ifc2x3Coordination, "", new ZenviNia.Structure.StructureAnalysisModel.ConvertToIfcOptions()); }
        protected void OpenMenu_Clicked(object sender, EventArgs e) { pelnoVan.remoteOpen("", false); }
        protected void NewMenu_Clicked(object sender, EventArgs e) { pelnoVan.comNew(ZenviNia.Structure.LicenseLevel.NOTDEFINED, false); }
        /// <summary>
        /// Each option is applied only when its key is present. The shared b variable may keep a
        /// value from an earlier read, but it is used only after a successful TryGetBoolean. The
        /// base Read runs last.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            activeComponent = this;
            bool b = false;
            ggGHSettingsDocObject settings = ggGHSettingsDocObject.EnsureSettings(this);
            if (reader.TryGetBoolean("MaintainUniqueIds", ref b))
                maintainUniqueIds = b;
            if (reader.TryGetBoolean("PlaceInClipboard", ref b))
                settings.BakeOptions.PlaceInClipboard = b;
            if (reader.TryGetBoolean("NewFile", ref b))
                settings.BakeOptions.NewFile = b;
            string s = "";
            // A stored unit name is parsed back with Enum.Parse, and a name that does not parse is
            // ignored. With no stored units, the active Rhino document's unit system chooses a
            // default instead.
            if (reader.TryGetString("Units", ref s))
            {
                try { pelnoVan.Units = (ZenviNia.Structure.StructureAnalysisModel.UNITS)Enum.Parse(typeof(ZenviNia.Structure.StructureAnalysisModel.UNITS), s); }
                catch { }
            }
            else if (RhinoDoc.ActiveDoc != null) switch (RhinoDoc.ActiveDoc.ModelUnitSystem)
                {
                    // Only inches, feet and millimetres map to a unit set: inches to kip_in_F,
                    // feet to kip_ft_F, millimetres to kN_mm_C. Any other Rhino unit system, or no
                    // active document, leaves pelnoVan.Units as it was.
                    case Rhino.UnitSystem.Inches:
                        pelnoVan.Units = ZenviNia.Structure.StructureAnalysisModel.UNITS.kip_in_F;
                        break;
                    case Rhino.UnitSystem.Feet:
                        pelnoVan.Units = ZenviNia.Structure.StructureAnalysisModel.UNITS.kip_ft_F;
                        break;
                    case Rhino.UnitSystem.Millimeters:
                        pelnoVan.Units = ZenviNia.Structure.StructureAnalysisModel.UNITS.kN_mm_C;
                        break;
                }
            return base.Read(reader);
        }
        /// <summary>
        /// An empty state string is saved, and LoadState only expires the solution, so nothing
        /// extra is carried through undo or state changes.
        /// </summary>
        public string SaveState()
        {
          return "";
        }
        /// <summary>
        /// Units are written as the enum name, which is the form the Read branch parses. The base
        /// Write must still run afterwards to save the standard parameter data.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { writer.SetBoolean("MaintainUniqueIds", pelnoVan.UpdateTag); writer.SetString("Units", pelnoVan.Units.ToString()); return base.Write(writer); }


        public override Grasshopper.Kernel.GH_ParamData DataType { get { return Grasshopper.Kernel.GH_ParamData.remote; } }
        /// <summary>
        /// Floating kind lets this parameter stand alone on the canvas rather than being tied to a
        /// component's inputs or outputs.
        /// </summary>
        public override GH_ParamKind Kind { get { return GH_ParamKind.floating; } }
        public override Guid ComponentGuid { get { return new Guid("a1c4cde2-9178-4535-9f78-b77a5957c306"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tgv; } }
        public override bool IconCapableUI { get { return false; } }
    }

}
