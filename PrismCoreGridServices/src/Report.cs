/*
 * Holds one pivot or list report as a ReportMatrix, a ReportQuery and a ReportLayout, each built
 * with a back-reference to the report, plus styles and a lazily created Appearance. Set-up paths
 * build or rebuild these three parts and then refresh the layout before the matrix ranges.
 * Deserialization methods push a slicer into the query and a panel, then refresh layout, ranges
 * and query. Interactive edits change the row, column or filter set lists and then hand off to
 * InitiateAsyncBatchRefresh. For filtering, the first filter on a dimension keeps the unfiltered
 * set in OriginalSets, and clearing the filter restores that set.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

using Prism.Core;

using Prism.Runtime.Base.Exceptions;
using Prism.Runtime.Common.Win32;
using Prism.Core.GridServices.Appearance;
using Prism.Core.GridServices.Sorting;

using Prism.Libraries.QuestionComposition;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Sets;
using Prism.Libraries.QuestionComposition.Data.Slicers;
using Prism.Libraries.QuestionComposition.Data.Calculations;
using Prism.Libraries.QuestionComposition.UalClient;
using Prism.Libraries.QuestionComposition.Data.Parameterization;

namespace Prism.Core.GridServices
{
	/// <summary>
	/// Provides an object oriented, in-memory representation of an entire Pivot Report.
	/// </summary>
	public partial class Report 
	{
		#region Fields

		/// <summary>
		/// Private delegate fields behind the public events further down; the explicit add and
		/// remove accessors combine handlers into these fields.
		/// </summary>
		private Report.ReportExecutionFinishedHandler ReportExecutionFinished;
		private Report.ReportDragOverEventHandler ReportDragOver;
		private Report.ReportDragDropEventHandler ReportDragDrop;
		private Report.ReportNewMemberRangeEventHandler ReportNewMemberRange;
		private Report.ReportNewRangeEventHandler ReportNewRange;
		private Report.ReportMetaDataModifiedEventHandler ReportMetaDataModified;

		protected bool isRefreshed = false;
		protected string name = null;
		protected ReportMatrix matrix = null;
		protected ReportQuery query = null;
		protected ReportLayout layout = null;
		protected MemberRange[] recordTracker = null;
		protected int valueCounter = -1;
		/// <summary>
		/// A single timer created with the report; the Timer property exposes this instance, and it
		/// is never replaced.
		/// </summary>
		protected HiPerfTimer timer = new HiPerfTimer();
		protected ArrayList timers = new ArrayList();
		protected Hashtable oPivotParts = null;
		protected bool hideAllFields = false;
		protected GridDataCollection attachedGridData = new GridDataCollection();
		protected StyleCollection styles = new StyleCollection();
		protected Prism.Core.GridServices.Appearance.Appearance appearance = null;

		private bool verticalAutoSize = false;
		private bool horizontalAutoSize = false;

		protected int currentIncrementIndex = 0;

		protected int incrementSize = 10;

		protected bool incrementalRefreshFirstTime = false;

		protected IMatrixIterator incrementalIterator = null;

		private Hashtable incrementsTable = new Hashtable();

		private ArrayList incrementalIterators = new ArrayList();
		private int numberOfIncrements = -1;
		private QueryError queryError = null;
		/// <summary>
		/// Set by BatchRefreshFromRemoteReader or by the WorkerState setter; it stays null until
		/// one of them runs.
		/// </summary>
		private ReportWorkerState workerState = null;
		private bool lockedForExecution = false;
        private bool asyncBatchRefresh = false;
		private bool refreshOnExecution = false;
		/// <summary>
		/// Reader taken from the worker state in BatchRefreshFromRemoteReader; it may be null when
		/// the state carries no reader.
		/// </summary>
		private IUalDataReader reader = null;

		#endregion

        #region Construction

        /// <summary>
		/// Creates a new instance of the Report based on the specified layout style.
		/// </summary>
		/// <param name="layoutStyle">The layout style of the Report.</param>
		public Report(ReportLayoutStyle layoutStyle)
		{			
			// Matrix, query and layout must exist before the styles and refresh steps below. A
			// Pivot layout style gets pivot styles, and every other style gets list box styles.
			this.matrix = new ReportMatrix(this);
			this.query = new ReportQuery(this);
			this.layout = new ReportLayout(this, layoutStyle);
			this.styles = (layoutStyle == ReportLayoutStyle.Pivot) 
				? StylesFactory.GetPivotStyles() 
				: StylesFactory.GetListBoxStyles();
			this.oPivotParts = new Hashtable();
			// The layout is refreshed before the matrix ranges. Reinitialize and the
			// deserialization methods use the same order.
			this.layout.RefreshLayout();
			this.matrix.RefreshRanges();
		}

		/// <summary>
		/// Creates a new instance of the Report based on wth specified layout style and UAL data source.
		/// </summary>
		/// <param name="layoutStyle">The layout style of the Report.</param>
		/// <param name="ualDataSource">The UAL data source from which the Report retrieves its data.</param>
		public Report(ReportLayoutStyle layoutStyle, DataSource ualDataSource) 
			: this(layoutStyle)
		{			
			// The chained constructor has already built the query, so it can connect at once.
			this.query.ConnectToDataSource(ualDataSource);
		}
		#endregion

		#region Methods

		/// <summary>
		/// Leaves matrix, query, layout and appearance null; styles keeps its empty field
		/// initializer. Members that use these parts throw until a derived type assigns them.
		/// </summary>
		protected Report()
		{}

		/// <summary>
		/// The state must be non-null because it is dereferenced at once. When it has a reader, the
		/// query connects to that reader's data source first. The report is then locked, and the
		/// reader and state are stored. An open reader leads to a batch refresh; a closed or
		/// missing reader falls back to Execute(false), which always takes the executeReport path.
		/// </summary>
		public void BatchRefreshFromRemoteReader(ReportWorkerState state)
		{
			if (state.Reader != null)
			{
				this.Query.ConnectToDataSource(state.Reader.DataSource);
			}

			this.LockForExecution();
			this.reader = state.Reader;
			this.workerState = state;

            if ( state.Reader != null &&  state.Reader.IsClosed == false )
            {
                this.BatchRefresh();
            }
            else 
            {
                this.Execute(false);
            }			        			
		}

		public ReportWorkerState WorkerState
		{
			get 
			{
				return this.workerState;
			}
			set 
			{
				this.workerState = value;
			}
		}

		/// <summary>
		/// Returns the appropriate cell position based off of the passed layout direction.
		/// </summary>
		/// <param name="cellPosition">The cell position to inverse.</param>
		/// <param name="direction">The appropriate layout direction.</param>
		/// <returns>The appropriate cell position based off of the passed layout direction.</returns>
		public static CellPositions InverseCellPosition(CellPositions cellPosition, LayoutDirection direction)
		{
			// A vertical direction mirrors the corner positions left to right: LeftTop becomes
			// RightTop. A horizontal direction mirrors them top to bottom: LeftTop becomes
			// LeftBottom. The plain sides, the middle positions and the center positions map the
			// same way in both directions. Any other value, None included, yields None.
			if (direction == LayoutDirection.vertical)
			{
                switch (cellPosition)
                {
                    case CellPositions.Top:
                        return CellPositions.Bottom;
                    case CellPositions.Bottom:
                        return CellPositions.Top;
                    case CellPositions.Left:
                        return CellPositions.Right;
                    case CellPositions.Right:
                        return CellPositions.Left;
                    case CellPositions.LeftTop:
                        return CellPositions.RightTop;
                    case CellPositions.LeftBottom:
                        return CellPositions.RightBottom;
                    case CellPositions.RightTop:
                        return CellPositions.LeftTop;
                    case CellPositions.RightBottom:
                        return CellPositions.LeftBottom;
                    case CellPositions.RightMiddle:
                        return CellPositions.LeftMiddle;
                    case CellPositions.LeftMiddle:
                        return CellPositions.RightMiddle;
                    case CellPositions.CenterTop:
                        return CellPositions.CenterBottom;
                    case CellPositions.CenterBottom:
                        return CellPositions.CenterTop;
                    default:
                        return CellPositions.None;
                }
			}
			else
            {
                switch (cellPosition)
                {
                    case CellPositions.Top:
                        return CellPositions.Bottom;
                    case CellPositions.Bottom:
                        return CellPositions.Top;
                    case CellPositions.Left:
                        return CellPositions.Right;
                    case CellPositions.Right:
                        return CellPositions.Left;
                    case CellPositions.LeftTop:
                        return CellPositions.LeftBottom;
                    case CellPositions.LeftBottom:
                        return CellPositions.LeftTop;
                    case CellPositions.RightTop:
                        return CellPositions.RightBottom;
                    case CellPositions.RightBottom:
                        return CellPositions.RightTop;
                    case CellPositions.RightMiddle:
                        return CellPositions.LeftMiddle;
                    case CellPositions.LeftMiddle:
                        return CellPositions.RightMiddle;
                    case CellPositions.CenterTop:
                        return CellPositions.CenterBottom;
                    case CellPositions.CenterBottom:
                        return CellPositions.CenterTop;
                    default:
                        return CellPositions.None;
                }
			}
		}

		#region Events

        /// <summary>
        /// Each accessor is marked Synchronized, so add and remove lock on this report instance.
        /// Concurrent subscriptions therefore do not lose handlers.
        /// </summary>
        public event Report.ReportExecutionFinishedHandler ExecutionFinished
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ReportExecutionFinished = (Report.ReportExecutionFinishedHandler)Delegate.Combine(ReportExecutionFinished, value); 
			}

            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ReportExecutionFinished = (Report.ReportExecutionFinishedHandler)Delegate.Remove(ReportExecutionFinished, value); 
			}
		}

        public event Report.ReportDragOverEventHandler DragOver
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ReportDragOver = (Report.ReportDragOverEventHandler)Delegate.Combine(ReportDragOver, value); 
			}

            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ReportDragOver = (Report.ReportDragOverEventHandler)Delegate.Remove(ReportDragOver, value); 
			}
		}

        public event Report.ReportDragDropEventHandler DragDrop
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ReportDragDrop = (Report.ReportDragDropEventHandler)Delegate.Combine(ReportDragDrop, value); 
			}

            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ReportDragDrop = (Report.ReportDragDropEventHandler)Delegate.Remove(ReportDragDrop, value); 
			}
		}

        public event Report.ReportNewMemberRangeEventHandler NewMemberRange
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ReportNewMemberRange = (Report.ReportNewMemberRangeEventHandler)Delegate.Combine(ReportNewMemberRange, value); 
			}

            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ReportNewMemberRange = (Report.ReportNewMemberRangeEventHandler)Delegate.Remove(ReportNewMemberRange, value); 
			}
		}

        public event Report.ReportNewRangeEventHandler NewRange
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ReportNewRange = (Report.ReportNewRangeEventHandler)Delegate.Combine(ReportNewRange, value); 
			}

            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ReportNewRange = (Report.ReportNewRangeEventHandler)Delegate.Remove(ReportNewRange, value); 
			}
		}

        public event Report.ReportMetaDataModifiedEventHandler MetaDataModified
		{
            [MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ReportMetaDataModified = (Report.ReportMetaDataModifiedEventHandler)Delegate.Combine(ReportMetaDataModified, value); 
			}

            [MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ReportMetaDataModified = (Report.ReportMetaDataModifiedEventHandler)Delegate.Remove(ReportMetaDataModified, value); 
			}
		}
		#endregion
		#endregion

		#region Saving/Loading Methods

		/// <summary>
		/// Public entry that simply runs Reinitialize.
		/// </summary>
		public void Restart()
		{
			this.Reinitialize();
		}

		internal void Reinitialize()
		{
			// The query is disconnected only when the matrix has no dimension ranges. Otherwise
			// the old query is dropped without a disconnect when it is replaced below.
			if (this.matrix.DimensionRanges.Count == 0)
			{
				this.query.Disconnect();
			}
			// Only the sorting collection and the numeric row sorting flag survive the rebuild.
			// They are read before Dispose and copied onto the new matrix; all other matrix state
			// is lost.
			SortingInformationCollection sortInfo = null;
			sortInfo = this.matrix.SortingInfoCollection;
			bool oldNumSort = this.matrix.ApplyNumericRowSorting;
			this.matrix.Dispose();
			this.matrix = new ReportMatrix(this);
			this.matrix.SortingInfoCollection = sortInfo;
			this.matrix.ApplyNumericRowSorting = oldNumSort;
			this.query = new ReportQuery(this);
			// The new layout keeps the old layout's style, so a pivot report stays a pivot report.
			this.layout = new ReportLayout(this, this.layout.Style);
			this.layout.RefreshLayout();
			this.matrix.RefreshRanges();
			// An existing appearance is reset in place rather than recreated, so references to it
			// stay valid.
			if (this.appearance != null)
			{
				this.appearance.Reset();
			}
		}

		public bool AsyncBatchRefresh
		{
			get
			{
				return this.asyncBatchRefresh;
			}
			set
			{
				this.asyncBatchRefresh = value;
			}
		}

		public bool VerticalAutoSize
		{
			get
			{
				return this.verticalAutoSize;
			}
			set
			{
				this.verticalAutoSize = value;
			}
		}

		public bool HorizontalAutoSize
		{
			get
			{
				return this.horizontalAutoSize;
			}
			set
			{
				this.horizontalAutoSize = value;
			}
		}

		/// <summary>
		/// Virtual so that derived report types can change the default of 2; the virtual column
		/// count follows the same rule.
		/// </summary>
		public virtual int DefaultNumberOfVirtualRows
		{
			get
			{
				return 2;
			}
		}

		public virtual int DefaultNumberOfVirtualColumns
		{
			get
			{
				return 2;
			}
		}

		/// <summary>
		/// Returns a value indicating the appearance object that represents and stores the formatting properties of this report.
		/// </summary>
		public Prism.Core.GridServices.Appearance.Appearance Appearance
		{
			get
			{
				// Built on first access with this report as its owner and reused afterwards.
				if (this.appearance == null)
				{
					this.appearance = new Prism.Core.GridServices.Appearance.Appearance(this);
				}
				return this.appearance;
			}
		}

		/// <summary>
		/// Returns a value indicating whether the report is refreshed with the latest data / layout.
		/// </summary>
		public bool IsRefreshed
		{
			get
			{
				return this.isRefreshed;
			}
		}

		public bool IsLockedForExecution
		{
			get
			{
				return this.lockedForExecution;
			}
		}

		public bool HideAllFields
		{
			get
			{
				return this.hideAllFields;
			}
			set
			{
				this.hideAllFields = value;
			}
		}

		/// <summary>
		/// Always false here; only an override can turn value checking on.
		/// </summary>
		public virtual bool ShouldCheckForValues
		{
			get
			{
				return false;
			}
		}

		public bool ContainsMultipleFieldsPerDimension
		{
			get
			{
				
				// Every entry is assumed to be a DimensionRange; any other type gives a null from
				// the collection's indexer and throws on the property access.
				for (int i=0; i < this.matrix.DimensionRanges.Count; i++)
				{
					DimensionRange dimensionRange = this.matrix.DimensionRanges[i];
					if (dimensionRange.MultipleFieldsPerDimension)
					{
						return true;
					}
					
				}
				return false;
			}
		}

		/// <summary>
		/// Returns the underlying ReportMatrix object that represents the report's mathematical parameterization.
		/// </summary>
		public ReportMatrix Matrix
		{
			get
			{
				return this.matrix;
			}
		}

		/// <summary>
		/// Returns the underlying ReportQuery object that is the liasion between the Report object and an underlying UAL query.
		/// </summary>
		public ReportQuery Query
		{
			get
			{
				return this.query;
			}
		}

		/// <summary>
		/// Returns the underlying ReportLayout object that represents the various layout parts of the Report.
		/// </summary>
		public ReportLayout Layout
		{
			get
			{
				return this.layout;
			}
		}

		/// <summary>
		/// The setter stores a clone, so later edits to the caller's collection do not reach the
		/// report. A null value throws, and a clone of another type stores null through the cast.
		/// </summary>
		public StyleCollection Styles
        {
            get
            {
                return this.styles;
            }
            set
            {
                this.styles = value.Clone() as StyleCollection;
            }
        }

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		public HiPerfTimer Timer
		{
			get
			{
				return this.timer;
			}
		}

		public GridDataCollection AttachedDataGrids
		{
			get
			{
				return this.attachedGridData;
			}
		}

		/// <summary>
		/// Used for Pivot.
		/// </summary>
		public Hashtable PivotParts
		{
			get
			{
				return this.oPivotParts;
			}
			set
			{
				this.oPivotParts = value;
			}
		}

		public bool DataOutOfSync
		{
			get
			{
				// True only when there is exactly one indexed record, at least one slicer range,
				// and the first slicer range has exactly one child whose member is an EmptyMember.
				// For example, one record with a single EmptyMember child gives true; two records
				// give false.
				if (this.matrix.IndexedRecords.Count == 1 && this.matrix.SlicerRanges.Count > 0 && this.matrix.SlicerRanges[0].Children.Count == 1 && ((this.matrix.SlicerRanges[0].Children[0] as MemberRange).Member is EmptyMember))
				{
					return true;
				}
				return false;
			}
		}

		public void AssignSetsFromDeserialization(AssignableDictionary sets, AssignableDictionary originalSets, AssignableDictionary filterSets)
		{
			this.matrix.AssignSetsFromDeserialization(sets, originalSets, filterSets);
		}

		public void AssignSetsFromDeserialization(AssignableDictionary sets)
		{
			this.matrix.AssignSetsFromDeserialization(sets);
		}

		public void Execute(bool modified)
		{
			// A batch refresh runs only when the caller reports a modification and the layout body
			// has content. An empty body or an unmodified report goes through executeReport.
			if (modified && !this.layout.Body.IsEmpty)
			{
				this.BatchRefresh();
			}
			else 
			{
                executeReport();
			}
		}

		public void Undo()
		{
		}

		public void Redo()
		{
		}

		public void AddDeserializedBackgroundSets(Prism.Libraries.QuestionComposition.Data.Sets.Set[] backgroundSets)
		{
			// Background sets are replaced wholesale, not merged. The query receives the same
			// array after the matrix list has been refilled. A null array throws in the loop.
			this.Matrix.BackgoundSets.Clear();
			for (int i = 0; i < backgroundSets.Length; i++)
			{
				this.Matrix.BackgoundSets.Add(backgroundSets[i]);
			}
			this.Query.UpdateBackground(backgroundSets);
		}

		public SlicerRange AddDeserializedSet(Prism.Libraries.QuestionComposition.Data.Sets.Set iSet, ReportPanel panel)
		{
			// The first set added connects the query to the data source of that set's dimension;
			// later calls keep the existing connection.
			if (!this.query.IsConnected)
			{
				this.query.ConnectToDataSource(iSet.Dimensionality.ParentDataSource);
			}

			// The column header at the panel's X position and the row header at its Y position are
			// restarted before the new slicer shifts the layout.
			this.matrix.ColumnHeaders[panel.Location.X].Restart();
			this.matrix.RowHeaders[panel.Location.Y].Restart();

			// Vertical panels feed the Rows axis and horizontal panels the Columns axis. A panel
			// with any other direction adds the slicer to the panel but not to the query.
			if (panel.Direction.Equals(LayoutDirection.vertical))
			{
				this.query.AddSlicer(iSet.Slicer, Axis.Rows);
			}
			else if (panel.Direction.Equals(LayoutDirection.horizontal))
			{
				this.query.AddSlicer(iSet.Slicer, Axis.Columns);
			}
			panel.Add(iSet.Slicer);
			this.layout.RefreshLayout();
			this.matrix.RefreshRanges();
			this.query.Refresh();
			// The new range is looked up by the slicer's UniqueID, so it exists only after the
			// refreshes above.
			return this.matrix.SlicerRanges[iSet.Slicer.UniqueID];
		}        

		public SlicerRange InsertDeserializedSet(ReportPanel panel, Prism.Libraries.QuestionComposition.Data.Sets.Set iSet, Prism.Libraries.QuestionComposition.Data.Slicers.ISlicer[] includedSlicers, Prism.Libraries.QuestionComposition.Data.Slicers.ISlicer existingSlicer, SlicerInsertMode insertMode)
		{
			// Insertion happens only when the query does not already hold the slicer; otherwise
			// nothing changes and null is returned. Unlike AddDeserializedSet, every non-vertical
			// direction maps to Columns, and the query is not refreshed here.
			if (!this.query.AvailableSlicers.Contains(iSet.Slicer))
			{
				Axis axislocation = panel.Direction == LayoutDirection.vertical ? Axis.Rows : Axis.Columns;
				this.query.InsertSlicer(iSet.Slicer, existingSlicer, includedSlicers, insertMode, axislocation);
				panel.InsertSlicerIntoExistingSection(iSet.Slicer, existingSlicer, insertMode);
				this.layout.RefreshLayout();
				this.matrix.RefreshRanges();
				return this.matrix.SlicerRanges[iSet.Slicer.UniqueID];
			}
			return null;
		}

		#region deserialization

		/// <summary>
		/// Same steps as AddDeserializedSet, but taking the slicer directly instead of reading it
		/// from a set.
		/// </summary>
		public SlicerRange AddDeserializedSlicer(Prism.Libraries.QuestionComposition.Data.Slicers.ISlicer slicer, ReportPanel panel)
		{
			if (!this.query.IsConnected)
			{
				this.query.ConnectToDataSource(slicer.Dimensionality.ParentDataSource);
			}

			this.matrix.ColumnHeaders[panel.Location.X].Restart();
			this.matrix.RowHeaders[panel.Location.Y].Restart();

			if (panel.Direction.Equals(LayoutDirection.vertical))
			{
				this.query.AddSlicer(slicer, Axis.Rows);
			}
			else if (panel.Direction.Equals(LayoutDirection.horizontal))
			{
				this.query.AddSlicer(slicer, Axis.Columns);
			}
			panel.Add(slicer);
			this.layout.RefreshLayout();
			this.matrix.RefreshRanges();
			this.query.Refresh();
			return this.matrix.SlicerRanges[slicer.UniqueID];
		}

		public SlicerRange InsertDeserializedSlicer(ReportPanel panel, Prism.Libraries.QuestionComposition.Data.Slicers.ISlicer newSlicer, Prism.Libraries.QuestionComposition.Data.Slicers.ISlicer[] includedSlicers, Prism.Libraries.QuestionComposition.Data.Slicers.ISlicer existingSlicer, SlicerInsertMode insertMode)
		{
			// Same guard and steps as InsertDeserializedSet, working on a bare slicer.
			if (!this.query.AvailableSlicers.Contains(newSlicer))
			{
				Axis axislocation = panel.Direction == LayoutDirection.vertical ? Axis.Rows : Axis.Columns;
		
				this.query.InsertSlicer(newSlicer, existingSlicer, includedSlicers, insertMode, axislocation);
				panel.InsertSlicerIntoExistingSection(newSlicer, existingSlicer, insertMode);
				this.layout.RefreshLayout();
				this.matrix.RefreshRanges();
				return this.matrix.SlicerRanges[newSlicer.UniqueID];
			}
			return null;
		}
		#endregion

		public void ApplyFilterSet(Prism.Libraries.QuestionComposition.Data.Sets.Set existingSet, Prism.Libraries.QuestionComposition.Data.Sets.Set newSet)
		{
            // The new set is added to FilterSets unconditionally, even if an equal filter is
            // already listed.
            Matrix.FilterSets.Add(newSet);

            Prism.Libraries.QuestionComposition.Data.Sets.Set oSet = this.Matrix.OriginalSets.FindSetByDimensionality(newSet.Dimensionality);
			// The existing set is recorded as the original only when the dimension has none yet. A
			// second filter on the same dimension therefore keeps the first unfiltered set, so
			// ClearSetFilter can restore it.
			if (oSet == null)
			{
				this.matrix.OriginalSets.Add(existingSet);
			}

			CalculatedMember ccalc = null;
			// Totals carry over by rebuilding each one on the new set's slicer with the same
			// aggregation type and caption. For example, a Sum below captioned Total on the old
			// set becomes newSet.Slicer.Aggregate(Sum, "Total"). The totals are appended, so any
			// totals already on newSet stay in place.
			for (int i=0; i < existingSet.CalculationsBelow.Count; i++)
			{
				ccalc = existingSet.CalculationsBelow[i];
				ccalc = newSet.Slicer.Aggregate(ccalc.AggregationType, ccalc.Caption);
				newSet.CalculationsBelow.Add(ccalc);
			}
			for (int i=0; i < existingSet.CalculationsAbove.Count; i++)
			{
				ccalc = existingSet.CalculationsAbove[i];
				ccalc = newSet.Slicer.Aggregate(ccalc.AggregationType, ccalc.Caption);
				newSet.CalculationsAbove.Add(ccalc);
			}
			// The new set takes the old set's place in Sets before the asynchronous refresh
			// rebuilds the data.
			this.matrix.Sets.Replace(existingSet, newSet);
			this.InitiateAsyncBatchRefresh();
		}

		/// <summary>
		/// Swaps the current set for a dimension without touching FilterSets or OriginalSets. The
		/// totals are copied over as in ApplyFilterSet, and a dimension with no current set throws.
		/// </summary>
		public void ChangeFilterSet(Prism.Libraries.QuestionComposition.Data.Sets.Set newSet)
		{
			Prism.Libraries.QuestionComposition.Data.Sets.Set oldSet = this.FindSetByDimensionality(newSet.Dimensionality);

			CalculatedMember ccalc = null;
			for (int i=0; i < oldSet.CalculationsBelow.Count; i++)
			{
				ccalc = oldSet.CalculationsBelow[i];
				ccalc = newSet.Slicer.Aggregate(ccalc.AggregationType, ccalc.Caption);
				newSet.CalculationsBelow.Add(ccalc);
			}
			for (int i=0; i < oldSet.CalculationsAbove.Count; i++)
			{
				ccalc = oldSet.CalculationsAbove[i];
				ccalc = newSet.Slicer.Aggregate(ccalc.AggregationType, ccalc.Caption);
				newSet.CalculationsAbove.Add(ccalc);
			}
			this.matrix.Sets.Replace(oldSet, newSet);
			this.InitiateAsyncBatchRefresh();
		}

		public void ClearSetFilter(IDimension dimension)
		{
			Prism.Libraries.QuestionComposition.Data.Sets.Set existingSet = this.FindSetByDimensionality(dimension);
			SetCollection sets = new SetCollection();
			// Matches are gathered first and removed in a second pass. Removing inside the index
			// loop would shift the later entries and skip some of them. Matching here is by
			// UniqueName, while GetFiltersForDimension compares by reference.
			for (int i = 0; i < this.matrix.FilterSets.Count; i++)
			{
				if (this.matrix.FilterSets[i].Dimensionality.UniqueName.Equals(dimension.UniqueName))
				{
					sets.Add(this.matrix.FilterSets[i]);
				}
			}
			for (int i = 0; i < sets.Count; i++)
			{
				this.matrix.FilterSets.Remove(sets[i]);
			}

			// The stored original takes on the current set's totals, each rebuilt on its own slicer,
			// replaces it in the sets, and is then removed from OriginalSets, so the dimension
			// counts as unfiltered again.
			Prism.Libraries.QuestionComposition.Data.Sets.Set oldSet = this.Matrix.OriginalSets.FindSetByDimensionality(dimension);
			oldSet.CalculationsBelow.Clear();
			oldSet.CalculationsAbove.Clear();
			for (int i = 0; i < existingSet.CalculationsBelow.Count; i++)
			{
				oldSet.CalculationsBelow.Add(oldSet.Slicer.Aggregate(existingSet.CalculationsBelow[i].AggregationType, existingSet.CalculationsBelow[i].Caption));
			}
			for (int i = 0; i < existingSet.CalculationsAbove.Count; i++)
			{
				oldSet.CalculationsAbove.Add(oldSet.Slicer.Aggregate(existingSet.CalculationsAbove[i].AggregationType, existingSet.CalculationsAbove[i].Caption));
			}

			// OriginalSets must already hold a set for the dimension, or oldSet is null and the
			// totals step throws.
			this.matrix.Sets.Replace(existingSet, oldSet);
			this.Matrix.OriginalSets.Remove(oldSet);
			this.InitiateAsyncBatchRefresh();
		}

		/// <summary>
		/// Collects filter sets whose Dimensionality is the same object as the argument; an equal
		/// but distinct dimension object does not match.
		/// </summary>
		public SetCollection GetFiltersForDimension(IDimension dimension)
		{
			SetCollection sets = new SetCollection();
			for (int i = 0; i < this.Matrix.FilterSets.Count; i++)
			{
				if (this.Matrix.FilterSets[i].Dimensionality == dimension)
				{
					sets.Add(this.Matrix.FilterSets[i]);
				}
			}
			return sets;
		}

		/// <summary>
		/// Uses the same reference comparison as GetFiltersForDimension, applied to OriginalSets.
		/// </summary>
		public SetCollection GetOriginalsForDimension(IDimension dimension)
		{
			SetCollection sets = new SetCollection();
			for (int i = 0; i < this.Matrix.OriginalSets.Count; i++)
			{
				if (this.Matrix.OriginalSets[i].Dimensionality == dimension)
				{
					sets.Add(this.Matrix.OriginalSets[i]);
				}
			}
			return sets;
		}

		/// <summary>
		/// Only the first set on the dimension is examined. It counts as filtered when its slicer
		/// is not its own root, that is, when the slicer was derived from another slicer.
		/// </summary>
		public bool HasFilterSetsForDimensionality(IDimension dimension)
		{
			ISlicer slicer;
			for (int i = 0; i < this.Matrix.Sets.Count; i++)
			{
				slicer = this.Matrix.Sets[i].Slicer;
				if (slicer.Dimensionality == dimension)
				{
					ISlicer root = SlicerBase.GetRootSlicer(slicer);
					return (root.UniqueID != slicer.UniqueID);
				}
			}
			return false;
		}

		public bool HasOriginalSetsForDimensionality(IDimension dimension)
		{
			for (int i = 0; i < this.Matrix.OriginalSets.Count; i++)
			{
				if (this.Matrix.OriginalSets[i].Dimensionality == dimension)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The dimension must have a slicer range, or the loop throws. One invisible member range
		/// among the children is enough to return true.
		/// </summary>
		public bool HasHiddenMembersForDimensionality(IDimension dimension)
		{
			SlicerRange range = this.matrix.SlicerRanges.FindSlicerRangeByDimensionality(dimension);
			for (int i = 0; i < range.Children.Count; i++)
			{
				if (!(range.Children[i] as MemberRange).Visible)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The first set on a dimension is also recorded as its original. The set joins the row
		/// list when the panel equals RowPanel, or the column list when it equals ColumnPanel; any
		/// other panel changes neither list, but the refresh still runs. Null is always returned
		/// because the range only exists after the asynchronous refresh.
		/// </summary>
		public SlicerRange AddSet(Prism.Libraries.QuestionComposition.Data.Sets.Set iSet, ReportPanel panel)
		{
			if (!this.Query.IsConnected)
			{
				this.Query.ConnectToDataSource(iSet.Dimensionality.ParentDataSource);
			}

			Prism.Libraries.QuestionComposition.Data.Sets.Set existingSet = this.Matrix.OriginalSets.FindSetByDimensionality(iSet.Dimensionality);
			if (existingSet == null)
			{
				this.matrix.OriginalSets.Add(iSet);
			}

			ArrayList rowSets = this.RowSets;
			ArrayList columnSets = this.ColumnSets;

			if (this.RowPanel.Equals(panel))
			{
				rowSets.Add(iSet);
			}
			else if (this.ColumnPanel.Equals(panel))
			{
				columnSets.Add(iSet);
			}
			this.InitiateAsyncBatchRefresh(this.Query.DataSource, rowSets, columnSets, this.BackgroundSets);
			return null;
		}

		/// <summary>
		/// The total is appended below the dimension's current set and returned at once, before the
		/// asynchronous refresh has computed its values.
		/// </summary>
		public CalculatedMember AddTotal(IDimension dimension, AggregationTypes aggregation, string title)
		{
			if (!this.Query.IsConnected)
			{
				this.Query.ConnectToDataSource(dimension.ParentDataSource);
			}
			Prism.Libraries.QuestionComposition.Data.Sets.Set set = this.FindSetByDimensionality(dimension);
			SlicerRange range = this.Matrix.SlicerRanges.FindSlicerRangeByDimensionality(set.Dimensionality.UniqueName);
			ISlicer slicer = range.Slicer;

			CalculatedMember calc = set.Slicer.Aggregate(aggregation, title);
			set.CalculationsBelow.Add(calc);
			this.InitiateAsyncBatchRefresh();
			return calc;
		}

		public void InsertSet(ReportPanel panel, Prism.Libraries.QuestionComposition.Data.Sets.Set iNewSet, Prism.Libraries.QuestionComposition.Data.Slicers.ISlicer existingSlicer, SlicerInsertMode insertMode, bool batchMode)
		{
			ArrayList rowSets = this.RowSets;
			ArrayList columnSets = this.ColumnSets;

			bool foundInRows = false;
			bool foundInColumns = false;
			int listIndex = -1;

			// Rows are searched first for the set whose dimension matches the existing slicer. For
			// example, with rowSets [A, B, C] and the existing slicer on B, After inserts at index
			// 2 to give [A, B, new, C], and Before inserts at index 1.
			for (int i = 0; i < rowSets.Count; i++)
			{
				if ((rowSets[i] as Prism.Libraries.QuestionComposition.Data.Sets.Set).Dimensionality.Equals(existingSlicer.Dimensionality))
				{
					foundInRows = true;
					listIndex = i;
					break;
				}
			}
			if (foundInRows)
			{
				// Only the four After and Before modes insert; any other mode leaves the lists
				// unchanged.
				if (insertMode.Equals(SlicerInsertMode.After) || insertMode.Equals(SlicerInsertMode.AfterMember))
				{
					rowSets.Insert(listIndex + 1, iNewSet);
				}
				else if (insertMode.Equals(SlicerInsertMode.Before) || insertMode.Equals(SlicerInsertMode.BeforeMember))
				{
					rowSets.Insert(listIndex, iNewSet);
				}
			}
			else // It must have been in the column sets.
			{
				// Columns are searched only when the rows held no match. With no match in either
				// list, the new set is not inserted, but it is still recorded as an original and
				// the refresh still runs.
				listIndex = -1;
				for (int i = 0; i < columnSets.Count; i++)
				{
					if ((columnSets[i] as Prism.Libraries.QuestionComposition.Data.Sets.Set).Dimensionality.Equals(existingSlicer.Dimensionality))
					{
						foundInColumns = true;
						listIndex = i;
						break;
					}
				}
				if (foundInColumns)
				{
					if (insertMode.Equals(SlicerInsertMode.After) || insertMode.Equals(SlicerInsertMode.AfterMember))
					{
						columnSets.Insert(listIndex + 1, iNewSet);
					}
					else if (insertMode.Equals(SlicerInsertMode.Before) || insertMode.Equals(SlicerInsertMode.BeforeMember))
					{
						columnSets.Insert(listIndex, iNewSet);
					}
				}
			}
			// Like AddSet, the new set becomes the original for its dimension only when none is
			// recorded yet.
			Prism.Libraries.QuestionComposition.Data.Sets.Set oSet = this.Matrix.OriginalSets.FindSetByDimensionality(iNewSet.Dimensionality);
			if (oSet == null)
			{
				this.matrix.OriginalSets.Add(iNewSet);
			}
			this.InitiateAsyncBatchRefresh(this.Query.DataSource, rowSets, columnSets, this.BackgroundSets);
		}
		#endregion
	}
}
