using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Threading;
using Prism.Core.GridServices.Appearance;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Sets;
using Prism.Libraries.QuestionComposition.Data.Slicers;
using Prism.Libraries.QuestionComposition.UalClient;

namespace Prism.Core.GridServices
{
	public partial class Report
	{
		#region Names

		public const string MATRIX_KEY = "Matrix";
		public const string MATRIX_VALUE_RANGES_ATTRIBUTE = "count";
		public const string MATRIX_VALUE_RANGE_INDEX_ATTRIBUTE = "index";
		public const string MATRIX_CELL_VALUE_RANGE_ATTRIBUTE = "value";

		#endregion

		private bool inErrorState = false;

		#region Panels

		/// <summary>
		/// The panel that lays its slicers out as rows: the body's vertical panel.
		/// </summary>
		public ReportPanel RowPanel
		{
			get { return this.FindPanelByDirection(LayoutDirection.vertical); }
		}

		/// <summary>
		/// The panel that lays its slicers out as columns: the body's horizontal panel, or null
		/// for a layout of a single panel.
		/// </summary>
		public ReportPanel ColumnPanel
		{
			get { return this.FindPanelByDirection(LayoutDirection.horizontal); }
		}

		public ISlicer[] RowSlicers
		{
			get { return GetPanelSlicers(this.RowPanel); }
		}

		public ISlicer[] ColumnsSlicers
		{
			get { return GetPanelSlicers(this.ColumnPanel); }
		}

		private ReportPanel FindPanelByDirection(LayoutDirection direction)
		{
			for (int i = 0; i < this.layout.Body.Panels.Count; i++)
			{
				ReportPanel panel = this.layout.Body.Panels[i] as ReportPanel;
				if (panel.Direction == direction)
				{
					return panel;
				}
			}
			return null;
		}

		private static ISlicer[] GetPanelSlicers(ReportPanel panel)
		{
			ArrayList slicers = new ArrayList();
			for (int s = 0; panel != null && s < panel.Sections.Count; s++)
			{
				for (int i = 0; i < panel.Sections[s].Slicers.Count; i++)
				{
					slicers.Add(panel.Sections[s].Slicers[i]);
				}
			}
			return (ISlicer[])slicers.ToArray(typeof(ISlicer));
		}

		#endregion

		#region Refresh

		/// <summary>
		/// Runs the batch insert of the sets: in the background when the report refreshes
		/// asynchronously, at once otherwise.
		/// </summary>
		protected void StartAsyncBatchInsertSets(DataSource dataSource, Set[] rowSets, Set[] colSets, Set[] backgroundSets)
		{
			if (this.asyncBatchRefresh)
			{
				ThreadPool.QueueUserWorkItem(delegate(object state)
				{
					this.AsyncBatchInsertSets(dataSource, rowSets, colSets, backgroundSets);
				});
			}
			else
			{
				this.AsyncBatchInsertSets(dataSource, rowSets, colSets, backgroundSets);
			}
		}

		protected void AsynchronousBatchInitialization(DataSource dataSource, ArrayList rowSets, ArrayList colSets, ArrayList backgroundSets)
		{
			this.BatchInsertSets(dataSource, rowSets, colSets, backgroundSets);
		}

		public void BatchInsertSets(DataSource dataSource, Set[] rowSets, Set[] colSets, Set[] backgroundSets)
		{
			this.isRefreshed = false;
			this.StartAsyncBatchInsertSets(dataSource, rowSets, colSets, backgroundSets);
		}

		/// <summary>
		/// Executes the query of the current layout (or takes the remote reader handed to the
		/// report) and fills the matrix from its answer.
		/// </summary>
		protected void executeReport()
		{
			IUalDataReader dataReader = this.reader;
			this.reader = null;
			if (dataReader == null || dataReader.IsClosed)
			{
				Prism.Libraries.QuestionComposition.Data.Query q = this.GenerateSetQuery();
				this.ClearEmptyMembersFromQuery(q);
				UalCommand cmd = new UalCommand();
				cmd.Connection = q.DataSource.ParentConnection;
				dataReader = cmd.ExecuteReader(q);
			}
			this.RefreshComplete(dataReader);
			dataReader.Close();
		}

		/// <summary>
		/// Empties the matrix, the panels and the query's axes before the layout is rebuilt; the
		/// data source connection stays.
		/// </summary>
		protected void Clear()
		{
			this.matrix.Clear();
			for (int i = 0; i < this.layout.Body.Panels.Count; i++)
			{
				(this.layout.Body.Panels[i] as ReportPanel).Clear();
			}
			this.query.Clear();
		}

		/// <summary>
		/// Fills the matrix from the reader, on ranges and a layout rebuilt afresh. The reader's
		/// member list of each row and column slicer adds the members the slicer ranges lack and
		/// orders them; the value of each record of the iterator (the cross product of the
		/// dimensions' member ranges, rows first) is then the reader's cell for the same members,
		/// or none. The records are laid out and ExecutionFinished is raised.
		/// </summary>
		protected void RefreshComplete(IUalDataReader dataReader)
		{
			this.matrix.RefreshRanges();
			ArrayList lists = new ArrayList();
			int rowIndex = 0;
			int columnIndex = 0;
			for (int i = 0; i < this.matrix.DimensionRanges.Count; i++)
			{
				DimensionRange dimensionRange = this.matrix.DimensionRanges[i];
				MemberCollection members = (dimensionRange.Direction == LayoutDirection.vertical)
					? dataReader.GetMembers(Axis.Rows, rowIndex++)
					: dataReader.GetMembers(Axis.Columns, columnIndex++);
				MatrixRangeCollection memberRanges = dimensionRange.SlicerRanges[0].Children;
				for (int m = 0; m < members.Count; m++)
				{
					// The answer's members come first, in its order; the ranges of those it lacks follow.
					this.matrix.AddMemberRange(dimensionRange.SlicerRanges[0], members[m]);
					IMatrixRange memberRange = memberRanges[members[m].UniqueName];
					memberRanges.Remove(memberRange);
					memberRanges.Insert(m, memberRange);
				}
				lists.Add(members);
			}
			Hashtable cells = new Hashtable();
			IMember[] tuple = new IMember[lists.Count];
			ReadCells(dataReader, lists, 0, tuple, cells);

			this.matrix.IndexedRecords.Clear();
			ArrayList values = new ArrayList();
			if (this.HasRecords())
			{
				IMatrixIterator iterator = this.matrix.GetIterator();
				while (iterator.MoveNext())
				{
					IMember[] record = new IMember[iterator.CurrentRecord.Length];
					for (int i = 0; i < record.Length; i++)
					{
						record[i] = iterator.CurrentRecord[i].Member;
					}
					ResultValue value = cells[RecordKey(record)] as ResultValue;
					values.Add((value == null || value.Value == null) ? null : this.CreateValueRange(value));
					this.matrix.IndexedRecords.Add(record);
				}
			}
			this.matrix.Values = (ValueRange[])values.ToArray(typeof(ValueRange));
			this.LayOutRecords();
			this.UnlockAfterExecution();
			this.InitiateReportExecutionFinished();
		}

		/// <summary>
		/// Lays the records out in their order, from the first.
		/// </summary>
		protected void LayOutRecords()
		{
			this.layout.RefreshLayout();
			if (this.matrix.Values.Length > 0)
			{
				this.LayOutColumns();
				this.incrementalIterator = this.matrix.GetIterator();
				this.currentIncrementIndex = -1;
				this.IncrementalRefresh();
			}
			else
			{
				this.TerminateMatrix();
			}
		}

		/// <summary>
		/// Lays the columns out before the records, in the order the records first name them, so
		/// a column takes its members' place and not that of the first row with a value in it. As
		/// in the records' layout, a column with no value is left out when empty values are ignored.
		/// </summary>
		private void LayOutColumns()
		{
			PanelRange rowPanelRange = this.matrix.FindPanelRangeByDirection(LayoutDirection.vertical);
			PanelRange colPanelRange = this.matrix.FindPanelRangeByDirection(LayoutDirection.horizontal);
			if (colPanelRange == null || colPanelRange.DimensionRanges.Count == 0 || rowPanelRange.DimensionRanges.Count == 0)
			{
				return;
			}
			int colPosition = rowPanelRange.DimensionRanges.Count;
			ArrayList columns = new ArrayList();
			Hashtable records = new Hashtable();
			IMatrixIterator iterator = this.matrix.GetIterator();
			while (iterator.MoveNext())
			{
				StringBuilder builder = new StringBuilder();
				for (int i = colPosition; i < iterator.CurrentRecord.Length; i++)
				{
					builder.Append(iterator.CurrentRecord[i].Member.UniqueName).Append('\n');
				}
				string key = builder.ToString();
				if (!records.ContainsKey(key))
				{
					columns.Add(key);
					records[key] = null;
				}
				if (records[key] == null && !iterator.CurrentRecordHasHiddenColMembers
					&& (iterator.CurrentValue != null || !this.matrix.IgnoreEmptyValues))
				{
					records[key] = new object[] { iterator.CurrentRecord, iterator.CurrentIndex };
				}
			}
			for (int i = 0; i < columns.Count; i++)
			{
				object[] record = records[columns[i]] as object[];
				if (record != null)
				{
					this.UpdateMatrix((MemberRange[])record[0], (int)record[1], false, 0, colPosition, false, false, null, colPanelRange);
				}
			}
		}

		/// <summary>
		/// Lays the records out again in the order a sort gave them: the ranges and the sections'
		/// record keys are rebuilt as a refresh rebuilds them, with a member range for each member
		/// of the records; the values stay. The attached grid data is filled again.
		/// </summary>
		internal void LayOutSortedRecords()
		{
			this.matrix.RefreshRanges();
			for (int r = 0; r < this.matrix.IndexedRecords.Count; r++)
			{
				IMember[] record = this.matrix.IndexedRecords[r] as IMember[];
				for (int i = 0; i < record.Length; i++)
				{
					this.matrix.AddMemberRange(this.matrix.DimensionRanges[i].SlicerRanges[0], record[i]);
				}
			}
			this.LayOutRecords();
			this.RefreshAttachedGridDataOnly();
		}

		/// <summary>
		/// Reads the reader's cells, which come in the order of the cross product of the member
		/// lists (the first list varying slowest), keyed by the members of each cell.
		/// </summary>
		private static void ReadCells(IUalDataReader dataReader, ArrayList lists, int depth, IMember[] tuple, Hashtable cells)
		{
			if (depth == lists.Count)
			{
				if (dataReader.Read())
				{
					cells[RecordKey(tuple)] = dataReader.Value;
				}
				return;
			}
			MemberCollection members = lists[depth] as MemberCollection;
			for (int m = 0; m < members.Count; m++)
			{
				tuple[depth] = members[m];
				ReadCells(dataReader, lists, depth + 1, tuple, cells);
			}
		}

		/// <summary>
		/// True when every dimension of the matrix has a member range, so the iterator has records.
		/// </summary>
		private bool HasRecords()
		{
			for (int i = 0; i < this.matrix.DimensionRanges.Count; i++)
			{
				if (this.matrix.DimensionRanges[i].SlicerRanges[0].Children.Count == 0)
				{
					return false;
				}
			}
			return this.matrix.DimensionRanges.Count > 0;
		}

		private static string RecordKey(IMember[] members)
		{
			StringBuilder key = new StringBuilder();
			for (int i = 0; i < members.Length; i++)
			{
				key.Append(members[i].UniqueName).Append('\n');
			}
			return key.ToString();
		}

		/// <summary>
		/// Ends a refresh whose iteration index was reset: lays the matrix out and releases the
		/// report.
		/// </summary>
		protected void CompleteTheBackgroundThreadExecution()
		{
			this.TerminateMatrix();
			this.UnlockAfterExecution();
		}

		/// <summary>
		/// Gives a placed value its format's style, or the value style of the report.
		/// </summary>
		internal void FormatValueRange(ValueRange range, IRangeFormat format, Point position)
		{
			range.CurrentStyle = (format != null && format.Style != null) ? format.Style : range.DefaultStyle;
			range.FormatStyle = range.CurrentStyle;
			range.IsCachedValue = false;
		}

		/// <summary>
		/// Tells the listeners that a range was laid out at a grid cell.
		/// </summary>
		internal void AddSetInfoAnswerRows(IMatrixRange range, FieldRange field, Point xy)
		{
			if (range is MemberRange)
			{
				this.OnNewMemberRange(range as MemberRange, field, xy);
			}
			this.OnNewRange(range, field, xy);
		}

		/// <summary>
		/// Takes the slicer out of its panel, the query and the sets, and rebuilds the ranges.
		/// Returns the unique names of the dimensions removed.
		/// </summary>
		protected string[] RemoveSlicer(ISlicer slicer)
		{
			ArrayList removed = new ArrayList();
			for (int i = 0; i < this.layout.Body.Panels.Count; i++)
			{
				ReportPanel panel = this.layout.Body.Panels[i] as ReportPanel;
				if (panel.ContainsDimensionality(slicer.Dimensionality))
				{
					panel.Remove(slicer);
					removed.Add(slicer.Dimensionality.UniqueName);
				}
			}
			this.query.RemoveSlicer(slicer);
			Set set = this.FindSetByDimensionality(slicer.Dimensionality);
			if (set != null)
			{
				this.matrix.Sets.Remove(set);
			}
			this.layout.RefreshLayout();
			this.matrix.RefreshRanges();
			return (string[])removed.ToArray(typeof(string));
		}

		#endregion
	}
}
