/*
 * Builds a sales source of three regions and two years, then fills a pivot, a list-box and a table
 * grid from sets over its members and prints each. Print reads the report's matrix cell by cell
 * across the rectangle from GetCurrentPopulationRect, so it shows whatever the grids have
 * populated.
 */
using System;
using System.Collections;
using System.Drawing;
using Prism.Core.GridServices;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Sets;

namespace Prism.Example
{
	/// <summary>
	/// Builds a small data source, fills a pivot, a list-box and a table grid from it through the
	/// report's own refresh, and prints each grid from its matrix, row by row.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			DataSource sales = new DataSource();
			Dimension region = sales.AddDimension("Region");
			Dimension year = sales.AddDimension("Year");
			Measure amount = sales.AddMeasure("Sales", "Sales", DataTypes.DOUBLE);
			Member north = region.AddMember("N", "North", null);
			Member south = region.AddMember("S", "South", null);
			Member west = region.AddMember("W", "West", null);
			Member y2025 = year.AddMember("2025", "2025", null);
			Member y2026 = year.AddMember("2026", "2026", null);
			double[] facts = { 10, 12, 7, 9, 4, 6, 3, 5, 8, 2, 1, 11 };
			Member[] regions = { north, south, west };
			Member[] years = { y2025, y2026 };
			for (int i = 0; i < facts.Length; i++)
			{
				// i % 3 cycles the region and (i / 3) % 2 switches the year every three rows, so
				// each region-year pair gets two facts; North 2025, for example, gets facts 0 and
				// 6, 10 + 3 = 13.
				sales.AddFact(new Member[] { regions[i % 3], years[(i / 3) % 2] }, facts[i]);
			}

			Set regionSet = new Set(new MemberCollection { north, south, west }, "Regions", "");
			Set yearSet = new Set(new MemberCollection { y2025, y2026 }, "Years", "");
			Set measureSet = new Set(new MemberCollection { amount }, "Measures", "");

			PivotGrid pivot = new PivotGrid();
			pivot.BatchInsertSets(sales, new ArrayList { regionSet }, new ArrayList { yearSet }, new ArrayList { measureSet });
			Print("Pivot", pivot);

			ListboxGrid list = new ListboxGrid();
			// A new Set over the same regions gets its own slicer and UniqueID, so this grid
			// shares no region set with the pivot.
			list.BatchInsertSets(sales, new ArrayList { new Set(new MemberCollection { north, south, west }, "Regions", "") }, new ArrayList(), new ArrayList { measureSet });
			Print("List box", list);

			TableGrid table = new TableGrid();
			table.BatchInsertSets(sales, new ArrayList { new Set(new MemberCollection { north, south, west }, "Regions", ""), new Set(new MemberCollection { y2025, y2026 }, "Years", "") }, new ArrayList(), new ArrayList { measureSet });
			Print("Table", table);
		}

		private static void Print(string title, Report report)
		{
			Console.WriteLine(title);
			Rectangle area = report.GetCurrentPopulationRect();
			for (int row = 0; row < area.Height; row++)
			{
				string line = string.Empty;
				bool empty = true;
				for (int col = 0; col < area.Width; col++)
				{
					IMatrixRange range = report.Matrix[row, col];
					string text = (range == null) ? string.Empty : range.Value;
					// Stays true only while every cell so far is null, so rows with no range at
					// all are not printed.
					empty &= range == null;
					// PadRight widens a cell to ten characters but does not cut longer text, so
					// long values push later columns right.
					line += text.PadRight(10);
				}
				if (!empty)
				{
					Console.WriteLine(line.TrimEnd());
				}
			}
			Console.WriteLine();
		}
	}
}
