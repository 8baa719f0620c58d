// Stand-in for the outside Question Composition data library: slicers, which select members of one
// dimension (an explicit list, or the descendants on a level of another slicer's members).
using System;
using System.Linq;
using Prism.Libraries.QuestionComposition.Data.Calculations;
using Prism.Libraries.QuestionComposition.Data.Parameterization;

namespace Prism.Libraries.QuestionComposition.Data.Slicers
{
	public interface ISlicer : IAssignable
	{
		string Caption { get; }
		IDimension Dimensionality { get; }
		DataSource DataSource { get; }
		Parameter[] Parameters { get; }
		CalculatedMemberCollection CalculationsAbove { get; }
		CalculatedMemberCollection CalculationsBelow { get; }
		MemberCollection MembersToExclude { get; }
		LevelReadOnlyCollection GetLevels();
		CalculatedMember Aggregate(AggregationTypes aggregationType, string caption);
		object DeepClone();
		object DeepClone(bool keepUniqueID);
	}

	/// <summary>
	/// Common state of the slicers: the first parameter (a member list), the calculations, the
	/// excluded members, and the slicer this one selects from (null for a root slicer).
	/// </summary>
	public abstract class SlicerBase : ISlicer
	{
		private readonly LevelReadOnlyCollection levels;
		protected ISlicer input;

		protected SlicerBase(IDimension dimension, LevelReadOnlyCollection levels)
		{
			this.Dimensionality = dimension;
			this.levels = levels;
			this.Caption = dimension.Caption;
			this.UniqueID = Guid.NewGuid().ToString("N");
			this.Parameters = new Parameter[] { new Parameter(new AssignableDictionary()) };
			this.CalculationsAbove = new CalculatedMemberCollection();
			this.CalculationsBelow = new CalculatedMemberCollection();
			this.MembersToExclude = new MemberCollection();
		}

		public string UniqueID { get; private set; }
		public string Caption { get; set; }
		public IDimension Dimensionality { get; }
		public Parameter[] Parameters { get; private set; }
		public CalculatedMemberCollection CalculationsAbove { get; private set; }
		public CalculatedMemberCollection CalculationsBelow { get; private set; }
		public MemberCollection MembersToExclude { get; private set; }

		public DataSource DataSource
		{
			get { return this.Dimensionality.ParentDataSource; }
		}

		public static ISlicer GetRootSlicer(ISlicer slicer)
		{
			while (slicer is SlicerBase && ((SlicerBase)slicer).input != null)
				slicer = ((SlicerBase)slicer).input;
			return slicer;
		}

		public LevelReadOnlyCollection GetLevels()
		{
			return this.levels;
		}

		/// <summary>
		/// A total of the slicer's members; it is not added to the slicer.
		/// </summary>
		public CalculatedMember Aggregate(AggregationTypes aggregationType, string caption)
		{
			return new CalculatedMember(this, aggregationType, caption);
		}

		public object DeepClone()
		{
			return this.DeepClone(true);
		}

		/// <summary>
		/// A copy with its own member list, calculation lists and exclusions; with keepUniqueID
		/// false it also gets a new UniqueID.
		/// </summary>
		public object DeepClone(bool keepUniqueID)
		{
			SlicerBase clone = (SlicerBase)this.MemberwiseClone();
			if (!keepUniqueID)
				clone.UniqueID = Guid.NewGuid().ToString("N");
			clone.Parameters = new Parameter[] { new Parameter(new AssignableDictionary(this.Parameters[0].Value.items)) };
			clone.CalculationsAbove = new CalculatedMemberCollection();
			clone.CalculationsAbove.AddRange(this.CalculationsAbove);
			clone.CalculationsBelow = new CalculatedMemberCollection();
			clone.CalculationsBelow.AddRange(this.CalculationsBelow);
			clone.MembersToExclude = new MemberCollection();
			clone.MembersToExclude.AddRange(this.MembersToExclude);
			return clone;
		}

		/// <summary>
		/// The members the slicer selects, in order, before exclusions.
		/// </summary>
		internal abstract MemberCollection Evaluate();

		/// <summary>
		/// The selected members less the excluded ones.
		/// </summary>
		internal MemberCollection GetShownMembers()
		{
			MemberCollection members = new MemberCollection();
			members.AddRange(this.Evaluate().Where(m => !this.MembersToExclude.Contains(m)));
			return members;
		}
	}

	/// <summary>
	/// Selects an explicit list of members: the first parameter's value (Parameters[0].Value).
	/// </summary>
	public class MemberSlicer : SlicerBase
	{
		public MemberSlicer(IDimension dimension, LevelReadOnlyCollection levels) : base(dimension, levels)
		{
		}

		/// <summary>
		/// The member list, index for index with Parameters[0].Value.
		/// </summary>
		public MemberCollection Members
		{
			get
			{
				MemberCollection members = new MemberCollection();
				members.AddRange(this.Parameters[0].Value.items.Cast<IMember>());
				return members;
			}
		}

		internal override MemberCollection Evaluate()
		{
			return this.Members;
		}
	}
}

namespace Prism.Libraries.QuestionComposition.Data.Slicers.Selection
{
	/// <summary>
	/// Selects the descendants on one level of the members of an input slicer (a member on that
	/// level is its own descendant). The input's shown members are copied into the first
	/// parameter when it is built; the input stays this slicer's root.
	/// </summary>
	public class DescendantsSlicer : SlicerBase
	{
		private readonly ILevel level;

		public DescendantsSlicer(ISlicer input, ILevel level)
			: base(input.Dimensionality, new LevelReadOnlyCollection(new ILevel[] { level }))
		{
			this.input = input;
			this.level = level;
			foreach (IMember member in ((SlicerBase)input).GetShownMembers())
				this.Parameters[0].Value.Append(member);
		}

		internal override MemberCollection Evaluate()
		{
			MemberCollection members = new MemberCollection();
			foreach (Member member in this.Parameters[0].Value.items.OfType<Member>())
				this.AddDescendants(member, members);
			return members;
		}

		private void AddDescendants(Member member, MemberCollection members)
		{
			if (member.ParentLevel == this.level)
				members.Add(member);
			else
				foreach (Member child in member.children)
					this.AddDescendants(child, members);
		}
	}
}
