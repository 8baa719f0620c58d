using System.Collections;
using Prism.Core.GridServices;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Sets;

namespace Prism.Tests
{
	/// <summary>
	/// A small data source shared by the report tests: three regions, two years and a Sales
	/// measure over twelve fact rows, with the sums of each region and year worked out by hand.
	/// </summary>
	internal class SalesData
	{
		public readonly DataSource Source = new DataSource();
		public readonly Dimension Region;
		public readonly Dimension Year;
		public readonly Measure Sales;
		public readonly Member North, South, West, Y2025, Y2026;

		public SalesData()
		{
			this.Region = this.Source.AddDimension("Region");
			this.Year = this.Source.AddDimension("Year");
			this.Sales = this.Source.AddMeasure("Sales", "Sales", DataTypes.DOUBLE);
			this.North = this.Region.AddMember("N", "North", null);
			this.South = this.Region.AddMember("S", "South", null);
			this.West = this.Region.AddMember("W", "West", null);
			this.Y2025 = this.Year.AddMember("2025", "2025", null);
			this.Y2026 = this.Year.AddMember("2026", "2026", null);
			double[] facts = { 10, 12, 7, 9, 4, 6, 3, 5, 8, 2, 1, 11 };
			Member[] regions = { this.North, this.South, this.West };
			Member[] years = { this.Y2025, this.Y2026 };
			for (int i = 0; i < facts.Length; i++)
			{
				this.Source.AddFact(new Member[] { regions[i % 3], years[(i / 3) % 2] }, facts[i]);
			}
		}

		/// <summary>
		/// The Sales of a region in a year: North 13/11, South 17/5, West 15/17.
		/// </summary>
		public double Sum(Member region, Member year)
		{
			double[,] sums = { { 13, 11 }, { 17, 5 }, { 15, 17 } };
			int r = (region == this.North) ? 0 : (region == this.South) ? 1 : 2;
			return sums[r, (year == this.Y2025) ? 0 : 1];
		}

		public Set Regions()
		{
			return new Set(new MemberCollection { this.North, this.South, this.West }, "Regions", "");
		}

		public Set Years()
		{
			return new Set(new MemberCollection { this.Y2025, this.Y2026 }, "Years", "");
		}

		public Set Measures()
		{
			return new Set(new MemberCollection { this.Sales }, "Measures", "");
		}

		/// <summary>
		/// A pivot with the regions on the rows, the years on the columns and the measure in the
		/// background, filled synchronously.
		/// </summary>
		public PivotGrid FilledPivot()
		{
			PivotGrid pivot = new PivotGrid();
			pivot.BatchInsertSets(this.Source, new ArrayList { this.Regions() }, new ArrayList { this.Years() }, new ArrayList { this.Measures() });
			return pivot;
		}

		/// <summary>
		/// The grid cell (column, row) where the member's range is laid out, or (-1, -1).
		/// </summary>
		public static System.Drawing.Point Find(Report report, IMember member)
		{
			System.Drawing.Rectangle area = report.GetCurrentPopulationRect();
			for (int row = 0; row < area.Height; row++)
			{
				for (int col = 0; col < area.Width; col++)
				{
					MemberRange range = report.Matrix[row, col] as MemberRange;
					if (range != null && range.Member == member)
					{
						return new System.Drawing.Point(col, row);
					}
				}
			}
			return new System.Drawing.Point(-1, -1);
		}

		/// <summary>
		/// The number shown where the row member's row meets the column member's column.
		/// </summary>
		public static double ValueAt(Report report, IMember row, IMember column)
		{
			return double.Parse(report.Matrix[Find(report, row).Y, Find(report, column).X].Value);
		}
	}
}
