/*
 * Supplies enum-valued Grasshopper data in two forms. GH_SSIEnum is goo holding an enum value and
 * saves it as the member name in a chunk named after the enum type. ggEnumParam is an integer
 * parameter that stores members as their underlying integers. Its Read first picks up layouts that
 * store names, either a ggTempBranch chunk of paths and items or a single named item in
 * ChunkPersistentData, then runs the base read and applies whatever it collected on top.
 * ParameterInsertPoint instantiates the parameter for InsertPoint with a fixed ComponentGuid.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH
{
    /// <summary>
    /// Enum parameter for InsertPoint values; the fixed ComponentGuid identifies this parameter
    /// type to Grasshopper.
    /// </summary>
    public class ParameterInsertPoint : ggEnumParam<ZenviNia.Structure.Props.InsertPoint>
    {
        public ParameterInsertPoint() { }

        public override Guid ComponentGuid
        {
            get { return new Guid("3258F1A2-20CB-4509-B4C1-31EC0D574840"); }
        }
    }
    
    /// <summary>
    /// mName is the type's name and serves as both chunk name and item name; Read uses Enum.Parse,
    /// so T is expected to be an enum.
    /// </summary>
    public abstract class GH_SSIEnum<T> : Grasshopper.Kernel.Types.GH_Goo<T>
    {
        protected string mName = "";
        public GH_SSIEnum(T t)
            : base(t)
        {
            mName = typeof(T).Name;
        }
        public override string ToString()
        {
            return Value.ToString();
        }
        /// <summary>
        /// Returns this same instance, not a new object.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return this;
        }

        /// <summary>
        /// No check is made; every value counts as valid.
        /// </summary>
        public override bool IsValid
        {
            get { return true; }
        }
        public override string TypeDescription
        {
            get { return mName; }
        }
        public override string TypeName
        {
            get { return mName; }
        }
        /// <summary>
        /// Looks for the chunk named after T and parses its string. A missing chunk leaves Value
        /// unchanged, and a parse failure is swallowed, so the read always reports success.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            GH_IO.Serialization.GH_IReader chunk = reader.FindChunk(mName);
            try
            {
                if (chunk != null)
                    Value = (T)Enum.Parse(typeof(T), chunk.GetString(mName));
            }
            catch (Exception) { }
            return true;
        }

        /// <summary>
        /// Example: a GH_AreaUnit holding m2 writes a chunk named Area with a string item Area set
        /// to m2, which Read parses back.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.CreateChunk(mName).SetString(mName, Value.ToString());
            return true;
        }
    }
    /// <summary>
    /// Integer parameter holding enum members as their underlying integers, hidden from the
    /// toolbar; Read also accepts saved layouts that store member names.
    /// </summary>
    public abstract class ggEnumParam<TEnum> : Param_Integer where TEnum : struct, IConvertible
    {
        string mSinglePath, mName;
        /// <summary>
        /// mName is the chunk name looked up in each item when reading a ggTempBranch; the default
        /// constructor uses the enum's type name.
        /// </summary>
        protected ggEnumParam() { mName = mSinglePath = typeof(TEnum).Name; }
        protected ggEnumParam(string chunkName, string itemName) { mName = chunkName; mSinglePath = itemName; }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            string nickname = typeof(TEnum).Name;
            GH_IO.Serialization.GH_IReader branch = null;
            List<int> items = new List<int>();
            GH_IO.Serialization.GH_Chunk ch = null as GH_IO.Serialization.GH_Chunk;
            // A ggTempBranch chunk is removed from the reader before base.Read runs, so the base
            // read never sees it; its content is decoded afterwards.
            if (reader.ChunkExists("ggTempBranch"))
            {
                branch = reader.FindChunk("ggTempBranch");
                if (branch != null)
                    ((GH_IO.Serialization.GH_Chunk)reader).RemoveChunk("ggTempBranch");
            }
            else
            {
                // Otherwise every ChunkPersistentData chunk (name compared ignoring case) is
                // checked, last to first. If its first sub-chunk holds exactly one item named
                // after the enum, and that item's string parses to a member ignoring case, the
                // member's integer is collected.
                for (int i = reader.ChunkCount - 1; i >= 0; i--)
                {

                    if (string.Compare(reader.Chunks[i].Name, "ChunkPersistentData", true) == 0)
                    {
                        ch = (reader.Chunks[i] as GH_IO.Serialization.GH_Chunk).Chunks[0] as GH_IO.Serialization.GH_Chunk;
                        if (ch.ItemCount == 1)
                        {
                            GH_IO.Types.GH_Item item = ch.Items[0];
                            if (string.Compare(item.Name, nickname, true) == 0)
                            {
                                string strVal = item._string as string;
                                if (strVal != null)
                                {
                                    TEnum tmp;
                                    if (Enum.TryParse<TEnum>(strVal, true, out tmp))
                                    {
                                        items.Add(Convert.ToInt32(tmp));
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The base read fills PersistentData from the normal layout; any exception is
            // swallowed so the values collected here can still be applied.
            try { base.Read(reader); }
            catch (Exception) { }
            // Collected values are appended to path {0}, after whatever base.Read put there.
            if (items.Count > 0)
            {
                List<GH_Integer> nd = PersistentData.EnsurePath(new GH_Path(0));
                for (int i = 0; i < items.Count; i++)
                    nd.Add(new GH_Integer(items[i]));
            }
            else if (branch != null)
            {
                // The branch replaces all persistent data; without a PathCount item the parameter
                // is left empty and the read still reports success.
                PersistentData.Clear();
                int pathCount = 0;
                if (!branch.TryGetInt32("PathCount", ref pathCount))
                    return true;
                for (int i = 0; i < pathCount; i++)
                {
                    // Each path is rebuilt from its string form and its slots are filled in order;
                    // a missing item chunk adds a null entry so positions stay aligned.
                    GH_IO.Serialization.GH_IReader pathChunk = branch.FindChunk("ItemPath", i);

                    string strPath = pathChunk.GetString("PathRepresentation");
                    GH_Path p = new GH_Path();
                    p.FromString(strPath);
                    List<GH_Integer> nd = PersistentData.EnsurePath(p);
                    int itemCnt = pathChunk.GetInt32("ItemCount");
                    for (int j = 0; j < itemCnt; j++)
                    {
                        GH_IO.Serialization.GH_IReader dataChunk = pathChunk.FindChunk("item", j);
                        if (dataChunk == null)
                            nd.Add(null);
                        else
                        {
                            // Each item takes one of three forms: a sub-chunk with an item named
                            // mName holding a member name, where an unparsable name gives null; a
                            // sub-chunk whose items each give a name or, failing that, their int
                            // value; or no sub-chunk, where each item's int value is used
                            // directly.
                            GH_IO.Serialization.GH_IReader subChunk = dataChunk.FindChunk(mName);
                            if (subChunk != null)
                            {
                                if (subChunk.ItemExists(mName))
                                {
                                    TEnum tmp;
                                    if (Enum.TryParse<TEnum>(subChunk.GetString(mName), true, out tmp))
                                        nd.Add(new GH_Integer(Convert.ToInt32(tmp)));
                                    else
                                        nd.Add(null);
                                }
                                else
                                {
                                    foreach (GH_IO.Types.GH_Item config in subChunk.Items)
                                    {
                                        TEnum tmp;
                                        if (Enum.TryParse<TEnum>(config._string, true, out tmp))
                                            nd.Add(new GH_Integer(Convert.ToInt32(tmp)));
                                        else
                                            nd.Add(new GH_Integer(config._int32));
                                    }
                                }
                            }
                            else
                            {
                                foreach (GH_IO.Types.GH_Item config in dataChunk.Items)
                                    nd.Add(new GH_Integer(config._int32));
                            }
                        }
                    }
                }
            }
            // Reports success whichever layout was found.
            return true;
        }
    }
}
