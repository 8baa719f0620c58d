/*
 * Adds sets to the report's matrix and rebuilds its query around them. InsertSetIntoDimension
 * places one set's members into the member slicer of the set already on the same dimensionality,
 * beside a given member range, and starts a batch refresh only when something was added.
 * BatchInsertSets and BatchInsertSetsSynchronously turn their ArrayLists into typed Set arrays,
 * clear isRefreshed, and pass them to StartAsyncBatchInsertSets or straight to
 * AsyncBatchInsertSets. That worker builds one query section per row and column set, collects
 * per-axis member slicers for calculations, and works through the matrix, query, layout and
 * isRefreshed state that Report shares.
 */
namespace Prism.Core.GridServices
{
    using System;
    using System.Collections;
    using Prism.Core.GridServices.Appearance;
    using Prism.Libraries.QuestionComposition.Data;
    using Prism.Libraries.QuestionComposition.Data.Calculations;
    using Prism.Libraries.QuestionComposition.Data.Parameterization;
    using Prism.Libraries.QuestionComposition.Data.Sets;
    using Prism.Libraries.QuestionComposition.Data.Slicers;

    public partial class Report
    {
        #region Other Public Methods

        /// <summary>
        /// Finds the insertion point from mRange's position in the target dimension's slicer range,
        /// then inserts every member of iSet that the target's member list lacks.
        /// </summary>
        public void InsertSetIntoDimension(Set iSet, MemberRange mRange, SlicerInsertMode insertMode)
        {
            Set set = null;

            if (!(iSet.Slicer is MemberSlicer))
            {
                // A set whose slicer is not a MemberSlicer is rebuilt from its members evaluated
                // with MemberEvaluationMethods.Update, so the members to insert can be read from
                // its first parameter below; the target set is taken from OriginalSets when one
                // exists there, otherwise from FindSetByDimensionality.
                iSet = new Set(iSet.GetMembers(MemberEvaluationMethods.Update, true), iSet.Caption, iSet.Description);

                if (Matrix.OriginalSets.ContainsDimensionality(iSet.Dimensionality))
                    set = Matrix.OriginalSets.FindSetByDimensionality(iSet.Dimensionality);
                else
                    set = FindSetByDimensionality(iSet.Dimensionality);
            }
            else
            {
                set = FindSetByDimensionality(iSet.Dimensionality);
            }

            // The position of mRange among the slicer range's children is the starting insertion
            // index.
            SlicerRange sr = matrix.SlicerRanges.FindSlicerRangeByDimensionality(set.Dimensionality);
            int index = sr.Children.IndexOf(mRange);
            bool isAggr = false;

            // When mRange is an aggregation calculated member, the index becomes the last position
            // of the member list and the adjustments below are skipped: with 5 members, new
            // members are inserted at position 4.
            if (mRange.Member is CalculatedMember && (mRange.Member as CalculatedMember).IsAggregation)
            {
                index = (sr.Slicer as MemberSlicer).Members.Count - 1;
                isAggr = true;
            }

            // A leading EmptyMember child moves the index down by one, so mRange at child 3
            // becomes position 2.
            if (!isAggr && sr.Children.Count > 0 && ((MemberRange)sr.Children[0]).Member is EmptyMember) index--;

            // After and AfterMember move the index one past mRange, so mRange at position 2 gives
            // insertion at 3; any other mode keeps the index, inserting at mRange's own position.
            if (!isAggr)
                if (insertMode.Equals(SlicerInsertMode.After) || insertMode.Equals(SlicerInsertMode.AfterMember))
                    index++;

            AssignableReadOnlyDictionary members = iSet.Slicer.Parameters[0].Value.AsReadOnlyDictionary;
            bool isChanged = false;

            // Members are added only when the target uses a MemberSlicer, and members whose
            // UniqueID is already present are skipped, so inserting the same set twice adds
            // nothing the second time and starts no refresh.
            if (set.Slicer is MemberSlicer)
            {
                for (int i = 0; i < members.Count; i++)
                {
                    if (!set.Slicer.Parameters[0].Value.ContainsUniqueId(members[i].UniqueID))
                    {
                        // Each new member goes after the one inserted before it, so several new
                        // members keep their order.
                        set.Slicer.Parameters[0].Value.Insert(index++, new IAssignable[] { members[i] });
                        isChanged = true;
                    }
                }
            }

            if (isChanged)
                InitiateAsyncBatchRefresh();
        }
 
		/// <summary>
		/// Copies each ArrayList into a Set array of the same length; an entry that is not a Set
		/// becomes null through the as cast, and the worker passes over null row, column and
		/// background entries.
		/// </summary>
		public void BatchInsertSets(DataSource dataSource, ArrayList rowSets, ArrayList colSets, ArrayList backgroundSets)
        {
            Set[] rs = new Set[rowSets.Count];
            Set[] cs = new Set[colSets.Count];
            Set[] bs = new Set[backgroundSets.Count];

            isRefreshed = false;

            for (int i = 0; i < rowSets.Count; i++)
                rs[i] = rowSets[i] as Set;
            for (int i = 0; i < colSets.Count; i++)
                cs[i] = colSets[i] as Set;
            for (int i = 0; i < backgroundSets.Count; i++)
                bs[i] = backgroundSets[i] as Set;

            StartAsyncBatchInsertSets(dataSource, rs, cs, bs);
        }

        /// <summary>
        /// Worker for batch insertion. It places row, column and background sets into a freshly
        /// built query. Before the Clear call it snapshots the original sets, filter sets and
        /// expandable ranges, and after it adds them back to the matrix. Calculations are then
        /// reloaded per axis, and the rebuilt layout is executed.
        /// </summary>
        protected void AsyncBatchInsertSets(DataSource dataSource, Set[] rowSets, Set[] colSets, Set[] backgroundSets)
        {
            // The passed data source is used only when the query is not already connected; an
            // existing connection is kept.
            if (!query.IsConnected)
                query.ConnectToDataSource(dataSource);

            // The appearance is backed up only when it reports backup information.
            if (Appearance.HasBackUpInfo) Appearance.Backup();

            DataSource ds = null;
            ReportPanel ownerPanel;

            ownerPanel = RowPanel;
            LevelReadOnlyCollection levels = null;
            MemberSlicer mSlicer = null;

            SetCollection newSets = new SetCollection();

            SetCollection origSets = new SetCollection();
            for (int i = 0; i < Matrix.OriginalSets.Count; i++)
                origSets.Add(Matrix.OriginalSets[i]);

            SetCollection filterSets = new SetCollection();
            for (int i = 0; i < Matrix.FilterSets.Count; i++)
                filterSets.Add(Matrix.FilterSets[i]);

            // Expandable member-range collections are gathered in the order of
            // matrix.DimensionRanges, looked up by each dimensionality's UniqueName, so they can
            // be restored for dimensions that still have a set.
            ArrayList expList = new ArrayList();
            for (int i = 0; i < matrix.DimensionRanges.Count; i++)
                if (matrix.ExpandableMemberRangeCollections.ContainsKey(matrix.DimensionRanges[i].Dimensionality.UniqueName))
                    expList.Add(matrix.ExpandableMemberRangeCollections[matrix.DimensionRanges[i].Dimensionality.UniqueName]);

            QuerySection qSection = new QuerySection();
            Prism.Libraries.QuestionComposition.Data.Query newQuery = null;

            // When the current query has no data source, the first set of the row, column and
            // background arrays supplies it; an array whose first entry is null is passed over.
            if (Query.UalQuery.DataSource == null)
            {
                if (rowSets.Length > 0 && rowSets[0] != null) ds = rowSets[0].DataSource;
                else if (colSets.Length > 0 && colSets[0] != null) ds = colSets[0].DataSource;
                else if (backgroundSets.Length > 0 && backgroundSets[0] != null) ds = backgroundSets[0].DataSource;

                // If no array has a non-null first entry, ds stays null and the new query is built
                // with a null data source.
                newQuery = new Prism.Libraries.QuestionComposition.Data.Query(ds);
            }
            else
                newQuery = new Prism.Libraries.QuestionComposition.Data.Query(Query.UalQuery.DataSource);

            ArrayList rowSlicers = new ArrayList();
            ArrayList columnSlicers = new ArrayList();

            // Row sets are placed only when the layout body has at least one panel, and column
            // sets only with two or more; otherwise those sets get no query section and do not
            // enter newSets.
            if (Layout.Body.Panels.Count > 0)
                for (int k = 0; k < rowSets.Length; k++)
                {
                    if (rowSets[k] != null)
                    {
                        levels = rowSets[k].Slicer.GetLevels();

                        mSlicer = null;

                        if (rowSets[k].Slicer is MemberSlicer)
                        {
                            // For a member-slicer row set, the calculation slicer is a clone of
                            // the original set's slicer on that dimensionality, renamed with the
                            // row set's caption.
                            Set s = this.Matrix.OriginalSets.FindSetByDimensionality(rowSets[k].Slicer.Dimensionality);
                            if (s != null && s.Slicer is MemberSlicer)
                            {
                                mSlicer = s.Slicer.DeepClone(false) as MemberSlicer;
                                mSlicer.Caption = rowSets[k].Caption;
                            }
                            else
                            {
                                // With no original member set, a clone of the row set is recorded
                                // in origSets so it is restored after Clear, and that clone's
                                // slicer is used.
                                s = rowSets[k].DeepClone(false) as Set;
                                s.Caption = rowSets[k].Slicer.Caption;
                                origSets.Add(s);
                                mSlicer = s.Slicer as MemberSlicer;
                            }

                            // Calculation members, above and below, are removed from the slicer's
                            // member list so they are not queried as ordinary members.
                            if (rowSets[k].CalculationsAbove.Count > 0)
                            {
                                for (int i = 0; i < rowSets[k].CalculationsAbove.Count; i++)
                                    if (rowSets[k].Slicer.Parameters[0].Value.ContainsUniqueId(rowSets[k].CalculationsAbove[i].UniqueID))
                                        rowSets[k].Slicer.Parameters[0].Value.RemoveByUniqueId(rowSets[k].CalculationsAbove[i].UniqueID);
                            }
                            if (rowSets[k].CalculationsBelow.Count > 0)
                            {
                                for (int i = 0; i < rowSets[k].CalculationsBelow.Count; i++)
                                    if (rowSets[k].Slicer.Parameters[0].Value.ContainsUniqueId(rowSets[k].CalculationsBelow[i].UniqueID))
                                        rowSets[k].Slicer.Parameters[0].Value.RemoveByUniqueId(rowSets[k].CalculationsBelow[i].UniqueID);
                            }
                        }
                        else
                        {
                            // For other slicer kinds, an empty MemberSlicer on the same
                            // dimensionality and levels carries the slicer's calculations and the
                            // set's caption, so the axis can still load them.
                            mSlicer = new MemberSlicer(rowSets[k].Slicer.Dimensionality, levels);

                            for (int i = 0; i < rowSets[k].Slicer.CalculationsAbove.Count; i++)
                                mSlicer.CalculationsAbove.Add(rowSets[k].Slicer.CalculationsAbove[i]);

                            for (int i = 0; i < rowSets[k].Slicer.CalculationsBelow.Count; i++)
                                mSlicer.CalculationsBelow.Add(rowSets[k].Slicer.CalculationsBelow[i]);

                            mSlicer.Caption = rowSets[k].Caption;
                        }

                        // rowSlicers follows the order of rowSets, skipping null entries, and
                        // drives calculation loading after Clear.
                        rowSlicers.Add(mSlicer);

                        // The query section holds the row set's own slicer, not mSlicer; drill
                        // state comes from any expandable ranges already stored for that
                        // dimensionality.
                        qSection = new QuerySection();
                        qSection.Slicers.Add(rowSets[k].Slicer);
                        newQuery.Rows.Add(qSection);

                        if (matrix.ExpandableMemberRangeCollections.ContainsKey(rowSets[k].Slicer.Dimensionality.UniqueName))
                            qSection.MembersToDrill = matrix.ExpandableMemberRangeCollections[rowSets[k].Slicer.Dimensionality.UniqueName] as IMemberEnumerator;

                        // A UniqueName already in newSets is not added again, although that set
                        // still gets its own query section.
                        if (!newSets.ContainsKey(rowSets[k].UniqueName))
                            newSets.Add(rowSets[k]);
                    }
                }

            if (Layout.Body.Panels.Count >= 2)
                for (int k = 0; k < colSets.Length; k++)
                {
                    Set s;

                    if (colSets[k] != null)
                    {
                        levels = colSets[k].Slicer.GetLevels();

                        mSlicer = null;

                        if (colSets[k].Slicer is MemberSlicer)
                        {
                            // Here the original-set lookup only decides whether a clone of the
                            // column set is recorded in origSets; the calculation slicer is always
                            // cloned from the column set's own slicer.
                            s = this.Matrix.OriginalSets.FindSetByDimensionality(colSets[k].Slicer.Dimensionality);
                            if (!(s != null && s.Slicer is MemberSlicer))
                            {
                                s = colSets[k].DeepClone(false) as Set;
                                s.Caption = colSets[k].Slicer.Caption;
                                origSets.Add(s);
                            }

                            mSlicer = colSets[k].Slicer.DeepClone(false) as MemberSlicer;
                            mSlicer.Caption = colSets[k].Caption;

                            if (colSets[k].CalculationsAbove.Count > 0)
                            {
                                for (int i = 0; i < colSets[k].CalculationsAbove.Count; i++)
                                    if (colSets[k].Slicer.Parameters[0].Value.ContainsUniqueId(colSets[k].CalculationsAbove[i].UniqueID))
                                        colSets[k].Slicer.Parameters[0].Value.RemoveByUniqueId(colSets[k].CalculationsAbove[i].UniqueID);
                            }
                            if (colSets[k].CalculationsBelow.Count > 0)
                            {
                                for (int i = 0; i < colSets[k].CalculationsBelow.Count; i++)
                                    if (colSets[k].Slicer.Parameters[0].Value.ContainsUniqueId(colSets[k].CalculationsBelow[i].UniqueID))
                                        colSets[k].Slicer.Parameters[0].Value.RemoveByUniqueId(colSets[k].CalculationsBelow[i].UniqueID);
                            }

                        }
                        else
                        {
                            mSlicer = new MemberSlicer(colSets[k].Slicer.Dimensionality, levels);
                            mSlicer.Caption = colSets[k].Caption;

                            // As for rows, the empty MemberSlicer carries the set's calculations.
                            for (int i = 0; i < colSets[k].Slicer.CalculationsAbove.Count; i++)
                                mSlicer.CalculationsAbove.Add(colSets[k].Slicer.CalculationsAbove[i]);

                            for (int i = 0; i < colSets[k].Slicer.CalculationsBelow.Count; i++)
                                mSlicer.CalculationsBelow.Add(colSets[k].Slicer.CalculationsBelow[i]);
                        }

                        columnSlicers.Add(mSlicer);

                        qSection = new QuerySection();
                        qSection.Slicers.Add(colSets[k].Slicer);
                        newQuery.Columns.Add(qSection);

                        if (matrix.ExpandableMemberRangeCollections.ContainsKey(colSets[k].Slicer.Dimensionality.UniqueName))
                            qSection.MembersToDrill = matrix.ExpandableMemberRangeCollections[colSets[k].Slicer.Dimensionality.UniqueName] as IMemberEnumerator;

                        if (!newSets.ContainsKey(colSets[k].UniqueName))
                            newSets.Add(colSets[k]);
                    }
                }

            // Background sets enter newSets only when their slicer is not a MemberSlicer, while
            // every non-null one joins the new query's scope and matrix.BackgoundSets.
            if (backgroundSets != null && backgroundSets.Length > 0)
            {
                matrix.BackgoundSets.Clear();
                for (int i = 0; i < backgroundSets.Length; i++)
                {
                    if (backgroundSets[i] != null)
                    {
                        if (!(backgroundSets[i].Slicer is MemberSlicer))
                            if (!newSets.ContainsKey(backgroundSets[i].UniqueName))
                                newSets.Add(backgroundSets[i]);
                    }
                }

                // The query's background is updated here before Clear and again at the end, after
                // the axes are rebuilt.
                query.UpdateBackground(backgroundSets);

                for (int i = 0; i < backgroundSets.Length; i++)
                {
                    if (backgroundSets[i] == null) continue;
                    newQuery.Scope.Add(backgroundSets[i].Slicer);
                    matrix.BackgoundSets.Add(backgroundSets[i]);
                }

            }
            // Clear empties the matrix, panels and query, which is why the collections captured earlier
            // are added back afterwards and not before.
            isRefreshed = false;

            Clear();

            // A query still unconnected here was handed no data source: it takes the one the sets
            // supplied above.
            if (!query.IsConnected)
                query.ConnectToDataSource(newQuery.DataSource);

            // The saved collections are added back in the order new sets, original sets, filter
            // sets.
            for (int i = 0; i < newSets.Count; i++)
                this.Matrix.Sets.Add(newSets[i]);

            for (int i = 0; i < origSets.Count; i++)
                this.Matrix.OriginalSets.Add(origSets[i]);

            for (int i = 0; i < filterSets.Count; i++)
                this.Matrix.FilterSets.Add(filterSets[i]);

            IDimension dim = null;
            Set set = null;

            // A saved collection is restored only when a set exists for its dimensionality after
            // the rebuild; the dimensionality is read from its first member range, so each saved
            // collection must hold at least one range.
            for (int i = 0; i < expList.Count; i++)
            {
                dim = ((expList[i] as MemberRangeCollection)[0] as MemberRange).SlicerRange.DimensionRange.Dimensionality;
                set = FindSetByDimensionality(dim);
                if (set != null)
                    this.Matrix.ExpandableMemberRangeCollections.Add(dim.UniqueName, expList[i]);
            }

            ownerPanel = RowPanel;

            // Each row slicer loads its calculations into the row panel and the query's row axis,
            // and ranges and layout are refreshed after every slicer, not once at the end.
            for (int i = 0; i < rowSlicers.Count; i++)
            {
                ownerPanel.LoadCalculations(rowSlicers[i] as ISlicer);
                query.AddCalculations(rowSlicers[i] as ISlicer, Axis.Rows);

                matrix.RefreshRanges();

                layout.RefreshLayout();
            }

            // Column slicers follow the same steps against the column panel and the column axis.
            ownerPanel = ColumnPanel;

            for (int i = 0; i < columnSlicers.Count; i++)
            {
                ownerPanel.LoadCalculations(columnSlicers[i] as ISlicer);
                query.AddCalculations(columnSlicers[i] as ISlicer, Axis.Columns);

                matrix.RefreshRanges();

                layout.RefreshLayout();
            }

            // With background sets, ranges and layout are refreshed once more, then BackgoundSets
            // is refilled from the non-null entries and the query's background is updated again.
            if (backgroundSets != null && backgroundSets.Length > 0)
            {
                matrix.RefreshRanges();
                layout.RefreshLayout();

                matrix.BackgoundSets.Clear();
                for (int i = 0; i < backgroundSets.Length; i++)
                    if (backgroundSets[i] != null)
                        matrix.BackgoundSets.Add(backgroundSets[i]);

                query.UpdateBackground(backgroundSets);
            }

            // The rebuilt layout is executed and its answer fills the matrix.
            executeReport();
        }

        #endregion

        #region Async Methods

        /// <summary>
        /// Converts the ArrayLists exactly as BatchInsertSets does, but calls AsyncBatchInsertSets
        /// directly instead of StartAsyncBatchInsertSets.
        /// </summary>
        internal void BatchInsertSetsSynchronously(DataSource dataSource, ArrayList rowSets, ArrayList colSets, ArrayList backgroundSets)
        {
            Set[] rs = new Set[rowSets.Count];
            Set[] cs = new Set[colSets.Count];
            Set[] bs = new Set[backgroundSets.Count];

            isRefreshed = false;

            for (int i = 0; i < rowSets.Count; i++)
                rs[i] = rowSets[i] as Set;
            for (int i = 0; i < colSets.Count; i++)
                cs[i] = colSets[i] as Set;
            for (int i = 0; i < backgroundSets.Count; i++)
                bs[i] = backgroundSets[i] as Set;

            AsyncBatchInsertSets(dataSource, rs, cs, bs);
        }

        #endregion
    }
}
