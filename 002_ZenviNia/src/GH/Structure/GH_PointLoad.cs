/*
 * Wraps an IStructPointLoad as Grasshopper goo so point loads can pass between components.
 * Duplicate goes through the copy constructor, which shares the same load object.
 */
using ZenviNia.Structure;
using ZenviNia.Structure.StructLoads;

namespace ZenviNia.GH.Structure
{
    public class GH_PointLoad : Grasshopper.Kernel.Types.GH_Goo<IStructPointLoad>
    {
        public GH_PointLoad(IStructPointLoad pl)
        {
            Value = pl;
        }
        public GH_PointLoad(GH_PointLoad pl)
        {
            Value = pl.Value;
        }

        public GH_PointLoad DuplicatePointLoad()
        {
            return new GH_PointLoad(this);
        }
        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            return DuplicatePointLoad();
        }
        /// <summary>
        /// Reports valid regardless of content, even when Value is null.
        /// </summary>
        public override bool IsValid
        {
            get            {return true;            }
        }
        public override string ToString()
        {
            // A null load prints as an empty string.
            if (Value != null)
                return Value.ToString();
            return "";
        }

        public override string TypeDescription
        {
            get { return "Grasshopper representation of a ZenviNia PointLoad"; }
        }

        public override string TypeName
        {
            get { return "GH_PointLoad"; }
        }
    }
}
