using System;
using System.Collections;
using System.Collections.Generic;

using System.Text;
using Prism.Libraries.QuestionComposition.Data;

namespace Prism.Core.GridServices
{
    /// <summary>
    /// Iterator implementing linear search of unique ValueRanges. Each ValueRange is a set of MemberRanges
    /// in different dimenstionRanges. Range member consists of one MemberSet and multiple Paths, which in turn
    /// may have multiple ValueRange each with SetPath consisting of different location in the tree.
    /// The last tree location has XSlicer as a parent. Thus, we need to iterate throughout all the members and 
    /// build ValueRanges as if we were building a tree of 6 dimensions having potentialy hundreds of members. Each
    /// leaf has a unique ValueRange. Unfortunately, XSlicer has got several initial paths that are represented with each 
    /// member, so we need to keep track of a bigger simultaneous buckets, especially given the possibily that XSlicers
    /// uses MemberGroup of the summary nodes. 
    /// </summary>
    public class MatrixIterator: IMatrixIterator
    {
        /// <summary>
        /// Constant
        /// </summary>
        /// <remarks>
        /// Further optimized by streamlining by main dimension order
        /// </remarks>
        protected DimensionRangeCollection availableDimensionRanges;

        protected int currentIndex = -1;

        protected bool isClosed = false;

        protected ReportMatrix matrix = null;



        /// <summary>
        /// is built on preogress
        /// </summary>
        protected MemberRange[] currentRecord = null; 

        protected IEnumerator[] dimensionEnumList;

        protected Queue[] dimensionQueues; 
        
        protected Hashtable dimensionsIndex;

        protected int[] bucketCount;

        protected int[] originalBucketCount;

        protected int[] currentBucketCount;

        protected bool finished = false;
        
        protected bool currentRecordHasHiddenRowMembers = false;

        protected bool currentRecordHasHiddenColMembers = false;

        /// <summary>
        /// The records of the last refresh (IMember[]), walked in their order, which a sort may
        /// have changed; null while the refresh is still listing them from the member ranges.
        /// </summary>
        protected ArrayList records = null;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dimensionRanges"></param>
        public MatrixIterator(DimensionRangeCollection dimensionRanges)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="matrix">result variant matrix</param>
        public MatrixIterator(ReportMatrix matrix)
        {
            this.matrix = matrix;
            this.availableDimensionRanges = 
                new DimensionRangeCollection(matrix.DimensionRanges.Count);
            this.dimensionsIndex = 
                new Hashtable(matrix.DimensionRanges.Count);
            this.dimensionEnumList = 
                new IEnumerator[matrix.DimensionRanges.Count];
            this.dimensionQueues = 
                new Queue[matrix.DimensionRanges.Count];
            this.bucketCount =
                new int[matrix.DimensionRanges.Count];
            this.originalBucketCount =
                new int[matrix.DimensionRanges.Count];
            this.currentBucketCount =
                new int[matrix.DimensionRanges.Count];
        
            for (int i = 0; i < matrix.DimensionRanges.Count; i++ )
            {
                this.availableDimensionRanges.Add(matrix.DimensionRanges[i]);
                this.dimensionQueues[i] =
                    this.CreateIterationQueue(matrix.DimensionRanges[i], i);
                this.dimensionEnumList[i] =
                    this.dimensionQueues[i].GetEnumerator();
                this.dimensionsIndex[matrix.DimensionRanges[i].Dimensionality.UniqueName] = i;
            }


            for (int i = this.dimensionEnumList.Length - 1; i >= 0; i--)
            {
                if(i==this.dimensionEnumList.Length -1)
                {
                    this.bucketCount[i] = 1;
                }else
                {
                    this.bucketCount[i] = this.bucketCount[i + 1] *
                         this.originalBucketCount[i + 1];
                }
                this.currentBucketCount[i] = this.bucketCount[i];
            }

            if (matrix.IndexedRecords.Count > 0)
            {
                this.records = matrix.IndexedRecords;
            }
        }
        /// <summary>
        /// Initializes the enumeration Queues. Each queue corresponds to the dimensionMember An initial Queue is built on the TopLevel MemberRanges of the all dimension memebers. Actual ValueRange is derived from picking individual elements
        /// from the each queue. When an individual Queue's enumeration reaches 
        /// </summary>
        /// <returns></returns>
        protected Queue CreateIterationQueue(DimensionRange dRange, int dIndex)
        {
            //all we need is one initial slicer tuple because children tahat are part of a top initial tuple
            //will get plenty of chances
            Queue q = new Queue();
            SlicerRange rootSlicer = dRange.SlicerRanges[0];

            #region There can be cust slicers
            if (rootSlicer != null)
            {
                if (rootSlicer.ParentSlicerRange is CustomSlicerRange)
                {
                    //use top slicer
                    rootSlicer = (rootSlicer.ParentSlicerRange as CustomSlicerRange).TopSlicerRange;
                }
                else if (rootSlicer is CustomSlicerRange)
                {
                    rootSlicer = (rootSlicer as CustomSlicerRange).TopSlicerRange;
                }


                //get all children to the structure
                for (int i = 0; i < rootSlicer.Children.Count; i++)
                {
                    this.DFS((rootSlicer.Children[i] as MemberRange), q);
                }
                //add footer cells to the end
                for (int i = 0; i < rootSlicer.FooterRanges.Count; i++)
                {
                    q.Enqueue(rootSlicer.FooterRanges[i]);
                }
            }
            #endregion
            this.originalBucketCount[dIndex] = q.Count;
            q.TrimToSize();

            return q;
        }
        /// <summary>
        /// Adds the member range to the queue
        /// </summary>
        /// <param name="mRange"></param>
        /// <param name="queue"></param>
        protected void DFS(MemberRange mRange, Queue queue)
        {
            queue.Enqueue(mRange);
        }

        #region properties

        /// <summary>
        /// Have row grid been changed while iterating
        /// </summary>
        public bool CurrentRecordHasHiddenRowMembers
        {
            get
            {
                return this.currentRecordHasHiddenRowMembers;
            }
        }

        /// <summary>
        /// Have col grid been changed while iterating
        /// </summary>
        public bool CurrentRecordHasHiddenColMembers
        {
            get
            {
                return this.currentRecordHasHiddenColMembers;
            }
        }
        public int CurrentIndex
        {
            get
            {
                return this.currentIndex;
            }
        }

        /// <summary>
        /// to retrieve value for the cell
        /// </summary>
        public MemberRange[] CurrentRecord
        {
            get
            {
                return this.currentRecord;
            }
        }


        /// <summary>
        /// special entity built in the Cell construction but deemed of a DataSource level
        /// therefore, not in the cells class. Actual grid is a colleciton of values and not 
        /// collection of cells. Cells are built on the fly as a MVC-style tuple of a visual rep
        /// and a value.
        /// </summary>
        public ValueRange CurrentValue
        {
            get
            {
                if (this.matrix.Values.Length == 0)
                {
                    return null;
                }
                return this.matrix.Values[this.currentIndex];
                
            }
        }

        /// <summary>
        /// Rough Count of a record derived by a algorithm on top. There could have been duplicates
        /// but we do not care in preliminary staged.
        /// </summary>
        public int Count
        {
            get
            {
                int count = 1;
                for (int i = 0; i < this.bucketCount.Length; i++)
                {
                    count *= this.originalBucketCount[i];
                }
                return count;
            }
        }

        /// <summary>
        /// Rough count of computable elements
        /// </summary>
        public int CountValues
        {
            get
            {
                return this.matrix.Values.Length;
            }
        }

        /// <summary>
        /// Whether constant already closed because locks are released
        /// </summary>
        public bool IsClosed
        {
            get
            {
                return this.isClosed;
            }
        }
        #endregion

        public void RemoveCurrentValueOld()
        {
        }

        /// <summary>
        /// Moves to the next record
        /// </summary>
        public bool MoveNext()
        {
       
            this.currentRecordHasHiddenRowMembers = false;
            this.currentRecordHasHiddenColMembers = false;
            this.currentRecord = new MemberRange[this.dimensionEnumList.Length];
            if (this.finished)
            {
                // An iterator that has run out is closed, which tells the incremental refresh
                // that every record was placed.
                if (!this.isClosed)
                {
                    this.Close();
                }
                return false;
            }
            else if (this.records != null)
            {
                return this.MoveNextRecord();
            }
            else
            {
                // A matrix without dimensions has no record.
                if (this.dimensionEnumList.Length == 0)
                {
                    this.finished = true;
                    return this.MoveNext();
                }
                for (int i = 0; i < this.dimensionEnumList.Length; i++)
                {
                    if (this.currentIndex == -1 && !dimensionEnumList[i].MoveNext())
                    {
                        // A dimension without members leaves no record to build.
                        this.finished = true;
                        return this.MoveNext();
                    }
                    this.currentRecord[i] = dimensionEnumList[i].Current as MemberRange;
            
                    if (!this.currentRecord[i].Visible)
                    {
                        this.MarkHiddenMember(i);
                    }

                     this.currentBucketCount[i]--;
                    if(this.currentBucketCount[i]==0)
                    {
                        if (!this.dimensionEnumList[i].MoveNext())
                        {
                            this.dimensionEnumList[i].Reset();
                            this.dimensionEnumList[i].MoveNext();
                            this.originalBucketCount[i]--;
                            if (i == 0)
                            {
                                this.finished = true;
                            }
                        }

                        this.currentBucketCount[i] = this.bucketCount[i];
                    }

                }
                this.currentIndex++;
            }
            return true;
        }

        /// <summary>
        /// Moves to the next of the records, giving each member the member range of its dimension.
        /// </summary>
        protected bool MoveNextRecord()
        {
            if (this.currentIndex + 1 >= this.records.Count)
            {
                this.finished = true;
                return this.MoveNext();
            }
            this.currentIndex++;
            IMember[] members = this.records[this.currentIndex] as IMember[];
            for (int i = 0; i < members.Length; i++)
            {
                this.currentRecord[i] = this.availableDimensionRanges[i].SlicerRanges[0].Children[members[i].UniqueName] as MemberRange;
                if (!this.currentRecord[i].Visible)
                {
                    this.MarkHiddenMember(i);
                }
            }
            return true;
        }

        /// <summary>
        /// A hidden member of a column dimension hides the record's column; any other hides its row.
        /// </summary>
        protected void MarkHiddenMember(int dimension)
        {
            if (this.availableDimensionRanges[dimension].Direction == LayoutDirection.horizontal)
            {
                this.currentRecordHasHiddenColMembers = true;
            }
            else
            {
                this.currentRecordHasHiddenRowMembers = true;
            }
        }

        public void Reset()
        {
         
            for (int i = 0; i < this.dimensionEnumList.Length; i++)
            {
                this.originalBucketCount[i] = dimensionQueues[i].Count;
                this.dimensionEnumList[i].Reset();
                this.currentBucketCount[i] = this.bucketCount[i];
                
            }
            this.currentIndex = -1;
            this.finished = false;
        }

        public void Close()
        {
            this.isClosed = true;
            for (int i = 0; i < this.dimensionQueues.Length; i++)
            {
                if (this.currentRecord != null)
                    this.currentRecord[i] = null;
                this.dimensionEnumList[i] = null;
                this.dimensionQueues[i].Clear();
                this.dimensionQueues[i] = null;
            }
            this.matrix = null;
        }

        /// <summary>
        /// Provides quick access to a unique record
        /// </summary>
        /// <returns></returns>
        public string CurrentRecordUniqueNameString()
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < this.currentRecord.Length; i++)
            {
                builder.Append(this.currentRecord[i].Member.UniqueName);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Provides quick access to a unique record
        /// </summary>
        /// <returns></returns>
        public string CurrentRecordCaptionString()
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < this.currentRecord.Length; i++)
            {
                builder.Append(this.currentRecord[i].Member.Caption);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Gets an access to a member range by
        /// </summary>
        /// <param name="dimensionUniqueName"></param>
        /// <returns></returns>
        public MemberRange CurrentMemberRangeByDimensionality(string dimensionUniqueName)
        {
            //also can go through all dimension first and see whether we have already found the tuple
            //most relevant dimensions are in front
            return this.currentRecord[(int)this.dimensionsIndex[dimensionUniqueName]];
        }
    }
}
