/*
 * Reorders the rows of a MatrixSortingInfo in place, one range at a time. SortAll reads the
 * requested textual and numeric sorts, adds automatic sorts for measures, date-based time
 * dimensions and horizontal dimensions, and calls SortingCaption or NumericSortCube for each
 * dimension. Both methods scan Records and Values together and cut them into ranges of consecutive
 * records that share the members before the sorted dimension. Each range is split into runs of the
 * same member, with one header key per run, and the groups and headers go to a tuple quick sorter.
 * ApplyResults then writes the reordered records and values back over the range, so each sort
 * starts from the order the previous one left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Calculations;
using Prism.Libraries.QuestionComposition.Data.Parameterization;
using Prism.Libraries.QuestionComposition.Data.Slicers;
using Prism.Libraries.QuestionComposition.Data.Time;
using Prism.Runtime.Common.Sorting;

namespace Prism.Core.GridServices.Sorting {
	/// <summary>
	/// Holds the matrix it sorts by reference, and every sort rewrites matrixSortingInfo.Records
	/// and Values directly, so sorts on the same instance act on the same rows one after another.
	/// </summary>
	public class GenericRangeSorter {
		/// <summary>
		/// Fixed strings put in the textual header list in place of a caption: SmallestStringValue
		/// for an empty member, and BiggestStringValue for an aggregation in the descending textual
		/// orders (see SortingCaption).
		/// </summary>
		public const string SmallestStringValue = "AC57053E-CBB2-48d3-BD5F-03CD083D2EA9";
		public const string BiggestStringValue = "6518AC7C-D4DD-4e14-A512-3783D4A0FFD2";
		/// <summary>
		/// The matrix being sorted. Its Records (member tuples) and Values (cell values) are
		/// index-aligned, and ApplyResults overwrites both in place.
		/// </summary>
		private MatrixSortingInformation matrixSortingInfo;
		private FastQuickSorter fastSorter;
		/// <summary>
		/// Only the three-argument constructor sets these flags. With the other constructor both
		/// stay false, so SortAll makes no automatic measure or date-time sorts, although
		/// horizontal dimensions without a requested sort are still sorted.
		/// </summary>
		private bool autoSortInnerMeasures;
		private bool autoSortTime;

		#region Constructor & methods ----------------------------------------------
		public GenericRangeSorter(MatrixSortingInformation matrixSortInfo, bool autoSortInnerMeasures, bool autoSortTime)
			: this(matrixSortInfo) {
			this.autoSortInnerMeasures = autoSortInnerMeasures;
			this.autoSortTime = autoSortTime;
		}
		public GenericRangeSorter(MatrixSortingInformation matrixSortInfo) {
			matrixSortingInfo = matrixSortInfo;
			fastSorter = new FastQuickSorter();
		}


		/// <summary>
		/// Flattens the sorted groups back into the matrix. Each group is a list of {IMember[]
		/// record, double value} pairs, written to Records and Values from firstRecordIndexToChange
		/// onward, one slot per pair, in group order. The pairs must come from the range that
		/// starts at that index. Example: groups [[r5,r6],[r3,r4]] with start 3 give Records[3..6]
		/// = r5, r6, r3, r4.
		/// </summary>
		private void ApplyResults(ArrayList horizontalGroups, int firstRecordIndexToChange, int endRecordIndexToChange) {
			//--------------------------------------------
			ArrayList oldRecords = new ArrayList();
			IList alSubList = null;
			object[] subValues = new object[2];
			//--------------------------------------------

			int j = 0;

			for (int i = 0; i < horizontalGroups.Count; i++) {
				alSubList = horizontalGroups[i] as IList;
				for (int iIndex = 0; iIndex < alSubList.Count; iIndex++) {
					subValues = alSubList[iIndex] as object[];
					// Values and Records use the same running offset j, so the two lists stay
					// aligned.
					this.matrixSortingInfo.Values[firstRecordIndexToChange + j] = (double)subValues[1];
					this.matrixSortingInfo.Records[firstRecordIndexToChange + j] = (IMember[])subValues[0];
					j++;
				}
			}
		}
		
		/// <summary>
		/// Sorts a range whose headers are the order numbers from GetUniqueNameList or
		/// GetUniqueNameListByDate, which is why a numeric comparer with no direction is used.
		/// sizeHor is the range start passed on to ApplyResults.
		/// </summary>
		internal void ApplySortingTextualWithoutOrder(ArrayList horizontalSubGroups, List<object> headers, int sizeHor, int sizeVert, int ignoredRec) {
			//----------------------------------------------------

			TupleNumericComparableComparer comparer = new TupleNumericComparableComparer(NumericSortingType.None);

			TupleSwap swapper = new TupleSwap(horizontalSubGroups);

			// The sorter receives the groups, a swapper over the same group list and the headers.
			// ApplyResults then reads the groups in the order the sort leaves them.
			TupleFastQuickSorter sorter = new TupleFastQuickSorter(comparer, swapper, horizontalSubGroups);
			sorter.IgnoreNumberOfLastRecords = 0;
			sorter.Sort(headers);

			ApplyResults(horizontalSubGroups, sizeHor, sizeVert);
		}
		
		/// <summary>
		/// Textual variant: headers are captions or the two marker strings, compared by the given
		/// TextualSortingType, with IgnoreNumberOfLastRecords set to 0.
		/// </summary>
		internal void ApplySortingTuple(ArrayList horizontalSubGroups,
										List<object> headers,
										int sizeHor,
										int sizeVert,
										TextualSortingType order,
										int ignoredRec) {
			//----------------------------------------------------

			TupleTextComparableComparer comparer = new TupleTextComparableComparer(order);

			TupleSwap swapper = new TupleSwap(horizontalSubGroups);

			TupleFastQuickSorter sorter = new TupleFastQuickSorter(comparer, swapper, horizontalSubGroups);
			sorter.IgnoreNumberOfLastRecords = 0;
			sorter.Sort(headers);

			ApplyResults(horizontalSubGroups, sizeHor, sizeVert);
		}
		/// <summary>
		/// Numeric variant used by NumericSortCube. Headers are doubles, or a float added at the
		/// final flush. ignoredRec, which callers set to the slicer's count of calculations above
		/// and below, is passed to the sorter as IgnoreNumberOfLastRecords.
		/// </summary>
		internal void ApplySortingTuple(ArrayList oldRecordsGroup,
										List<object> oldRecordsHeaders,
										int sizeHor, 
										int sizeVert, 
										NumericSortingType order,
										int ignoredRec) {
			//----------------------------------------------------

			TupleNumericComparableComparer comparer = new TupleNumericComparableComparer(order);

			TupleSwap swapper = new TupleSwap(oldRecordsGroup);

			TupleFastQuickSorter sorter = new TupleFastQuickSorter(comparer, swapper, oldRecordsGroup);
			sorter.IgnoreNumberOfLastRecords = ignoredRec;
			sorter.Sort(oldRecordsHeaders);

			ApplyResults(oldRecordsGroup, sizeHor, sizeVert);
		}
		#endregion

		#region Temel Sýralama Metodlarý ----------------------------------------------

		/// <summary>
		/// Gets corresponding uniquename and order number pairs
		/// </summary>
		/// <param name="dimension">Dimension to sort</param>
		/// <returns></returns>
		internal Dictionary<string, object> GetUniqueNameList(IDimension dimension) {
			//-----------------------------------------------
			Dictionary<string, object> lookupTable = new Dictionary<string, object>();
			List<IMember> members = matrixSortingInfo.SlicerMembers[dimension.UniqueName];
			AssignableCollection newMemberSequence = new AssignableCollection();
			// Empty members map to -1. Non-aggregating members keep their slicer position minus
			// the number of aggregations seen before them. Aggregations are held back and numbered
			// after all others. Example: [A, Agg, B, Empty] gives A=0, B=1 and Empty=-1, then
			// Agg=3, because memberCount counts the three entries already added, Empty included.
			int indexAggregated = 0;

			//----------------------------------------------
			for (int i = 0; i < members.Count; i++) {
				if (members[i] is EmptyMember) {
					// Dictionary.Add throws ArgumentException if two members share a UniqueName,
					// here and in the other Add calls below.
					lookupTable.Add(members[i].UniqueName, -1);
				}
				else if (members[i] is CalculatedMember) {
					if ((members[i] as CalculatedMember).IsAggregation) {
						newMemberSequence.Add(members[i]);
						indexAggregated++;
					}
					else {
						lookupTable.Add(members[i].UniqueName, i - indexAggregated);
					}
				}
				else {
					lookupTable.Add(members[i].UniqueName, i - indexAggregated);
				}
			}
			// memberCount includes the entries for empty members, so aggregation numbers also
			// start after them.
			int memberCount = lookupTable.Count;
			for (int i = 0; i < newMemberSequence.Count; i++) {
				lookupTable.Add((newMemberSequence[i] as IMember).UniqueName, i + memberCount);
			}
			return lookupTable;
		}
		/// <summary>
		/// Gets corresponding uniquename and order number pairs
		/// </summary>
		/// <param name="dimension">Dimension to sort</param>
		/// <returns></returns>
		internal Dictionary<string, object> GetUniqueNameListByDate(IDimension dimension) {
			//-----------------------------------------------
			Dictionary<string, object> lookupTable = new Dictionary<string, object>();
			List<IMember> members = matrixSortingInfo.SlicerMembers[dimension.UniqueName];

			// Same mapping as GetUniqueNameList, except that non-aggregating members are ordered
			// by DateComparableComparer instead of by slicer position, and each number is the
			// member's final position in dateList.
			ArrayList dateList = new ArrayList(members.Count);
			AssignableCollection memberOfAggregate = new AssignableCollection();

			//----------------------------------------------
			int i;
			for (i = 0; i < members.Count; i++) {
				if (members[i] is EmptyMember) {
					// Empty members are kept out of dateList, so their only entry is -1 and they
					// never receive a position number.
					lookupTable.Add(members[i].UniqueName, -1);
				}
				else if (members[i] is CalculatedMember) {
					if ((members[i] as CalculatedMember).IsAggregation) {
						memberOfAggregate.Add(members[i]);
					}
					else {
						dateList.Add(members[i]);
					}
				}
				else {
					dateList.Add(members[i]);
				}
			}

			DateComparableComparer comparer = new DateComparableComparer();
			DefaultSwap swaper = new DefaultSwap();
			FastQuickSorter sorter = new FastQuickSorter(comparer, swaper);
			sorter.Sort(dateList);

			// Aggregations are appended only after the date sort, so they take the highest numbers
			// in their slicer order.
			for (i = 0; i < memberOfAggregate.Count; i++) {
				dateList.Add(memberOfAggregate[i]);
			}

			for (i = 0; i < dateList.Count; i++) {
				object obj = dateList[i];
				IMember member = (dateList[i] as IMember);
				lookupTable.Add(member.UniqueName, i);
			}
			return lookupTable;
		}

		/// <summary>
		/// Sorts a dimension textual
		/// </summary>
		/// <param name="d">dimension to sort</param>
		/// <param name="typeOrder">textual sorting type</param>
		internal void SortingCaption(IDimension d, TextualSortingType typeOrder) {
			// A lookup table is only needed for TextualSortingType.None, where headers are order
			// numbers. Other orders use captions and leave the table empty.
			Dictionary<string, object> lookupTable = new Dictionary<string, object>();
			if (typeOrder.Equals(TextualSortingType.None)) {
				if (d is ITimeDimension && (d as ITimeDimension).HasDateTimeMembers) {
					lookupTable = GetUniqueNameListByDate(d);
				}
				else {
					lookupTable = GetUniqueNameList(d);
				}
			}

			// Records[0] is read before the loop, so at least one record is required.
			IMember[] tempArray = matrixSortingInfo.Records[0];
			string caption = string.Empty;

			int caseNumber = 0, caseNumberParent = 0;
			

			// The code takes a horizontal dimension's record position to be its horizontal index
			// plus the vertical count. Example: with two vertical and three horizontal dimensions
			// and d the second horizontal one, caseNumber = 1 + 2 = 3 and caseNumberParent = 2.
			if (matrixSortingInfo.HorizontalDimensions.Contains(d)) {
				caseNumber = matrixSortingInfo.HorizontalDimensions.IndexOf(d) + matrixSortingInfo.VerticalDimensions.Count;
				// The prefix compared between records spans positions 0..caseNumberParent, the
				// members before d. At position 0 the prefix would instead contain d itself.
				caseNumberParent = caseNumber > 0 ? caseNumber - 1 : caseNumber;
			}
			else if (matrixSortingInfo.VerticalDimensions.Contains(d)) {
				caseNumber = matrixSortingInfo.VerticalDimensions.IndexOf(d);
				caseNumberParent = caseNumber > 0 ? caseNumber - 1 : caseNumber;
			}

			// A dimension on neither axis keeps caseNumber 0 and is handled as the first position.
			IMember currentMember = tempArray[caseNumber];
			IMember currentParent = tempArray[caseNumberParent];
			IMember currentMemberInternal = null;
			IMember parentMemberInternal = null;
			IMember[] lastTuple = new IMember[caseNumberParent + 1];
			for (int i = 0; i <= caseNumberParent; i++) {
				lastTuple[i] = tempArray[i];
			}
			IMember[] currentTuple = new IMember[caseNumberParent + 1];
			List<object> headerzz = new List<System.Object>();
			ArrayList horizontalGrpInternal = new ArrayList();
			ArrayList horizontalGrp = new ArrayList();

			// internalPasser is the index of the current range's first record, and accumulator
			// counts the records in that range.
			int internalPasser = 0, accumulator = 0;

			bool quitloop = true;
			int index = 0;
			bool allowParentAddition = false;
			// lenghtCalc is forwarded as ignoredRec, but both textual sort helpers set
			// IgnoreNumberOfLastRecords to 0.
			ISlicer slicer = matrixSortingInfo.Slicers[d.UniqueName];
			// max is the number of dimensions on d's axis. It is only consulted for the position-0
			// case inside the loop.
			int max = 0;
			if (matrixSortingInfo.VerticalDimensions.Contains(d)) {
				max = matrixSortingInfo.VerticalDimensions.Count;
			}
			else if (matrixSortingInfo.HorizontalDimensions.Contains(d)) {
				max = matrixSortingInfo.HorizontalDimensions.Count;
			}
			int lenghtCalc = slicer.CalculationsBelow.Count + slicer.CalculationsAbove.Count;

			// The loop only ends through the return taken once index reaches Records.Count, after
			// the last range has been flushed.
			while (quitloop) {
				if (matrixSortingInfo.Records.Count == index) {
					if (typeOrder.Equals(TextualSortingType.None)) {
						ApplySortingTextualWithoutOrder(horizontalGrp, headerzz, internalPasser, accumulator, lenghtCalc);
					}
					else {
						ApplySortingTuple(horizontalGrp, headerzz, internalPasser, accumulator, typeOrder, lenghtCalc);
					}
					return;
				}

				tempArray = matrixSortingInfo.Records[index];
				currentMember = tempArray[caseNumber];
				currentParent = tempArray[caseNumberParent];

				for (int i = 0; i <= caseNumberParent; i++) {
					currentTuple[i] = tempArray[i];
				}
				// With d at position 0 the prefix is d's own member. Copying the current prefix
				// into lastTuple makes every record compare equal, so the whole matrix is one
				// range and d's members are sorted across it.
				if (caseNumber == 0) {
					if (caseNumber == caseNumberParent || max == 1) {
						lastTuple[0] = currentTuple[0];
					}
				}

				// IsEqual compares members by Key. An unchanged prefix extends the range.
				// Otherwise the collected groups are sorted and written back over their records,
				// and a new range starts at this index.
				if (IsEqual(lastTuple, currentTuple)) {
					accumulator++;
				}
				else {
					if (typeOrder.Equals(TextualSortingType.None)) {
						ApplySortingTextualWithoutOrder(horizontalGrp, headerzz, internalPasser, accumulator, lenghtCalc);
					}
					else {
						ApplySortingTuple(horizontalGrp, headerzz, internalPasser, accumulator, typeOrder, lenghtCalc);
					}

					// The flushed range covered records internalPasser..index-1, so the new range
					// begins at the current record.
					internalPasser = index;
					accumulator = 1;
					horizontalGrp = new ArrayList();
					headerzz = new List<object>();
					for (int i = 0; i <= caseNumberParent; i++) {
						lastTuple[i] = currentTuple[i];
					}
					// Setting parentMemberInternal to the current member together with
					// allowParentAddition makes the new range's first record go into a fresh group
					// that gets its header below.
					parentMemberInternal = currentMember;
					allowParentAddition = true;
					horizontalGrpInternal = new ArrayList();
				}

				bool MustAdd = false;
				if (allowParentAddition) {
					allowParentAddition = false;
					MustAdd = true;
				}

				// Records are grouped by consecutive runs of the same member object, compared by
				// reference. A member that reappears later in the range opens a separate group
				// with its own header.
				if (parentMemberInternal == currentMember) {
					object[] currentRec = new object[] { tempArray, matrixSortingInfo.Values[index] };
					horizontalGrpInternal.Add(currentRec);
				}
				else {
					MustAdd = true;
					if (tempArray != null) {
						object[] currentRec = new object[] { tempArray, matrixSortingInfo.Values[index] };
						parentMemberInternal = currentMember;
						horizontalGrpInternal = new ArrayList();
						horizontalGrpInternal.Add(currentRec);
					}
				}
				// MustAdd is true for the first record of a range or of a new run, so each group
				// enters horizontalGrp once.
				if (MustAdd) {
					MustAdd = false;

					horizontalGrp.Add(horizontalGrpInternal);
					if (typeOrder.Equals(TextualSortingType.None)) {
						// The indexer throws KeyNotFoundException when the member is missing from
						// the slicer's member list used to build the table.
						headerzz.Add(lookupTable[currentMember.UniqueName]);
					}
					else if (currentMember is EmptyMember) {
						// SmallestStringValue is used as the caption of an
						// empty member so that it compares as the smallest text.
						headerzz.Add(SmallestStringValue);
					}
					else if (currentMember is CalculatedMember && (currentMember as CalculatedMember).IsAggregation) {
						// In the descending textual orders an aggregation gets
						// BiggestStringValue; in other orders no header is added for it.
						if (typeOrder.Equals(TextualSortingType.Alphabetical_DescendingOrder) 
							|| typeOrder.Equals(TextualSortingType.Antialphabetical_DescendingOrder)) {
							headerzz.Add(BiggestStringValue);
						}
					}
					else {
						// Ordinary members are compared by Caption, so members with equal captions
						// tie.
						headerzz.Add(currentMember.Caption);
					}
				}
				
				index++;
			}
		}
		#endregion

		#region Tri d'axe numérique du cube -----------------------------------

		/// <summary>
		/// Sorts the rows of a vertical dimension d by the cell values in the column identified by
		/// tuple. A d on the horizontal axis, or on neither axis, leaves the matrix untouched.
		/// Within each range of records that share the members before d, each run of one member
		/// becomes a group. The group's header is the value of its record whose members after d
		/// match tuple, or a default if there is no such record.
		/// </summary>
		internal void NumericSortCube(IDimension d, IMember[] tuple, NumericSortingType order) {
			

			LayoutDirection direction = LayoutDirection.none;
			if (matrixSortingInfo.HorizontalDimensions.Contains(d)) {
				direction = LayoutDirection.horizontal;
			}
			else if (matrixSortingInfo.VerticalDimensions.Contains(d)) {
				direction = LayoutDirection.vertical;
			}

			if (direction == LayoutDirection.vertical) {
				IMember[] tempRecords = matrixSortingInfo.Records[0];
				double initialValueCalculatedMembers = 0;
				string caption = tuple.ToString();

				// The position comes from Dimensions, not VerticalDimensions. caseNumberExpected
				// is the next position, clamped to the last record position, and matching against
				// tuple starts there.
				int dimensionPosition = matrixSortingInfo.Dimensions.IndexOf(d);
				int caseNumberParent = dimensionPosition > 0 ? dimensionPosition - 1 : dimensionPosition;
				int caseNumberExpected = dimensionPosition < (tempRecords.Length - 1) ? dimensionPosition + 1 : tempRecords.Length - 1;

				IMember currentMember = tempRecords[dimensionPosition];
				IMember currentParent = tempRecords[caseNumberParent];
				IMember[] lastTuple = new IMember[caseNumberParent + 1];
				for (int i = 0; i <= caseNumberParent; i++) {
					lastTuple[i] = tempRecords[i];
				}
				IMember[] currentTuple = new IMember[caseNumberParent + 1];
				IMember currentMemberInternal = null;
				IMember parentMemberInternal = null;
				List<object> headers = new List<object>();
				ArrayList horizontalGroups = new ArrayList();
				List<object[]> horizontalGroupsIn = new List<object[]>();
				// registerHeader stops a member from adding a second group and header within one
				// range. It is reset with each range.
				Dictionary<string, IMember> registerHeader = new Dictionary<string, IMember>();

				int firstRecordIndexToChange = 0, endRecordIndexToChange = 0, accumulator = 0;
				bool quitloop = true;
				int index = 0;
				bool subjectToCalcAgregate = true;
				int indexRangeTuple = 0;
				bool forced = false;
				
				ISlicer slicer = matrixSortingInfo.Slicers[d.UniqueName];
				int lenghtCalc = slicer.CalculationsBelow.Count + slicer.CalculationsAbove.Count;

				while (quitloop) {
					if (matrixSortingInfo.Records.Count == index) {
						// Final flush. The last member is registered if needed, using the same
						// defaults as below, and then the last range is sorted and written back.
						if (!registerHeader.ContainsKey(parentMemberInternal.UniqueName)) {
							registerHeader.Add(parentMemberInternal.UniqueName, parentMemberInternal);
							horizontalGroups.Add(horizontalGroupsIn);
							// defaultValue is a float here, so int.MaxValue is stored as
							// 2147483648 and int.MinValue as -2147483648.
							float defaultValue = 0;
							if (parentMemberInternal is CalculatedMember && (parentMemberInternal as CalculatedMember).IsAggregation) {
								if (order.Equals(NumericSortingType.SmallestToBiggest)) {
									defaultValue = int.MinValue;
								}
								else if (order.Equals(NumericSortingType.BiggestToSmallest)) {
									defaultValue = int.MaxValue;
								}
							}
							else if (parentMemberInternal is EmptyMember) {
								if (order.Equals(NumericSortingType.SmallestToBiggest)) {
									defaultValue = int.MaxValue;
								}
								else if (order.Equals(NumericSortingType.BiggestToSmallest)) {
									defaultValue = int.MinValue;
								}
							}
							else {
								if (order.Equals(NumericSortingType.SmallestToBiggest)) {
									defaultValue = int.MinValue;
								}
								else if (order.Equals(NumericSortingType.BiggestToSmallest)) {
									defaultValue = int.MaxValue;
								}
							}
							headers.Add(defaultValue);
						}
						ApplySortingTuple(horizontalGroups, headers, firstRecordIndexToChange, endRecordIndexToChange, order, lenghtCalc);
						return;
					}

					if (index > matrixSortingInfo.Records.Count) {
						return;
					}
					tempRecords = matrixSortingInfo.Records[index];
					currentMember = tempRecords[dimensionPosition];
					currentParent = tempRecords[caseNumberParent];
					int p;
					
					for (p = 0; p <= caseNumberParent; p++) {
						currentTuple[p] = tempRecords[p];
					}

					
					int q;
					if (matrixSortingInfo.VerticalDimensions.Count == 1) {
						for (q = 0; q <= caseNumberParent; q++) {
							currentTuple[q] = tempRecords[q];
						}
					}

					// With a single vertical dimension at position 0 the prefix is d's own member.
					// Copying it into lastTuple puts all records into one range.
					if (matrixSortingInfo.VerticalDimensions.Count == 1 && dimensionPosition == 0) {
						lastTuple[0] = currentTuple[0];
					}
					int r;
					// As in SortingCaption, a change in the prefix flushes the current range and
					// starts a new one at this index.
					if (IsEqual(lastTuple, currentTuple)) {
						accumulator++;
					}
					else {
						ApplySortingTuple(horizontalGroups, headers, firstRecordIndexToChange, endRecordIndexToChange, order, lenghtCalc);

						firstRecordIndexToChange = index;
						accumulator = 1;
						horizontalGroups = new ArrayList();
						headers = new List<object>();
						registerHeader = new Dictionary<string, IMember>();
						for (r = 0; r <= caseNumberParent; r++) {
							lastTuple[r] = currentTuple[r];
						}
						parentMemberInternal = currentMember;
						// The old list has already been written back by the flush, so it is
						// cleared and reused for the new range's first group. parentMemberInternal
						// was just set to the current member, so the run check below keeps this
						// list.
						horizontalGroupsIn.Clear();
					}
					// Scans the record. Any EmptyMember sets IsEmpty, and from caseNumberExpected
					// on each member must match tuple in order by UniqueName. The scan stops at
					// the first mismatch, so members after it are not checked for emptiness.
					// Example: record [V1, V2, H1, H2] with d at 1 and tuple [H1, H2] matches at
					// positions 2 and 3, so indexRangeTuple reaches 2.
					bool IsEmpty = false;
					for (int i = 0; i < tempRecords.Length; i++) {
						if (tempRecords[i] is EmptyMember) {
							IsEmpty = true;
						}
						if (i >= caseNumberExpected) {
							if (tempRecords[i].UniqueName.Equals(tuple[indexRangeTuple].UniqueName)) {
								indexRangeTuple++;
							}
							else {
								break;
							}
						}
					}
					forced = false;

					// Only a record that matches the whole tuple sets forced, and its value later
					// replaces its group's default header.
					if (indexRangeTuple == tuple.Length) {
						forced = true;
						double defaultValue = matrixSortingInfo.Values[index];
						// A zero cell value is used as 0; a row containing an empty member, or a cell
						// without a value (NaN), is placed at the far end for the chosen direction.
						if (defaultValue == 0) {
							initialValueCalculatedMembers = 0;
						}
						else if (IsEmpty) {
							if (order.Equals(NumericSortingType.SmallestToBiggest)) {
								initialValueCalculatedMembers = int.MaxValue;
							}
							else if (order.Equals(NumericSortingType.BiggestToSmallest)) {
								initialValueCalculatedMembers = int.MinValue;
							}
						}
						else if (double.IsNaN(defaultValue)) {
							if (order.Equals(NumericSortingType.SmallestToBiggest)) {
								initialValueCalculatedMembers = int.MaxValue;
							}
							else if (order.Equals(NumericSortingType.BiggestToSmallest)) {
								initialValueCalculatedMembers = int.MinValue;
							}
						}
						else {
							initialValueCalculatedMembers = defaultValue;
						}
					}

					// indexRangeTuple is reset for each record, because matching against tuple
					// restarts at caseNumberExpected.
					indexRangeTuple = 0;

					// The record is added to its member's group whether or not it matched tuple.
					// Only a matching record affects the header.
					object[] currentRec = new object[] { tempRecords, matrixSortingInfo.Values[index] };
					if (horizontalGroupsIn == null) {
						horizontalGroupsIn = new List<object[]>();
					}
					// A new member run starts a fresh group list.
					if (parentMemberInternal != currentMember) {
						parentMemberInternal = currentMember;
						horizontalGroupsIn = new List<object[]>();
					}
					horizontalGroupsIn.Add(currentRec);

					// The first time a member appears in the range, its group and a default header
					// are added. Aggregations and ordinary members start at int.MinValue for
					// SmallestToBiggest and int.MaxValue for BiggestToSmallest, and empty members
					// get the opposite. With NumericSortingType.None the default stays 0.
					if (!registerHeader.ContainsKey(parentMemberInternal.UniqueName)) {
						horizontalGroups.Add(horizontalGroupsIn);
						registerHeader.Add(parentMemberInternal.UniqueName, parentMemberInternal);
						double defaultValue = 0;
						if (parentMemberInternal is CalculatedMember && (parentMemberInternal as CalculatedMember).IsAggregation) {
							if (order.Equals(NumericSortingType.SmallestToBiggest)) {
								defaultValue = int.MinValue;
							}
							else if (order.Equals(NumericSortingType.BiggestToSmallest)) {
								defaultValue = int.MaxValue;
							}
						}
						else if (parentMemberInternal is EmptyMember) {
							if (order.Equals(NumericSortingType.SmallestToBiggest)) {
								defaultValue = int.MaxValue;
							}
							else if (order.Equals(NumericSortingType.BiggestToSmallest)) {
								defaultValue = int.MinValue;
							}
						}
						else {
							if (order.Equals(NumericSortingType.SmallestToBiggest)) {
								defaultValue = int.MinValue;
							}
							else if (order.Equals(NumericSortingType.BiggestToSmallest)) {
								defaultValue = int.MaxValue;
							}
						}
						headers.Add(defaultValue);
					}

					// This runs after registration, so a member seen for the first time already
					// has a header entry here to overwrite with the matched value.
					if (forced) {
						headers[headers.Count - 1] = initialValueCalculatedMembers;
					}

					index++;
				}
			}
		}
		#endregion

		#region Common Sorting Methods ---------------------------------------
		/// <summary>
		/// Sorts all dimensions by calling the appropriate sorting method
		/// acording to the sorting infotheList
		/// It then removes from the sorting infotheList any calls
		/// refering to dimensions which are not used in the matrix
		/// </summary>
		public void SortAll() {
			//Remove numeric sorting calls from the list
			ArrayList indexesToRemove = new ArrayList();

			bool autoSortInnerMeasures = this.autoSortInnerMeasures;
			bool autoSortTime = this.autoSortTime;

			// First pass: textual sorts whose dimension is in DimensionsTable are indexed by the
			// dimension's unique name, and a second textual sort for the same dimension makes Add
			// throw. Of the numeric sorts, only the last one is kept in numericClient.
			Dictionary<string, IDimension> dicTempDimension = new Dictionary<string, IDimension>(matrixSortingInfo.SortInfoCollection.Count);
			Dictionary<string, GenericSortingInformation> dicSortInfo = new Dictionary<string, GenericSortingInformation>();
			GenericSortingInformation numericClient = null;
			GenericSortingInformation sortInfo = null;
			for (int tableau = 0; tableau < matrixSortingInfo.SortInfoCollection.Count; tableau++) {
				sortInfo = matrixSortingInfo.SortInfoCollection[tableau];

				if (sortInfo.IsTextualSort) {
					// Textual sorts for dimensions no longer in the matrix are skipped; the last pass
					// marks them for removal.
					if (!matrixSortingInfo.DimensionsTable.ContainsKey(sortInfo.DimensionForTextualSort.UniqueName)) {
						continue;
					}
					else {
						dicTempDimension.Add(sortInfo.DimensionForTextualSort.UniqueName, sortInfo.DimensionForTextualSort);
						dicSortInfo.Add(sortInfo.DimensionForTextualSort.UniqueName, sortInfo);
					}
				}
				else if (sortInfo.IsNumericSort) {
					numericClient = sortInfo;
				}
			}

			GenericSortingInformation guessSortInfo = null;
			bool mustSort = false;
			bool flaginTime = false;
			IDimension dim = null;
			//Sorting dimesions that demand textual sorting
			for (int i = 0; i < matrixSortingInfo.Dimensions.Count; i++) {
				// Second pass, in Dimensions order. A requested textual sort is applied. Otherwise
				// an automatic sort by slicer or date order is applied to measures when
				// autoSortInnerMeasures is set, to date-based time dimensions when autoSortTime is
				// set, to every dimension after such a time dimension, and to any horizontal
				// dimension.
				dim = matrixSortingInfo.Dimensions[i];

				if (dicTempDimension.ContainsKey(dim.UniqueName)) {
					guessSortInfo = dicSortInfo[dim.UniqueName];
					if (guessSortInfo.IsTextualSort) {
						if (guessSortInfo.Type.Equals(SortingType.VerticalAlphaAsc)) {
							SortingCaption(dim, TextualSortingType.Alphabetical_DescendingOrder);
						}
						else if (guessSortInfo.Type.Equals(SortingType.HorizontalAlphaDesc)) {
							SortingCaption(dim, TextualSortingType.Antialphabetical_DescendingOrder);
						}
						else if (guessSortInfo.Type.Equals(SortingType.Optimal) && matrixSortingInfo.VerticalDimensions.Contains(dim)) {
							SortingCaption(dim, TextualSortingType.None);
						}
					}
				}
				else {
					mustSort = false;
					if (autoSortInnerMeasures && dim.DimensionType == DimensionTypes.Measures) {
						mustSort = true;
					}
					if (autoSortTime && dim is ITimeDimension && (dim as ITimeDimension).HasDateTimeMembers) {
						mustSort = true;
						// flaginTime stays set for the rest of the loop, so every later dimension
						// without a requested sort is also sorted.
						flaginTime = true;
					}
					else if (flaginTime) {
						mustSort = true;
					}
					else if (matrixSortingInfo.HorizontalDimensions.Contains(dim)) {
						mustSort = true;
					}
					if (mustSort) {
						SortingCaption(dim, TextualSortingType.None);
					}
				}

			}
			// The numeric sort runs after the textual ones, so it reorders rows within the ranges
			// they produced. It targets the last vertical dimension and requires one tuple member
			// per horizontal dimension.
			if (numericClient != null && matrixSortingInfo.VerticalDimensions.Count > 0) {
				IDimension d = matrixSortingInfo.VerticalDimensions[matrixSortingInfo.VerticalDimensions.Count - 1];
				if (d != null && matrixSortingInfo.HorizontalDimensions.Count > 0) {
					if (numericClient.ValuesTuple != null && numericClient.ValuesTuple.Length == matrixSortingInfo.HorizontalDimensions.Count) {
						if (numericClient.Type.Equals(SortingType.Descending)) {
							NumericSort(d, numericClient.ValuesTuple, NumericSortingType.BiggestToSmallest);
						}
						else if (numericClient.Type.Equals(SortingType.Ascending)) {
							NumericSort(d, numericClient.ValuesTuple, NumericSortingType.SmallestToBiggest);
						}
					}
				}
			}
			//Sorting dimesions which don't require textual sorting
			for (int i = 0; i < matrixSortingInfo.SortInfoCollection.Count; i++) {
				// Third pass over the requests: numeric and textual sorts are applied again in
				// request order, and requests that cannot apply are marked for removal.
				sortInfo = matrixSortingInfo.SortInfoCollection[i];
				if (sortInfo.DimensionForTextualSort == null && sortInfo.IsNumericSort) {
					autoSortInnerMeasures = false;
				}

				if (!autoSortInnerMeasures && matrixSortingInfo.VerticalDimensions.Count > 0 && matrixSortingInfo.VerticalDimensions[matrixSortingInfo.VerticalDimensions.Count - 1] is ITimeDimension) {
					autoSortTime = false;
				}
				if (sortInfo.DimensionForTextualSort == null && sortInfo.DimensionForTextualSort is ITimeDimension) {
					autoSortTime = false;
				}

				bool mustRemove = false;
				if (sortInfo.IsNumericSort) {
					IDimension dimy = null;
					if (matrixSortingInfo.VerticalDimensions.Count > 0) {
						dimy = matrixSortingInfo.VerticalDimensions[matrixSortingInfo.VerticalDimensions.Count - 1];
					}

					// A numeric request is removed when there is no vertical dimension, or when
					// there are horizontal dimensions and its tuple is null or the wrong length.
					// With no horizontal dimension it is kept but not applied.
					if (dimy == null) {
						mustRemove = true;
					}
					else if (matrixSortingInfo.HorizontalDimensions.Count > 0) {
						if (sortInfo.ValuesTuple != null && sortInfo.ValuesTuple.Length == matrixSortingInfo.HorizontalDimensions.Count) {
							bool acceptable = false;
							// The tuple is applied only when its first member's dimension is one
							// of the horizontal dimensions.
							string uniqueNameOfVirtualMember = sortInfo.ValuesTuple[0].ParentDimension.UniqueName;
							//check each horizontal membe uniqueName against the
							for (int j = 0; j < matrixSortingInfo.HorizontalDimensions.Count; j++) {
								if (uniqueNameOfVirtualMember == matrixSortingInfo.HorizontalDimensions[j].UniqueName) {
									acceptable = true;
								}
							}
							if (acceptable) {
								if (sortInfo.Type.Equals(SortingType.Descending)) {
									NumericSort(dimy, sortInfo.ValuesTuple, NumericSortingType.BiggestToSmallest);
								}
								else if (sortInfo.Type.Equals(SortingType.Ascending)) {
									NumericSort(dimy, sortInfo.ValuesTuple, NumericSortingType.SmallestToBiggest);
								}
							}
						}
						else {
							mustRemove = true;
						}
					}
					if (mustRemove) {
						indexesToRemove.Add(i);
					}
				}
				else if (sortInfo.IsTextualSort) {
					IDimension tmpDim = null;
					// TryGetValue leaves tmpDim null when the dimension is no longer in the
					// matrix.
					matrixSortingInfo.DimensionsTable.TryGetValue(sortInfo.DimensionForTextualSort.UniqueName, out tmpDim);

					if (tmpDim == null) {
						//no sorting in this case
						indexesToRemove.Add(i);
					}
					else if (sortInfo.Type.Equals(SortingType.VerticalAlphaAsc)) {
						SortingCaption(tmpDim, TextualSortingType.Alphabetical_DescendingOrder);
					}
					else if (sortInfo.Type.Equals(SortingType.HorizontalAlphaDesc)) {
						SortingCaption(tmpDim, TextualSortingType.Antialphabetical_DescendingOrder);
					}
					else if (sortInfo.Type.Equals(SortingType.Optimal) && sortInfo.Direction != LayoutDirection.horizontal) {
						SortingCaption(tmpDim, TextualSortingType.None);
					}
				}
			}

			// Sorting "jokers" are removed
			for (int i = indexesToRemove.Count - 1; i >= 0; i--) {
				// Indexes were marked in ascending order, and removal runs from the last one down
				// so earlier indexes stay valid. Example: marks [1, 3] remove 3 and then 1.
				matrixSortingInfo.SortInfoCollection.RemoveAt((int)indexesToRemove[i]);
			}
		}
		/// <summary>
		/// Public entry point for numeric sorting. The work is done by NumericSortCube.
		/// </summary>
		public void NumericSort(IDimension d, IMember[] tuple, NumericSortingType order) {
			NumericSortCube(d, tuple, order);
		}
		/// <summary>
		/// Prefix equality used to find range boundaries. It returns false for null arrays,
		/// differing lengths or any null element, so a prefix containing a null member always
		/// starts a new range. Otherwise members are compared by Key with !=.
		/// </summary>
		public static bool IsEqual(IMember[] array1, IMember[] array2) {
			if (array1 == null || array2 == null) {
				return false;
			}
			if (array1.Length != array2.Length) {
				return false;
			}
			for (int i = 0; i < array1.Length; i++) {
				if (array1[i] == null || array2[i] == null) {
					return false;
				}
				if (array1[i].Key != array2[i].Key) {
					return false;
				}
			}
			return true;
		}
		#endregion
	}
}
