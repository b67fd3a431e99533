using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

using CSiAPIv1;
using Rhino;
using System.Security.Permissions;
using Rhino.DocObjects;
using ZenviNia.SolviFen;

namespace ZenviNia.Structure
{
    /// <summary>
    /// Base of every model object; its state round-trips through a single user string on the
    /// drawing object, keyed by UserStringKeys.mKey.
    /// </summary>
    public abstract class StructObj : IStructObj, ISerializable, IDisposable
    {
        internal static string mOrganizationName = "ZenviNia";
        private STATUS mStatus = STATUS.ACTIVE;

        internal int mID;
        internal int mGroupID = 1;
        internal string mName = "", mDescription = "", mPrefix = "";
        internal bool mDummy = false;
        internal Color mColor = Color.Empty;
        /// <summary>
        /// Each instance gets a fresh Guid until it is linked to a drawing object; deleteObj and
        /// the document lookups use it.
        /// </summary>
        private Guid mGuid = Guid.NewGuid();
        internal Guid mGlobalId = Guid.NewGuid();
        private StructureAnalysisModel mModel;
        internal string mReference = "";
        /// <summary>
        /// Unique identifier within <see cref="StructureAnalysisModel"/> (Group Id)
        /// </summary>
        public int ID { get { return mID; } set { mID = value; } }
        /// <summary>
        /// Name of this if specified
        /// </summary>
        public string Name { get { return mName; } set { mName = value; } }
        /// <summary>
        /// GUID key
        /// </summary>
        public Guid Guid { get { return mGuid; } set { mGuid = value; } }
        /// <summary>
        /// Specify is to be added to model as dummy object.
        /// </summary>
        public bool Dummy { get { return mDummy; } set { mDummy = value; } }
        /// <summary>
        /// Group identifier of this
        /// </summary>
        public int GroupID { get { return mGroupID; } set { mGroupID = value; } }

        internal static CSiAPIv1.eItemType mItemTypeObjects = CSiAPIv1.eItemType.Objects;
        internal static CSiAPIv1.eItemType mItemTypeGroup = CSiAPIv1.eItemType.Group;

        /// <summary>
        /// Constructor copying the common details of another object
        /// </summary>
        /// <param name="structObj">Object to copy from</param>
        protected StructObj(IStructObj structObj)
        {
            // Copying from an interface keeps only id, name, guid and dummy; the other fields keep
            // their defaults.
            mID = structObj.ID;
            mName = structObj.Name;
            mGuid = structObj.Guid;
            mDummy = structObj.Dummy;
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="structObj">Object to copy from</param>
        protected StructObj(StructObj structObj)
        {
            mID = structObj.mID;
            mName = structObj.mName;
            mGuid = structObj.mGuid;
            mDummy = structObj.mDummy;
            mDescription = structObj.mDescription;
            mPrefix = structObj.mPrefix;
            mColor = structObj.mColor;
            Status = structObj.Status;
            mGroupID = structObj.mGroupID;
            // mModel is not copied, so the copy is not attached to any model.
            mGlobalId = structObj.mGlobalId;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        protected StructObj()
        { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ID">Identifier</param>
        /// <param name="name">Name</param>
        protected StructObj(int ID, string name)
            : this()
        {
            // An Empty guid marks an object that has no drawing object yet.
            Guid = Guid.Empty;
            mID = ID;
            if (!string.IsNullOrEmpty(name))
                mName = name.Replace("\"", "'").Replace(",", "'");
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ID">Identifier</param>
        protected StructObj(int ID)
            : this()
        {
            mID = ID;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ID">Identifier</param>
        /// <param name="name">Name</param>
        /// <param name="color">Color</param>
        protected StructObj(int ID, string name, Color color)
            : this(ID, name)
        {
            mColor = color;
        }
        /// <summary>
        /// Deserialization Constructor
        /// </summary>
        /// <param name="info">Data to populate this</param>
        /// <param name="context">Context for deserialization</param>
        public StructObj(SerializationInfo info, StreamingContext context)
        {
            // Restores the object from the same string that GetObjectData writes, so subclasses
            // must parse in initFromFields whatever their ToString writes.
            initFromFields(TextParsing.SplitWords(info.GetString(UserStringKeys.mKey)));
        }
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        /// <summary>
        /// Serialize into info
        /// </summary>
        /// <param name="info">Data structure to populate</param>
        /// <param name="context">Context</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(UserStringKeys.mKey, ToString());
        }
        /// <summary>
        /// Split a definition string into fields
        /// </summary>
        /// <param name="strDef">Definition string</param>
        /// <returns>Fields, or null if there are none</returns>
        public static List<string> getFields(string strDef)
        {
            List<string> fields = TextParsing.SplitWords(strDef);
            // An empty field list gives null, so callers test for null only.
            if (fields.Count < 1)
                return null;
            return fields;
        }
        /// <summary>
        /// The word of the text that starts at or after offset (leading white space skipped); offset
        /// moves to the character after it. Empty at the end of the text.
        /// </summary>
        internal static string getString(string text, ref int offset)
        {
            while (offset < text.Length && char.IsWhiteSpace(text[offset]))
                offset++;
            int start = offset;
            while (offset < text.Length && !char.IsWhiteSpace(text[offset]))
                offset++;
            return text.Substring(start, offset - start);
        }
        /// <summary>
        /// Implements <see cref="IDisposable"/> pattern
        /// </summary>
        public void Dispose()
        {

        }
        /// <summary>
        /// Delete this from Rhino Document
        /// </summary>
        /// <param name="doc">The Rhino document.</param>
        /// <param name="removeHigher">Remove objects that indirectly require removal</param>
        /// <returns>Returns True of successful, otherwise false.</returns>
        public virtual bool deleteObj(RhinoDoc doc, bool removeHigher)
        {
            return deleteObj(doc);
        }
        /// <summary>
        /// Delete this from Rhino Document
        /// </summary>
        /// <param name="doc">The Rhino document.</param>
        /// <returns>Returns True of successful, otherwise false.</returns>
        public virtual bool deleteObj(RhinoDoc doc)
        {
            // With no document there is nothing to delete, which counts as success.
            if (doc == null)
                return true;
            return doc.Objects.Delete(mGuid, true);
        }

        /// <summary>
        /// Perform initialsation of this object with given fields
        /// </summary>
        /// <param name="fields">List of fields which may be empty</param>
        protected virtual void initFromFields(List<string> fields)
        { }

        /// <summary>
        /// Generate a name for this.
        /// </summary>
        /// <returns>Name</returns>
        public virtual string genName()
        {
            return "";
        }
        /// <summary>
        /// Generate prefix for this, this may contain details about axis or the like
        /// </summary>
        /// <returns>Prefix</returns>
        public virtual string genNamePref()
        {
            return "";
        }

        internal bool isVisible()
        {
            // Uses the active document, so an object kept in another open document reports as
            // hidden.
            RhinoObject m = RhinoDoc.ActiveDoc.Objects.Find(mGuid);
            if (m != null)
                return !m.IsHidden;
            return false;
        }
        internal string updateFromDocument()
        {
            string result = "";
            RhinoObject sel_rhino_object = RhinoDoc.ActiveDoc.Objects.Find(mGuid);
            if (sel_rhino_object != null)
            {
                // A colour is returned only when the object sets its own colour; layer and other
                // colour sources return an empty string.
                if (sel_rhino_object.Attributes.ColorSource == ObjectColorSource.ColorFromObject)
                    result = ZenviNia.valleBex.colorString(sel_rhino_object.Attributes.ObjectColor);
                string strName = sel_rhino_object.Attributes.Name;
                // A name that only repeats the generated one, ignoring case, is not taken as a
                // user rename.
                if (strName != "" && 0 != String.Compare(strName, this.genName(), true))
                    mName = strName;
            }
            return result;
        }

        internal void setAttributes(Rhino.DocObjects.ObjectAttributes atts)
        {
            atts.Name = genName();
            // The prefix goes before the serialised text so initFromFields can read it back.
            string color = mPrefix + ToString();
            atts.SetUserString(UserStringKeys.mKey, color);
        }

        /// <summary>
        /// Returns the string representation of this object.
        /// </summary>
        /// <returns>String representation</returns>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(Name))
                return mID.ToString() + ": " + GetType().Name;
            else
                return mID.ToString() + ": " + Name;
        }


        /// <summary>
        /// Status of an object in the document
        /// </summary>
        public enum STATUS { ACTIVE, EXTERNAL, INTERNAL, COMPLETE };
        /// <summary>
        /// Get the status of this object in document
        /// </summary>
        public STATUS Status { get { return mStatus; } set { mStatus = value; } }

        internal static double parseValue(string ss)
        {
            // A value ending in "m2" drops that suffix before parsing, then is scaled by -0.001;
            // the result is negative.
            if (ss.EndsWith("m2"))
                return -0.001 * double.Parse(ss.Substring(0, ss.Length - 2), valleBex.ni);
            return double.Parse(ss, valleBex.ni);
        }
        /// <summary>
        /// Color of this
        /// </summary>
        public Color Color { get { return mColor; } set { mColor = value; } }
        internal StructureAnalysisModel Model { get { return mModel; } set { mModel = value; } }
        internal void setColorFromRGB(int rgbValue)
        {
            Color = valleBex.ColorFromRGB(rgbValue);
        }
        /// <summary>
        /// Plain attribute bundle shared between objects; the copy constructor leaves mGlobalID at
        /// Empty.
        /// </summary>
        public class StructAtts
        {
            internal System.Drawing.Color mColor = System.Drawing.Color.Empty;
            public bool mDummy = false;

            /// <summary>
            /// Name
            /// </summary>
            public string Name { get { return mName; } set { mName = value; } }
            public Guid mGlobalID = Guid.Empty;
            public int mGroup = 1;
            public int mLowID = 1;
            private string mName = "";
            public StructAtts()
            {
            }
            public StructAtts(StructAtts atts)
            {
                mColor = atts.mColor;
                mName = atts.mName;
                mGroup = atts.mGroup;
                mLowID = atts.mLowID;
                mDummy = atts.mDummy;
            }
            public StructAtts(int lowID, string name, int group, Color col, bool dummy)
            {
                mLowID = lowID;
                mName = name;
                mGroup = group;
                mColor = col;
                mDummy = dummy;
            }
        };
    }
}
