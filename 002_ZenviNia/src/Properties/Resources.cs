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
    internal class Resources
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
                    resourceMan = new System.Resources.ResourceManager(StringResources.Get(35277), typeof(Resources).Assembly);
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
    }
}
