using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.CodeDom.Compiler;
using System.Diagnostics;
namespace ZenviNia.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    internal partial class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new BlankImageManager(StringResources.Get(35277), typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static Bitmap Image01
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35246), resourceCulture);
            }
        }

        internal static Bitmap Image02
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35124), resourceCulture);
            }
        }

        internal static Bitmap Image03
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35087), resourceCulture);
            }
        }

        internal static Bitmap Image04
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35103), resourceCulture);
            }
        }

        internal static Bitmap Image05
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35565), resourceCulture);
            }
        }

        internal static Bitmap Image06
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35576), resourceCulture);
            }
        }

        internal static Bitmap Image07
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35572), resourceCulture);
            }
        }

        internal static Bitmap Image08
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35533), resourceCulture);
            }
        }

        internal static Bitmap Image09
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35524), resourceCulture);
            }
        }

        internal static Bitmap Image10
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35549), resourceCulture);
            }
        }

        internal static Bitmap Image11
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35496), resourceCulture);
            }
        }

        internal static Bitmap Image12
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35491), resourceCulture);
            }
        }

        internal static Bitmap Image13
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35505), resourceCulture);
            }
        }

        internal static Bitmap Image14
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35471), resourceCulture);
            }
        }

        internal static Bitmap Image15
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35725), resourceCulture);
            }
        }

        internal static Bitmap Image16
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(35636), resourceCulture);
            }
        }

        internal static Bitmap Image17
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(33992), resourceCulture);
            }
        }

        internal static Bitmap Image18
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(33981), resourceCulture);
            }
        }

        internal static Bitmap Image19
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(33923), resourceCulture);
            }
        }

        internal static Bitmap Image20
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(33947), resourceCulture);
            }
        }

        internal static Bitmap Image21
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(33942), resourceCulture);
            }
        }

        internal static Bitmap Image22
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(33852), resourceCulture);
            }
        }

        internal static Bitmap Image23
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(33847), resourceCulture);
            }
        }

        internal static Bitmap Image24
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject(StringResources.Get(33793), resourceCulture);
            }
        }

        // The images themselves are not part of the source: each icon is a blank 24x24 bitmap.
        internal static Bitmap BlankIcon()
        {
            return new Bitmap(24, 24);
        }

        internal static Bitmap AreaLoad => BlankIcon();
        internal static Bitmap Attribute1DSteel => BlankIcon();
        internal static Bitmap Create1DSteel => BlankIcon();
        internal static Bitmap DecomposeStructuralFrame => BlankIcon();
        internal static Bitmap FpropRef => BlankIcon();
        internal static Bitmap Frame => BlankIcon();
        internal static Bitmap GG_beambllf => BlankIcon();
        internal static Bitmap LoadCaseRef => BlankIcon();
        internal static Bitmap Load_Beam_Patch_16 => BlankIcon();
        internal static Bitmap Load_Beam_Thermal_Type_24x24 => BlankIcon();
        internal static Bitmap MaterialRef => BlankIcon();
        internal static Bitmap Node => BlankIcon();
        internal static Bitmap ResultForceMomentDecompose => BlankIcon();
        internal static Bitmap ResultGlobalReaction => BlankIcon();
        internal static Bitmap SAP_DesignCode => BlankIcon();
        internal static Bitmap ShellPropRef => BlankIcon();
        internal static Bitmap SolidY => BlankIcon();
        internal static Bitmap UnderConstruction => BlankIcon();
        internal static Bitmap _0a53 => BlankIcon();
        internal static Bitmap _113 => BlankIcon();
        internal static Bitmap _303 => BlankIcon();
        internal static Bitmap _5e2f9886_e1a3_4357_90df_b72ac5f11e77 => BlankIcon();
        internal static Bitmap _83 => BlankIcon();
        internal static Bitmap areaMeshDivide => BlankIcon();
        internal static Bitmap areaMeshGeneralDivide => BlankIcon();
        internal static Bitmap bdv => BlankIcon();
        internal static Bitmap cdia => BlankIcon();
        internal static Bitmap createOrFindNode => BlankIcon();
        internal static Bitmap ecc => BlankIcon();
        internal static Bitmap ggCreateFrameSectionDesignerShape => BlankIcon();
        internal static Bitmap ggCreateNewStage => BlankIcon();
        internal static Bitmap ggDecompose => BlankIcon();
        internal static Bitmap ggNodeSupport => BlankIcon();
        internal static Bitmap ggStageAddOp => BlankIcon();
        internal static Bitmap gggload => BlankIcon();
        internal static Bitmap gggopt => BlankIcon();
        internal static Bitmap gggrem => BlankIcon();
        internal static Bitmap gggsecp => BlankIcon();
        internal static Bitmap htwL => BlankIcon();
        internal static Bitmap iSectionParameter => BlankIcon();
        internal static Bitmap icon_Axis => BlankIcon();
        internal static Bitmap icon_SAPCreateLink => BlankIcon();
        internal static Bitmap icon_StationFrame => BlankIcon();
        internal static Bitmap load_nodal => BlankIcon();
        internal static Bitmap sgr => BlankIcon();
        internal static Bitmap ssa => BlankIcon();
        internal static Bitmap template => BlankIcon();
        internal static Bitmap tendon => BlankIcon();
        internal static Bitmap tfh => BlankIcon();
        internal static Bitmap tfo => BlankIcon();
        internal static Bitmap tgt => BlankIcon();
        internal static Bitmap tgu => BlankIcon();
        internal static Bitmap tgv => BlankIcon();
        internal static Bitmap tgw => BlankIcon();
        internal static Bitmap tgx => BlankIcon();
        internal static Bitmap tgy => BlankIcon();
        internal static Bitmap tgz => BlankIcon();
        internal static Bitmap th => BlankIcon();
        internal static Bitmap tha => BlankIcon();
        internal static Bitmap thb => BlankIcon();
        internal static Bitmap thc => BlankIcon();
        internal static Bitmap thd => BlankIcon();
        internal static Bitmap the => BlankIcon();
        internal static Bitmap thf => BlankIcon();
        internal static Bitmap thg => BlankIcon();
        internal static Bitmap thh => BlankIcon();
        internal static Bitmap thi => BlankIcon();
        internal static Bitmap thj => BlankIcon();
        internal static Bitmap thl => BlankIcon();
        internal static Bitmap thm => BlankIcon();
        internal static Bitmap thn => BlankIcon();
        internal static Bitmap tho => BlankIcon();
        internal static Bitmap tho_16x16 => BlankIcon();
        internal static Bitmap tho_nax_16x16 => BlankIcon();
        internal static Bitmap thpt => BlankIcon();
        internal static Bitmap thq => BlankIcon();
        internal static Bitmap tlh => BlankIcon();
        internal static Bitmap vehicleSM => BlankIcon();

        private sealed class BlankImageManager : System.Resources.ResourceManager
        {
            internal BlankImageManager(string baseName, System.Reflection.Assembly assembly) : base(baseName, assembly)
            {
            }

            public override object GetObject(string name, CultureInfo culture)
            {
                return BlankIcon();
            }
        }
    }
}
