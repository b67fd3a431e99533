/*
 * Provides small list-box pickers for enum values. SSIenumUI builds one scrolling ListBox. Each
 * subclass constructor runs after the base constructor has created that list, binds it to
 * Enum.GetNames of one enum type and sometimes preselects a row. GetValue and SetValue convert
 * between the row index and the enum in one of three ways: the index itself, the index shifted by
 * one, or Enum.Parse of the selected name. Enum.GetNames lists names in order of their underlying
 * values, so the index forms give the right value only when those values run contiguously from 0
 * or from 1.
 */
using ZenviNia.Structure;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SAP = ZenviNia.Structure.SAP;
namespace ZenviNia.Forms
{
    /// <summary>
    /// Has no GetValue or SetValue of its own; the subclasses add them for their enum types.
    /// </summary>
    public class SSIenumUI : UserControl
    {
        private IContainer components;
        /// <summary>
        /// Internal so the subclasses can set its DataSource and selection.
        /// </summary>
        internal ListBox listBox;

        public SSIenumUI()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The ListBox sits in Controls and is disposed by the base class, so only the components
        /// container is handled here, and only on an explicit dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes the list to 311 by 82 inside a 338 by 107 control. It keeps the vertical scrollbar
        /// shown and enables a horizontal one so long enum names stay readable. Items are filled
        /// later by the subclass.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox = new ListBox();
            this.SuspendLayout();
            // lstGeometry
            this.listBox.FormattingEnabled = true;
            this.listBox.Location = new System.Drawing.Point(12, 9);
            this.listBox.Name = "lstGeometry";
            this.listBox.ScrollAlwaysVisible = true;
            this.listBox.Size = new System.Drawing.Size(311, 82);
            this.listBox.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.listBox.HorizontalScrollbar = true;
            this.Controls.Add(this.listBox);
            this.Name = "GeometryUserControl";
            this.Size = new System.Drawing.Size(338, 107);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Maps Cardinal values on the assumption that they start at 1. Row 0 is value 1, so selecting
    /// the fifth row returns value 5.
    /// </summary>
    public class InsertPointUI : SSIenumUI
    {
        public InsertPointUI()
        {
            // The names must be bound before SelectedIndex is set, because setting an index on an
            // empty list throws.
            listBox.DataSource = Enum.GetNames(typeof(ZenviNia.Structure.SAP.SAPSect.Cardinal));
            listBox.SelectedIndex = 0;
        }
        internal ZenviNia.Structure.SAP.SAPSect.Cardinal GetValue()
        {
            return (SAP.SAPSect.Cardinal)(listBox.SelectedIndex + 1);
        }
        internal void SetValue(SAP.SAPSect.Cardinal value)
        {
            // SetValue(5) selects index 4. A value of 0 gives -1, which clears the selection. A
            // value past the last row makes the setter throw ArgumentOutOfRangeException.
            listBox.SelectedIndex = (int)value - 1;
        }
    }

    /// <summary>
    /// Reads the row index directly as the CARTAXIS value, so the enum must run 0, 1, 2 and so on.
    /// The default row 2 is the value with underlying 2.
    /// </summary>
    public class CartAxisUI : SSIenumUI
    {
        public CartAxisUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(CARTAXIS));
            listBox.SelectedIndex = 2;
        }
        internal CARTAXIS GetValue()
        {
            return (CARTAXIS)(listBox.SelectedIndex);
        }
        internal void SetValue(CARTAXIS value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }

    /// <summary>
    /// Same direct mapping and default row as CartAxisUI, applied to DIRECTION.
    /// </summary>
    public class DirectionUI : SSIenumUI
    {
        public DirectionUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(DIRECTION));
            listBox.SelectedIndex = 2;
        }
        internal DIRECTION GetValue()
        {
            return (DIRECTION)(listBox.SelectedIndex);
        }
        internal void SetValue(DIRECTION value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }

    /// <summary>
    /// No row is preselected here. If nothing is selected, GetValue casts -1 to the enum without
    /// throwing.
    /// </summary>
    public class RefAxisUI : SSIenumUI
    {
        public RefAxisUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(Structure.StructLoads.AxisReference));
        }
        internal Structure.StructLoads.AxisReference GetValue()
        {
            return (Structure.StructLoads.AxisReference)listBox.SelectedIndex;
        }
        internal void SetValue(Structure.StructLoads.AxisReference value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }

    /// <summary>
    /// Defaults to row 6, so TYPE needs at least seven names; with fewer, the constructor throws.
    /// </summary>
    public class StructLCTypeUI : SSIenumUI
    {
        public StructLCTypeUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(Structure.StructLoads.StructLoadCase.TYPE));
            listBox.SelectedIndex = 6;
        }
        internal Structure.StructLoads.StructLoadCase.TYPE GetValue()
        {
            return (Structure.StructLoads.StructLoadCase.TYPE)listBox.SelectedIndex;
        }
        internal void SetValue(Structure.StructLoads.StructLoadCase.TYPE value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }

    /// <summary>
    /// Direct mapping for combination types, starting on the first row.
    /// </summary>
    public class StructLComboTypeUI : SSIenumUI
    {
        public StructLComboTypeUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(Structure.StructLoads.StructLoadCaseCombination.Type));
            listBox.SelectedIndex = 0;
        }
        internal Structure.StructLoads.StructLoadCaseCombination.Type GetValue()
        {
            return (Structure.StructLoads.StructLoadCaseCombination.Type)listBox.SelectedIndex;
        }
        internal void SetValue(Structure.StructLoads.StructLoadCaseCombination.Type value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }
    /// <summary>
    /// Direct mapping with no preselected row, as in RefAxisUI.
    /// </summary>
    public class LoadTempBeamTypeUI : SSIenumUI
    {
        public LoadTempBeamTypeUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(Structure.StructLoads.StructLoadBeamTemp.TYPE));
        }
        internal Structure.StructLoads.StructLoadBeamTemp.TYPE GetValue()
        {
            return (Structure.StructLoads.StructLoadBeamTemp.TYPE)listBox.SelectedIndex;
        }
        internal void SetValue(Structure.StructLoads.StructLoadBeamTemp.TYPE value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }
    
    /// <summary>
    /// The steel, concrete, rebar, tendon, aluminium and cold-formed pickers all use the
    /// shift-by-one mapping, so their enums are read as starting at 1. For steel, row 2 reads back
    /// as value 3.
    /// </summary>
    public class StructureStandardSteelUI : SSIenumUI
    {
        public StructureStandardSteelUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.SapMaterial.SapMaterialStdSteel));
        }
        internal SAP.SapMaterial.SapMaterialStdSteel GetValue()
        {
            return (SAP.SapMaterial.SapMaterialStdSteel)(listBox.SelectedIndex + 1);
        }
        internal void SetValue(SAP.SapMaterial.SapMaterialStdSteel value)
        {
            // Inverse of GetValue: value 3 selects index 2. A value of 0 clears the selection
            // instead of selecting a row.
            listBox.SelectedIndex = (int)value - 1;
        }
    }
    public class StructureStandardConcreteUI : SSIenumUI
    {
        public StructureStandardConcreteUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.SapMaterial.SapMaterialStdConcrete));
        }
        internal SAP.SapMaterial.SapMaterialStdConcrete GetValue()
        {
            return (SAP.SapMaterial.SapMaterialStdConcrete)(listBox.SelectedIndex + 1);
        }
        internal void SetValue(SAP.SapMaterial.SapMaterialStdConcrete value)
        {
            listBox.SelectedIndex = (int)value - 1;
        }
    }
    public class StructureStandardRebarUI : SSIenumUI
    {
        public StructureStandardRebarUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.SapMaterial.SapMaterialStdRebar));
        }
        internal SAP.SapMaterial.SapMaterialStdRebar GetValue()
        {
            return (SAP.SapMaterial.SapMaterialStdRebar)(listBox.SelectedIndex + 1);
        }
        internal void SetValue(SAP.SapMaterial.SapMaterialStdRebar value)
        {
            listBox.SelectedIndex = (int)value - 1;
        }
    }
    public class StructureStandardTendonUI : SSIenumUI
    {
        public StructureStandardTendonUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.SapMaterial.SapMaterialStdTendon));
        }
        internal SAP.SapMaterial.SapMaterialStdTendon GetValue()
        {
            return (SAP.SapMaterial.SapMaterialStdTendon)(listBox.SelectedIndex + 1);
        }
        internal void SetValue(SAP.SapMaterial.SapMaterialStdTendon value)
        {
            listBox.SelectedIndex = (int)value - 1;
        }
    }
    /// <summary>
    /// Cable types go back to the direct index mapping, reading the enum as starting at 0.
    /// </summary>
    public class SAPCableTypeUI : SSIenumUI
    {
        public SAPCableTypeUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.SAPCableType));
        }
        internal SAP.SAPCableType GetValue()
        {
            return (SAP.SAPCableType)(listBox.SelectedIndex);
        }
        internal void SetValue(SAP.SAPCableType value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }
    public class StructureStandardAlumUI : SSIenumUI
    {
        public StructureStandardAlumUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.SapMaterial.SapMaterialStdAluminium));
        }
        internal SAP.SapMaterial.SapMaterialStdAluminium GetValue()
        {
            return (SAP.SapMaterial.SapMaterialStdAluminium)(listBox.SelectedIndex + 1);
        }
        internal void SetValue(SAP.SapMaterial.SapMaterialStdAluminium value)
        {
            listBox.SelectedIndex = (int)value - 1;
        }
    }
    public class StructureStandardColdFormedUI : SSIenumUI
    {
        public StructureStandardColdFormedUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.SapMaterial.SapMaterialStdColdFormed));
        }
        internal SAP.SapMaterial.SapMaterialStdColdFormed GetValue()
        {
            return (SAP.SapMaterial.SapMaterialStdColdFormed)(listBox.SelectedIndex + 1);
        }
        internal void SetValue(SAP.SapMaterial.SapMaterialStdColdFormed value)
        {
            listBox.SelectedIndex = (int)value - 1;
        }
    }
    /// <summary>
    /// Direct index mapping, as in SAPCableTypeUI.
    /// </summary>
    public class HingeUnloadingUI : SSIenumUI
    {
        public HingeUnloadingUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.SAPHingeUnloading));
        }
        internal SAP.SAPHingeUnloading GetValue()
        {
            return (SAP.SAPHingeUnloading)(listBox.SelectedIndex);
        }
        internal void SetValue(SAP.SAPHingeUnloading value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }
    public class SAPAutoSelectTypeUI : SSIenumUI
    {
        public SAPAutoSelectTypeUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.SAPAutoSelect.Type));
        }
        internal SAP.SAPAutoSelect.Type GetValue()
        {
            return (SAP.SAPAutoSelect.Type)(listBox.SelectedIndex);
        }
        internal void SetValue(SAP.SAPAutoSelect.Type value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }
    /// <summary>
    /// Direct index mapping; no default row is set here.
    /// </summary>
    public class GeometricNonLinearityUI : SSIenumUI
    {
        public GeometricNonLinearityUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.SAPGeometricNonLinearity));
        }
        internal SAP.SAPGeometricNonLinearity GetValue()
        {
            return (SAP.SAPGeometricNonLinearity)(listBox.SelectedIndex);
        }
        internal void SetValue(SAP.SAPGeometricNonLinearity value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }
    /// <summary>
    /// Direct index mapping for the DOF values.
    /// </summary>
    public class DOFUI : SSIenumUI
    {
        public DOFUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.SAPFullLoadApplicationControl.DOF));
        }
        internal SAP.SAPFullLoadApplicationControl.DOF GetValue()
        {
            return (SAP.SAPFullLoadApplicationControl.DOF)(listBox.SelectedIndex);
        }
        internal void SetValue(SAP.SAPFullLoadApplicationControl.DOF value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }

    /// <summary>
    /// Reads by name but writes by position.
    /// </summary>
    public class AreaTypeUI : SSIenumUI
    {
        public AreaTypeUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.ShellType));
            listBox.SelectedIndex = 0;
        }
        internal SAP.ShellType GetValue()
        {
            // Parsing the selected name gives the right value whatever the numeric values are. It
            // needs a selected row, because SelectedItem is null otherwise.
            return (SAP.ShellType)(Enum.Parse(typeof(SAP.ShellType), listBox.SelectedItem.ToString()));
        }
        internal void SetValue(SAP.ShellType value)
        {
            // Writing shifts by one, which matches a ShellType starting at 1: value 1 selects the
            // first row.
            listBox.SelectedIndex = (int)value - 1;
        }
    }

    /// <summary>
    /// Preselects the second row. SetValue uses the value directly as the index, which lines up
    /// only when PlaneType starts at 0.
    /// </summary>
    public class PlaneTypeUI : SSIenumUI
    {
        public PlaneTypeUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.PlaneType));
            listBox.SelectedIndex = 1;
        }
        internal SAP.PlaneType GetValue()
        {
            return (SAP.PlaneType)(Enum.Parse(typeof(SAP.PlaneType), listBox.SelectedItem.ToString()));
        }
        internal void SetValue(SAP.PlaneType value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }

    /// <summary>
    /// Preselects index 3, so AXIS needs at least four names. Like PlaneTypeUI, it reads by name
    /// and writes by position.
    /// </summary>
    public class SAPDiaphragmConstraintAxisUI : SSIenumUI
    {
        public SAPDiaphragmConstraintAxisUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.SAPConstraintAxis.AXIS));
            listBox.SelectedIndex = 3;
        }
        internal SAP.SAPConstraintAxis.AXIS GetValue()
        {
            return (SAP.SAPConstraintAxis.AXIS)(Enum.Parse(typeof(SAP.SAPConstraintAxis.AXIS), listBox.SelectedItem.ToString()));
        }
        internal void SetValue(SAP.SAPConstraintAxis.AXIS value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }

    /// <summary>
    /// Same name-read, position-write pair, starting on the first row.
    /// </summary>
    public class FaceAreaUI : SSIenumUI
    {
        public FaceAreaUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.AreaFace));
            listBox.SelectedIndex = 0;
        }
        internal SAP.AreaFace GetValue()
        {
            return (SAP.AreaFace)(Enum.Parse(typeof(SAP.AreaFace), listBox.SelectedItem.ToString()));
        }
        internal void SetValue(SAP.AreaFace value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }

    /// <summary>
    /// Starts with no row selected, so GetValue needs the user to pick a row or SetValue to run
    /// first.
    /// </summary>
    public class LoadPatternTypeUI : SSIenumUI
    {
        public LoadPatternTypeUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.SAPLoadPattern.LOADTYPE));
            listBox.SelectedIndex = -1;
        }
        /// <summary>
        /// With SelectedIndex at -1, SelectedItem is null and the ToString call throws
        /// NullReferenceException.
        /// </summary>
        internal SAP.SAPLoadPattern.LOADTYPE GetValue()
        {
            return (SAP.SAPLoadPattern.LOADTYPE)(Enum.Parse(typeof(SAP.SAPLoadPattern.LOADTYPE), listBox.SelectedItem.ToString()));
        }
        internal void SetValue(SAP.SAPLoadPattern.LOADTYPE value)
        {
            // Shifts by one, so a LOADTYPE of 1 selects the first row.
            listBox.SelectedIndex = (int)value - 1;
        }
    }

    /// <summary>
    /// Name-based read and position-based write, starting on the first row. SetValue assumes
    /// Variation values begin at 0.
    /// </summary>
    public class NonPrismaticVariationUI : SSIenumUI
    {
        public NonPrismaticVariationUI()
        {
            listBox.DataSource = Enum.GetNames(typeof(SAP.SapSectNonPrismatic.Variation));
            listBox.SelectedIndex = 0;
        }
        internal SAP.SapSectNonPrismatic.Variation GetValue()
        {
            return (SAP.SapSectNonPrismatic.Variation)(Enum.Parse(typeof(SAP.SapSectNonPrismatic.Variation), listBox.SelectedItem.ToString()));
        }
        internal void SetValue(SAP.SapSectNonPrismatic.Variation value)
        {
            listBox.SelectedIndex = (int)value;
        }
    }
}
