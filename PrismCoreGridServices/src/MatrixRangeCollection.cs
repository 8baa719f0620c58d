/*
 * Keeps matrix ranges in two stores that must change together: an ArrayList that gives insertion
 * order, positional access and enumeration, and a dictionary keyed by each range's Key for lookup
 * by name. Every mutating method sets contentChanged. The DimensionRanges and LevelRanges getters
 * test that flag and rebuild their cached dimension and level sets from the member ranges. The
 * query methods walk the list to collect distinct measures, distinct dimensions or a flag set of
 * range kinds. The explicit interface members expose the members behind MemberRange entries for
 * assignable and member enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Parameterization;

namespace Prism.Core.GridServices
{
    /// <summary>
    /// Collection of the MatrixRanges that are used in GridObject
    /// and MatrixFormats.
    /// 
    /// The ranges are addressed and accessed using a generic bi-dimensional
    /// positioning system, where a given coordinate can identify any given range
    /// within a MatrixRange Collection.
    /// </summary>
    public class MatrixRangeCollection : IMemberEnumerator, IAssignableEnumerator, ICollection, IEnumerable
    {
        #region Constructors
        /// <summary>
        /// Ordered store used by the int indexer, Count, CopyTo, enumeration and every IndexOf
        /// overload.
        /// </summary>
        protected ArrayList list;
        /// <summary>
        /// Key-to-range map used alone by Contains, ContainsKey and the string indexer, so any
        /// change to the list must be mirrored here.
        /// </summary>
        protected Dictionary<String, IMatrixRange> table;
        /// <summary>
        /// Cached dimension ranges, built only by UpdateDimensionAndLevelCollections.
        /// </summary>
        protected DimensionRangeCollection dRanges;
        /// <summary>
        /// Cached level ranges, rebuilt together with the dimension ranges.
        /// </summary>
        protected LevelRangeCollection lRanges;
        /// <summary>
        /// Set by every mutator and cleared only when the caches are rebuilt, so true means the
        /// caches are stale.
        /// </summary>
        protected bool contentChanged;

        public MatrixRangeCollection()
        {
            list = new ArrayList();
            table = new Dictionary<string, IMatrixRange>();
        }

        /// <summary>
        /// size only presizes both stores; the collection can still grow past it.
        /// </summary>
        public MatrixRangeCollection(int size)
        {
            list = new ArrayList(size);
            table = new Dictionary<string, IMatrixRange>(size);
        }

        /// <summary>
        /// Copies through Add, so the new collection holds the same range objects as the source,
        /// and a null source throws on its Count.
        /// </summary>
        public MatrixRangeCollection(MatrixRangeCollection collection)
        {
            list = new ArrayList(collection.Count);
            table = new Dictionary<string, IMatrixRange>(collection.Count);
            for (int i = 0; i < collection.Count; i++)
            { 
                this.Add( collection[i] ); 
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns each distinct member of the MemberRange entries whose parent dimension is a
        /// measure dimension, in first-seen order; the dictionary only serves as a seen set.
        /// Example: members Sales, Cost, Sales, all measures, give [Sales, Cost].
        /// </summary>
        public List<IMember> GetParticipatingMeasures()
        {
            List<IMember> result = new List<IMember>();
            Dictionary<IMember, bool> hash = new Dictionary<IMember, bool>();
            MemberRange range = null;
            for (int i = 0; i < list.Count; i++)
            {
                range = list[i] as MemberRange;
                // Entries that are not MemberRange, or that have no member, are skipped; a
                // member's ParentDimension is read without a null test.
                if (range != null && range.Member != null && range.Member.ParentDimension.DimensionType == DimensionTypes.Measure)
                {
                    if (!hash.ContainsKey(range.Member))
                    {
                        result.Add(range.Member);
                        hash.Add(range.Member, true);
                    }
                }
            }
            return result;
        }
 
        /// <summary>
        /// Resolves a dimension for each range by kind and keeps the distinct ones in first-seen
        /// order. The branches are tried in sequence, so a range that passes more than one type
        /// test resolves through the earliest. Ranges matching no branch add nothing.
        /// </summary>
        public List<IDimension> GetParticipatingDimensions()
        {
            Dictionary<IDimension, bool> dimTable = new Dictionary<IDimension,bool>();
            List<IDimension> result = new List<IDimension>();
            IDimension currentDimension;
            IMatrixRange range = null;
            for (int i = 0; i < list.Count; i++)
            {
                currentDimension = null;
                range = list[i] as IMatrixRange;
                if (range is MemberRange && (range as MemberRange).Member != null)
                {
                    currentDimension = (range as MemberRange).Member.ParentDimension;
                }
                else if (range is DimensionFieldRange)
                {
                    currentDimension = (range as DimensionFieldRange).Dimensionality;
                }
                else if (range is FieldRange && (range as FieldRange).ParentFieldRange != null)
                {
                    currentDimension = (range as FieldRange).ParentFieldRange.Dimensionality;
                }
                if (currentDimension != null && !dimTable.ContainsKey(currentDimension))
                {
                    result.Add(currentDimension);
                    dimTable.Add(currentDimension, true);
                }
            }
            return result;
        }

        /// <summary>
        /// ORs together a flag for each kind of range present. Example: one calculated measure
        /// MemberRange plus one FieldRange gives Members, Measures, CalculatedMembers,
        /// CalculatedMeasures and Fields. An empty collection gives None.
        /// </summary>
        public RangeTypes GenerateRangeTypes()
        {
            RangeTypes rangeTypes = RangeTypes.None;
            IMatrixRange currentRange = null;
            for (int i = 0; i < list.Count; i++)
            {
                currentRange = list[i] as IMatrixRange;
                if (currentRange is MemberRange)
                {
                    rangeTypes |= RangeTypes.Members;
                    MemberRange mr = currentRange as MemberRange;
                    bool isMeasure = (mr.Member != null) && mr.Member.ParentDimension.DimensionType == DimensionTypes.Measure;
                    if (isMeasure)
                    {
                        rangeTypes |= RangeTypes.Measures;
                    }
                    // The type test is false for a null member, so a member-less MemberRange adds
                    // only the Members flag.
                    if (mr.Member is Prism.Libraries.QuestionComposition.Data.Calculations.CalculatedMember)
                    {
                        rangeTypes |= RangeTypes.CalculatedMembers;
                        if (isMeasure)
                        {
                            rangeTypes |= RangeTypes.CalculatedMeasures;
                        }
                    }
                }
                // These are separate tests, not else-ifs, so a range of several of these types
                // adds every matching flag.
                if (currentRange is FieldRange)
                {
                    rangeTypes |= RangeTypes.Fields;
                }
                if (currentRange is ValueRange)
                {
                    rangeTypes |= RangeTypes.Values;
                }
            }
            return rangeTypes;
        }
        #endregion
        #region PlatformIndependent Version
        /// <summary>
        /// Exposes the live list; changes made through it skip the dictionary and contentChanged.
        /// </summary>
        internal ArrayList InnerList
        {
            get { return list; }
        }

        public bool ContainsKey(string key)
        {
            return table.ContainsKey(key);
        }

        /// <summary>
        /// An unknown key gives null rather than throwing; a null key throws from the dictionary.
        /// </summary>
        public virtual IMatrixRange this[string key]
        {
            get
            {
                IMatrixRange range = null;
                table.TryGetValue(key, out range);
                return range;
            }
        }

        /// <summary>
        /// An index outside 0..Count-1 throws; an entry that is not an IMatrixRange gives null.
        /// </summary>
        public virtual IMatrixRange this[int index]
        {
            get
            {
                return list[index] as IMatrixRange;
            }
        }

        public int Count
        {
            get { return list.Count; }
        }

        internal ICollection InnerCollection
        {
            get { return list; }
        }

        public void Add(IAssignable ass)
        {
        }
        /// <summary>
        /// Linear scan comparing keys by string equality; gives -1 when no key matches.
        /// </summary>
        public virtual int IndexOf(string uniqueName)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if ((list[i] as IMatrixRange).Key == uniqueName)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Matches on Key, not identity, so another range object with the same key is found; a null
        /// range throws.
        /// </summary>
        public virtual int IndexOf(IMatrixRange range)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if ((list[i] as IMatrixRange).Key == range.Key)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Unlike the key-based overloads, this one uses the list's Equals-based search starting at
        /// startIndex; a start beyond Count throws.
        /// </summary>
        public virtual int IndexOf(IMatrixRange range, int startIndex)
        {
            return list.IndexOf(range, startIndex);
        }

        /// <summary>
        /// A null range or a range with a null key gives false instead of throwing.
        /// </summary>
        public bool Contains(IMatrixRange range)
        {
            if (range == null || range.Key == null)
                return false;

            return table.ContainsKey(range.Key);
        }

        /// <summary>
        /// Skips ranges whose key is already present, so merging the same ranges twice adds
        /// nothing. Example: this holding A, B merged with B, C ends as A, B, C. contentChanged is
        /// set even when nothing is added.
        /// </summary>
        public virtual void Add(MatrixRangeCollection collection)
        {
            contentChanged = true;
            IMatrixRange range = null;
            for (int i = 0; i < collection.Count; i++)
            {
                range = collection[i];
                if (!table.ContainsKey(range.Key))
                {
                    list.Add(range);
                    table.Add(range.Key, range);
                }
            }
        }

        /// <summary>
        /// A duplicate or null key throws from the dictionary before the range is appended to the
        /// list, so the two stay in step.
        /// </summary>
        public virtual void Add(IMatrixRange range)
        {
            contentChanged = true;
            table.Add(range.Key, range);
            list.Add(range);
        }

        /// <summary>
        /// Unlike Add(MatrixRangeCollection), a key already present throws from the dictionary. The
        /// list is then appended in one step through this collection's ICollection implementation.
        /// </summary>
        public virtual void AddRange(MatrixRangeCollection ranges)
        {
            contentChanged = true;
            for (int i = 0; i < ranges.Count; i++)
            {
                table.Add(ranges[i].Key, ranges[i]);
            }
            // An empty source leaves the list untouched.
            if (ranges.Count > 0)
            {
                list.AddRange(ranges);
            }
        }

        /// <summary>
        /// index may range from 0 to Count; the key must not already be present.
        /// </summary>
        public virtual void Insert(int index, IMatrixRange range)
        {
            contentChanged = true;
            list.Insert(index, range);
            table.Add(range.Key, range);
        }

        public virtual void InsertRange(int index, MatrixRangeCollection listOfRanges)
        {
            contentChanged = true;
            // The ranges are taken from a clone's list, so the inserted items are a snapshot of
            // the source taken before the insert, even when the source is this collection.
            list.InsertRange(index, (listOfRanges.Clone() as MatrixRangeCollection).list);
            for (int i = 0; i < listOfRanges.Count; i++)
            {
                table.Add(listOfRanges[i].Key, listOfRanges[i]);
            }
        }

        /// <summary>
        /// An empty list returns early, but contentChanged is already set. Each entry is cast to
        /// IMatrixRange for its key, and the list is copied shallowly before it is inserted.
        /// </summary>
        public virtual void InsertRange(int index, ArrayList listOfRanges)
        {
            contentChanged = true;
            if (listOfRanges.Count == 0)
            {
                return;
            }
            list.InsertRange(index, (ArrayList)listOfRanges.Clone());
            for (int i = 0; i < listOfRanges.Count; i++)
            {
                table.Add((listOfRanges[i] as IMatrixRange).Key, listOfRanges[i] as IMatrixRange);
            }
        }

        /// <summary>
        /// Collects every index holding an equal range, then removes them in descending order, so
        /// each removal leaves the indexes still to be removed in place.
        /// </summary>
        public virtual void Remove(IMatrixRange range)
        {
            contentChanged = true;
            ArrayList toRemoveIndexs = new ArrayList();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Equals(range))
                {
                    toRemoveIndexs.Add(i);
                }
            }
            for (int i = toRemoveIndexs.Count - 1; i >= 0; i--)
            {
                list.RemoveAt((int)toRemoveIndexs[i]);
            }

            table.Remove(range.Key);
        }

        /// <summary>
        /// An unknown key throws from the dictionary before the list changes, although
        /// contentChanged is already set. The removal then works as in Remove(IMatrixRange).
        /// </summary>
        public virtual void Remove(string key)
        {
            contentChanged = true;
            IMatrixRange range = table[key];
            ArrayList toRemoveIndexs = new ArrayList();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Equals(range))
                {
                    toRemoveIndexs.Add(i);
                }
            }
            for (int i = toRemoveIndexs.Count - 1; i >= 0; i--)
            {
                list.RemoveAt((int)toRemoveIndexs[i]);
            }
            table.Remove(key);
        }

        /// <summary>
        /// Keys not present are skipped. Each key present costs a full scan of the list.
        /// </summary>
        public virtual void Remove(string[] keys)
        {
            contentChanged = true;
            for (int i = 0; i < keys.Length; i++)
            {
                if (table.ContainsKey(keys[i]))
                {
                    IMatrixRange range = table[keys[i]];
                    ArrayList toRemoveIndexs = new ArrayList();
                    for (int j = 0; j < list.Count; j++)
                    {
                        if (list[j].Equals(range))
                        {
                            toRemoveIndexs.Add(j);
                        }
                    }
                    for (int k = toRemoveIndexs.Count - 1; k >= 0; k--)
                    {
                        list.RemoveAt((int)toRemoveIndexs[k]);
                    }
                    table.Remove(keys[i]);
                }
            }
        }

        /// <summary>
        /// Removes every entry equal to the one at index, not only that slot. Example: [A, B, A2]
        /// where A2 equals A leaves [B] after Remove(0). The key is then dropped from the
        /// dictionary.
        /// </summary>
        public void Remove(int index)
        {
            contentChanged = true;
            IMatrixRange range = (IMatrixRange)list[index];
            ArrayList toRemoveIndexs = new ArrayList();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Equals(range))
                {
                    toRemoveIndexs.Add(i);
                }
            }
            for (int i = toRemoveIndexs.Count - 1; i >= 0; i--)
            {
                list.RemoveAt((int)toRemoveIndexs[i]);
            }

            table.Remove(range.Key);

        }

        /// <summary>
        /// Assumes every entry is a MemberRange and clears children depth-first before clearing
        /// this level.
        /// </summary>
        public void ClearSubTree()
        {
            contentChanged = true;
            MemberRange current = null;
            for (int i = 0; i < list.Count; i++)
            {
                current = list[i] as MemberRange;
                current.Children.ClearSubTree();
            }
            list.Clear();
            table.Clear();
        }

        /// <summary>
        /// Replaces both stores with new instances instead of emptying them. A list obtained
        /// earlier through InnerList keeps its old contents, unlike ClearSubTree, which clears in
        /// place.
        /// </summary>
        public void Clear()
        {
            contentChanged = true;
            list = new ArrayList();
            table = new Dictionary<string, IMatrixRange>();
        }

        /// <summary>
        /// Rebuilt when null or empty, or when the collection has changed since the last build.
        /// </summary>
        public DimensionRangeCollection DimensionRanges
        {
            get
            {
                if (dRanges == null || dRanges.Count == 0 || contentChanged)
                {
                    this.UpdateDimensionAndLevelCollections();
                }
                return dRanges;
            }
        }

        /// <summary>
        /// Follows the same rebuild rule as DimensionRanges. Both getters share one rebuild, so
        /// reading either one refreshes the other and clears contentChanged.
        /// </summary>
        public LevelRangeCollection LevelRanges
        {
            get
            {
                if (lRanges == null || lRanges.Count == 0 || contentChanged)
                {
                    this.UpdateDimensionAndLevelCollections();
                }
                return lRanges;
            }
        }

        /// <summary>
        /// Concatenates the keys in list order with no separator, so keys "a" and "bc" give "abc".
        /// The builder capacity of Count is only an initial hint.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(list.Count);
            if (list.Count == 0)
            {
                return string.Empty;
            }
            for (int i = 0; i < list.Count; i++)
            {
                sb.Append((list[i] as IMatrixRange).Key);
            }
            return sb.ToString();
        }

        #region Protected Methods
        /// <summary>
        /// Merges into the existing collections and skips keys already present, or starts them
        /// anew when the collection has changed; only member ranges contribute.
        /// </summary>
        protected void UpdateDimensionAndLevelCollections()
        {
            if (dRanges == null || contentChanged) { dRanges = new DimensionRangeCollection(); }
            if (lRanges == null || contentChanged) { lRanges = new LevelRangeCollection(); }
            contentChanged = false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is MemberRange)
                {
                    MemberRange mr = list[i] as MemberRange;
                    if (!dRanges.ContainsKey(mr.LevelRange.DimensionRange.Key))
                    {
                        dRanges.Add(mr.LevelRange.DimensionRange);
                    }
                    if (!lRanges.ContainsKey(mr.LevelRange.Key))
                    {
                        lRanges.Add(mr.LevelRange);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Shallow copy: a new list and dictionary holding the same range objects, built through
        /// Add so keys stay unique. MemberRangeCollection overrides this to keep its own type.
        /// </summary>
        public virtual object Clone()
        {
            MatrixRangeCollection clone = new MatrixRangeCollection(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                clone.Add(list[i] as IMatrixRange);
            }
            return clone;
        }

        #endregion

        #region ICollection Implmentation
        public bool IsSynchronized
        {
            get { return false; }
        }

        public void CopyTo(Array array, int index)
        {
            list.CopyTo(array, index);
        }

        public object SyncRoot
        {
            get { return null; }
        }

        /// <summary>
        /// Enumerates the list directly; changing the collection during enumeration throws from the
        /// ArrayList enumerator.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
        #endregion


        #region IAssignableEnumerator Members
        /// <summary>
        /// Requires every entry to be a MemberRange; any other entry throws on the cast result. A
        /// member-less MemberRange contributes null.
        /// </summary>
        IAssignable[] IAssignableEnumerator.ToArray()
        {
            IAssignable[] temp = new IAssignable[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                temp[i] = (list[i] as MemberRange).Member;
            }
            return temp;
        }

        /// <summary>
        /// Presizes the result to Count and fills it from this collection's assignable view.
        /// </summary>
        AssignableCollection IAssignableEnumerator.ToCollection()
        {
            AssignableCollection temp = new AssignableCollection(Count);
            temp.InsertRange(0, (IAssignableEnumerator)this);
            return temp;
        }

        /// <summary>
        /// Entries that are not MemberRange give null here, unlike ToArray, which throws on them.
        /// </summary>
        IAssignable IAssignableEnumerator.this[int index]
        {
            get
            {
                if (list[index] is MemberRange)
                {
                    return (list[index] as MemberRange).Member;
                }
                return null;
            }
        }

        #endregion

        #region IMemberEnumerator Members

        /// <summary>
        /// Requires the entry at index to be a MemberRange; any other entry throws.
        /// </summary>
        IMember IMemberEnumerator.this[int index]
        {
            get { return (list[index] as MemberRange).Member; }
        }

        #endregion
    }
}
