/*
 * Base type for DSTV records: it turns a record's type name and parameter text into an object, and
 * gives each subclass a hook for adding itself to an IFC structural model.
 */
using ZenviNia.STEP;
using System;
using System.Collections.Generic;
using System.Reflection;
using ZenviNia.Ifc;
using System.Linq;

namespace ZenviNia.DSTV
{
    public abstract class BaseClassDSTV : STEPEntity
    {
        internal DatabaseDSTV mDB = null;
        public DatabaseDSTV Database { get { return mDB; } }
        public BaseClassDSTV() { }
        /// <summary>
        /// Appends the new object to db when one is given; the parameterless constructor leaves it
        /// detached.
        /// </summary>
        protected BaseClassDSTV(DatabaseDSTV db)
        {
            if (db != null)
                db.appendObject(this);
        }
        private static Type[] stringConstructor = new Type[] { typeof(string) };
        /// <summary>
        /// The type name is matched case-insensitively in the ZenviNia.DSTV namespace and cached in
        /// mSTEPTypes. Names that resolve to no type are not cached and are looked up again each
        /// time. The type must declare a static non-public Parse(string), which is invoked with the
        /// record's parameter text.
        /// </summary>
        internal static BaseClassDSTV Construct(string str, string repN)
        {
            Type type = null;
            if (!mSTEPTypes.ContainsKey(str))
            {
                type = Type.GetType("ZenviNia.DSTV." + str, false, true);
                if (type != null)
                    mSTEPTypes.TryAdd(str, type);
            }
            else
                type = mSTEPTypes[str];
            if (type == null)
                return null;
            var constructor = type.GetMethod("Parse", BindingFlags.Static | BindingFlags.NonPublic, null, CallingConventions.Any, stringConstructor, null);
            if (constructor == null)
                return null;
            // The as cast returns null when Parse yields something other than a BaseClassDSTV.
            return constructor.Invoke(null, new object[] { repN }) as BaseClassDSTV;
        }
        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        internal virtual void AddIfcEntity(Ifc.IfcStructuralAnalysisModel model, DatabaseDSTV.IfcConversion conversion)
        {
        }
    }
}
