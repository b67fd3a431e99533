/*
 * Presents the SapSectNonPrismatic Variation enum to Grasshopper through GH_SSIEnum, and a
 * parameterless instance holds LINEAR.
 */
using ZenviNia.Structure;
using SAP = ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    public class GH_NonPrismaticVariation : GH_SSIEnum<SAP.SapSectNonPrismatic.Variation>
    {
        public GH_NonPrismaticVariation() : base(SAP.SapSectNonPrismatic.Variation.LINEAR) { }
        public GH_NonPrismaticVariation(SAP.SapSectNonPrismatic.Variation a) : base(a) { }
    }
}
