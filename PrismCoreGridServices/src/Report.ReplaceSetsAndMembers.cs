/*
 * Rebuilds and edits a report's grid. RefreshMatrix turns row, column and background sets into a
 * UAL query and runs it, or reuses the held reader when execution is locked. It then clears the
 * report and lays the sets back onto the matrix, the panels and the query. ReplaceSets swaps one
 * row or column set, matched by dimensionality, and then calls RefreshMatrix with the current
 * axes. HideMembers and ShowMembers edit a set slicer's MembersToExclude list, and of the two only
 * ShowMembers starts an asynchronous batch refresh when the list changed. RemoveMembers drops
 * matrix records and values that touch the given member ranges, then either removes the whole
 * slicer or strips the members from the slicer and its set.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Windows.Forms;

using Prism.Libraries.QuestionComposition;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Sets;
using Prism.Libraries.QuestionComposition.Data.Slicers;
using Prism.Libraries.QuestionComposition.Data.Calculations; 
using Prism.Libraries.QuestionComposition.UalClient;
using Prism.Libraries.QuestionComposition.Data.Parameterization;

using Prism.Core.GridServices.Appearance;

namespace Prism.Core.GridServices
{
    /// <summary>
    /// Represents a class which contains all information about a grid. 
    /// </summary>
	public partial class Report
	{	
        #region  Functions

        /// <summary>
        /// Rebuilds the grid from the given sets. The matrix's original sets, filter sets and
        /// expanded member range collections are first copied into locals, and these copies are
        /// added back to the matrix after this.Clear(). Row sets are used only when the layout body
        /// has at least one panel, and column sets only when it has two or more. Background sets go
        /// into the query scope. The query runs unless lockedForExecution is set, in which case the
        /// report's held reader is reused; either reader is closed at the end.
        /// </summary>
        private void RefreshMatrix(DataSource source, Set[] rows, Set[] columns, Set[] background)
        {
            //Configure the query
            if (!query.IsConnected)
                query.ConnectToDataSource(source); 

            UalQuery ualQuery = this.Query.UalQuery; 

            DataSource ds = null;
            ReportPanel panel = this.RowPanel;
            LevelReadOnlyCollection levels = null;
            ILevel[] matrixLevels; 
            MemberSlicer slicer = null;
            SetCollection oSets = new SetCollection();
            SetCollection matrixSets = new SetCollection();
            
            // matrixSets starts as the current original sets. The loops below add a clone of an
            // incoming set when no MemberSlicer original exists for its dimensionality, first
            // removing a non-member original. The result becomes Matrix.OriginalSets after the
            // clear.
            for (int i=0; i < matrix.OriginalSets.Count; i++)
                matrixSets.Add(matrix.OriginalSets[i]); 

            //Copy all filter sets
            SetCollection fltSets = new SetCollection();
            for (int i=0; i < matrix.FilterSets.Count; i++)
                fltSets.Add(matrix.FilterSets[i]); 


            //First backup any expanded collections to be refreshed collections
            ArrayList memberRangeCollections = new ArrayList(); 
            // Only dimensions that currently have an expanded (drilled) collection are saved. Each
            // saved collection is keyed again by its dimension's UniqueName once the matrix is
            // rebuilt.
            for (int i=0; i < matrix.DimensionRanges.Count; i++)
                if (matrix.ExpandableMemberRangeCollections.ContainsKey(matrix.DimensionRanges[i].Dimensionality.UniqueName)) 
                    memberRangeCollections.Add(matrix.ExpandableMemberRangeCollections[matrix.DimensionRanges[i].Dimensionality.UniqueName]); 


            // set up the query sections
            QuerySection section = new QuerySection();
            Query q = null;

            // The data source comes from the first row set, then the first column set, then the
            // first background set; an array whose first entry is null is passed over. If none
            // supplies one, ds stays null and the Query is built on null.
            if (this.Query.UalQuery.DataSource == null)
            {
                //Get the data source to use
                if (rows.Length > 0 && rows[0] != null)
                    ds = rows[0].DataSource;
                else if (columns.Length > 0 && columns[0] != null)
                    ds = columns[0].DataSource;
                else if (background.Length > 0 && background[0] != null)
                    ds = background[0].DataSource;            

                q = new Query(ds);
            }
            else
                q = new Query(this.Query.UalQuery.DataSource); 
                        
            // rowSets and columnSets hold the MemberSlicer objects that go onto the row and column
            // panels, while the query sections built below carry the incoming sets' own slicers.
            ArrayList rowSets = new ArrayList(); 
            ArrayList columnSets = new ArrayList(); 

            // generate the row member list
            if (this.Layout.Body.Panels.Count > 0)
            {
                for (int i = 0; i < rows.Length; i++)
                {
                    // A null entry in rows is skipped, so it adds no query section, no panel
                    // slicer and no entry in oSets.
                    if (rows[i] != null)
                    {
                        levels = rows[i].Slicer.GetLevels();
                        matrixLevels = new ILevel[levels.Count];
                        for (int ii = 0; ii < levels.Count; ii++)
                            matrixLevels[ii] = levels[ii]; 
                        //  Try to find an existing set for this slicer's dimensionality and use that slicer
                        Set oSet;
                        slicer = null; 
                        // For a MemberSlicer input, a deep clone of the original set's slicer for
                        // the same dimensionality is reused when that slicer is also a
                        // MemberSlicer, and only the incoming caption is taken. Otherwise the
                        // incoming set is cloned into matrixSets and the clone's slicer is used.
                        if (rows[i].Slicer is MemberSlicer)
                        {
                            oSet = matrix.OriginalSets.FindSetByDimensionality(rows[i].Slicer.Dimensionality);
                            if (oSet != null && oSet.Slicer is MemberSlicer)
                            {
                                slicer = oSet.Slicer.DeepClone() as MemberSlicer;
                                slicer.Caption = rows[i].Caption; 
                            }
                            else
                            {
                                // An original set for this dimensionality whose slicer is not a
                                // MemberSlicer is taken out so the clone below replaces it; the
                                // ContainsKey guard skips the removal when matrixSets does not
                                // hold its key.
                                if (oSet != null)
                                    if (matrixSets.ContainsKey(oSet.Key)) 
                                        matrixSets.Remove(oSet); 

                                oSet = rows[i].DeepClone() as Set;                                
                                oSet.Caption = rows[i].Slicer.Caption; 
                                matrixSets.Add(oSet);

                                slicer = oSet.Slicer as MemberSlicer;                                                             
                            }

                            // If calculated members have been added to this set's slicer for this query 
                            //  we should remove them before adding this slicer.  If the slicer if not
                            //  left in this state the calculated members will show back up when a user tries
                            //  to place this set as a column slicer. 
                            if (rows[i].CalculationsAbove.Count > 0)
                            {
                                // Only calculations actually present in the first parameter's
                                // value are removed, and they are removed by UniqueID. For
                                // example, CalculationsAbove [T1, T2] with only T2 in the value
                                // removes just T2.
                                for (int ii = 0; ii < rows[i].CalculationsAbove.Count; ii++)
                                    if (rows[i].Slicer.Parameters[0].Value.ContainsUniqueId(rows[i].CalculationsAbove[ii].UniqueID))
                                        rows[i].Slicer.Parameters[0].Value.RemoveByUniqueId(rows[i].CalculationsAbove[ii].UniqueID); 
                            }
                            if (rows[i].CalculationsBelow.Count > 0)
                            {
                                for (int ii=0; ii < rows[i].CalculationsBelow.Count; ii++)
                                    if (rows[i].Slicer.Parameters[0].Value.ContainsUniqueId(rows[i].CalculationsBelow[ii].UniqueID))
                                        rows[i].Slicer.Parameters[0].Value.RemoveByUniqueId(rows[i].CalculationsBelow[ii].UniqueID); 
                            }


                        }
                        else
                        {
                            // Construct a member slicer that slices like the current dimension expression slicer.
                            slicer = new MemberSlicer(rows[i].Slicer.Dimensionality, levels);

                            // add any calculations that are assigned to the slicer
                            for (int ii = 0; ii < rows[i].Slicer.CalculationsAbove.Count; ii++)
                                slicer.CalculationsAbove.Add(rows[i].Slicer.CalculationsAbove[ii]);
                            for (int ii = 0; ii < rows[i].Slicer.CalculationsBelow.Count; ii++)
                                slicer.CalculationsBelow.Add(rows[i].Slicer.CalculationsBelow[ii]); 

                            slicer.Caption = rows[i].Caption; 
                        }
                        // The panel gets the MemberSlicer chosen or built above.
                        rowSets.Add(slicer); 

                        // create a new row definition
                        section = new QuerySection();
                        // The query section takes rows[i].Slicer itself, not the MemberSlicer in
                        // rowSets, so the executed query uses the incoming set's slicer.
                        section.Slicers.Add(rows[i].Slicer);
                        q.Rows.Add(section);

                        // copy over the drill list (expanded records)
                        if (matrix.ExpandableMemberRangeCollections.ContainsKey(rows[i].Slicer.Dimensionality.UniqueName))
                            section.MembersToDrill = matrix.ExpandableMemberRangeCollections[rows[i].Slicer.Dimensionality.UniqueName] as MemberRangeCollection; 

                        // update the set collection
                        if (!oSets.ContainsKey(rows[i].UniqueName))
                            oSets.Add(rows[i]);
                    }
                }
            }

            // generate the column member list
            if (this.Layout.Body.Panels.Count >= 2)
            {
                // Columns follow the row steps with one difference. In the MemberSlicer case the
                // panel slicer is a clone of the incoming column slicer even when a MemberSlicer
                // original exists for that dimensionality; the original set is replaced in
                // matrixSets only when it is missing or its slicer is not a MemberSlicer.
                for (int i = 0; i < columns.Length; i++)
                {
                    if (columns[i] != null)
                    {
                        levels = columns[i].Slicer.GetLevels();
                        matrixLevels = new ILevel[levels.Count];
                        for (int ii = 0; ii < levels.Count; ii++)
                            matrixLevels[ii] = levels[ii];
                        //  Try to find an existing set for this slicer's dimensionality and use that slicer
                        Set oSet;
                        slicer = null; 
                        if (columns[i].Slicer is MemberSlicer)
                        {
                            oSet = matrix.OriginalSets.FindSetByDimensionality(columns[i].Slicer.Dimensionality);
                            if (oSet == null || (!(oSet.Slicer is MemberSlicer)))
                            {
                                if (oSet != null)
                                    if (matrixSets.ContainsKey(oSet.Key))
                                        matrixSets.Remove(oSet);

                                oSet = columns[i].DeepClone() as Set;
                                oSet.Caption = columns[i].Slicer.Caption;
                                matrixSets.Add(oSet);
                            }

                            slicer = columns[i].Slicer.DeepClone() as MemberSlicer;
                            slicer.Caption = columns[i].Caption;

                                // If calculated members have been added to this set's slicer for this query 
                                //  we should remove them before adding this slicer.  If the slicer if not
                                //  left in this state the calculated members will show back up when a user tries
                                //  to place this set as a column slicer. 
                                if (columns[i].CalculationsAbove.Count > 0)
                                {
                                    for (int ii = 0; ii < columns[i].CalculationsAbove.Count; ii++)
                                        if (columns[i].Slicer.Parameters[0].Value.ContainsUniqueId(columns[i].CalculationsAbove[ii].UniqueID))
                                            columns[i].Slicer.Parameters[0].Value.RemoveByUniqueId(columns[i].CalculationsAbove[ii].UniqueID);
                                }
                                if (columns[i].CalculationsBelow.Count > 0)
                                {
                                    for (int ii = 0; ii < columns[i].CalculationsBelow.Count; ii++)
                                        if (columns[i].Slicer.Parameters[0].Value.ContainsUniqueId(columns[i].CalculationsBelow[ii].UniqueID))
                                            columns[i].Slicer.Parameters[0].Value.RemoveByUniqueId(columns[i].CalculationsBelow[ii].UniqueID);
                                }
                        }
                        else
                        {
                            // A non-member slicer is turned into a MemberSlicer over the same
                            // dimensionality and levels, carrying over the slicer's calculations
                            // above and below.
                            slicer = new MemberSlicer(columns[i].Slicer.Dimensionality, levels);
                            slicer.Caption = columns[i].Caption;

                            // add any calculations that are assigned to the slicer
                            for (int ii = 0; ii < columns[i].Slicer.CalculationsAbove.Count; ii++)
                                slicer.CalculationsAbove.Add(columns[i].Slicer.CalculationsAbove[ii]);
                            for (int ii = 0; ii < columns[i].Slicer.CalculationsBelow.Count; ii++)
                                slicer.CalculationsBelow.Add(columns[i].Slicer.CalculationsBelow[ii]);
                        }
                        columnSets.Add(slicer); 

                        // create a new col definition
                        section = new QuerySection();
                        section.Slicers.Add(columns[i].Slicer);
                        q.Columns.Add(section);

                        // copy over the drill list (expanded records)
                        if (matrix.ExpandableMemberRangeCollections.ContainsKey(columns[i].Slicer.Dimensionality.UniqueName))
                            section.MembersToDrill = matrix.ExpandableMemberRangeCollections[columns[i].Slicer.Dimensionality.UniqueName] as MemberRangeCollection;

                        // update the set collection
                        if (!oSets.ContainsKey(columns[i].UniqueName))
                            oSets.Add(columns[i]);
                    }
                }
            }

            // generate the filter list
            if (background != null && background.Length > 0)
            {
                // BackgoundSets is emptied and refilled from the non-null background entries. Only
                // background sets whose slicer is not a MemberSlicer are added to oSets, which
                // feeds Matrix.Sets after the clear.
                matrix.BackgoundSets.Clear(); 

                for (int i = 0; i < background.Length; i++)
                {
                    if (background[i] != null)
                    {
                        if (!(background[i].Slicer is MemberSlicer) && !oSets.ContainsKey(background[i].UniqueName))
                            // update the set collection
                            oSets.Add(background[i]);
                    }
                }
                // UpdateBackground receives the whole array, null entries included, while only
                // non-null slicers go into the query scope.
                this.query.UpdateBackground(background);
                for (int i = 0; i < background.Length; i++)
                {
                    if (background[i] == null)
                        continue;
                    q.Scope.Add(background[i].Slicer);
                    matrix.BackgoundSets.Add(background[i]); 
                }
            }

            // create a UAL pivot matrix
            UalCommand cmd = new UalCommand();
            // The command runs on the parent connection of the new query's data source, so either
            // ds or the UAL query's data source has to be set by this point.
            cmd.Connection = q.DataSource.ParentConnection;
            IUalDataReader reader = null;

            if (!lockedForExecution)
            {
                // Empty members are cleared from the query just before it runs. When
                // lockedForExecution is true the query is not run at all and the reader already
                // held by the report is used instead.
                ClearEmptyMembersFromQuery(q);

                reader = cmd.ExecuteReader(q);
            }
            else
                reader = this.reader;

            
            // From here the report is rebuilt: the refreshed flag is reset, the report is cleared,
            // and then the saved collections and the new slicers are added back.
            isRefreshed = false; 
            this.Clear();

            //Ensure the query object is connected, to the data source the sets supplied when none was given
            if (!this.Query.IsConnected)
                this.query.ConnectToDataSource(q.DataSource); 

            // distribute the retrieved sets where necessary
            for (int i = 0; i < oSets.Count; i++)
                this.Matrix.Sets.Add(oSets[i]);
            // The original and filter sets copied at the start are added back in their earlier
            // order, with the row and column replacements already applied to matrixSets.
            for (int i = 0; i < matrixSets.Count; i++)
                this.Matrix.OriginalSets.Add(matrixSets[i]); 
            for (int i = 0; i < fltSets.Count; i++)
                this.Matrix.FilterSets.Add(fltSets[i]); 

            //Restore originally expanded member range collections
            IDimension dH = null; 
            // Each saved collection is keyed by the dimension of its first member range, so every
            // collection must hold a MemberRange at index 0. A set for that dimension must also be
            // found, since its Slicer is read.
            for (int i = 0; i < memberRangeCollections.Count; i++)
            {
                dH = ((memberRangeCollections[i] as MemberRangeCollection)[0] as MemberRange).SlicerRange.DimensionRange.Dimensionality; 
                ISlicer genericSlicer = FindSetByDimensionality(dH).Slicer;
                matrix.ExpandableMemberRangeCollections.Add(dH.UniqueName, memberRangeCollections[i]);
            }

            panel = this.RowPanel;
            // Slicers are placed on the panel and added to the query one at a time, with ranges
            // and layout refreshed after each addition. For two row slicers, RefreshRanges and
            // RefreshLayout each run twice.
            for (int i = 0; i < rowSets.Count; i++)
            {
                panel.Add(rowSets[i] as ISlicer);
                query.AddSlicer(rowSets[i] as ISlicer, Axis.Rows);
                matrix.RefreshRanges();
                layout.RefreshLayout(); 
            }

            // Column slicers are added only after every row slicer is in place, using the same
            // one-at-a-time refresh.
            panel = this.ColumnPanel;
            for (int i = 0; i < columnSets.Count; i++)
            {
                panel.Add(columnSets[i] as ISlicer);
                query.AddSlicer(columnSets[i] as ISlicer, Axis.Columns);
                matrix.RefreshRanges();
                layout.RefreshLayout();
            }

            if (background != null && background.Length > 0)
            {
                // Background sets are applied again once the panel slicers are in place: ranges
                // and layout are refreshed, BackgoundSets is refilled from the non-null entries
                // and the query background is updated.
                matrix.RefreshRanges(); 
                layout.RefreshLayout(); 

                matrix.BackgoundSets.Clear(); 
                for (int i = 0; i < background.Length; i++)
                    if (background[i] != null)
                        matrix.BackgoundSets.Add(background[i]); 

                this.query.UpdateBackground(background); 
            }

            // RefreshComplete receives the reader while it is still open; the reader is closed
            // only after the connection step below.
            RefreshComplete(reader);

            // if there are no rows, columns or filters, drop the connection to the data store
            if (rows.Length == 0 && columns.Length == 0 && background.Length == 0)
                this.Query.Disconnect();
            else if (!this.query.IsConnected)
                this.query.ConnectToDataSource(source);

            //Close the reader
            reader.Close();
        }

        /// <summary>
        /// Replaces the first row set whose dimensionality equals existingSet's, keeping its
        /// position. If none matches, the column sets are searched the same way. For example, rows
        /// [A, B, C] with B matching become [A, newSet, C]. When neither axis matches, nothing is
        /// replaced but the matrix is still rebuilt, with the current background sets and the
        /// query's data source.
        /// </summary>
        public void ReplaceSets(Set existingSet, Set newSet)
        {
            ArrayList rows = this.RowSets;
            ArrayList cols = this.ColumnSets;
            bool isRow = false;
            bool isCol = false;

            int index = -1;
            for (int i = 0; i < rows.Count; i++)
            {
                if ((rows[i] as Set).Dimensionality.Equals(existingSet.Dimensionality))
                {
                    isRow = true;
                    index = i;
                    break;
                }
            }

            // Columns are searched only when no row set matched, so a dimensionality found on both
            // axes is replaced on the rows alone.
            if (isRow)
            {
                rows.RemoveAt(index);
                rows.Insert(index, newSet);
            }
            else
            {
                index = -1;
                for (int i = 0; i < cols.Count; i++)
                {
                    if ((cols[i] as Set).Dimensionality.Equals(existingSet.Dimensionality))
                    {
                        isCol = true;
                        index = i;
                        break;
                    }
                }
                if (isCol)
                {
                    cols.RemoveAt(index);
                    cols.Insert(index, newSet);
                }
            }

            // ToArray(typeof(Set)) requires every entry to be a Set, otherwise the conversion
            // throws.
            RefreshMatrix(this.Query.DataSource, (Set[])rows.ToArray(typeof(Set)), (Set[])cols.ToArray(typeof(Set)), (Set[])this.BackgroundSets.ToArray(typeof(Set)));
        }

        /// <summary>
        /// Adds each member to the exclusion list of the set found for the first member's
        /// dimension, skipping EmptyMember entries and members already listed. members must hold at
        /// least one entry, and every member goes to that one set whatever its own dimension. No
        /// refresh is started here.
        /// </summary>
        public void HideMembers(MemberCollection members)
        {
            IDimension d = members[0].ParentDimension;
            Set hideSet = this.FindSetByDimensionality(d);

            for (int i = 0; i < members.Count; i++)
            {
                if (!(members[i] is EmptyMember))
                {
                    if (!hideSet.Slicer.MembersToExclude.Contains(members[i]))
                        hideSet.Slicer.MembersToExclude.Add(members[i]);
                }
            }
        }

        /// <summary>
        /// Works like the MemberCollection overload but takes members from ranges; every entry is
        /// cast to MemberRange and its Member is used, and the first range picks the set.
        /// </summary>
        public void HideMembers(MatrixRangeCollection memberRanges)
        {
            IDimension d = (memberRanges[0] as MemberRange).Member.ParentDimension; 
            Set hideSet = this.FindSetByDimensionality(d);
            MemberRange member = null; 

            for (int i = 0; i < memberRanges.Count; i++)
            {
                member = memberRanges[i] as MemberRange; 
                if (!(member.Member is EmptyMember))
                {
                    if (!hideSet.Slicer.MembersToExclude.Contains(member.Member))
                        hideSet.Slicer.MembersToExclude.Add(member.Member);
                }
            }
        }

        /// <summary>
        /// Removes the listed members from the exclusion list of the set for the first range's
        /// dimension, connecting the query to that dimension's data source first if needed. A
        /// refresh starts only when something was removed. For example, exclusions {X, Y} with
        /// ranges for Y and Z remove Y and return true, while a range for Z alone returns false and
        /// starts nothing.
        /// </summary>
        public bool ShowMembers(MatrixRangeCollection memberRanges)
        {
            IDimension d = (memberRanges[0] as MemberRange).Member.ParentDimension;
            Set showSet = this.FindSetByDimensionality(d);
            IMember member = null;
            bool needRefresh = false; 

            if (!Query.IsConnected)
                Query.ConnectToDataSource(d.ParentDataSource);

            for (int i = 0; i < memberRanges.Count; i++)
            {
                member = (memberRanges[i] as MemberRange).Member;
                if (showSet.Slicer.MembersToExclude.Contains(member))
                {
                    showSet.Slicer.MembersToExclude.Remove(member);
                    needRefresh = true; 
                }
            }

            if (needRefresh)
                InitiateAsyncBatchRefresh();

            return needRefresh; 
        }

        /// <summary>
        /// Same steps as the range overload, taking members directly; EmptyMember entries get no
        /// special handling here.
        /// </summary>
        public bool ShowMembers(MemberCollection members)
        {
            IDimension d = members[0].ParentDimension;
            Set showSet = this.FindSetByDimensionality(d);
            IMember member = null;
            bool needRefresh = false;

            if (!Query.IsConnected)
                Query.ConnectToDataSource(d.ParentDataSource);

            for (int i = 0; i < members.Count; i++)
            {
                member = members[i];
                if (showSet.Slicer.MembersToExclude.Contains(member))
                {
                    showSet.Slicer.MembersToExclude.Remove(member);
                    needRefresh = true;
                }
            }

            if (needRefresh)
                InitiateAsyncBatchRefresh();

            return needRefresh;
        }

        /// <summary>
        /// Members with no child range in their slicer range are skipped without notice; when none
        /// is left, nothing is removed. The dimension of the first member picks the slicer range.
        /// </summary>
        public bool RemoveMembers(IMember[] members, bool batchMode)
        {
            // members must hold at least one entry, and a slicer range must exist for the first
            // member's dimension; each member is then looked up in that range's children by
            // UniqueName.
            MatrixRangeCollection memberRanges = new MatrixRangeCollection();
            SlicerRange range = matrix.SlicerRanges.FindSlicerRangeByDimensionality(members[0].ParentDimension);

            for (int i = 0; i < members.Length; i++)
            {
                if (range.Children.ContainsKey(members[i].UniqueName))
                {
                    memberRanges.Add(range.Children[members[i].UniqueName]);
                }
            }

            return RemoveMembers(memberRanges, batchMode); 
        }
        
        /// <summary>
        /// Works in two phases. First, matrix records touching any of the ranges are discarded
        /// along with their values. Then the query side is updated by removing either the whole
        /// slicer or only the members. An empty collection returns false with no changes. After a
        /// whole-slicer removal the result is whether RemoveSlicer returned any names. Otherwise
        /// the result is true only when the slicer range for the members' dimension still carries
        /// calculations above or below.
        /// </summary>
        public bool RemoveMembers(MatrixRangeCollection memberRanges, bool batchMode)
        {
            if (memberRanges.Count == 0)
                return false;
            isRefreshed = false; 

            #region Remove the expanded reocrds from the matrix

            // The appearance is backed up before any record or value is discarded.
            Appearance.Backup();

            IMatrixIterator itr = matrix.GetIterator();
            itr.Reset();

            // This is only an initial capacity: half the value count when there are more than 10
            // values, otherwise 5; for example, 40 values give 20.
            ArrayList discardedIndices = new ArrayList((itr.CountValues > 10) ? itr.CountValues / 2 : 5);

            //Create a new values array
            ValueRange[] newValues = new ValueRange[matrix.Values.Length];

            // newValueIdx marks the last filled slot of newValues, so it ends at the kept count
            // minus one, or -1 when nothing is kept.
            int newValueIdx = -1;
            bool _isDiscarded = false;

            while (itr.MoveNext())
            {
                _isDiscarded = false;

                // A record is discarded as soon as one of its entries has a key found in
                // memberRanges; only that entry's expanded collection is removed before the loop
                // breaks.
                for (int i = 0; i < itr.CurrentRecord.Length; i++)
                {
                    if (memberRanges.ContainsKey(itr.CurrentRecord[i].Key))
                    {
                        discardedIndices.Add(itr.CurrentIndex);
                        if (matrix.ExpandableMemberRangeCollections.ContainsKey(itr.CurrentRecord[i].Key)) 
                            matrix.ExpandableMemberRangeCollections.Remove(itr.CurrentRecord[i].Key); 

                        _isDiscarded = true;
                        break;
                    }
                }

                // Kept values are packed at the front of newValues in iteration order.
                if (!_isDiscarded)
                {
                    newValueIdx++;
                    newValues[newValueIdx] = itr.CurrentValue;
                }
            }

            // Indices are removed from the end of the list backwards. With discarded [1, 3] in
            // that order, 3 goes first, so index 1 still points at the same record.
            for (int i = discardedIndices.Count - 1; i >= 0; i--)
                matrix.IndexedRecords.RemoveAt((int)discardedIndices[i]);

            //Ensure the matrix range stores a the new values
            Array.Resize(ref newValues, newValueIdx + 1);
            // newValues was trimmed to newValueIdx + 1 entries. For example, 5 values with 2
            // discarded leave newValueIdx at 2 and an array of length 3.
            matrix.Values = newValues;
            #endregion

            #region Update the query object

            //Determine if the corresponding slicer can be removed from the query
            //  we should detect calculated members attached to this slicer and
            //  calculated members attached to other slicers that reference this
            //  slicer's dimensions level
            Set set = FindSetByDimensionality(((MemberRange)memberRanges[0]).SlicerRange.DimensionRange.Dimensionality);
            // The set and the slicer range are both found from the first range's dimensionality,
            // so all ranges are treated as belonging to that one slicer.
            SlicerRange genericSR = this.Matrix.SlicerRanges.FindSlicerRangeByDimensionality(set.Dimensionality);
            bool canRemoveSlicer = false;
            
            int memberTotalCount = 0;
            // primeMemberCount counts the slicer's non-empty member ranges that are not being
            // removed, and uceRanges keeps those ranges; non-MemberRange children and EmptyMember
            // ranges are ignored.
            int primeMemberCount = 0;
            MemberRange mr = null;
            ArrayList uceRanges = new ArrayList();

            for (int i = 0; i < genericSR.Children.Count; i++)
            {
                if (genericSR.Children[i] is MemberRange)
                {
                    mr = genericSR.Children[i] as MemberRange;
                    if (!(mr.Member is EmptyMember))
                    {
                        memberTotalCount++;

                        if (!memberRanges.ContainsKey(mr.Member.UniqueName))
                        {
                            primeMemberCount++;
                            uceRanges.Add(mr);
                        }
                    }
                }
            }

            // The slicer can go when only aggregation calculated members listed in its
            // CalculationsAbove or CalculationsBelow would remain. For example, take members A and
            // B plus an aggregation Total in CalculationsBelow. Removing A and B leaves [Total],
            // ceCount 1 equals 1, so the slicer is removed. Removing only A leaves [B, Total], 1
            // of 2, so it stays.
            int ceCount = 0;
            if (primeMemberCount > 0)
            {
                for (int i=0; i < uceRanges.Count; i++)
                {
                    if ((uceRanges[i] as MemberRange).Member is CalculatedMember)
                        if (((uceRanges[i] as MemberRange).Member as CalculatedMember).IsAggregation)
                        {
                            if (genericSR.Slicer.CalculationsAbove.Contains((uceRanges[i] as MemberRange).Member as CalculatedMember))
                                ceCount++;
                            else if (genericSR.Slicer.CalculationsBelow.Contains((uceRanges[i]
                                 as MemberRange).Member as CalculatedMember))
                                ceCount++;
                        }
                }
                if (ceCount == uceRanges.Count)
                    canRemoveSlicer = true;
            }
            else if(primeMemberCount == 0)
                canRemoveSlicer = true;

            // The slicer to remove is taken from the first slicer range of the first dimension
            // range. When canRemoveSlicer holds but there are no dimension ranges, the member
            // removal below is skipped and the method returns true.
            DimensionRangeCollection ranges = memberRanges.DimensionRanges;

            if (ranges.Count > 0)
            {
                if (canRemoveSlicer)
                {
                    // RemoveSlicer returns the names it removed, and any non-empty result counts
                    // as success; the method returns here either way.
                    string[] removedL = this.RemoveSlicer(ranges[0].SlicerRanges[0].Slicer);
                    return (removedL.Length > 0) ? true : false;
                }
            }

            // Remove the members from the slicers and their sets.
            MemberRange hiddenRange = null;
            // Each MemberRange is detached from its slicer range. A calculated member is removed
            // from the slicer's CalculationsAbove, or else its CalculationsBelow, and from the
            // matching list of its set. The member is then dropped from the first parameter's
            // value of the range slicer and of the set's slicer.
            if (!canRemoveSlicer)
            {
                for (int i = 0; i < memberRanges.Count; i++)
                {
                    if (memberRanges[i] is MemberRange)
                    {
                        hiddenRange = memberRanges[i] as MemberRange;
                        hiddenRange.SlicerRange.Children.Remove(hiddenRange);

                        set = FindSetByDimensionality(hiddenRange.SlicerRange.DimensionRange.Dimensionality);
                        if (hiddenRange.Member is CalculatedMember)
                        {
                            if (hiddenRange.SlicerRange.Slicer.CalculationsAbove.Contains(hiddenRange.Member as CalculatedMember))
                            {
                                hiddenRange.SlicerRange.Slicer.CalculationsAbove.Remove(hiddenRange.Member as CalculatedMember);
                                if (set.CalculationsAbove.Contains(hiddenRange.Member as CalculatedMember))
                                    set.CalculationsAbove.Remove(hiddenRange.Member as CalculatedMember);
                            }
                            else if (hiddenRange.SlicerRange.Slicer.CalculationsBelow.Contains(hiddenRange.Member as CalculatedMember))
                            {
                                hiddenRange.SlicerRange.Slicer.CalculationsBelow.Remove(hiddenRange.Member as CalculatedMember);
                                if (set.CalculationsBelow.Contains(hiddenRange.Member as CalculatedMember))
                                    set.CalculationsBelow.Remove(hiddenRange.Member as CalculatedMember);
                            }
                        }

                        // Presence is tested by UniqueName in the read-only dictionary, while
                        // removal is done by UniqueID.
                        if (hiddenRange.SlicerRange.Slicer.Parameters[0].Value.AsReadOnlyDictionary.Contains(
                            hiddenRange.Member.UniqueName))
                            hiddenRange.SlicerRange.Slicer.Parameters[0].Value.RemoveByUniqueId(
                                hiddenRange.Member.UniqueID);

                        // The set's own slicer is updated only when a set was found and its slicer
                        // is a MemberSlicer.
                        if (set != null && set.Slicer is MemberSlicer )
                            if (set.Slicer.Parameters[0].Value.AsReadOnlyDictionary.Contains(
                                hiddenRange.Member.UniqueName))
                                    set.Slicer.Parameters[0].Value.RemoveByUniqueId(
                                        hiddenRange.Member.UniqueID);
                    }
                }
            }
            #endregion

            bool hasBackgroundCEs = false;
            MemberRange hiddenMRR = (memberRanges[0] as MemberRange);
            IDimension dim = null; 
            // dim comes from the first range's member and is set only when at least one range
            // holds a non-empty member; if all are EmptyMember, dim stays null and no calculation
            // check is made.
            for (int i=0; i < memberRanges.Count; i++)
                if (!((memberRanges[i] as MemberRange).Member is EmptyMember))
                {
                    dim = hiddenMRR.Member.ParentDimension;
                    break;
                }

            if (dim != null)
            {
                genericSR = this.Matrix.SlicerRanges.FindSlicerRangeByDimensionality(dim);
                if (genericSR != null)
                    hasBackgroundCEs = (genericSR.Slicer.CalculationsBelow != null && genericSR.Slicer.CalculationsBelow.Count > 0)
                        || (genericSR.Slicer.CalculationsAbove != null && genericSR.Slicer.CalculationsAbove.Count > 0);
            }
            
            // Reached only when no whole-slicer removal returned early, so true means the slicer
            // still carries calculations, or that slicer removal was chosen without any dimension
            // ranges.
            if (canRemoveSlicer || hasBackgroundCEs)
                return true;
            
            return false; 
        }

        #endregion
    }
}
