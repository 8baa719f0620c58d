// Stand-in for the outside Question Composition data library: assignables (members, slicers, sets)
// and the ordered lists of them that slicer parameters hold.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Libraries.QuestionComposition.Data.Parameterization
{
	public interface IAssignable
	{
		string UniqueID { get; }
	}

	public interface IAssignableEnumerator
	{
		IAssignable this[int index] { get; }
		IAssignable[] ToArray();
		AssignableCollection ToCollection();
	}

	public class AssignableCollection : List<IAssignable>
	{
		public AssignableCollection()
		{
		}

		public AssignableCollection(int capacity) : base(capacity)
		{
		}

		public void InsertRange(int index, IAssignableEnumerator items)
		{
			base.InsertRange(index, items.ToArray());
		}
	}

	/// <summary>
	/// One parameter of a slicer; a member slicer's first parameter holds its member list.
	/// </summary>
	public class Parameter
	{
		internal Parameter(AssignableDictionary value)
		{
			this.Value = value;
		}

		public AssignableDictionary Value { get; }
	}

	/// <summary>
	/// An ordered list of assignables, unique by UniqueID.
	/// </summary>
	public class AssignableDictionary
	{
		internal readonly List<IAssignable> items;

		public AssignableDictionary()
		{
			this.items = new List<IAssignable>();
		}

		internal AssignableDictionary(IEnumerable<IAssignable> items)
		{
			this.items = new List<IAssignable>(items);
		}

		/// <summary>
		/// A live read-only view of the list.
		/// </summary>
		public AssignableReadOnlyDictionary AsReadOnlyDictionary
		{
			get { return new AssignableReadOnlyDictionary(this.items); }
		}

		public bool ContainsUniqueId(string uniqueID)
		{
			return this.items.Exists(a => a.UniqueID == uniqueID);
		}

		public void Insert(int index, IAssignable item)
		{
			this.Insert(index, new IAssignable[] { item });
		}

		public void Insert(int index, IAssignable[] items)
		{
			if (items.Any(a => this.ContainsUniqueId(a.UniqueID)))
				throw new ArgumentException("The list already holds an item with this UniqueID.", "items");
			this.items.InsertRange(index, items);
		}

		public void Append(IAssignable item)
		{
			this.Insert(this.items.Count, item);
		}

		public void Remove(IAssignable item)
		{
			this.items.Remove(item);
		}

		public void RemoveAt(int index)
		{
			this.items.RemoveAt(index);
		}

		public void RemoveByUniqueId(string uniqueID)
		{
			this.items.RemoveAll(a => a.UniqueID == uniqueID);
		}
	}

	public class AssignableReadOnlyDictionary
	{
		private readonly List<IAssignable> items;

		internal AssignableReadOnlyDictionary(List<IAssignable> items)
		{
			this.items = items;
		}

		public int Count
		{
			get { return this.items.Count; }
		}

		public IAssignable this[int index]
		{
			get { return this.items[index]; }
		}

		public bool Contains(string uniqueName)
		{
			return this.items.Exists(a => a is IMetadataElement && ((IMetadataElement)a).UniqueName == uniqueName);
		}

		public int IndexOf(IAssignable item)
		{
			return this.items.IndexOf(item);
		}
	}
}
