using System;
using System.Collections;
using System.Collections.Generic;

namespace ZenviNia.STEP
{
	/// <summary>The HEADER of a STEP file as read.</summary>
	public class STEPFileInformation
	{
		public List<string> Description { get; set; } = new List<string>();
		public string ImplementationLevel { get; set; } = "";
		public string Name { get; set; } = "";
		public DateTime TimeStamp { get; set; } = DateTime.MinValue;
		public List<string> Author { get; set; } = new List<string>();
		public List<string> Organization { get; set; } = new List<string>();
		public string PreProcessorVersion { get; set; } = "";
		public string OriginatingSystem { get; set; } = "";
		public string Authorization { get; set; } = "";
		public List<string> Schema { get; set; } = new List<string>();
	}

	/// <summary>The entities of a STEP file, by id (1 up; a removed entity leaves a null slot).</summary>
	public class DatabaseSTEP<T> : IEnumerable<T> where T : STEPEntity
	{
		private List<T> mObjects = new List<T>() { null };
		internal List<string> mParseErrors = new List<string>();
		public string FolderPath { get; set; } = "";
		public STEPFileInformation OriginatingFileInformation { get; set; } = null;

		protected DatabaseSTEP() { }

		/// <summary>Null for an id not in use. Setting past the end grows the table.</summary>
		public virtual T this[int index]
		{
			get { return index > 0 && index < mObjects.Count ? mObjects[index] : null; }
			set
			{
				if (index <= 0)
					return;
				while (mObjects.Count <= index)
					mObjects.Add(null);
				mObjects[index] = value;
				if (value != null)
					value.mStepId = index;
			}
		}
		/// <summary>The highest id in use.</summary>
		public int Count { get { return mObjects.Count - 1; } }
		public int NextObjectRecord { get { return mObjects.Count; } }
		/// <summary>Gives the entity the next free id.</summary>
		internal virtual void appendObject(T o) { this[mObjects.Count] = o; }
		internal void logParseError(string str) { mParseErrors.Add(str); }
		internal void clearObjects() { mObjects = new List<T>() { null }; }

		public IEnumerator<T> GetEnumerator()
		{
			for (int i = 1; i < mObjects.Count; i++)
			{
				T t = mObjects[i];
				if (t != null)
					yield return t;
			}
		}
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
