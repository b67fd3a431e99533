/*
 * STEP aggregate types built on Collection<T>. Inserts, removals and replacements through the
 * Collection<T> hooks raise CollectionChanged, and a clear raises it when items were removed; SET
 * and LIST only add constructors. AddRange, AddItem and RemoveAll go through Add and Remove, so
 * each change is reported one item at a time. The item constructor and Reverse write the inner
 * Items list directly and raise nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace ZenviNia.STEP
{
	/// <summary>Ordered aggregate of STEP attributes that reports additions and removals.</summary>
	[Serializable]
	public class STEPCollection<T> : Collection<T>, INotifyCollectionChanged
	{
		/// <summary>
		/// NonSerialized has to target the compiler-generated backing field of this field-like
		/// event, so subscribers are left out of serialized data.
		/// </summary>
		[field: NonSerialized]
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public STEPCollection() : base() { }
		/// <summary>
		/// Filling Items directly skips InsertItem, so construction raises no event; a null
		/// sequence gives an empty collection.
		/// </summary>
		public STEPCollection(IEnumerable<T> items) : base() { if (items != null) foreach (T t in items) Items.Add(t); }

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
		}
		protected override void RemoveItem(int index)
		{
			T item = this[index];
			base.RemoveItem(index);
			CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
		}
		protected override void SetItem(int index, T item)
		{
			T old = this[index];
			base.SetItem(index, item);
			CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, old, index));
		}
		protected override void ClearItems()
		{
			// The items are copied before clearing so that one Remove event can carry all of them;
			// clearing an empty collection raises nothing.
			List<T> old = Items.ToList();
			base.ClearItems();
			if (CollectionChanged != null && old.Count > 0)
				CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, old));
		}

		public void AddRange(IEnumerable<T> items)
		{
			if (items == null)
				return;
			// ToList snapshots the input first, so passing the collection itself appends a copy of
			// its items instead of failing on a list changed during enumeration.
			foreach (T t in items.ToList())
				Add(t);
		}
		/// <summary>Adds item when it is not in the collection yet; true when added.</summary>
		public bool AddItem(T item)
		{
			if (Contains(item))
				return false;
			Add(item);
			return true;
		}
		public List<TOutput> ConvertAll<TOutput>(Converter<T, TOutput> converter) { return Items.Select(x => converter(x)).ToList(); }
		/// <summary>
		/// When nothing matches, the result is default(T), which is null for reference types.
		/// </summary>
		public T Find(Predicate<T> match) { foreach (T t in Items) if (match(t)) return t; return default(T); }
		public int RemoveAll(Predicate<T> match)
		{
			// Matches are collected first, then each Remove deletes one first occurrence, so
			// duplicates are each removed, counted and reported by their own Remove event.
			List<T> remove = Items.Where(x => match(x)).ToList();
			foreach (T t in remove)
				Remove(t);
			return remove.Count;
		}
		public void Reverse()
		{
			List<T> reversed = Items.Reverse().ToList();
			Items.Clear();
			foreach (T t in reversed)
				Items.Add(t);
		}
	}

	/// <summary>STEP SET aggregate (unordered in the schema, kept in insertion order here).</summary>
	[Serializable]
	public class SET<T> : STEPCollection<T>
	{
		public SET() : base() { }
		public SET(IEnumerable<T> items) : base(items) { }
		public SET(params T[] items) : base(items) { }
	}

	/// <summary>STEP LIST aggregate.</summary>
	[Serializable]
	public class LIST<T> : STEPCollection<T>
	{
		public LIST() : base() { }
		public LIST(IEnumerable<T> items) : base(items) { }
		public LIST(params T[] items) : base(items) { }
	}
}
