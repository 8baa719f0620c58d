// Stand-in for the outside Question Composition data library: calculated members (totals).
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Libraries.QuestionComposition.Data.Slicers;

namespace Prism.Libraries.QuestionComposition.Data.Calculations
{
	/// <summary>
	/// A total over the shown members of the slicer it was built on (ISlicer.Aggregate); the data
	/// server aggregates their values with AggregationType.
	/// </summary>
	public class CalculatedMember : IMember
	{
		private readonly SlicerBase source;
		private readonly string uniqueName;

		internal CalculatedMember(SlicerBase source, AggregationTypes aggregationType, string caption)
		{
			this.source = source;
			this.AggregationType = aggregationType;
			this.Caption = caption;
			this.UniqueID = Guid.NewGuid().ToString("N");
			this.uniqueName = source.Dimensionality.UniqueName + ".&[" + this.UniqueID + "]";
		}

		public AggregationTypes AggregationType { get; }
		public string Caption { get; }
		public string UniqueID { get; }
		public string UniqueName { get { return this.uniqueName; } }
		public object Key { get { return this.uniqueName; } }
		public IDimension ParentDimension { get { return this.source.Dimensionality; } }
		public ILevel ParentLevel { get { return null; } }
		public bool HasChildren { get { return false; } }

		/// <summary>
		/// Every calculated member of this library is an aggregation (built by ISlicer.Aggregate).
		/// </summary>
		public bool IsAggregation { get { return true; } }

		/// <summary>
		/// The members it totals: the source slicer's shown members, less calculated and empty ones.
		/// </summary>
		internal IEnumerable<IMember> SourceMembers
		{
			get { return this.source.GetShownMembers().Where(m => !(m is CalculatedMember) && !(m is EmptyMember)); }
		}
	}

	public class CalculatedMemberCollection : List<CalculatedMember>
	{
	}
}
