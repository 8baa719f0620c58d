/*
 * Holds the parts of a grid layout (slicer ranges, dimension ranges, sets, indexed records, values
 * and the layout style) and hands them back through getters. The full constructor stores the given
 * collections as they are, takes the first vertical and the first horizontal dimension range as
 * the model's two dimensions, and indexes every dimension range by its dimension's unique name.
 * The default constructor leaves empty collections, null dimensions, the Pivot style and a model
 * that is not empty.
 */
using System;
using System.Collections.Generic;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Core.GridServices;

namespace GridReportLayout
{
    internal class GridLayoutModel
    {
        /// <summary>
        /// Null until the full constructor meets a range of the matching direction, and null for
        /// good if no range has that direction.
        /// </summary>
        private Prism.Libraries.QuestionComposition.Data.IDimension horizontalDimension;
        private Prism.Libraries.QuestionComposition.Data.IDimension verticalDimension;
        private bool empty;
        private List<SlicerRange> slicerRanges = new List<SlicerRange>();
        private List<DimensionRange> dimensionRanges = new List<DimensionRange>();
        private Dictionary<String, DimensionRange> dimensionRangesByName = new Dictionary<String, DimensionRange>();
        private Dictionary<String, Prism.Libraries.QuestionComposition.Data.Sets.Set> sets = new Dictionary<String, Prism.Libraries.QuestionComposition.Data.Sets.Set>();
        private List<Prism.Libraries.QuestionComposition.Data.IMember[]> indexedRecords = new List<Prism.Libraries.QuestionComposition.Data.IMember[]>();
        private List<double> values = new List<double>();
        private Prism.Core.GridServices.ReportLayoutStyle reportLayout = Prism.Core.GridServices.ReportLayoutStyle.Pivot;

        public GridLayoutModel()
        {
        }

        public GridLayoutModel(List<SlicerRange> slicerRanges, List<DimensionRange> dRanges,
                                Dictionary<String, Prism.Libraries.QuestionComposition.Data.Sets.Set> sets, ReportLayoutStyle reportLayout,
                                List<Prism.Libraries.QuestionComposition.Data.IMember[]> indexedRecords,
                                List<double> values, bool isEmpty)
        {
            // Only references are kept, so later changes the caller makes to these collections
            // show through the getters.
            this.slicerRanges = slicerRanges;
            dimensionRanges = dRanges;
            this.sets = sets;
            this.reportLayout = reportLayout;
            this.indexedRecords = indexedRecords;
            this.values = values;
            // Each dimension's unique name must be distinct: Dictionary.Add throws
            // ArgumentException on a repeated key, which aborts construction.
            dimensionRangesByName = new Dictionary<string, DimensionRange>(dRanges.Count);

            bool verticalFound = false;
            bool horizontalFound = false;

            // Example: ranges horizontal A, vertical B, vertical C give A as the horizontal
            // dimension and B as the vertical one. C is only indexed by name, as is a range of any
            // other direction.
            for (int i = 0; i < dRanges.Count; i++)
            {
                if (dRanges[i].Direction == LayoutDirection.vertical)
                {
                    if (!verticalFound)
                    {
                        verticalDimension = dRanges[i].Dimensionality;
                        verticalFound = true;
                    }
                }
                else if (dRanges[i].Direction == LayoutDirection.horizontal)
                {
                    if (!horizontalFound)
                    {
                        horizontalDimension = dRanges[i].Dimensionality;
                        horizontalFound = true;
                    }
                    
                }
                dimensionRangesByName.Add(dRanges[i].Dimensionality.UniqueName, dRanges[i]);
            }
            // Taken as passed; it is not worked out from the records or the values.
            empty = isEmpty;
        }
        public List<SlicerRange> GetSlicerRanges()
        {
            return slicerRanges;
        }

        public List<DimensionRange> GetDimensionRanges()
        {
            return dimensionRanges;
        }

        public Dictionary<String, Prism.Libraries.QuestionComposition.Data.Sets.Set> GetSets()
        {
            return sets;
        }

        /// <summary>
        /// Returns the stored dictionary itself, so a caller's edits change the model.
        /// </summary>
        public Dictionary<String, DimensionRange> GetDimensionRangesByName()
        {
            return dimensionRangesByName;
        }
        public Prism.Libraries.QuestionComposition.Data.IDimension GetHorizontalDimension()
        {
            return horizontalDimension;
        }
        public Prism.Libraries.QuestionComposition.Data.IDimension GetVerticalDimension()
        {
            return verticalDimension;
        }
        public ReportLayoutStyle GetReportLayout()
        {
            return reportLayout;
        }

        public List<Prism.Libraries.QuestionComposition.Data.IMember[]> GetIndexedRecords()
        {
            return indexedRecords;
        }

        public List<double> GetValues()
        {
            return values;
        }

        public bool GetIsEmpty()
        {
            return empty;
        }
    }
}
