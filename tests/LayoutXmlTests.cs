/*
 * Checks that grid layouts serialize to XML that their readers parse back, and that value ranges
 * written to XML load into a new grid with the same values and default styles. Filled places
 * Regions then Years on the rows, with Measures, so the list box and table readers must see both
 * names in that order. Each test reads its XML through an XmlTextReader over a string.
 */
using System.Collections;
using System.IO;
using System.Xml;
using Prism.Core.GridServices;
using Xunit;

namespace Prism.Tests
{
	/// <summary>
	/// Layouts and values of filled grids saved as XML and read back.
	/// </summary>
	public class LayoutXmlTests
	{
		private readonly SalesData data = new SalesData();

		/// <summary>
		/// xUnit builds a new instance for each test, so these static tag names are set before
		/// every test.
		/// </summary>
		public LayoutXmlTests()
		{
			// The value tags are blank until a caller that saves values names them.
			ValueRangeWriter.VALUE_TAG = "Value";
			ValueRangesWriter.VALUES_TAG = "Values";
		}

		private static XmlTextReader Read(string xml)
		{
			return new XmlTextReader(new StringReader(xml));
		}

		/// <summary>
		/// The method is generic so that list box and table grids come back typed for their own
		/// Layout readers.
		/// </summary>
		private T Filled<T>(T grid) where T : Report
		{
			grid.BatchInsertSets(this.data.Source, new ArrayList { this.data.Regions(), this.data.Years() }, new ArrayList(), new ArrayList { this.data.Measures() });
			return grid;
		}

		#region Layouts

		[Fact]
		public void ASavedListBoxLayoutReadsBackItsRowSlicerNames()
		{
			ListboxGrid list = this.Filled(new ListboxGrid());
			ListBoxLayoutReader reader = new ListBoxLayoutReader(list.Layout);

			reader.ReadElement(Read(list.Layout.Serialize()));

			Assert.Equal(new string[] { this.data.Region.UniqueName, this.data.Year.UniqueName }, reader.RowSlicerNames);
		}

		[Fact]
		public void ASavedTableLayoutReadsBackItsRowSlicerNames()
		{
			TableGrid table = this.Filled(new TableGrid());
			TableLayoutReader reader = new TableLayoutReader(table.Layout);

			reader.ReadElement(Read(table.Layout.Serialize()));

			Assert.Equal(new string[] { this.data.Region.UniqueName, this.data.Year.UniqueName }, reader.RowSlicerNames);
		}

		[Fact]
		public void APivotLayoutWritesItsRowsAndColumns()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(this.data.FilledPivot().Layout.Serialize());

			Assert.Equal(this.data.Region.UniqueName, doc.SelectSingleNode("/Layout/Pivot/Rows/Slicer/@name").Value);
			Assert.Equal(this.data.Year.UniqueName, doc.SelectSingleNode("/Layout/Pivot/Columns/Slicer/@name").Value);
			// An empty pivot still writes empty Rows and Columns elements.
			Assert.Equal("<Layout><Pivot><Rows /><Columns /></Pivot></Layout>", new PivotGrid().Layout.Serialize());
		}

		[Fact]
		public void TheBaseWriterWritesOneSlicerElementPerSlicer()
		{
			PivotGrid pivot = this.data.FilledPivot();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(new LayoutWriter(pivot.Layout).Serialize());

			XmlNodeList slicers = doc.SelectNodes("/Layout/Slicer");
			// Given the pivot layout, the base writer puts both slicers, Region and Year, directly
			// under Layout.
			Assert.Equal(2, slicers.Count);
			// A layout style without a writer of its own, and without panels, writes an empty layout.
			Assert.Equal("<Layout />", new Report(ReportLayoutStyle.Custom).Layout.Serialize());
		}

		#endregion

		#region Values

		[Fact]
		public void SavedValuesReadBackEqualTheGridValues()
		{
			PivotGrid pivot = this.data.FilledPivot();
			PivotGrid loaded = new PivotGrid();

			// IteratedValueRangesWriter writes the pivot's matrix values, and ValueRangesReader
			// fills the loaded grid's matrix, compared index by index.
			new ValueRangesReader(loaded).ReadElement(Read(new IteratedValueRangesWriter(pivot.Matrix).Serialize()));

			Assert.Equal(pivot.Matrix.Values.Length, loaded.Matrix.Values.Length);
			for (int i = 0; i < pivot.Matrix.Values.Length; i++)
			{
				Assert.Equal(pivot.Matrix.Values[i].UnMaskedValue, loaded.Matrix.Values[i].UnMaskedValue);
				Assert.Same(loaded.Styles[Styles.VALUE_RANGE_DEFAULT_STYLE], loaded.Matrix.Values[i].DefaultStyle);
				Assert.Same(loaded.Styles[Styles.VALUE_RANGE_SELECTED_STYLE], loaded.Matrix.Values[i].SelectionStyle);
			}
		}

		[Fact]
		public void NoSavedValuesReadBackAsOneDefaultRange()
		{
			TableGrid table = new TableGrid();

			// An empty Hashtable writes no values, yet reading it back gives the table one value
			// range holding "0" with the table's highlight style.
			new ValueRangesReader(table).ReadElement(Read(new ValueRangesWriter(new Hashtable()).Serialize()));

			Assert.Single(table.Matrix.Values);
			Assert.Equal("0", table.Matrix.Values[0].UnMaskedValue);
			Assert.Same(table.Styles[Styles.VALUE_RANGE_HIGHLIGHT_STYLE], table.Matrix.Values[0].HighlightStyle);
		}

		#endregion
	}
}
