// Stand-in for the outside Question Composition data server client: a command runs a query over the
// in-memory data source of its connection and returns a reader of the aggregated cells.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Calculations;
using Prism.Libraries.QuestionComposition.Data.Slicers;

namespace Prism.Libraries.QuestionComposition.UalClient
{
	/// <summary>
	/// The connection to the data server that serves one data source (DataSource.ParentConnection).
	/// </summary>
	public class UalConnection
	{
		internal UalConnection(DataSource dataSource)
		{
			this.DataSource = dataSource;
		}

		public DataSource DataSource { get; }
	}

	/// <summary>
	/// The query a report keeps; its DataSource is null until the report connects.
	/// </summary>
	public class UalQuery : Query
	{
		public UalQuery(DataSource dataSource) : base(dataSource)
		{
		}
	}

	public class QueryError
	{
	}

	/// <summary>
	/// One cell of a result: the aggregated number, or null when no fact row reaches the cell.
	/// </summary>
	public class ResultValue
	{
		internal ResultValue(double? value)
		{
			this.Value = value;
		}

		public double? Value { get; }

		/// <summary>
		/// The number in the current culture, or an empty string for an empty cell.
		/// </summary>
		public override string ToString()
		{
			return this.Value.HasValue ? this.Value.Value.ToString() : string.Empty;
		}
	}

	/// <summary>
	/// The result of a query, read cell by cell with Read and Value.
	/// Cell order: row tuples outer, column tuples inner (for each row tuple, one cell per column
	/// tuple), as Matrix.GetIterator() walks the dimension ranges, rows first.
	/// The tuples of an axis are the cross product of the member lists of its slicers (sections in
	/// order, slicers in section order), the first slicer varying slowest; an axis with no slicer
	/// has one empty tuple. A slicer's member list (GetMembers): its members in order less
	/// MembersToExclude, each member named in the section's MembersToDrill followed by its children;
	/// then its CalculationsAbove, then its CalculationsBelow; a list that comes out empty holds one
	/// EmptyMember.
	/// A cell sums its measure over the fact rows whose members lie at or below every member of the
	/// tuple and below a shown member of every scope slicer. The measure is the tuple's, else the
	/// first of a measures scope slicer, else the data source's first. A calculated member
	/// aggregates the cells of the members it totals. A cell no fact row reaches is empty (null).
	/// </summary>
	public interface IUalDataReader
	{
		DataSource DataSource { get; }
		bool IsClosed { get; }
		void Close();

		/// <summary>
		/// Moves to the next cell; false after the last one.
		/// </summary>
		bool Read();

		/// <summary>
		/// The current cell.
		/// </summary>
		ResultValue Value { get; }

		/// <summary>
		/// The member list of the index-th slicer of an axis (counted over its sections in order).
		/// </summary>
		MemberCollection GetMembers(Axis axis, int index);
	}

	public class UalCommand
	{
		public UalConnection Connection { get; set; }

		public IUalDataReader ExecuteReader(Query query)
		{
			if (this.Connection == null || this.Connection.DataSource != query.DataSource)
				throw new InvalidOperationException("The command's connection does not serve the query's data source.");
			return new UalDataReader(query);
		}
	}

	/// <summary>
	/// Computes every cell of the query when the command runs (order: see IUalDataReader).
	/// </summary>
	internal class UalDataReader : IUalDataReader
	{
		private readonly List<MemberCollection> rowLists = new List<MemberCollection>();
		private readonly List<MemberCollection> columnLists = new List<MemberCollection>();
		private readonly List<MemberCollection> scope = new List<MemberCollection>();
		private readonly List<ResultValue> cells = new List<ResultValue>();
		private readonly Measure measure;
		private int position = -1;

		internal UalDataReader(Query query)
		{
			this.DataSource = query.DataSource;
			this.AddSlicers(query.Rows, this.rowLists);
			this.AddSlicers(query.Columns, this.columnLists);
			foreach (ISlicer slicer in query.Scope)
			{
				MemberCollection members = ((SlicerBase)slicer).GetShownMembers();
				if (slicer.Dimensionality.DimensionType == DimensionTypes.Measure)
					this.measure = this.measure ?? members.OfType<Measure>().FirstOrDefault();
				else
					this.scope.Add(members);
			}
			this.measure = this.measure ?? this.DataSource.measures.FirstOrDefault();

			foreach (IMember[] row in CrossProduct(this.rowLists))
				foreach (IMember[] column in CrossProduct(this.columnLists))
					this.cells.Add(new ResultValue(this.Evaluate(row.Concat(column).ToArray())));
		}

		public DataSource DataSource { get; }
		public bool IsClosed { get; private set; }

		public ResultValue Value
		{
			get { return this.cells[this.position]; }
		}

		public void Close()
		{
			this.IsClosed = true;
		}

		public bool Read()
		{
			if (this.IsClosed)
				throw new InvalidOperationException("The reader is closed.");
			if (this.position < this.cells.Count)
				this.position++;
			return this.position < this.cells.Count;
		}

		public MemberCollection GetMembers(Axis axis, int index)
		{
			MemberCollection members = new MemberCollection();
			members.AddRange((axis == Axis.Rows ? this.rowLists : this.columnLists)[index]);
			return members;
		}

		private void AddSlicers(QuerySectionCollection sections, List<MemberCollection> lists)
		{
			foreach (QuerySection section in sections)
				foreach (ISlicer slicer in section.Slicers)
				{
					MemberCollection members = new MemberCollection();
					foreach (IMember member in ((SlicerBase)slicer).GetShownMembers())
						AddDrilled(member, section.MembersToDrill, members);
					members.AddRange(slicer.CalculationsAbove);
					members.AddRange(slicer.CalculationsBelow);
					if (members.Count == 0)
						members.Add(new EmptyMember(slicer.Dimensionality));
					lists.Add(members);
				}
		}

		private static void AddDrilled(IMember member, IMemberEnumerator drill, MemberCollection members)
		{
			members.Add(member);
			bool drilled = false;
			for (int i = 0; drill != null && i < drill.Count && !drilled; i++)
				drilled = drill[i] != null && drill[i].UniqueName == member.UniqueName;
			if (drilled && member is Member)
				foreach (Member child in ((Member)member).children)
					AddDrilled(child, drill, members);
		}

		private static List<IMember[]> CrossProduct(List<MemberCollection> lists)
		{
			List<IMember[]> tuples = new List<IMember[]> { new IMember[0] };
			foreach (MemberCollection list in lists)
				tuples = tuples.SelectMany(t => list.Select(m => t.Concat(new IMember[] { m }).ToArray())).ToList();
			return tuples;
		}

		private double? Evaluate(IMember[] tuple)
		{
			for (int i = 0; i < tuple.Length; i++)
			{
				CalculatedMember calc = tuple[i] as CalculatedMember;
				if (calc == null)
					continue;
				List<double> values = new List<double>();
				foreach (IMember member in calc.SourceMembers)
				{
					IMember[] other = (IMember[])tuple.Clone();
					other[i] = member;
					double? value = this.Evaluate(other);
					if (value.HasValue)
						values.Add(value.Value);
				}
				return Aggregate(calc.AggregationType, values);
			}

			Measure measure = tuple.OfType<Measure>().FirstOrDefault() ?? this.measure;
			if (measure == null)
				return null;
			double? sum = null;
			for (int f = 0; f < this.DataSource.factMembers.Count; f++)
			{
				Member[] fact = this.DataSource.factMembers[f];
				if (tuple.All(m => m is Measure || fact.Any(fm => fm.IsUnder(m)))
					&& this.scope.All(s => s.Any(m => fact.Any(fm => fm.IsUnder(m)))))
					sum = (sum ?? 0) + this.DataSource.factValues[f][measure.index];
			}
			return sum;
		}

		private static double? Aggregate(AggregationTypes aggregationType, List<double> values)
		{
			if (aggregationType == AggregationTypes.Count)
				return values.Count;
			if (values.Count == 0)
				return null;
			switch (aggregationType)
			{
				case AggregationTypes.Sum:
					return values.Sum();
				case AggregationTypes.Average:
					return values.Average();
				case AggregationTypes.Min:
					return values.Min();
				default:
					return values.Max();
			}
		}
	}
}
