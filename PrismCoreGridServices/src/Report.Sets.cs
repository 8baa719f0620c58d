/*
 * Turns the report matrix's dimension ranges, sets, slicer ranges and background sets into a query
 * and into per-axis set lists, and edits the member list of a dimension set to add or remove
 * calculated members. GenerateSetQuery uses GenerateSetTable to pick one set per dimension unique
 * name. RowSets, ColumnSets, ApplyQuickFunctions and RemoveTotal look sets up by dimension
 * instance through FindSetByDimensionality. Where a dimension has no set, its slicer range's
 * slicer stands in, either directly in the query or wrapped in a fresh Set. Each getter builds a
 * new list per call, so adding to or removing from a returned list leaves the matrix unchanged.
 */
using System;
using Prism.Libraries.QuestionComposition.UalClient;
using System.Collections.Generic;

namespace Prism.Core.GridServices
{
	public partial class Report
	{
		#region Query Execution Handlers
		public QueryError LastQueryError
		{
			get
			{
				return this.queryError;
			}
		}
		public bool IsInErrorState
		{
			get { return inErrorState; }
		}
		
		#endregion
		
		#region Helper Maps
		/// <summary>
		/// Returns the position of the first dimension range whose dimensionality is the same
		/// IDimension instance, compared by reference through the interface. It returns -1 when
		/// nothing matches, including when the matrix has no dimension ranges.
		/// </summary>
		protected int TranslateDimensionRangeToRecordIndex(Prism.Libraries.QuestionComposition.Data.IDimension iDimension)
		{
			for(int i = 0; i < this.matrix.DimensionRanges.Count; i++)
			{
				if(this.matrix.DimensionRanges[i].Dimensionality == iDimension)
				{
					return i;
				}
			}
			return -1;
		}
		#region Sets
		/// <summary>
		/// Builds a fresh query with one section per dimension range, placed on rows or columns by
		/// the range's direction. Background set slicers are added to the query scope instead of to
		/// an axis.
		/// </summary>
		public  Prism.Libraries.QuestionComposition.Data.Query GenerateSetQuery()
		{
			// The new query shares the current query's data source but none of its sections or
			// scope.
			Prism.Libraries.QuestionComposition.Data.Query query = new Prism.Libraries.QuestionComposition.Data.Query(this.query.DataSource);
			System.Collections.Hashtable table = GenerateSetTable();
			Prism.Libraries.QuestionComposition.Data.QuerySection section = null;
			DimensionRange dr = null;
			PanelRange panel = null;
			/*
			 * Go over each panel. Create query section per DR, add ML column & row.
			 */
			for(int i = 0; i < this.Matrix.PanelRanges.Count; i++)
			{
				panel = this.Matrix.PanelRanges[i] as PanelRange;
				// Each dimension range in a panel becomes its own section, so panel order and then
				// child order fix the order of sections on each axis.
				for(int j = 0; j < panel.Children.Count; j++)
				{
					dr = panel.Children[j] as DimensionRange;
					
					section = new Prism.Libraries.QuestionComposition.Data.QuerySection();
					// The lookup is by unique name, so a set matches even when it holds a
					// different IDimension object than the range does.
					Prism.Libraries.QuestionComposition.Data.Sets.Set set = table[dr.Dimensionality.UniqueName] as Prism.Libraries.QuestionComposition.Data.Sets.Set;
					// A dimension placed without a set, as a deserialized slicer is, queries its slicer range's slicer.
					section.Slicers.Add((set != null) ? set.Slicer : this.matrix.SlicerRanges.FindSlicerRangeByDimensionality(dr.Dimensionality).Slicer);
					// Only dimensions with an expandable member collection get members to drill;
					// other sections keep their default.
					if(this.matrix.ExpandableMemberRangeCollections.ContainsKey(dr.Dimensionality.UniqueName))
					{
						section.MembersToDrill = this.matrix.ExpandableMemberRangeCollections[dr.Dimensionality.UniqueName] as MemberRangeCollection;
					}

					// Vertical ranges go to rows; every other direction goes to columns.
					if(dr.Direction.Equals(LayoutDirection.vertical))
					{
						query.Rows.Add(section);
					}
					else
					{
						query.Columns.Add(section);	
					}
				}
			}
			/*
			 * Go over all singleton slicers (like [Time].[2000]) and add them to the query scope
			 */
			for(int i = 0; i < this.matrix.BackgoundSets.Count; i++)
			{
				// Each background entry must be a Set, since a non-Set casts to null and reading
				// its Slicer throws.
				query.Scope.Add((this.matrix.BackgoundSets[i] as Prism.Libraries.QuestionComposition.Data.Sets.Set).Slicer);
			}

			return query;
		}
		#endregion

		#endregion

		/// <summary>
		/// Maps each dimension unique name to the first set for it in the matrix and skips later
		/// sets with the same name. With sets A and then B both on one dimension, the table holds
		/// only A. The capacity is the set count, the most entries the table can reach.
		/// </summary>
		public System.Collections.Hashtable GenerateSetTable()
		{
			System.Collections.Hashtable table = new System.Collections.Hashtable(this.matrix.Sets.Count);
			for(int i = 0; i < this.matrix.Sets.Count; i++)
			{
				if(!table.ContainsKey((this.matrix.Sets[i] as Prism.Libraries.QuestionComposition.Data.Sets.Set).Dimensionality.UniqueName))
				{
					table.Add((this.matrix.Sets[i] as Prism.Libraries.QuestionComposition.Data.Sets.Set).Dimensionality.UniqueName, this.matrix.Sets[i]);
				}
			}
			return table;
		}

		/// <summary>
		/// Linear search returning the first set whose dimensionality is the same instance as
		/// dimension, or null. Unlike GenerateSetTable, two distinct IDimension objects sharing one
		/// unique name do not match here.
		/// </summary>
		public Prism.Libraries.QuestionComposition.Data.Sets.Set FindSetByDimensionality(Prism.Libraries.QuestionComposition.Data.IDimension dimension)
		{
			for(int i = 0; i < this.matrix.Sets.Count; i++)
			{
				if((this.matrix.Sets[i] as Prism.Libraries.QuestionComposition.Data.Sets.Set).Dimensionality == dimension)
				{
					return this.matrix.Sets[i] as Prism.Libraries.QuestionComposition.Data.Sets.Set;
				}
			}
			return null;
		}

		/// <summary>
		/// Collects one set per dimension range laid out vertically, judged by the direction of its
		/// first slicer range, so each dimension range needs at least one slicer range. A dimension
		/// without a set gets a new Set wrapping its slicer range's slicer. That Set is not stored,
		/// so each call returns a different object.
		/// </summary>
		public System.Collections.ArrayList RowSets
		{
			get
			{
				System.Collections.ArrayList rowSets = new System.Collections.ArrayList();
				for(int i = 0; i < this.matrix.DimensionRanges.Count; i++)
				{
					if(this.matrix.DimensionRanges[i].SlicerRanges[0].Direction == LayoutDirection.vertical)
					{
						Prism.Libraries.QuestionComposition.Data.IDimension rowDimension = this.matrix.DimensionRanges[i].Dimensionality;
						Prism.Libraries.QuestionComposition.Data.Sets.Set set = this.FindSetByDimensionality(rowDimension);
						if(set != null)
						{
							if(set.Slicer is Prism.Libraries.QuestionComposition.Data.Slicers.Selection.DescendantsSlicer)
							{
								// Debug.WriteLine runs only in builds that define DEBUG; the set
								// is added either way.
								System.Diagnostics.Debug.WriteLine("DescendantSlicer " + rowDimension.UniqueName);
							}
							rowSets.Add(set);
						}
						else
						{
							/* need to convert the slicer to a set...
							 * */
							set = new Prism.Libraries.QuestionComposition.Data.Sets.Set(this.matrix.SlicerRanges.FindSlicerRangeByDimensionality(rowDimension).Slicer);
							rowSets.Add(set);
						}
						
					}
				}
				return rowSets;
			}
		}

		/// <summary>
		/// Wraps every slicer range's slicer in a new set named by its position, so the third
		/// slicer range gives DimensionSet2. Nothing is cached, so the names follow the current
		/// order of slicer ranges.
		/// </summary>
		public Prism.Libraries.QuestionComposition.Data.Sets.SetCollection DimensionSets
		{
			get
			{
				Prism.Libraries.QuestionComposition.Data.Sets.SetCollection setCollection = new Prism.Libraries.QuestionComposition.Data.Sets.SetCollection(this.Matrix.SlicerRanges.Count);
				for(int i = 0; i < this.Matrix.SlicerRanges.Count; i++)
				{
					setCollection.Add(new Prism.Libraries.QuestionComposition.Data.Sets.Set(this.Matrix.SlicerRanges[i].Slicer,"DimensionSet" + i));

				}
				return setCollection;
			}
		}

		/// <summary>
		/// Mirrors RowSets for horizontally laid out dimension ranges. It uses the same
		/// first-slicer-range rule and the same unstored wrapper sets.
		/// </summary>
		public System.Collections.ArrayList ColumnSets
		{
			get
			{
				System.Collections.ArrayList columnSets = new System.Collections.ArrayList();
				for(int i = 0; i < this.matrix.DimensionRanges.Count; i++)
				{
					if(this.matrix.DimensionRanges[i].SlicerRanges[0].Direction == LayoutDirection.horizontal)
					{					
						Prism.Libraries.QuestionComposition.Data.IDimension columnDimension = this.matrix.DimensionRanges[i].Dimensionality;
						Prism.Libraries.QuestionComposition.Data.Sets.Set set = this.FindSetByDimensionality(columnDimension);
						if(set != null)
						{
							if(set.Slicer is Prism.Libraries.QuestionComposition.Data.Slicers.Selection.DescendantsSlicer)
							{
								System.Diagnostics.Debug.WriteLine("DescendantSlicer " + columnDimension.UniqueName);
							}
							columnSets.Add(set);
						}
						else
						{
							/* need to convert the slicer to a set...*/
							set = new Prism.Libraries.QuestionComposition.Data.Sets.Set(this.matrix.SlicerRanges.FindSlicerRangeByDimensionality(columnDimension).Slicer);
							columnSets.Add(set);
						}
						
					}
				}
				return columnSets;
			}
		}

		/// <summary>
		/// Copies the matrix's background set list into a new ArrayList sized to match.
		/// </summary>
		public System.Collections.ArrayList BackgroundSets
		{
			get
			{
				System.Collections.ArrayList backgroundSets = new System.Collections.ArrayList(this.matrix.BackgoundSets.Count);
				for(int i = 0; i < this.matrix.BackgoundSets.Count; i++)
				{
					backgroundSets.Add(this.matrix.BackgoundSets[i]);	
				}
				return backgroundSets;
			}
		}
		
		/// <summary>
		/// Typed form of BackgroundSets; an entry that is not a Set is added as null.
		/// </summary>
		public Prism.Libraries.QuestionComposition.Data.Sets.SetCollection BackgroundSetCollection
		{
			get
			{
				Prism.Libraries.QuestionComposition.Data.Sets.SetCollection backgroundSets = new Prism.Libraries.QuestionComposition.Data.Sets.SetCollection(this.matrix.BackgoundSets.Count);
				for(int i = 0; i < this.matrix.BackgoundSets.Count; i++)
				{
					backgroundSets.Add(this.matrix.BackgoundSets[i] as Prism.Libraries.QuestionComposition.Data.Sets.Set);	
				}
				return backgroundSets;
			}
		}
		
		/// <summary>
		/// Inserts each quick function right after the measure at the same position in measures,
		/// inside the first parameter's member list of the set for the first measure's dimension.
		/// It then starts an asynchronous batch refresh. That set must exist and hold a
		/// MemberSlicer, and quickFunctions needs at least as many entries as measures.
		/// </summary>
		public Prism.Libraries.QuestionComposition.Data.IMember[] ApplyQuickFunctions(Prism.Libraries.QuestionComposition.Data.IMember[] measures, Prism.Libraries.QuestionComposition.Data.IDimension dimension, Prism.Libraries.QuestionComposition.Data.Calculations.CalculatedMember[] quickFunctions)
		{
			Prism.Libraries.QuestionComposition.Data.Sets.Set dimSet = this.FindSetByDimensionality(measures[0].ParentDimension);
			/*Description: build basic dimension set */
			Prism.Libraries.QuestionComposition.Data.Slicers.MemberSlicer m = dimSet.Slicer as Prism.Libraries.QuestionComposition.Data.Slicers.MemberSlicer;
			int[] removalIndexes = new int[measures.Length];
			Prism.Libraries.QuestionComposition.Data.IMember[] quickFunctionMembers = quickFunctions;
			string[] removedMeasures = new string[measures.Length];
			for(int i = 0; i < measures.Length; i++)
			{
				removedMeasures[i] = quickFunctionMembers[i].Key as string;
				// All positions are read before any insert, so they refer to the list as it stood
				// on entry.
				removalIndexes[i] = m.Parameters[0].Value.AsReadOnlyDictionary.IndexOf(measures[i]);
			}
			int endIndex = m.Parameters[0].Value.AsReadOnlyDictionary.Count;
			// Working from last to first keeps the recorded positions valid when measures are in
			// list order. With measures at 1 and 3, inserting at 4 first leaves position 1
			// untouched, while inserting at 2 first would push the second measure to 4.
			for(int i = removalIndexes.Length - 1; i >= 0; i--)
			{
				// A recorded position equal to the list's count appends instead of inserting.
				if(removalIndexes[i] == endIndex)
				{
					m.Parameters[0].Value.Append(quickFunctionMembers[i]);
				}
				else
				{
					m.Parameters[0].Value.Insert(removalIndexes[i] + 1, quickFunctionMembers[i]);
				}
			}
			this.InitiateAsyncBatchRefresh();
			// The returned array is quickFunctions itself, not a copy.
			return quickFunctionMembers;

		}
		
		/// <summary>
		/// Removes a given calculated member (aggregation type) from the dimension
		/// on which it was executed on. 
		/// It returns the calculation after the operation, which can be reused.
		/// </summary>
		public Prism.Libraries.QuestionComposition.Data.Calculations.CalculatedMember RemoveTotal(Prism.Libraries.QuestionComposition.Data.IDimension dimension, Prism.Libraries.QuestionComposition.Data.AggregationTypes aggregation)
		{
			Prism.Libraries.QuestionComposition.Data.Sets.Set 	dimSet = this.FindSetByDimensionality(dimension);
			Prism.Libraries.QuestionComposition.Data.Slicers.ISlicer dimSlicer  = this.Matrix.SlicerRanges.FindSlicerRangeByDimensionality(dimSet.Dimensionality.UniqueName).Slicer;
			Prism.Libraries.QuestionComposition.Data.Calculations.CalculatedMember calc = null;
			// isBelow starts true and only a match in CalculationsAbove clears it; its value picks
			// which list of the set loses the calculation.
			bool isBelow = true;
			for(int i = 0; i < dimSet.CalculationsAbove.Count; i++)
			{
				if(dimSet.CalculationsAbove[i].AggregationType.Equals(aggregation))
				{
					calc = dimSet.CalculationsAbove[i];
					isBelow = false;
					break;
				}
			}
			// This search runs even after a match above, and a match here replaces calc.
			for(int i = 0; i < dimSet.CalculationsBelow.Count; i++)
			{
				if(dimSet.CalculationsBelow[i].AggregationType.Equals(aggregation))
				{
					calc = dimSet.CalculationsBelow[i];
					break;
				}
			}
			Prism.Libraries.QuestionComposition.Data.Calculations.CalculatedMember temp = null;
			for(int i = 0; i < dimSlicer.CalculationsAbove.Count; i++)
			{
				if(dimSlicer.CalculationsAbove[i].AggregationType.Equals(aggregation))
				{
					temp = dimSlicer.CalculationsAbove[i];
					/*
					 * There's no use for temp I know, it's just a debugging point.
					 */
					break;
				}
			}
			for(int i = 0; i < dimSlicer.CalculationsBelow.Count; i++)
			{
				if(dimSlicer.CalculationsBelow[i].AggregationType.Equals(aggregation))
				{
					temp = dimSlicer.CalculationsBelow[i];
					break;
				}
			}
			if(isBelow)
			{
				dimSet.CalculationsBelow.Remove(calc);
			}
			else
			{
				dimSet.CalculationsAbove.Remove(calc);
			}
			// remove calculation from the slicer expression
			if(dimSlicer is Prism.Libraries.QuestionComposition.Data.Slicers.MemberSlicer && dimSlicer.Parameters[0].Value.AsReadOnlyDictionary.Contains(calc.UniqueName))
			{
				// The calculation is removed from the slicer range's slicer only when that slicer
				// is a MemberSlicer whose first parameter lists the calculation's unique name.
				dimSlicer.Parameters[0].Value.Remove(calc);
			}

			// The set's own slicer is checked and cleaned separately, because it is fetched apart
			// from the slicer range's slicer.
			if(dimSet.Slicer is Prism.Libraries.QuestionComposition.Data.Slicers.MemberSlicer && dimSet.Slicer.Parameters[0].Value.AsReadOnlyDictionary.Contains(calc.UniqueName))
			{
				dimSet.Slicer.Parameters[0].Value.Remove(calc);
			}
			// The removed calculation is returned so a caller can add it again later.
			return calc;
		}
	}
}
