// Stand-in for the outside Question Composition data library: sets (a named slicer with its totals)
// and set lists.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Libraries.QuestionComposition.Data.Calculations;
using Prism.Libraries.QuestionComposition.Data.Parameterization;
using Prism.Libraries.QuestionComposition.Data.Slicers;

namespace Prism.Libraries.QuestionComposition.Data.Sets
{
	public enum MemberEvaluationMethods { Update }

	/// <summary>
	/// A slicer with a caption and a description. Its calculation lists are the slicer's.
	/// </summary>
	public class Set : IAssignable
	{
		public Set(ISlicer slicer) : this(slicer, slicer.Caption)
		{
		}

		public Set(ISlicer slicer, string caption)
		{
			this.Slicer = slicer;
			this.Caption = caption;
			this.UniqueID = Guid.NewGuid().ToString("N");
		}

		/// <summary>
		/// A set of a new MemberSlicer over the given members (at least one, all of one dimension).
		/// </summary>
		public Set(MemberCollection members, string caption, string description)
			: this(new MemberSlicer(members[0].ParentDimension, new LevelReadOnlyCollection(
				members[0].ParentDimension.Levels.Where(l => members.Any(m => m.ParentLevel == l)).ToList())), caption)
		{
			this.Description = description;
			foreach (IMember member in members)
				this.Slicer.Parameters[0].Value.Append(member);
		}

		public ISlicer Slicer { get; private set; }
		public string Caption { get; set; }
		public string Description { get; }
		public string UniqueID { get; private set; }

		public string UniqueName
		{
			get { return "[Sets].[" + this.UniqueID + "]"; }
		}

		/// <summary>
		/// The key of the set in a SetCollection: its unique name.
		/// </summary>
		public string Key
		{
			get { return this.UniqueName; }
		}

		public IDimension Dimensionality
		{
			get { return this.Slicer.Dimensionality; }
		}

		public DataSource DataSource
		{
			get { return this.Slicer.DataSource; }
		}

		public CalculatedMemberCollection CalculationsAbove
		{
			get { return this.Slicer.CalculationsAbove; }
		}

		public CalculatedMemberCollection CalculationsBelow
		{
			get { return this.Slicer.CalculationsBelow; }
		}

		/// <summary>
		/// The slicer's members evaluated against the data source now (Update), without the
		/// excluded ones when excludeHidden is true.
		/// </summary>
		public MemberCollection GetMembers(MemberEvaluationMethods method, bool excludeHidden)
		{
			SlicerBase slicer = (SlicerBase)this.Slicer;
			return excludeHidden ? slicer.GetShownMembers() : slicer.Evaluate();
		}

		public object DeepClone()
		{
			return this.DeepClone(true);
		}

		/// <summary>
		/// A copy over a deep clone of the slicer; with keepUniqueID false both get new ids.
		/// </summary>
		public object DeepClone(bool keepUniqueID)
		{
			Set clone = (Set)this.MemberwiseClone();
			clone.Slicer = (ISlicer)this.Slicer.DeepClone(keepUniqueID);
			if (!keepUniqueID)
				clone.UniqueID = Guid.NewGuid().ToString("N");
			return clone;
		}
	}

	public class SetCollection : List<Set>
	{
		public SetCollection()
		{
		}

		public SetCollection(int capacity) : base(capacity)
		{
		}

		public Set FindSetByDimensionality(IDimension dimension)
		{
			return this.Find(s => s.Dimensionality == dimension);
		}

		public bool ContainsDimensionality(IDimension dimension)
		{
			return this.FindSetByDimensionality(dimension) != null;
		}

		public bool ContainsKey(string key)
		{
			return this.Exists(s => s.Key == key);
		}

		/// <summary>
		/// Puts newSet in oldSet's place, or at the end when oldSet is not in the list.
		/// </summary>
		public void Replace(Set oldSet, Set newSet)
		{
			int index = this.IndexOf(oldSet);
			if (index < 0)
				this.Add(newSet);
			else
				this[index] = newSet;
		}
	}
}
