/*
 * Reorders the matrix's indexed records, and their value ranges in step, so the report can be laid
 * out sorted by member order, caption, date or a measure value. Each sort walks the flat list of
 * IMember[] records and cuts it into segments of consecutive records that share the members of the
 * outer columns. Within a segment, runs of one sorted member form groups, and each group gets a
 * sort key. Keys and groups are kept as parallel lists and handed to a tuple sorter, and CopyBack
 * then rewrites that slice of the records and of Matrix.Values in the new group order. SortAll
 * drives a full pass: it prunes stale sorting information, applies automatic default sorts, then
 * applies each stored sort in collection order, and finally asks the report to lay out the records
 * again.
 */
namespace Prism.Core.GridServices.Sorting
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;

    using Prism.Runtime.Base.Exceptions;
    using Prism.Libraries.QuestionComposition.Data;
    using Prism.Libraries.QuestionComposition.Data.Calculations;
    using Prism.Libraries.QuestionComposition.Data.Parameterization;
    using Prism.Libraries.QuestionComposition.Data.Time;
    using Prism.Runtime.Common.Sorting;

    /// <summary>
    /// The type which is responsible for sorting the ranges in the report.
    /// </summary>
    public class RangeSorter
    {
        #region Constant members to be used in sorting

        /// <summary>
        /// Marker string for the smallest textual value.
        /// </summary>
        public const string SmallestStringValue = "AC57053E-CBB2-48d3-BD5F-03CD083D2EA9";

        /// <summary>
        /// Marker string for the biggest textual value.
        /// </summary>
        public const string BiggestStringValue = "6518AC7C-D4DD-4e14-A512-3783D4A0FFD2";

        #endregion

        /// <summary>
        /// The report to be sorted.
        /// </summary>
        private Report _report = null;
           
        /// <summary>
        /// Sorting class to be used for numeric records sorting.
        /// </summary>
        private FastQuickSorter _sorter = null;

        /// <summary>
        /// Indicates whether inner measures are sorted automatically.
        /// </summary>
        private bool _autoSortInnerMeasures;

        /// <summary>
        /// Indicates whether time dimensions with date members are sorted automatically.
        /// </summary>
        private bool _autoSortTime;

        #region Constructors and Destructors

        /// <summary>
        /// Initializes an instance of the type.
        /// </summary>
        /// <param name="report">The report to be sorted.</param>
        /// <param name="autoSortInnerMeasures">Whether inner measures are sorted automatically.</param>
        /// <param name="autoSortTime">Whether time dimensions are sorted automatically.</param>
        public RangeSorter(Report report, bool autoSortInnerMeasures, bool autoSortTime)
            : this(report)
        {
            // These flags are set after the chained constructor has stored the report and created
            // the sorter. With the one-argument constructor both stay false, so SortAll then
            // applies no automatic time sorting.
            this._autoSortInnerMeasures = autoSortInnerMeasures;
            this._autoSortTime = autoSortTime;
        }

        /// <summary>
        /// Initializes an instance of the type.
        /// </summary>
        /// <param name="report">The report to be sorted.</param>
        public RangeSorter(Report report)
        {
            // Only a reference to the report is kept. Every method reads and rewrites
            // _report.Matrix, so a null report fails with a NullReferenceException on first use
            // rather than here.
            this._report = report;
            this._sorter = new FastQuickSorter();
        }

        #endregion

        /// <summary>
        /// Returns the values of a slicer as an array.
        /// </summary>
        /// <param name="slicerNumber">The number of the slicer.</param>
        /// <param name="direction">The direction of the slicer.</param>
        /// <returns>The values of the slicer.</returns>
        internal IList GetSlicerValues(int slicerNumber, LayoutDirection direction)
        {
            // Reads one row or column of cell values for a slicer into a typed array. The element
            // type comes from the measure found in the slicer's member tuple, and empty cells are
            // filled with the header's minimum value.
            IList values = null;
            PanelRange panel = _report.Matrix.FindPanelRangeByDirection(direction);
            int innerBoundary;
            // innerBoundary is the panel's offset along the slicer's axis: its Y for a horizontal
            // slicer, its X for a vertical one. It is added to slicerNumber to address a matrix
            // row or column; for example, a vertical panel at X = 3 with slicerNumber 2 reads
            // column 5. Any other direction gives -1.
            switch (direction)
            {
                case LayoutDirection.horizontal:
                    innerBoundary = panel.Panel.Location.Y;
                    break;
                case LayoutDirection.vertical:
                    innerBoundary = panel.Panel.Location.X;
                    break;
                default:
                    innerBoundary = -1;
                    break;
            }

            Rectangle rect = _report.Matrix.GetSpanningValuesRectangle(direction, innerBoundary + slicerNumber);
            // For a vertical slicer the members come from that matrix column, and for a horizontal
            // slicer from that row. Any other direction leaves mrc null.
            MatrixRangeCollection mrc = null;
            if (direction == LayoutDirection.vertical)
                mrc = _report.Matrix.GetRangeTupleByColumn(slicerNumber + innerBoundary, RangeTypes.Members);
            else if (direction == LayoutDirection.horizontal)
                mrc = _report.Matrix.GetRangeTupleByRow(slicerNumber + innerBoundary, RangeTypes.Members);

            // Every measure in the tuple is checked and the last one wins. An INT64 measure yields
            // a long[] and a DOUBLE measure a double[], each sized to the rectangle's height. Any
            // other data type leaves values null.
            Measure measure = null;
            for (int i = 0; i < mrc.Count; i++)
            {
                if (mrc[i] is MemberRange && (mrc[i] as MemberRange).Member is Measure)
                {
                    measure = (mrc[i] as MemberRange).Member as Measure;
                    if (measure.DataType.Equals(DataTypes.INT64))
                        values = new long[rect.Height];
                    else if (measure.DataType.Equals(DataTypes.DOUBLE))
                        values = new double[rect.Height];
                }
            }

            IMatrixRange valueRange = null;
            Header header = null;
            int count = 0;
            // Vertical slicers walk the rectangle's rows at the fixed matrix column, and
            // horizontal ones walk its columns at the fixed row. The header is picked by
            // slicerNumber alone, without the innerBoundary offset.
            if (direction == LayoutDirection.vertical)
            {
                header = _report.Matrix.ColumnHeaders[slicerNumber];
                for (int row = rect.Top; row < rect.Bottom; row++)
                {
                    valueRange = _report.Matrix.FindRangeFromPosition(row, slicerNumber + innerBoundary);
                    // A missing cell takes header.MinimumValue. Otherwise the cell text is parsed
                    // as a float, and Convert.ChangeType turns it into the array's element type,
                    // so a cell holding 7 becomes 7L in a long[] or 7.0 in a double[].
                    if (valueRange == null)
                        values[count++] = Convert.ChangeType(header.MinimumValue, values.GetType().GetElementType());
                    else
                        values[count++] = Convert.ChangeType(float.Parse((valueRange as ValueRange).Value), values.GetType().GetElementType());
                }
            }
            else if (direction == LayoutDirection.horizontal)
            {
                header = _report.Matrix.RowHeaders[slicerNumber];
                for (int col = rect.Left; col < rect.Right; col++)
                {
                    valueRange = _report.Matrix.FindRangeFromPosition(slicerNumber + innerBoundary, col);
                    if (valueRange == null)
                        values[count++] = Convert.ChangeType(header.MinimumValue, values.GetType().GetElementType());
                    else
                        values[count++] = Convert.ChangeType(float.Parse((valueRange as ValueRange).Value), values.GetType().GetElementType());
                }
            }
            return values;
        }

        /// <summary>
        /// Copies the sorted records and their values back into the matrix.
        /// </summary>
        /// <param name="records">The records of the matrix.</param>
        /// <param name="map">The sorted groups of record and value pairs.</param>
        /// <param name="index">The index of the first record of the segment.</param>
        /// <param name="length">The length of the segment.</param>
        private void CopyBack(ArrayList records, ArrayList map, int index, int length)
        {
            // Flattens the groups in map, in their current order, into consecutive slots starting
            // at index. Each pair's record goes into records and its ValueRange into Matrix.Values
            // at the same slot, so the two lists stay aligned. Example: index 4 with groups [[r1],
            // [r2, r3]] puts r1 at 4, r2 at 5 and r3 at 6. The number of slots written is the
            // total number of pairs across all groups.
            ArrayList group = null;
            object[] pair = null;
            int offset = 0;
            for (int i = 0; i < map.Count; i++)
            {
                group = map[i] as ArrayList;
                for (int j = 0; j < group.Count; j++)
                {
                    // Each pair is an object[2] built by the sort loops, holding the IMember[]
                    // record first and its ValueRange second.
                    pair = group[j] as object[];
                    _report.Matrix.Values[index + offset] = pair[1] as ValueRange;
                    records[index + offset] = pair[0];
                    offset++;
                }
            }
        }

        /// <summary>
        /// Sorts a segment of records by the default member order.
        /// </summary>
        internal void DefaultTextSortNext(ArrayList records, ArrayList map, ArrayList sortKeys, int index, int length, int numberOfCalculationsInSightPath)
        {
            // Sorts one segment by the integer positions from the lookup tables, using the numeric
            // comparer in Default mode. sortKeys and map are parallel, with key k belonging to
            // group k. The sorter receives the keys, the map and a swap built over map, and
            // CopyBack then writes the groups back in their resulting order.
            TupleNumericComparableComparer comparer = new TupleNumericComparableComparer(NumericSortingType.Default);
            TupleSwap swap = new TupleSwap(map);
            TupleFastQuickSorter sorter = new TupleFastQuickSorter(comparer, swap, map);
            // No trailing records are held back here, although a calculation count is passed in.
            sorter.IgnoreNumberOfLastRecords = 0;
            sorter.Sort(sortKeys);
            CopyBack(records, map, index, length);
        }

        /// <summary>
        /// Sorts a segment of records by the captions of the members.
        /// </summary>
        internal void TextSortNext(ArrayList records, ArrayList map, ArrayList sortKeys, int index, int length, TextualSortingType order, int numberOfCalculationsInSightPath)
        {
            // Takes the same steps as the default sort, but the keys are captions or marker
            // strings, compared by the text comparer in the requested alphabetical order.
            TupleTextComparableComparer comparer = new TupleTextComparableComparer(order);
            TupleSwap swap = new TupleSwap(map);
            TupleFastQuickSorter sorter = new TupleFastQuickSorter(comparer, swap, map);
            sorter.IgnoreNumberOfLastRecords = 0;
            sorter.Sort(sortKeys);
            CopyBack(records, map, index, length);
        }

        /// <summary>
        /// Sorts a segment of records by the dates of the members.
        /// </summary>
        internal void DateTextSortNext(ArrayList records, ArrayList map, ArrayList sortKeys, int index, int length, TextualSortingType order, int numberOfCalculationsInSightPath)
        {
            // The keys here are the members themselves, compared by the date comparer in the
            // requested order.
            DateComparableComparer comparer = new DateComparableComparer(order);
            TupleSwap swap = new TupleSwap(map);
            TupleFastQuickSorter sorter = new TupleFastQuickSorter(comparer, swap, map);
            // Unlike the default and caption sorts, the number of calculations above and below the
            // slicer is passed on as the count of last records to ignore.
            sorter.IgnoreNumberOfLastRecords = numberOfCalculationsInSightPath;
            sorter.Sort(sortKeys);
            CopyBack(records, map, index, length);
        }

        /// <summary>
        /// Sorts a segment of records by the numeric values.
        /// </summary>
        internal void NumericSortNext(ArrayList records, ArrayList map, ArrayList sortKeys, int index, int length, NumericSortingType order, int numberOfCalculationsInSightPath)
        {
            // When the matrix has no inner vertical dimension, the assertion is raised and the
            // method returns before any sorter is built. The segment then keeps its order, and
            // nothing is copied back.
            IDimension innerDimension = _report.Matrix.FindInnerVerticalDimension();
            if (innerDimension == null)
            {
                ErrorReporting.Assert(false, TextDecoder.DecodeBase64Text("UgBhAG4AZwBlAFMAbwByAHQAZQByAA=="), TextDecoder.DecodeBase64Text("TgB1AG0AZQByAGkAYwBTAG8AcgB0AFMAZQBnAG0AZQBuAHQA"), TextDecoder.DecodeBase64Text(""));
                return;
            }

            // The keys are float measure values, or the int.MinValue and int.MaxValue placeholders
            // set by the numeric loops, ordered ascending or descending by the numeric comparer.
            TupleNumericComparableComparer comparer = new TupleNumericComparableComparer(order);
            TupleSwap swap = new TupleSwap(map);
            TupleFastQuickSorter sorter = new TupleFastQuickSorter(comparer, swap, map);
            sorter.IgnoreNumberOfLastRecords = numberOfCalculationsInSightPath;
            sorter.Sort(sortKeys);
            CopyBack(records, map, index, length);
        }

        /// <summary>
        /// Returns an hashtable contining the slicer information
        /// </summary>
        /// <param name="dimRange">The range to be looked up</param>
        /// <returns>HashTable containing the slicer information 
        /// with members names as keys and member index as values</returns>
        internal Hashtable TextSortLookup(DimensionRange dimRange)
        { 
            // Maps each member of the first slicer range to its default sort position, keyed by
            // UniqueName. Empty members get -1, and aggregating calculated members are moved
            // behind all others. Every other member keeps its slicer index minus the aggregations
            // met before it. Example: children [A, Total (aggregation), B, Empty] give A 0, B 1
            // and Empty -1. A UniqueName seen twice makes Hashtable.Add throw.
            Hashtable orderLookUp = new Hashtable();
            SlicerRange sr = dimRange.SlicerRanges[0];
            AssignableCollection calculations = new AssignableCollection();
            int numberOfCalculations = 0;
            for (int i = 0; i < sr.Children.Count; i++)
            {
                // Every child is cast to MemberRange, so the slicer's children must all be member
                // ranges.
                if ((sr.Children[i] as MemberRange).Member is EmptyMember)
                {
                    orderLookUp.Add((sr.Children[i] as MemberRange).Member.UniqueName, -1);
                }

                else if ((sr.Children[i] as MemberRange).Member is CalculatedMember)
                {
                    if (((sr.Children[i] as MemberRange).Member as CalculatedMember).IsAggregation)
                    {
                        calculations.Add((sr.Children[i] as MemberRange).Member);
                        numberOfCalculations++;
                    }
                    else
                    {
                        orderLookUp.Add((sr.Children[i] as MemberRange).Member.UniqueName, i - numberOfCalculations);
                    }
                }
                else
                {
                    orderLookUp.Add((sr.Children[i] as MemberRange).Member.UniqueName, i - numberOfCalculations);
                }
            }

            // Aggregations are numbered from the count of entries already added, and that count
            // includes the -1 entries of empty members. In the example above, Total therefore gets
            // 3 rather than 2.
            int orderStartFrom = orderLookUp.Count;
            for (int i = 0; i < calculations.Count; i++)
            {
                
                orderLookUp.Add((calculations[i] as IMember).UniqueName, i + orderStartFrom);
            }

            return orderLookUp;
        }

        /// <summary>
        /// Returns an hashtable contining the slicer information
        /// </summary>
        /// <param name="dimRange">The range to be looked up</param>
        /// <returns>HashTable containing the slicer information 
        /// with members names as keys and member index as values</returns>
        internal Hashtable DateTextSortLookup(DimensionRange dimRange)
        {
            // Builds the same kind of position table for time dimensions, but the ordinary members
            // are first ordered ascending by the date comparer and only then numbered. Empty
            // members get -1, and aggregating calculations are appended after the sorted members.
            // Example: [Mar, Total (aggregation), Jan, Empty], if the comparer puts Jan before
            // Mar, gives Jan 0, Mar 1, Total 2 and Empty -1.
            Hashtable orderLookUp = new Hashtable();
            ArrayList memberList = new ArrayList(dimRange.SlicerRanges[0].Children.Count);
            SlicerRange sr = dimRange.SlicerRanges[0];
            AssignableCollection calculations = new AssignableCollection();
            for (int i = 0; i < sr.Children.Count; i++)
            {
                if ((sr.Children[i] as MemberRange).Member is EmptyMember)
                {
                    orderLookUp.Add((sr.Children[i] as MemberRange).Member.UniqueName, -1);
                }
                else if ((sr.Children[i] as MemberRange).Member is CalculatedMember)
                {
                    if (((sr.Children[i] as MemberRange).Member as CalculatedMember).IsAggregation)
                    {
                        calculations.Add((sr.Children[i] as MemberRange).Member);
                    }
                    else
                    {
                        memberList.Add((dimRange.SlicerRanges[0].Children[i] as MemberRange).Member);
                    }
                }
                else
                {
                    memberList.Add((dimRange.SlicerRanges[0].Children[i] as MemberRange).Member);
                }
            }
            // The positions assigned below are read from memberList after this ascending date
            // sort, so they follow the comparer's order whatever the requested direction.
            DateComparableComparer comparableComparer = new DateComparableComparer(TextualSortingType.AlphabeticalAscending);
            DefaultSwap swap = new DefaultSwap();
            FastQuickSorter fastSorter = new FastQuickSorter(comparableComparer, swap);
            fastSorter.Sort(memberList);

            // Aggregations are appended unsorted, in slicer order, after all dated members.
            for (int i = 0; i < calculations.Count; i++)
            {
                memberList.Add(calculations[i] as IMember);
            }

            // Positions run from 0 without gaps, because empty members were never put into
            // memberList.
            for (int i = 0; i < memberList.Count; i++)
            {
                orderLookUp.Add((memberList[i] as IMember).UniqueName, i);
            }
            return orderLookUp;
        }

        /// <summary>
        /// Sorts the range textually and reorders the associated records and values.
        /// Failures are reported with the sorting details.
        /// </summary>
        /// <param name="dRange">The DimensionRange to be sorted.</param>
        /// <param name="textualSortType">The textual sort type.</param>
        internal void DimensionRangeTextSort(DimensionRange dRange, TextualSortingType textualSortType)
        {
            // SortRecordsByText copies each segment back as soon as it is sorted. If RunSafe
            // reports a failure, the segments finished before it stay reordered in the matrix. The
            // handler is then given extra details and Report is called.
            ExceptionHandler handler = new ExceptionHandler(TextDecoder.DecodeBase64Text("UgBhAG4AZwBlAFMAbwByAHQAZQByAC4AVABlAHgAdABTAG8AcgB0ACgAKQA="), true, false);
            if (!handler.RunSafe(new NullHandler(delegate { SortRecordsByText(dRange, textualSortType); })))
            {
                // The details note either a null range, or the time-dimension flag and the
                // requested sort type, each after a label.
                StringBuilder info = new StringBuilder();
                if (dRange == null)
                {
                    info.Append(TextDecoder.DecodeBase64Text("ZABSAGEAbgBnAGUAIAA9AD0AIABuAHUAbABsAA=="));
                }
                else
                {
                    // Time detection matches SortRecordsByText: an ITimeDimension with date-time
                    // members, or any dimension whose DimensionType is Time.
                    bool isTimeDimension = (dRange.Dimensionality is ITimeDimension && (dRange.Dimensionality as ITimeDimension).HasDateTimeMembers) ||
                        dRange.Dimensionality.DimensionType == DimensionTypes.Time;
                    info.Append(TextDecoder.DecodeBase64Text("SQBzAFQAaQBtAGUARABpAG0AZQBuAHMAaQBvAG4AIAA9ACAA") + isTimeDimension.ToString());
                    info.Append(TextDecoder.DecodeBase64Text("UwBvAHIAdABpAG4AZwAgAG8AcgBkAGUAcgAgADoAIAA=") + textualSortType.ToString());
                }
                handler.LastExceptionWrap.AdditionalInfo = info.ToString();
                handler.Report();
            }
        }

        /// <summary>
        /// Sorts the records of the range textually, segment by segment, and copies
        /// the sorted records and values back into the matrix.
        /// </summary>
        /// <param name="dRange">The DimensionRange to be sorted.</param>
        /// <param name="textualSortType">The textual sort type.</param>
        private void SortRecordsByText(DimensionRange dRange, TextualSortingType textualSortType)
        {
            // Only the Default sort uses a position table. For the alphabetical types orderLookUp
            // stays empty, and the keys come from captions, markers or the members themselves.
            Hashtable orderLookUp = new Hashtable();
            // A time dimension uses date order, both in its Default position table and through the
            // date comparer for explicit ascending or descending sorts.
            bool isTimeDimension = (dRange.Dimensionality is ITimeDimension && (dRange.Dimensionality as ITimeDimension).HasDateTimeMembers) ||
                dRange.Dimensionality.DimensionType == DimensionTypes.Time;
            if (textualSortType.Equals(TextualSortingType.Default))
            {
                if (isTimeDimension)
                    orderLookUp = DateTextSortLookup(dRange);
                else
                    orderLookUp = TextSortLookup(dRange);
            }

            // Each entry of IndexedRecords is one IMember[] record holding a member per dimension,
            // and Matrix.Values[k] holds the value range of record k. The first record is read
            // unconditionally, so at least one record is required.
            PanelRange panel = _report.Matrix.FindPanelRangeByDirection(dRange.Direction);
            ArrayList allResults = _report.Matrix.IndexedRecords;
            IMember[] values = allResults[0] as IMember[];
            int indexofBeginningOfRow = 0;
            int lastBeginningOfRow = 0;
            // indexofBeginningOfRow is the record column of the sorted dimension: its place in its
            // panel, plus the count of vertical ranges for a horizontal dimension.
            // lastBeginningOfRow is the column just before it, or 0. Example: vertical [Region,
            // Product] and horizontal [Year]. Sorting Year gives column 2 with prefix columns 0 to
            // 1, and sorting Product gives column 1 with prefix column 0.
            if (dRange.Direction == LayoutDirection.horizontal)
            {
                PanelRange vertical = _report.Matrix.FindPanelRangeByDirection(LayoutDirection.vertical);
                indexofBeginningOfRow = panel.DimensionRanges.IndexOf(dRange) + vertical.DimensionRanges.Count;
                lastBeginningOfRow = indexofBeginningOfRow > 0 ? indexofBeginningOfRow - 1 : indexofBeginningOfRow;
            }
            else if (dRange.Direction == LayoutDirection.vertical)
            {
                indexofBeginningOfRow = panel.DimensionRanges.IndexOf(dRange);
                lastBeginningOfRow = indexofBeginningOfRow > 0 ? indexofBeginningOfRow - 1 : indexofBeginningOfRow;
            }

            IMember memberBeingSorted = values[indexofBeginningOfRow];
            IMember currentMember = null;
            // valuesSorting holds the prefix of the current segment, meaning columns 0 through
            // lastBeginningOfRow, starting with the first record's. A record whose prefix differs
            // by Key starts a new segment.
            IMember[] valuesSorting = new IMember[lastBeginningOfRow + 1];
            for (int i = 0; i <= lastBeginningOfRow; i++)
            {
                valuesSorting[i] = values[i];
            }
            IMember[] currentValues = new IMember[lastBeginningOfRow + 1];
            ValueRange valueRange = null;
            // For one segment, map receives each new group and sortRecords the key chosen for it.
            // group collects the consecutive records whose sorted column holds memberBeingSorted.
            ArrayList sortRecords = new ArrayList();
            ArrayList map = new ArrayList();
            ArrayList group = new ArrayList();
            int segmentStart = 0;
            int segmentLength = 0;
            bool lastPosition = true;
            int index = 0;
            bool addGroup = false;
            bool isNewSegment = true;
            // This is the number of calculations above and below the first slicer. Only the date
            // sort passes it on to the sorter.
            int numberOfCalculationsInSightPath = dRange.SlicerRanges[0].Slicer.CalculationsBelow.Count + dRange.SlicerRanges[0].Slicer.CalculationsAbove.Count;
            while (lastPosition)
            {
                // Once the last record has been passed, the open segment is sorted and written
                // back and the method returns. This is the only exit from the loop.
                if (allResults.Count == index)
                {
                    if (textualSortType.Equals(TextualSortingType.Default))
                        DefaultTextSortNext(allResults, map, sortRecords, segmentStart, segmentLength, numberOfCalculationsInSightPath);
                    else if (isTimeDimension)
                        DateTextSortNext(allResults, map, sortRecords, segmentStart, segmentLength, textualSortType, numberOfCalculationsInSightPath);
                    else
                        TextSortNext(allResults, map, sortRecords, segmentStart, segmentLength, textualSortType, numberOfCalculationsInSightPath);
                    return;
                }

                values = allResults[index] as IMember[];
                currentMember = values[indexofBeginningOfRow];
                for (int i = 0; i <= lastBeginningOfRow; i++)
                {
                    currentValues[i] = values[i];
                }
                // For the first column lastBeginningOfRow is also 0, so the prefix is the sorted
                // column itself. Copying the current record's member into it makes every
                // comparison succeed, so the whole list forms one segment.
                if (indexofBeginningOfRow == 0)
                {
                    if (indexofBeginningOfRow == lastBeginningOfRow || panel.DimensionRanges.Count == 1)
                        valuesSorting[0] = currentValues[0];
                }

                // With numeric row sorting on, a vertical dimension is never split, and every
                // record extends the current segment.
                bool isRowSorting = _report.Matrix.ApplyNumericRowSorting && dRange.Direction == LayoutDirection.vertical;
                if (isRowSorting || IsEqual(valuesSorting, currentValues))
                {
                    segmentLength++;
                }
                else
                {
                    // A changed prefix closes the segment, which is sorted and copied back first.
                    // A new segment then starts at this record, with fresh key and group lists and
                    // this record's prefix and member. The cleared group list is reused as the new
                    // segment's first group, which is harmless because the closed segment has
                    // already been written back.
                    if (textualSortType.Equals(TextualSortingType.Default))
                        DefaultTextSortNext(allResults, map, sortRecords, segmentStart, segmentLength, numberOfCalculationsInSightPath);
                    else if (isTimeDimension)
                        DateTextSortNext(allResults, map, sortRecords, segmentStart, segmentLength, textualSortType, numberOfCalculationsInSightPath);
                    else
                        TextSortNext(allResults, map, sortRecords, segmentStart, segmentLength, textualSortType, numberOfCalculationsInSightPath);
                    segmentStart = index;
                    segmentLength = 1;
                    map = new ArrayList();
                    sortRecords = new ArrayList();
                    for (int i = 0; i <= lastBeginningOfRow; i++)
                    {
                        valuesSorting[i] = currentValues[i];
                    }
                    memberBeingSorted = currentMember;
                    isNewSegment = true;
                    group.Clear();
                }

                // addGroup is forced for the first record of every segment, so the segment's first
                // group is always added to map.
                addGroup = false;
                if (isNewSegment)
                {
                    isNewSegment = false;
                    addGroup = true;
                }

                // Members are compared by reference. A record joins the open group while the
                // sorted column holds the same member object. Any other member opens a new group,
                // even one that appeared earlier in the segment, and that group gets its own key.
                if (memberBeingSorted == currentMember)
                {
                    object[] objArr = new object[2];
                    objArr[0] = values;
                    valueRange = _report.Matrix.Values[index];
                    objArr[1] = valueRange;
                    group.Add(objArr);
                }
                else
                {
                    addGroup = true;
                    if (values != null)
                    {
                        object[] objArr = new object[2];
                        objArr[0] = values;
                        valueRange = _report.Matrix.Values[index];
                        objArr[1] = valueRange;
                        memberBeingSorted = currentMember;
                        group = new ArrayList();
                        group.Add(objArr);
                    }
                }

                // The key depends on the sort. Default uses the lookup position, which is null if
                // the member is missing from the table. Time dimensions use the member itself.
                // Empty members get one marker string, and aggregating calculations get another in
                // either alphabetical order. Every other member uses its caption.
                if (addGroup)
                {
                    addGroup = false;
                    map.Add(group);
                    if (textualSortType.Equals(TextualSortingType.Default))
                    {
                        sortRecords.Add(orderLookUp[memberBeingSorted.UniqueName]);
                    }
                    else if (isTimeDimension)
                    {
                        sortRecords.Add(memberBeingSorted);
                    }
                    else if (memberBeingSorted is EmptyMember)
                    {
                        sortRecords.Add(TextDecoder.DecodeBase64Text("QQBDADUANwAwADUAMwBFAC0AQwBCAEIAMgAtADQAOABkADMALQBCAEQANQBGAC0AMAAzAEMARAAwADgAMwBEADIARQBBADkA"));
                    }
                    else if (memberBeingSorted is CalculatedMember && (memberBeingSorted as CalculatedMember).IsAggregation)
                    {
                        if (textualSortType.Equals(TextualSortingType.AlphabeticalAscending) || textualSortType.Equals(TextualSortingType.AlphabeticalDecending))
                            sortRecords.Add(TextDecoder.DecodeBase64Text("NgA1ADEAOABBAEMANwBDAC0ARAA0AEQARAAtADQAZQAxADQALQBBADUAMQAyAC0AMwA3ADgAMwBEADQAQQAwAEYARgBEADIA"));
                    }
                    else
                    {
                        sortRecords.Add(memberBeingSorted.Caption);
                    }
                }
                index++;
            }
        }

        internal void TextSortRange(DimensionRange currentRange, TextualSortingType textualSortType)
        {
        }

        /// <summary>
        /// Removes the sorting information which no longer matches the layout of the report.
        /// </summary>
        public void RemoveInvalidSortItems()
        {
            // Positions of stale entries are collected first and removed afterwards, so the
            // indexes stay valid while the collection is scanned.
            SortingInformation sortInfo = null;
            PanelRange horPanel = _report.Matrix.FindPanelRangeByDirection(LayoutDirection.horizontal);
            ArrayList indexesToRemove = new ArrayList(_report.Matrix.DimensionRanges.Count);
            for (int i = 0; i < _report.Matrix.SortingInfoCollection.Count; i++)
            {
                sortInfo = _report.Matrix.SortingInfoCollection[i];
                // A numeric sort is kept only if two conditions hold. Every member in its tuple
                // must belong to a dimension of the horizontal panel, and those dimensions must
                // appear there as one consecutive run in the tuple's order.
                if (sortInfo.IsNumericSort)
                {
                    MemberRange memberRange = null;
                    ArrayList tupleDimensions = new ArrayList(sortInfo.ValuesTuple.Count);
                    bool isRemoved = false;
                    for (int j = 0; j < sortInfo.ValuesTuple.Count; j++)
                    {
                        if (sortInfo.ValuesTuple[j] is MemberRange)
                        {
                            memberRange = sortInfo.ValuesTuple[j] as MemberRange;
                            // The first tuple member whose dimension is not a horizontal range
                            // marks the entry, and the scan of that tuple stops.
                            if (!horPanel.DimensionRanges.ContainsKey(memberRange.Member.ParentDimension.UniqueName))
                            {
                                indexesToRemove.Add(i);
                                isRemoved = true;
                                break;
                            }
                            tupleDimensions.Add(memberRange.Member.ParentDimension);
                        }
                    }

                    if (!isRemoved)
                    {
                        // The run check starts at the panel range holding the first tuple
                        // dimension, compared by reference, and counts the following ranges while
                        // they match the tuple in order. Example: panel [Year, Measures, Country]
                        // with tuple dimensions [Measures, Country] matches 2 of 2 and is kept.
                        // [Country, Measures] matches 1 of 2 and is removed. At least one
                        // MemberRange is needed in the tuple.
                        IDimension firstDimension = tupleDimensions[0] as IDimension;
                        DimensionRange dimRange = null;
                        bool isFound = false;
                        int matched = 0;
                        for (int k = 0; k < horPanel.DimensionRanges.Count; k++)
                        {
                            dimRange = horPanel.DimensionRanges[k] as DimensionRange;
                            if (dimRange.Dimensionality == firstDimension)
                                isFound = true;
                            if (isFound)
                            {
                                if (matched >= tupleDimensions.Count || dimRange.Dimensionality != tupleDimensions[matched])
                                    break;
                                matched++;
                            }
                        }
                        if (matched != tupleDimensions.Count)
                            indexesToRemove.Add(i);
                    }
                }
                else if (sortInfo.IsTextualSort && !_report.Matrix.DimensionRanges.ContainsKey(sortInfo.DimensionForTextualSort.UniqueName))
                {
                    // A textual sort is dropped when its dimension is no longer among the matrix's
                    // dimension ranges.
                    indexesToRemove.Add(i);
                }
            }

            // Indexes were added in ascending order, so removing from the last one down leaves the
            // earlier positions unchanged.
            for (int i = indexesToRemove.Count - 1; i >= 0; i--)
            {
                _report.Matrix.SortingInfoCollection.RemoveAt((int)indexesToRemove[i]);
            }
        }

    #region Sorting Methods
        /// <summary>
        /// Sorts all ranges based on client request to sort across all ranges
        /// and when no custom sort is defined, then lays the records out again.
        /// </summary>
        public void SortAll()
        {
            
            // Runs in a fixed order: prune stale entries, index the textual sorts, apply the
            // automatic default sorts, apply each stored sort in collection order, then lay out
            // the records. Each sort reorders records only within its own segments, starting from
            // the order left by the sorts before it.
            this.RemoveInvalidSortItems();

            ReportMatrix matrix = this._report.Matrix;
            SortingInformation sortInfo = null;
            
            PanelRange verPanel = matrix.FindPanelRangeByDirection(LayoutDirection.vertical);
            PanelRange horPanel = matrix.FindPanelRangeByDirection(LayoutDirection.horizontal);

            ArrayList indexesToRemove = new ArrayList();

            bool autoSortTime = this._autoSortTime;

            // Both tables are keyed by dimension UniqueName, so Dictionary.Add throws if two
            // textual sorts name the same dimension.
            Dictionary<string, IDimension> dimensionsWithCustomSorting = new Dictionary<string, IDimension>(matrix.SortingInfoCollection.Count);
            Dictionary<string, SortingInformation> textualSortingByDimension = new Dictionary<string, SortingInformation>();

            int i = 0;
            for (i = 0; i < matrix.SortingInfoCollection.Count; i++)
            {
                sortInfo = matrix.SortingInfoCollection[i];
                if (sortInfo.IsTextualSort)
                {
                    // A textual entry whose dimension is missing is marked for removal and left
                    // out of the custom-sort set.
                    if (!matrix.DimensionRanges.ContainsKey(sortInfo.DimensionForTextualSort.UniqueName))
                    {
                        indexesToRemove.Add(i);
                        continue;
                    }
                    else
                    {
                        dimensionsWithCustomSorting.Add(sortInfo.DimensionForTextualSort.UniqueName, sortInfo.DimensionForTextualSort);
                        textualSortingByDimension.Add(sortInfo.DimensionForTextualSort.UniqueName, sortInfo);
                    }
                }
            }

            for (i = indexesToRemove.Count - 1; i >= 0; i--)
            {
                matrix.SortingInfoCollection.RemoveAt((int)indexesToRemove[i]);
            }

            DimensionRange dimRange = null;
            bool applyAlphabeticalSorting = false;

            bool isAbsoluteRowSortSelected = false;

            // Automatic sorts run only when numeric row sorting is off, and only for dimensions
            // without a stored textual sort. They apply to a time dimension with date-time members
            // when _autoSortTime is on, and to any horizontal range with at least one slicer
            // range. Both cases use the Default sort, ordering members by slicer position or date.
            if (!matrix.ApplyNumericRowSorting)
            {
                for (i = 0; i < matrix.DimensionRanges.Count; i++)
                {
                    dimRange = matrix.DimensionRanges[i] as DimensionRange;
                    if (!dimensionsWithCustomSorting.ContainsKey(dimRange.Dimensionality.UniqueName))
                    {
                        applyAlphabeticalSorting = false;

                        if (autoSortTime && dimRange.Dimensionality is ITimeDimension && (dimRange.Dimensionality as ITimeDimension).HasDateTimeMembers)
                        {
                            applyAlphabeticalSorting = true;
                        }
                        else if (!isAbsoluteRowSortSelected && dimRange.SlicerRanges.Count > 0 && dimRange.Direction == LayoutDirection.horizontal)
                        {
                            applyAlphabeticalSorting = true;
                        }

                        if (applyAlphabeticalSorting)
                            DimensionRangeTextSort(dimRange, TextualSortingType.Default);
                    }
                }
            }

            for (i = 0; i < matrix.SortingInfoCollection.Count; i++)
            {
                sortInfo = matrix.SortingInfoCollection[i];
                bool mustRemove = false;
                if (sortInfo.IsNumericSort)
                {
                    // A numeric sort always reorders the innermost vertical range, which is the
                    // last one in the vertical panel. Without a vertical range the entry is
                    // removed.
                    DimensionRange vertRange = null;
                    if (verPanel.DimensionRanges.Count > 0)
                        vertRange = verPanel.DimensionRanges[verPanel.DimensionRanges.Count - 1] as DimensionRange;
                    if (vertRange == null)
                    {
                        mustRemove = true;
                    }
                    else if (horPanel != null)
                    {
                        // A null tuple, or a tuple whose size differs from the horizontal range
                        // count, removes the entry. A null horizontal panel skips the entry
                        // without removing it.
                        if (sortInfo.ValuesTuple != null && sortInfo.ValuesTuple.Count == horPanel.DimensionRanges.Count)
                        {
                            // The sort is applied only when the first tuple member's dimension is
                            // not a vertical range. Only the two Absolute types lead to a numeric
                            // sort, and other types leave the entry in place without sorting.
                            bool applyNumericSotring = !verPanel.DimensionRanges.ContainsKey((sortInfo.ValuesTuple[0] as MemberRange).Member.ParentDimension.UniqueName);
                            if (applyNumericSotring)
                            {
                                if (sortInfo.Type.Equals(SortingType.AbsoluteAscending))
                                    NumericSortRecords(vertRange, sortInfo.ValuesTuple,NumericSortingType.Ascending);
                                else if (sortInfo.Type.Equals(SortingType.AbsoluteDescending))
                                    NumericSortRecords(vertRange, sortInfo.ValuesTuple, NumericSortingType.Descending);
                            }
                        }
                        else
                        {
                            mustRemove = true;
                        }
                    }
                    if (mustRemove)
                        indexesToRemove.Add(i);
                }
                else if (sortInfo.IsTextualSort)
                {
                    // The range is looked up by dimension UniqueName. A Default textual sort is
                    // applied only to a range that is not horizontal.
                    dimRange = matrix.DimensionRanges[sortInfo.DimensionForTextualSort.UniqueName] as DimensionRange;
                    if (dimRange == null)
                        indexesToRemove.Add(i);
                    else
                    {
                        if (sortInfo.Type.Equals(SortingType.AlphabeticalAscending))
                        {
                            DimensionRangeTextSort(dimRange, TextualSortingType.AlphabeticalAscending);
                        }
                        else if (sortInfo.Type.Equals(SortingType.AlphabeticalDecending))
                        {
                            DimensionRangeTextSort(dimRange, TextualSortingType.AlphabeticalDecending);
                        }
                        else if (sortInfo.Type.Equals(SortingType.Default) && dimRange.Direction != LayoutDirection.horizontal)
                        {
                            DimensionRangeTextSort(dimRange, TextualSortingType.Default);
                        }
                    }
                }
            }

            // Removals go from the last recorded index down.
            for (i = indexesToRemove.Count - 1; i >= 0; i--)
            {
                matrix.SortingInfoCollection.RemoveAt((int)indexesToRemove[i]);
            }
            // Layout happens once, after every sort has reordered IndexedRecords and
            // Matrix.Values.
            this._report.LayOutSortedRecords();
        }

        /// <summary>
        /// Sorts the rows of the range by the values of the given tuple and lays them out again.
        /// </summary>
        /// <param name="dRange">The DimensionRange to be sorted.</param>
        /// <param name="tuple">Tuple containing the values for sorting</param>
        /// <param name="order">Order of sorting</param>
        public void NumericSort(DimensionRange dRange, MatrixRangeCollection tuple, NumericSortingType order)
        {
            
            // Reorders the records for a single numeric sort and lays them out at once, whereas
            // SortAll lays out only after all its sorts.
            this.NumericSortRecords(dRange, tuple, order);
            this._report.LayOutSortedRecords();
        }

        /// <summary>
        /// Sorts the range based on the sorting information and sorts other associated ranges
        /// </summary>
        /// <param name="dRange">The DimensionRange to be sorted.</param>
        /// <param name="tuple">Tuple containing the values for sorting</param>
        /// <param name="order">Order of sorting</param>
        internal void NumericSortRecords(DimensionRange dRange, MatrixRangeCollection tuple, NumericSortingType order)
        {
            // Numeric row sorting is handed to NumericRowSort. Otherwise only a vertical range is
            // sorted, and any other direction returns without change.
            if (_report.Matrix.ApplyNumericRowSorting)
            {
                NumericRowSort(dRange, tuple, order);
                return;
            }

            ArrayList allResults = _report.Matrix.IndexedRecords;

            if (dRange.Direction == LayoutDirection.vertical)
            {
                PanelRange horizontal = _report.Matrix.FindPanelRangeByDirection(LayoutDirection.horizontal);
                PanelRange vertical = _report.Matrix.FindPanelRangeByDirection(LayoutDirection.vertical);
                int innerBoundaryOfHorizontal = horizontal.Panel.Location.X;
                IMember[] values = allResults[0] as IMember[];
                float valueOfMeasure = 0;
                tuple.ToString();
                // Columns are taken as in SortRecordsByText: the sorted column, a prefix ending
                // just before it, and lastEndOfRow, the next column or the last one. Matching
                // against the tuple starts at lastEndOfRow. Example: records [Region, Product,
                // Year, Measure] sorted on Product give prefix column 0, sorted column 1, and
                // tuple columns 2 and 3.
                int indexofBeginningOfRow = vertical.DimensionRanges.IndexOf(dRange);
                int lastBeginningOfRow = indexofBeginningOfRow > 0 ? indexofBeginningOfRow - 1 : indexofBeginningOfRow;
                int lastEndOfRow = indexofBeginningOfRow < values.Length - 1 ? indexofBeginningOfRow + 1 : values.Length - 1;
                IMember memberBeingSorted = values[indexofBeginningOfRow];
                IMember lastBeginningMemberToBeExaminedInRow = values[lastBeginningOfRow];
                IMember[] valuesSorting = new IMember[lastBeginningOfRow + 1];
                for (int i = 0; i <= lastBeginningOfRow; i++)
                {
                    valuesSorting[i] = values[i];
                }
                IMember[] valuesSortingMeasure = new IMember[lastBeginningOfRow + 1];
                IMember currentMember = null;
                ValueRange valueRange = null;
                ArrayList sortRecords = new ArrayList();
                ArrayList map = new ArrayList();
                ArrayList group = new ArrayList();
                // memberSet holds the UniqueNames that already own a group and a key in the
                // current segment.
                Hashtable memberSet = new Hashtable();
                int segmentStart = 0;
                int segmentLength = 0;
                bool lastPosition = true;
                int index = 0;
                int numberOfCalculationsInSightPath = dRange.SlicerRanges[0].Slicer.CalculationsAbove.Count + dRange.SlicerRanges[0].Slicer.CalculationsBelow.Count;
                while (lastPosition)
                {
                    // At the end, a sorted member that still has no group gets one with a
                    // placeholder key. The last segment is then sorted and written back.
                    if (allResults.Count == index)
                    {
                        bool lowestDimRangeIsCalculation = false;
                        if (!memberSet.ContainsKey(memberBeingSorted.UniqueName))
                        {
                            memberSet.Add(memberBeingSorted.UniqueName, memberBeingSorted);
                            map.Add(group);
                            float value = 0f;

                            if (memberBeingSorted is CalculatedMember && (memberBeingSorted as CalculatedMember).IsAggregation)
                                lowestDimRangeIsCalculation = true;
                            if (lowestDimRangeIsCalculation || (memberBeingSorted is EmptyMember))
                            {
                                if (order.Equals(NumericSortingType.Ascending))
                                    value = int.MinValue;
                                else if (order.Equals(NumericSortingType.Descending))
                                    value = int.MaxValue;
                            }
                            else if (order.Equals(NumericSortingType.Ascending))
                                value = int.MinValue;
                            else if (order.Equals(NumericSortingType.Descending))
                                value = int.MaxValue;
                            sortRecords.Add(value);
                        }
                        
                        NumericSortNext(allResults, map, sortRecords, segmentStart, segmentLength, order,numberOfCalculationsInSightPath);
                        return;
                    }
                    else if (index > allResults.Count)
                    {
                        return;
                    }
                    else
                    {
                        values = allResults[index] as IMember[];
                        currentMember = values[indexofBeginningOfRow];
                        lastBeginningMemberToBeExaminedInRow = values[lastBeginningOfRow];
                    }
                    for (int i = 0; i <= lastBeginningOfRow; i++)
                    {
                        valuesSortingMeasure[i] = values[i];
                    }

                    // With a single vertical range, the prefix copies the current member, so all
                    // records form one segment. When the first of several ranges is sorted, the
                    // prefix is column 0 itself, and the segment changes whenever that member
                    // changes.
                    if (vertical.DimensionRanges.Count == 1 && indexofBeginningOfRow == 0)
                    {

                        if (indexofBeginningOfRow == lastBeginningOfRow || vertical.DimensionRanges.Count == 1)
                            valuesSorting[0] = valuesSortingMeasure[0];
                    }

                    // On a new prefix the closed segment is sorted and written back first. The key
                    // list, group list and member set then start afresh at this record.
                    if (IsEqual(valuesSorting, valuesSortingMeasure))
                    {
                        segmentLength++;
                    }
                    else
                    {
                        NumericSortNext(allResults, map, sortRecords, segmentStart, segmentLength, order,numberOfCalculationsInSightPath);
                        segmentStart = index;
                        segmentLength = 1;
                        map = new ArrayList();
                        sortRecords = new ArrayList();
                        memberSet = new Hashtable();
                        for (int i = 0; i <= lastBeginningOfRow; i++)
                        {
                            valuesSorting[i] = valuesSortingMeasure[i];
                        }
                        memberBeingSorted = currentMember;
                        group.Clear();

                    }
                    // Scans the record. Any EmptyMember anywhere in it sets hasEmptyMember. From
                    // lastEndOfRow on, each member must equal the next tuple member by UniqueName.
                    // When SortAll passes the innermost vertical range, these compared columns are
                    // the horizontal ones.
                    bool hasEmptyMember = false;
                    int toIncrement =0;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if( values[i] is EmptyMember){
                            hasEmptyMember = true;
                        }
                        if (i >= lastEndOfRow)
                        {
                            if (!values[i].UniqueName.Equals((tuple[toIncrement] as MemberRange).Member.UniqueName))
                            {
                                break;
                            }
                            toIncrement++;
                        }
                    }
                    // A record matches when every tuple member was matched. Its value is 0 when
                    // the cell has no value range. It is int.MinValue for ascending or
                    // int.MaxValue for descending when the record has an empty member or empty
                    // cell text. Otherwise it is the unmasked text parsed as a float.
                    bool matchesTuple = false;
                    if (toIncrement == tuple.Count)
                    {
                        matchesTuple = true;
                        valueRange = _report.Matrix.Values[index];
                        if (valueRange == null)
                            valueOfMeasure = 0;
                        else if (hasEmptyMember)
                        {
                            if (order.Equals(NumericSortingType.Ascending))
                                valueOfMeasure = int.MinValue;
                            else if (order.Equals(NumericSortingType.Descending))
                                valueOfMeasure = int.MaxValue;
                        }
                        else if (valueRange.Value == null || valueRange.Value == string.Empty)
                        {
                            if (order.Equals(NumericSortingType.Ascending))
                                valueOfMeasure = int.MinValue;
                            else if (order.Equals(NumericSortingType.Descending))
                                valueOfMeasure = int.MaxValue;
                        }
                        else 
                            valueOfMeasure = float.Parse(valueRange.UnMaskedValue);
                    }

                    // Every record, matching or not, is paired with its value range and added to
                    // the group of its sorted member.
                    object[] objArr = new object[2];
                    objArr[0] = values;
                    valueRange = _report.Matrix.Values[index];
                    objArr[1] = valueRange;
                    if (group == null)
                        group = new ArrayList();
                    if (memberBeingSorted != currentMember)
                    {
                        memberBeingSorted = currentMember;
                        group = new ArrayList();
                    }
                    group.Add(objArr);
                    // A member's first group in a segment is added to map with a placeholder key:
                    // int.MinValue for ascending, int.MaxValue for descending. The group therefore
                    // still has a key when none of its records matches the tuple.
                    if (!memberSet.ContainsKey(memberBeingSorted.UniqueName))
                    {
                        map.Add(group);
                        memberSet.Add(memberBeingSorted.UniqueName, memberBeingSorted);
                        float value = 0f;
                        bool lowestDimRangeIsCalculation = false;

                        if (memberBeingSorted is CalculatedMember && (memberBeingSorted as CalculatedMember).IsAggregation)
                            lowestDimRangeIsCalculation = true;
                        if (lowestDimRangeIsCalculation || (memberBeingSorted is EmptyMember))
                        {
                            if (order.Equals(NumericSortingType.Ascending))
                                value = int.MinValue;
                            else if (order.Equals(NumericSortingType.Descending))
                                value = int.MaxValue;
                        }
                        else if (order.Equals(NumericSortingType.Ascending))
                            value = int.MinValue;
                        else if (order.Equals(NumericSortingType.Descending))
                            value = int.MaxValue;
                        sortRecords.Add(value);
                    }

                    // A matching record overwrites the latest key with its measure value. Example:
                    // ascending, product A with Sales 5 and product B with Sales 3 on the tuple's
                    // column give keys 5 and 3, so after the sort B's records come before A's.
                    if (matchesTuple)
                    {
                        sortRecords[sortRecords.Count - 1] = valueOfMeasure;
                    }
                    index++;
                }
            }
        }

        /// <summary>
        /// Sorts the rows of the range by the values of the tuple when numeric row sorting is applied.
        /// </summary>
        /// <param name="dRange">The DimensionRange to be sorted.</param>
        /// <param name="tuple">Tuple containing the values for sorting</param>
        /// <param name="order">Order of sorting</param>
        internal void NumericRowSort(DimensionRange dRange, MatrixRangeCollection tuple, NumericSortingType order)
        {
            // Handles a vertical range when numeric row sorting is on. All records form one
            // segment starting at 0, and no calculation count is passed on.
            ArrayList allResults = _report.Matrix.IndexedRecords;

            if (dRange.Direction == LayoutDirection.vertical)
            {
                PanelRange vertical = _report.Matrix.FindPanelRangeByDirection(LayoutDirection.vertical);
                IMember[] values = allResults[0] as IMember[];
                IMember[] previousValues = null;
                float valueOfMeasure = 0;
                int indexofBeginningOfRow = vertical.DimensionRanges.IndexOf(dRange);
                int lastEndOfRow = indexofBeginningOfRow < values.Length - 1 ? indexofBeginningOfRow + 1 : values.Length - 1;
                ValueRange valueRange = null;
                ArrayList sortRecords = new ArrayList();
                ArrayList map = new ArrayList();
                ArrayList group = new ArrayList();
                int segmentStart = 0;
                int segmentLength = 0;
                bool lastPosition = true;
                int index = 0;
                int numberOfCalculationsInSightPath = 0;
                while (lastPosition)
                {
                    if (allResults.Count == index)
                    {
                        NumericSortNext(allResults, map, sortRecords, segmentStart, segmentLength, order, numberOfCalculationsInSightPath);
                        return;
                    }
                    else if (index > allResults.Count)
                    {
                        return;
                    }

                    // A new group starts whenever columns 0 through the sorted column differ by
                    // Key from the previous record. Consecutive records with the same leading
                    // members share a group.
                    values = allResults[index] as IMember[];
                    segmentLength++;
                    if (previousValues != null && !IsEqual(previousValues, values, 0, indexofBeginningOfRow))
                    {
                        group = new ArrayList();
                    }

                    // Tuple matching and the value rules are the same as in NumericSortRecords,
                    // starting at the column after the sorted one.
                    bool hasEmptyMember = false;
                    int toIncrement = 0;
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (values[i] is EmptyMember)
                        {
                            hasEmptyMember = true;
                        }
                        if (i >= lastEndOfRow)
                        {
                            if (!values[i].UniqueName.Equals((tuple[toIncrement] as MemberRange).Member.UniqueName))
                            {
                                break;
                            }
                            toIncrement++;
                        }
                    }

                    bool matchesTuple = false;
                    if (toIncrement == tuple.Count)
                    {
                        matchesTuple = true;
                        valueRange = _report.Matrix.Values[index];
                        if (valueRange == null)
                            valueOfMeasure = 0;
                        else if (hasEmptyMember)
                        {
                            if (order.Equals(NumericSortingType.Ascending))
                                valueOfMeasure = int.MinValue;
                            else if (order.Equals(NumericSortingType.Descending))
                                valueOfMeasure = int.MaxValue;
                        }
                        else if (string.IsNullOrEmpty(valueRange.Value))
                        {
                            if (order.Equals(NumericSortingType.Ascending))
                                valueOfMeasure = int.MinValue;
                            else if (order.Equals(NumericSortingType.Descending))
                                valueOfMeasure = int.MaxValue;
                        }
                        else
                            valueOfMeasure = float.Parse(valueRange.UnMaskedValue);
                    }

                    object[] objArr = new object[2];
                    objArr[0] = values;
                    valueRange = _report.Matrix.Values[index];
                    objArr[1] = valueRange;
                    // Every record goes into the open group. The group enters map, with the
                    // measure as its key, when one of its records matches the tuple. Records added
                    // after that still move with it, because map holds the same list.
                    group.Add(objArr);
                    if (matchesTuple)
                    {
                        map.Add(group);
                        sortRecords.Add(valueOfMeasure);
                    }
                    index++;
                    // previousValues lets the next record compare its leading columns with this
                    // one.
                    previousValues = values;
                }
            }
        }
        
        #endregion

        /// <summary>
        /// Determines whether this array is equivalent to an other array based on specified
        /// parameters.
        /// </summary>
        /// <param name="array1">Array to be compared.</param>
        /// <param name="array2">Array to be compared.</param>
        /// <param name="lowerBound">The lower bound.</param>
        /// <param name="upperBound">The upper bound.</param>
        /// <returns>
        /// An indication of whether the arrays are equal.
        /// </returns>
        public static bool IsEqual(IMember[] array1, IMember[] array2, int lowerBound, int upperBound)
        {
            // Compares Keys at positions lowerBound through upperBound, both inclusive. Null
            // arrays, different lengths or a null member in the range give false. Example: [R1,
            // P1] and [R1, P2] are equal for 0 to 0 but not for 0 to 1. upperBound must be below
            // the array length.
            if (array1 == null || array2 == null)
                return false;
            else if (array1.Length != array2.Length)
                return false;

            for (int i = lowerBound; i <= upperBound; i++)
            {
                if (array1[i] == null || array2[i] == null)
                    return false;
                else if (array1[i].Key != array2[i].Key)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether this array is equivalent to an other array based on specified
        /// parameters.
        /// </summary>
        /// <param name="array1">Array to be compared.</param>
        /// <param name="array2">Array to be compared.</param>
        /// <returns>
        /// An indication of whether the arrays are equal.
        /// </returns>
        public static bool IsEqual(IMember[] array1, IMember[] array2)
        {
            // Runs the same test over every position. Two empty arrays count as equal, because the
            // loop never runs.
            if (array1 == null || array2 == null)
                return false;
            else if (array1.Length != array2.Length)
                return false;

            for (int i = 0; i < array1.Length; i++)
            {
                if (array1[i] == null || array2[i] == null)
                    return false;
                else if (array1[i].Key != array2[i].Key)
                    return false;
            }
            return true;
        }
    }
}
