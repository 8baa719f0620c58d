// Stand-in for the outside Question Composition data library: an in-memory data source (dimensions,
// levels, members, measures and fact rows) and the query objects the grid hands to the data server.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Libraries.QuestionComposition.Data.Parameterization;
using Prism.Libraries.QuestionComposition.Data.Slicers;
using Prism.Libraries.QuestionComposition.UalClient;

namespace Prism.Libraries.QuestionComposition.Data
{
	#region Enums

	public enum Axis { Rows, Columns }

	public enum AggregationTypes { Sum, Count, Average, Min, Max }

	/// <summary>
	/// Measures is the sorters' spelling of Measure.
	/// </summary>
	public enum DimensionTypes { Standard, Measure, Time, Measures = Measure }

	public enum DataTypes { INT64, DOUBLE }

	#endregion

	#region Interfaces

	public interface IMetadataElement
	{
		string UniqueName { get; }
		string Caption { get; }
	}

	public interface ILevel : IMetadataElement
	{
	}

	public interface IDimension : IMetadataElement
	{
		DataSource ParentDataSource { get; }
		DimensionTypes DimensionType { get; }
		LevelReadOnlyCollection Levels { get; }
		ILevel LastLevel { get; }
	}

	public interface IMemberExpression
	{
		IDimension ParentDimension { get; }
		ILevel ParentLevel { get; }
	}

	public interface IMember : IMemberExpression, IMetadataElement, IAssignable
	{
		/// <summary>
		/// The unique name, always the same string instance.
		/// </summary>
		object Key { get; }
		bool HasChildren { get; }
	}

	public interface IMemberEnumerator
	{
		int Count { get; }
		IMember this[int index] { get; }
	}

	#endregion

	#region Data source

	/// <summary>
	/// Holds the dimensions, the measures dimension and the fact rows. Build it with AddDimension,
	/// Dimension.AddMember, AddMeasure and AddFact.
	/// </summary>
	public class DataSource
	{
		internal readonly List<Measure> measures = new List<Measure>();
		internal readonly List<Member[]> factMembers = new List<Member[]>();
		internal readonly List<double[]> factValues = new List<double[]>();

		public DataSource()
		{
			this.ParentConnection = new UalConnection(this);
			this.Measures = new Dimension(this, "Measures", DimensionTypes.Measure, new string[] { "Measures" });
		}

		public UalConnection ParentConnection { get; }

		/// <summary>
		/// The measures dimension; its members are the Measures.
		/// </summary>
		public Dimension Measures { get; }

		/// <summary>
		/// A dimension with the given levels, top level first (one level named as the dimension
		/// when none is given).
		/// </summary>
		public Dimension AddDimension(string name, params string[] levelNames)
		{
			return new Dimension(this, name, DimensionTypes.Standard, levelNames.Length > 0 ? levelNames : new string[] { name });
		}

		public Measure AddMeasure(string id, string caption, DataTypes dataType)
		{
			Measure measure = new Measure(this.Measures, id, caption, dataType, this.measures.Count);
			this.measures.Add(measure);
			return measure;
		}

		/// <summary>
		/// One fact row: one member of each dimension and one number per measure, in the order the
		/// measures were added.
		/// </summary>
		public void AddFact(Member[] members, params double[] values)
		{
			if (values.Length != this.measures.Count)
				throw new ArgumentException("A fact row needs one value per measure.", "values");
			this.factMembers.Add((Member[])members.Clone());
			this.factValues.Add((double[])values.Clone());
		}
	}

	public class Dimension : IDimension
	{
		internal Dimension(DataSource dataSource, string name, DimensionTypes dimensionType, string[] levelNames)
		{
			this.ParentDataSource = dataSource;
			this.Caption = name;
			this.UniqueName = "[" + name + "]";
			this.DimensionType = dimensionType;
			this.Levels = new LevelReadOnlyCollection(levelNames.Select(n => (ILevel)new Level(this, n)).ToList());
		}

		public string UniqueName { get; }
		public string Caption { get; }
		public DataSource ParentDataSource { get; }
		public DimensionTypes DimensionType { get; set; }
		public LevelReadOnlyCollection Levels { get; }

		public ILevel LastLevel
		{
			get { return this.Levels[this.Levels.Count - 1]; }
		}

		/// <summary>
		/// A member one level below its parent (on the top level when parent is null).
		/// </summary>
		public Member AddMember(string id, string caption, Member parent)
		{
			int depth = parent == null ? 0 : this.Levels.IndexOf(parent.ParentLevel) + 1;
			return new Member(this, this.Levels[depth], parent, id, caption);
		}
	}

	public class Level : ILevel
	{
		internal Level(Dimension dimension, string name)
		{
			this.Caption = name;
			this.UniqueName = dimension.UniqueName + ".[" + name + "]";
		}

		public string UniqueName { get; }
		public string Caption { get; }
	}

	public class LevelReadOnlyCollection : ReadOnlyCollection<ILevel>
	{
		public LevelReadOnlyCollection(IList<ILevel> levels) : base(levels)
		{
		}
	}

	public class Member : IMember
	{
		private readonly string uniqueName;
		internal readonly List<Member> children = new List<Member>();

		internal Member(Dimension dimension, ILevel level, Member parent, string id, string caption)
		{
			this.ParentDimension = dimension;
			this.ParentLevel = level;
			this.Parent = parent;
			this.UniqueID = id;
			this.Caption = caption;
			this.uniqueName = dimension.UniqueName + ".&[" + id + "]";
			if (parent != null)
				parent.children.Add(this);
		}

		public string UniqueID { get; }
		public string UniqueName { get { return this.uniqueName; } }
		public object Key { get { return this.uniqueName; } }
		public string Caption { get; }
		public IDimension ParentDimension { get; }
		public ILevel ParentLevel { get; }
		public Member Parent { get; }
		public IList<Member> Children { get { return this.children.AsReadOnly(); } }
		public bool HasChildren { get { return this.children.Count > 0; } }

		/// <summary>
		/// True when this member is the given member or lies below it.
		/// </summary>
		internal bool IsUnder(IMember member)
		{
			for (Member m = this; m != null; m = m.Parent)
				if (m == member)
					return true;
			return false;
		}
	}

	public class Measure : Member
	{
		internal readonly int index;

		internal Measure(Dimension measures, string id, string caption, DataTypes dataType, int index)
			: base(measures, measures.Levels[0], null, id, caption)
		{
			this.DataType = dataType;
			this.index = index;
		}

		public DataTypes DataType { get; }
	}

	/// <summary>
	/// Stands for "no member" of a dimension: the data server returns one for a slicer that
	/// yields no member. It matches no fact row.
	/// </summary>
	public class EmptyMember : IMember
	{
		public EmptyMember(IDimension dimension)
		{
			this.ParentDimension = dimension;
			this.UniqueName = dimension.UniqueName + ".[]";
		}

		public string UniqueID { get { return this.UniqueName; } }
		public string UniqueName { get; }
		public object Key { get { return this.UniqueName; } }
		public string Caption { get { return string.Empty; } }
		public IDimension ParentDimension { get; }
		public ILevel ParentLevel { get { return null; } }
		public bool HasChildren { get { return false; } }
	}

	public class MemberCollection : List<IMember>
	{
	}

	#endregion

	#region Query

	/// <summary>
	/// Row and column sections of slicers, and the scope slicers that restrict every value.
	/// </summary>
	public class Query
	{
		public Query(DataSource dataSource)
		{
			this.DataSource = dataSource;
		}

		public DataSource DataSource { get; set; }
		public QuerySectionCollection Rows { get; } = new QuerySectionCollection();
		public QuerySectionCollection Columns { get; } = new QuerySectionCollection();
		public List<ISlicer> Scope { get; } = new List<ISlicer>();
	}

	public class QuerySectionCollection : List<QuerySection>
	{
	}

	public class QuerySection
	{
		public List<ISlicer> Slicers { get; } = new List<ISlicer>();

		/// <summary>
		/// Members shown with their children (each right after the member).
		/// </summary>
		public IMemberEnumerator MembersToDrill { get; set; }
	}

	#endregion
}

namespace Prism.Libraries.QuestionComposition.Data.Time
{
	public interface ITimeDimension : IDimension
	{
		bool HasDateTimeMembers { get; }
	}
}
