/*
 * Lays out one section of a report panel into the report's cell matrix, driven by the section's
 * slicers and by a layout direction that swaps the roles of rows and columns throughout.
 * AnalyzeSlicerHierarchy, or RestartLayout, must run first: they build the key list and size the
 * per-slicer tracking arrays that every later call indexes. MaintainTableStructure is then called
 * once per record. It places header fields on the first record and writes each member range at a
 * shared marker. When a slicer's member changes, it closes the previous range's span into a merged
 * cell and asks FooterSpawner to reserve footer space. CompleteLayout closes whatever spans are
 * still open at the end.
 */
using Prism.Core.GridServices;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Slicers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
namespace Prism.Core.GridServices
{
    public class ReportSection : ReportSectionBase
    {
        /// <summary>
        /// Header rows are written into the matrix by MaintainTableStructure, but only while the
        /// section has no height (vertical) or no width (horizontal), so they are placed once per
        /// layout.
        /// </summary>
        protected ReportRowCollection headerRows = new ReportRowCollection();
        protected ReportRowCollection footerRows = new ReportRowCollection();
        protected Hashtable dimensionBuckets = null;
        /// <summary>
        /// AnalyzeSlicerHierarchy replaces this with a new table, first filled with the
        /// slicer-level keys and then replaced again by an empty table. Dispose clears it.
        /// </summary>
        Hashtable keyTable;

        /// <summary>
        /// Holds one key per slicer level, formed as the slicer's UniqueID followed by the level's
        /// UniqueName, in slicer order and then level order. CreateUniqueName,
        /// CreateTemporaryUniqueName and ContainsCalculationRange all walk it in this order.
        /// </summary>
        string[] keyList;
        /// <summary>
        /// Both constructors build a new container and copy the slicer references into it, so
        /// adding or removing slicers here leaves the caller's container unchanged.
        /// </summary>
        SlicerContainer slicers;

        /// <summary>
        /// Written by MaintainTableStructure at the record-relative index. The coordinates array
        /// starts as (-1,-1) in every slot.
        /// </summary>
        string[] lastMemberRangeUniqueNames = null;
        Point[] lastMemberRangeCoordinates = null;
        Hashtable lastDimensionBuckets = null;
        /// <summary>
        /// Only stored and exposed through NewBodyOnUniqueRecord in this class.
        /// </summary>
        bool newBodyOnUniqueRecord = false;
        protected ReportSection currentSection;
        /// <summary>
        /// PreviousSection and NextSection link neighbouring sections. They are only stored here,
        /// never walked.
        /// </summary>
        protected ReportSection prevSection;
        protected ReportSection nextSection;
        protected ReportPanel panel;

        /// <summary>
        /// Both tables are recreated with a capacity equal to the key count whenever
        /// AnalyzeSlicerHierarchy runs.
        /// </summary>
        protected Hashtable memberRangeInstances = null;
        protected Hashtable memberRangePositions = null;
        /// <summary>
        /// Indexed by slicer position. Each slot holds the member range whose span is open: it has
        /// been placed at a start cell but not yet closed into a sized cell. A null slot means that
        /// slicer has placed nothing since the last reset.
        /// </summary>
        protected MemberRange[] currentRangeInSlicer = null;
        /// <summary>
        /// Matrix coordinate where the open range in the same slot was placed. Spans are measured
        /// from this point to the marker, and the footer methods move it forward.
        /// </summary>
        protected Point[] currentRangeInSlicerPosition = null;
        protected Point currentMemberRangePosition = new Point(0, 0);
        /// <summary>
        /// True while the open range in a slot was freshly placed, or re-placed after a footer, and
        /// its start cell has not been closed by a span. The footer methods only delete an old
        /// start cell when this is false.
        /// </summary>
        protected bool[] populateFromSplit = null;
        protected MemberRange[] currentRangesInSection;
        /// <summary>
        /// Per slicer slot, whether the incoming record starts a new member there, so the open span
        /// must be closed and a new range placed.
        /// </summary>
        protected bool[] newMemberRangeInRecord = null;

        /// <summary>
        /// This constructor does not call AnalyzeSlicerHierarchy, so the key list and tracking
        /// arrays stay null until AddSlicer, RemoveSlicer or RestartLayout allocates them.
        /// </summary>
        public ReportSection(ReportPanel panel) : base(panel)
        {
            this.panel = panel;
            this.report = panel.Report;
            this.slicers = new SlicerContainer(this.panel.Report);
        }



        /// <summary>
        /// Copies each slicer into this section's own container, then analyses them so the key list
        /// and tracking arrays match the copied slicers.
        /// </summary>
        public ReportSection(string name, ReportPanel panel, SlicerContainer container) : base(panel)
        {
            this.name = name;
            this.panel = panel;
            this.report = panel.Report;
            this.slicers = new SlicerContainer(this.panel.Report);
            for (int i = 0; i < container.Count; i++)
            {
                this.slicers.Add(container[i]);
            }

            this.AnalyzeSlicerHierarchy();
        }


        public ReportRowCollection HeaderRows
        {
            get
            {
                return this.headerRows;
            }
        }
        public ReportRowCollection FooterRows
        {
            get
            {
                return this.footerRows;
            }
        }



        /// <summary>
        /// In vertical layout the width is derived from the slicers. Each slicer whose dimension
        /// range has a single field adds one cell. If any dimension range has multiple fields, or
        /// the matrix defines no dimension ranges, the count of all slicer levels is used instead.
        /// A slicer whose dimension is missing from DimensionRanges returns that level count at
        /// once. For example, three single-field slicers give 3; if the second has multiple fields,
        /// the result is CountAllLevels. Horizontal layout returns the stored width.
        /// </summary>
        public override int Width    // Width in number of cells
        {
            get
            {
                if (this.direction == LayoutDirection.vertical)
                {
                    DimensionRange tmpRange;
                    int fieldsPerDimension = 0;
                    for (int i = 0; i < this.slicers.Count; i++)
                    {
                        if (this.report.Matrix.DimensionRanges.Count > 0)
                        {
                            tmpRange = this.report.Matrix.DimensionRanges[this.slicers[i].Dimensionality.UniqueName] as DimensionRange;
                            if (tmpRange == null)
                            {
                                return this.slicers.CountAllLevels();
                            }
                            if (tmpRange.MultipleFieldsPerDimension == false)
                            {
                                fieldsPerDimension++;
                            }
                            else
                            {
                                fieldsPerDimension = this.slicers.CountAllLevels();
                                break;
                            }
                        }
                        else
                        {
                            fieldsPerDimension = this.slicers.CountAllLevels();
                        }
                    }


                    return fieldsPerDimension;
                }
                else
                    return this.width;
            }
            set
            {
                base.Width = value;
            }
        }
        /// <summary>
        /// Vertical layout returns the stored height. Horizontal layout takes the count of all
        /// slicer levels on every path the loop can reach, then adds one cell when Direction
        /// reports horizontal. For example, 4 levels give a height of 5, and no slicers give 1.
        /// </summary>
        public override int Height   // Height in number of cells
        {
            get
            {
                if (this.direction == LayoutDirection.vertical)
                {
                    return this.height;
                }
                else
                {
                    DimensionRange tmpRange;

                    int fieldsPerDimension = 0;
                    for (int i = 0; i < this.slicers.Count; i++)
                    {
                        if (this.report.Matrix.DimensionRanges.Count > 0)
                        {
                            tmpRange = this.report.Matrix.DimensionRanges[this.slicers[i].Dimensionality.UniqueName] as DimensionRange;
                            if (tmpRange == null)
                            {
                                fieldsPerDimension = this.slicers.CountAllLevels();
                                continue;
                            }
                            if (tmpRange.MultipleFieldsPerDimension == false)
                            {
                                fieldsPerDimension = this.slicers.CountAllLevels();
                                break;
                            }
                            else
                            {
                                fieldsPerDimension = this.slicers.CountAllLevels();
                                break;
                            }
                        }
                        else
                        {
                            fieldsPerDimension = this.slicers.CountAllLevels();
                        }
                    }
                    if (this.Direction == LayoutDirection.horizontal)
                        fieldsPerDimension++;
                    return fieldsPerDimension;
                }
            }
            set
            {
                base.Height = value;
            }
        }
        /// <summary>
        /// Header and footer widths are added only in horizontal layout, where they sit beside the
        /// body. In vertical layout the total is just Width.
        /// </summary>
        public override int TotalWidth // Total width in number of cells
        {
            get
            {
                if (this.direction == LayoutDirection.vertical)
                    return Width;
                else
                    return this.header.Width + this.Width + this.footer.Width;
            }
        }
        /// <summary>
        /// Mirrors TotalWidth: header and footer heights stack above and below the body only in
        /// vertical layout.
        /// </summary>
        public override int TotalHeight // Total height in number of cells
        {
            get
            {
                if (this.direction == LayoutDirection.vertical)
                    return this.header.Height + this.Height + this.footer.Height;
                else
                    return this.Height;
            }
        }
        internal ReportSection PreviousSection
        {
            get
            {
                return this.prevSection;
            }
            set
            {
                this.prevSection = value;
            }
        }
        internal ReportSection NextSection
        {
            get
            {
                return this.nextSection;
            }
            set
            {
                this.nextSection = value;
            }
        }


        public ReportPanel Panel
        {
            get
            {
                return this.panel;
            }
        }

        public SlicerContainer Slicers
        {
            get
            {
                return this.slicers;
            }
        }

        public Hashtable KeyTable
        {
            get
            {
                return this.keyTable;
            }
        }
        public string[] KeyList
        {
            get
            {
                return this.keyList;
            }
        }

        public bool NewBodyOnUniqueRecord
        {
            get
            {
                return this.newBodyOnUniqueRecord;
            }
            set
            {
                this.newBodyOnUniqueRecord = value;
            }
        }

        internal Hashtable MemberRangeInstances
        {
            get
            {
                return this.memberRangeInstances;
            }
        }
        internal Hashtable MemberRangePositions
        {
            get
            {
                return this.memberRangePositions;
            }
        }
        internal MemberRange[] CurrentRangeInSlicer
        {
            get
            {
                return this.currentRangeInSlicer;
            }
        }
        internal Point[] CurrentRangeInSlicerPosition
        {
            get
            {
                return this.currentRangeInSlicerPosition;
            }
        }

        internal bool[] NewMemberRangeInRecord
        {
            get
            {
                return this.newMemberRangeInRecord;
            }
            set
            {
                this.newMemberRangeInRecord = value;
            }
        }
        /// <summary>
        /// Fills newMemberRangeInRecord for an incoming record by comparing each open range's
        /// member with the record's unique name at the same position. An empty slot, or a grouping
        /// style with Grouped off, forces true. Once any position is true, every later position is
        /// also true. For example, open members A,B,C against incoming A,X,C give false,true,true.
        /// uniqueNames must be no longer than the tracking arrays.
        /// </summary>
        internal void CheckMemberRangesForNewRecord(string[] uniqueNames)
        {
            bool previousModified = false;
            for (int i = 0; i < uniqueNames.Length; i++)
            {
                this.newMemberRangeInRecord[i] = false;
                if (previousModified) // since this cell is modified, all cells to its right must be modified as well in order to redisplay the full value list from this point
                {
                    this.newMemberRangeInRecord[i] = true;
                }
                else if (this.currentRangeInSlicer[i] == null)
                    this.newMemberRangeInRecord[i] = true;
                else
                {
                    MemberRange mr = this.currentRangeInSlicer[i];

                    // The style is taken from the first format returned for the range's dimension
                    // range under the cached grouping modification, and is cast to IRangeFormat.
                    Prism.Core.GridServices.Style style = (report.Appearance.GetFormatForRange(mr.SlicerRange.DimensionRange, RangeFormatModificationCache.GetInstance().Grouping)[0] as Prism.Core.GridServices.Appearance.IRangeFormat).Style;
                    if (style != null && style.Grouped == false)
                    {
                        this.newMemberRangeInRecord[i] = true;
                        previousModified = true;
                    }
                    else
                    {
                        // The result also sets the cascade flag, so a change here marks every
                        // later position.
                        this.newMemberRangeInRecord[i] = !this.currentRangeInSlicer[i].Member.UniqueName.Equals(uniqueNames[i]);
                        previousModified = this.newMemberRangeInRecord[i];
                    }
                }
            }
        }

        /// <summary>
        /// Places one record. First, if the section is empty, it writes the header rows. Then it
        /// picks the slice of memberRanges that belongs to this section and, for each range,
        /// decides whether to start a span, close and replace one, or only point at the open one.
        /// Last, it records the record's coordinate and grows the section by one record. The marker
        /// is reset from location and the current size on entry, so each call writes just past the
        /// previous record.
        /// </summary>
        internal void MaintainTableStructure(MemberRange[] memberRanges, int startValue, int endValue, string recordValue, PanelRange startRange, PanelRange endRange)
        {
            StringBuilder uniqueName = new StringBuilder();
            bool needsMaintenance = false;

            if (this.direction == LayoutDirection.vertical)
            {
                this.marker.X = this.location.X;
                this.marker.Y = this.location.Y + this.height;

                // The header is placed only on the first record of a vertical layout. Each visible
                // field becomes a vertical merged cell running from the insertion row down to the
                // marker row. Each visible header row then advances the marker and height by one.
                if (this.height == 0 && this.headerRows.Count > 0)
                {
                    for (int r = 0; r < this.headerRows.Count; r++)
                    {
                        ReportRow row = this.headerRows[r];
                        if (row.Visible)
                        {
                            for (int c = 0; c < row.Count; c++)
                            {
                                FieldRange tmpField = row[c];
                                if (tmpField.Visible)
                                {
                                    // Header fields go on the row just below endRange's panel when
                                    // endRange is given; otherwise they go on startRange's panel
                                    // top row.
                                    int rowForInsertion = 0;
                                    if (endRange != null)
                                    {
                                        rowForInsertion = endRange.Panel.Location.Y + 1;
                                    }
                                    else
                                    {
                                        rowForInsertion = startRange.Panel.Location.Y;
                                    }

                                    this.report.Matrix[rowForInsertion, this.marker.X + tmpField.Position] = tmpField;
                                    Point tmpPoint = new Point(marker.X + tmpField.Position, rowForInsertion);
                                    this.report.AddSetInfoAnswerRows(tmpField, tmpField, tmpPoint);

                                    // The field spans one column and runs from the insertion row
                                    // down to marker.Y inclusive. For example, insertion row 3 and
                                    // marker.Y 5 give a height of 3.
                                    Rectangle fieldBounds = new Rectangle(tmpPoint.X, tmpPoint.Y, 1, (this.marker.Y) - tmpPoint.Y + 1);
                                    tmpField.Cells.Add(rowForInsertion, new Prism.Core.GridServices.Matrix.MergedCell(direction, fieldBounds));

                                    for (int y = fieldBounds.Top; y < fieldBounds.Top + fieldBounds.Height; y++)
                                    {
                                        // Row headers are grown 50 entries past the needed index,
                                        // so they are not extended for every row.
                                        if (y >= this.report.Matrix.RowHeaders.Count)
                                            this.Report.Matrix.EnsureRowHeaderIndex(y + 50);
                                        this.report.Matrix.RowHeaders[y].HasFields = true;
                                        for (int x = fieldBounds.Left; x < fieldBounds.Left + fieldBounds.Width; x++)
                                        {
                                            // Every cell of the field except its top-left origin
                                            // gets a pointer back to the origin, so lookups
                                            // anywhere in the merged area resolve to the field.
                                            if (y != fieldBounds.Top || x != fieldBounds.Left)
                                            {
                                                this.report.Matrix.InsertRangePointer(y, x, tmpPoint.Y, tmpPoint.X);
                                            }
                                        }
                                    }
                                }
                            }

                            this.marker.Y += 1;
                            this.height += 1;
                        }
                    }
                }
            }
            else if (this.Direction == LayoutDirection.horizontal)
            {
                this.marker.X = this.location.X + this.width;
                this.marker.Y = this.location.Y;

                // Horizontal counterpart: the header is placed only while width is zero. Each
                // visible field becomes a single-sized cell keyed by marker.X.
                if (this.width == 0 && this.headerRows.Count > 0)
                {
                    for (int r = 0; r < this.headerRows.Count; r++)
                    {
                        ReportRow row = this.headerRows[r];
                        if (row.Visible)
                        {
                            for (int c = 0; c < row.Count; c++)
                            {
                                FieldRange tmpField = row[c];
                                if (tmpField.Visible)
                                {
                                    this.report.Matrix[this.marker.Y, this.marker.X + tmpField.Position] = tmpField;
                                    tmpField.Cells.Add(this.marker.X, new Prism.Core.GridServices.Matrix.SingleSizedCell(direction, this.marker.X, this.marker.Y));
                                    this.report.AddSetInfoAnswerRows(tmpField, tmpField, new Point(marker.X + tmpField.Position, this.marker.Y));
                                    this.report.Matrix.RowHeaders[this.marker.Y].HasFields = true;
                                }
                            }

                            // In horizontal layout each visible header row also advances marker.Y
                            // and height, not width.
                            this.marker.Y += 1;
                            this.height += 1;
                        }
                    }
                }
            }
            this.currentRangesInSection = new MemberRange[this.slicers.Count];
            int startRecordValue = 0;
            int endRecordValue = 0;
            // Chooses the record window inside memberRanges. Vertical layout runs from startValue
            // to endValue, where -1 means the array end; for example, startValue 2, endValue -1
            // and length 5 give indices 2 to 4. Horizontal layout starts at 0 when startValue is
            // -1, otherwise at endValue, and always runs to the array end.
            if (this.direction == LayoutDirection.vertical)
            {
                startRecordValue = startValue;
                endRecordValue = endValue == -1 ? memberRanges.Length : endValue;
            }
            else if (this.direction == LayoutDirection.horizontal)
            {
                startRecordValue = (startValue == -1) ? (0) : (endValue);
                endRecordValue = memberRanges.Length;
            }
            // index counts positions relative to the window start. It addresses
            // newMemberRangeInRecord and the last-member arrays, while firstDim addresses
            // memberRanges.
            int index = -1;
            bool previousModified = false;
            for (int firstDim = startRecordValue; firstDim < endRecordValue; firstDim++)
            {
                index++;
                MemberRange mr = memberRanges[firstDim];
                this.newMemberRangeInRecord[index] = false;
                // Uses the same cascade rule as CheckMemberRangesForNewRecord, but takes the style
                // from the default vertical member range format. A null incoming range counts as
                // unchanged.
                if (previousModified) // since this cell is modified, all cells to its right must be modified as well in order to redisplay the full value list from this point
                {
                    this.newMemberRangeInRecord[index] = true;
                }
                else if (this.currentRangeInSlicer[index] == null)
                    this.newMemberRangeInRecord[index] = true;
                else
                {
                    Prism.Core.GridServices.Style style = this.report.Appearance.DefaultVerticalMemberRangeFormat.Style;
                    if (style != null && style.Grouped == false)
                    {
                        this.newMemberRangeInRecord[index] = true;
                        previousModified = true;
                    }
                    else
                    {
                        this.newMemberRangeInRecord[index] = mr != null && !this.currentRangeInSlicer[index].Member.UniqueName.Equals((mr.Member).UniqueName);
                        previousModified = this.newMemberRangeInRecord[index];
                    }
                }
                // Null entries place nothing. needsMaintenance records that at least one range was
                // placed, which is what makes the section grow by one record at the end.
                if (mr != null)
                {
                    needsMaintenance = true;

                    uniqueName.Append(mr.Member.UniqueName);
                    IDimension tmpDim = mr.SlicerRange.DimensionRange.Dimensionality;
                    ISlicer currentSlicerInRange = this.slicers.SlicerFromDimension(tmpDim);
                    SlicerRange currentSlicerRange = mr.SlicerRange;

                    // The header row under the decoded key holds one field per dimension. That
                    // field's Position sets where this dimension's ranges go: the column in
                    // vertical layout, or one row past it in horizontal layout.
                    ReportRow row = this.headerRows[TextDecoder.DecodeBase64Text("RABJAE0ARQBOAFMASQBPAE4AXwBSAE8AVwA=")];
                    FieldRange fieldRange = row[tmpDim.UniqueName];
                    FieldRange tmpLevelRange = mr.LevelRange.FieldRange;

                    // With several fields per dimension, a vertical range spans from its level's
                    // column to the end of the slicer range: fieldRange.Position +
                    // slicerRange.Width - levelRange.Position. For example, position 2, width 3
                    // and level position 3 give 2. A horizontal range takes as many rows as the
                    // field has visible children. With a single field, every range is one cell
                    // along the cross axis.
                    if (mr.SlicerRange.DimensionRange.MultipleFieldsPerDimension == true)
                    {
                        if (this.direction == LayoutDirection.vertical)
                        {
                            mr.Width = (fieldRange.Position + currentSlicerRange.Width - tmpLevelRange.Position);
                        }
                        else
                        {
                            mr.Height = fieldRange.CountVisibleChildren(false);
                        }

                        if (this.direction == LayoutDirection.vertical)
                        {
                            this.marker.X = fieldRange.Position;
                        }
                        else
                        {
                            this.marker.Y = fieldRange.Position + 1;
                        }
                    }
                    else
                    {
                        if (this.direction == LayoutDirection.vertical)
                        {
                            mr.Width = 1;
                        }
                        else
                        {
                            mr.Height = 1;
                        }

                        if (this.direction == LayoutDirection.vertical)
                        {
                            this.marker.X = fieldRange.Position;
                        }
                        else
                        {
                            this.marker.Y = fieldRange.Position + 1;
                        }
                    }

                    // A starting point of (-1,-1) means the slicer range has not been placed yet,
                    // so it takes the marker. After that, the starting point only moves toward a
                    // smaller column (vertical) or row (horizontal), never forward.
                    if (mr.SlicerRange.StartingPoint.X == -1 && mr.SlicerRange.StartingPoint.Y == -1)
                    {
                        mr.SlicerRange.StartingPoint = new Point(this.marker.X, this.marker.Y);
                    }
                    if (this.direction == LayoutDirection.vertical)
                    {
                        if (this.marker.X < mr.SlicerRange.StartingPoint.X)
                        {
                            mr.SlicerRange.StartingPoint = new Point(this.marker.X, mr.SlicerRange.StartingPoint.Y);
                        }

                    }
                    else
                    {
                        if (this.marker.Y < mr.SlicerRange.StartingPoint.Y)
                        {
                            mr.SlicerRange.StartingPoint = new Point(mr.SlicerRange.StartingPoint.X, this.marker.Y);
                        }
                    }
                    // This slot is found from the slicer that owns the range's dimension, so it
                    // can differ from the record-relative index used above.
                    int slicerInCollectionIndex = this.slicers.IndexOf(currentSlicerInRange);
                    // The first range for this slicer has no span to close. It is written at the
                    // marker and remembered as the open range with populateFromSplit set.
                    if (this.currentRangeInSlicer[slicerInCollectionIndex] == null)
                    {
                        mr.StartingPoint = new Point(this.marker.X, this.marker.Y);
                        this.currentRangeInSlicer[slicerInCollectionIndex] = mr;
                        this.currentRangeInSlicerPosition[slicerInCollectionIndex] = new Point(this.marker.X, this.marker.Y);
                        this.populateFromSplit[slicerInCollectionIndex] = true;

                        this.report.Matrix[this.marker.Y, this.marker.X] = mr;
                        this.newMemberRangeInRecord[slicerInCollectionIndex] = false;
                    }
                    else if (this.newMemberRangeInRecord[slicerInCollectionIndex] == true || this.Report is TableGrid)
                    {
                        Rectangle memberrangeBoundary = new Rectangle(new Point(-1, -1), new Size(-1, -1));
                        SlicerRange tmpRange;
                        MemberRange tmpMemberRange;
                        tmpRange = this.currentRangeInSlicer[slicerInCollectionIndex].SlicerRange;
                        tmpMemberRange = this.currentRangeInSlicer[slicerInCollectionIndex];

                        if (this.direction == LayoutDirection.vertical)
                        {
                            // The vertical span keeps the old range's width and runs from its
                            // start row down to, but not including, the marker row. For example, a
                            // start at row 4 with marker.Y 7 covers rows 4 to 6, height 3.
                            memberrangeBoundary = new Rectangle(new Point(this.currentRangeInSlicerPosition[slicerInCollectionIndex].X, this.currentRangeInSlicerPosition[slicerInCollectionIndex].Y), new Size(tmpMemberRange.Width, this.marker.Y - this.currentRangeInSlicerPosition[slicerInCollectionIndex].Y));

                            for (int y = memberrangeBoundary.Top; y < memberrangeBoundary.Top + memberrangeBoundary.Height; y++)
                            {
                                for (int x = memberrangeBoundary.Left; x < (memberrangeBoundary.Left + memberrangeBoundary.Width); x++)
                                {
                                    // Each covered cell other than the origin gets a pointer to
                                    // the origin.
                                    if (y != memberrangeBoundary.Top || x != memberrangeBoundary.Left)
                                    {
                                        this.report.Matrix.InsertRangePointer(y, x, this.currentRangeInSlicerPosition[slicerInCollectionIndex].Y, this.currentRangeInSlicerPosition[slicerInCollectionIndex].X);
                                    }
                                }
                            }

                            // Cells are keyed by the span's top row. An existing entry is
                            // overwritten, and a 1x1 span becomes a single-sized cell instead of a
                            // merged one.
                            if (!tmpMemberRange.Cells.ContainsKey(memberrangeBoundary.Y))
                            {
                                if (memberrangeBoundary.Width != 1 || memberrangeBoundary.Height != 1)
                                {
                                    tmpMemberRange.Cells.Add(memberrangeBoundary.Y, new Prism.Core.GridServices.Matrix.MergedCell(LayoutDirection.horizontal, memberrangeBoundary));
                                }
                                else
                                {
                                    tmpMemberRange.Cells.Add(memberrangeBoundary.Y, new Prism.Core.GridServices.Matrix.SingleSizedCell(LayoutDirection.horizontal, memberrangeBoundary.X, memberrangeBoundary.Y));
                                }
                            }
                            else
                            {
                                if (memberrangeBoundary.Width != 1 || memberrangeBoundary.Height != 1)
                                {
                                    tmpMemberRange.Cells[memberrangeBoundary.Y] = new Prism.Core.GridServices.Matrix.MergedCell(LayoutDirection.horizontal, memberrangeBoundary);
                                }
                                else
                                {
                                    tmpMemberRange.Cells[memberrangeBoundary.Y] = new Prism.Core.GridServices.Matrix.SingleSizedCell(LayoutDirection.horizontal, memberrangeBoundary.X, memberrangeBoundary.Y);
                                }
                            }

                            this.populateFromSplit[slicerInCollectionIndex] = false;

                            // Once the old member range has cells, its slicer range is resized to
                            // enclose it. Under a custom parent range, the width runs from this
                            // range's start to the parent's right edge; for example, a parent at
                            // X=1 with width 5 and this range at X=3 give 3. Otherwise the slicer
                            // range's own width is used.
                            if (tmpMemberRange.HasCells())
                            {
                                int levelInCurrentRange = 0;
                                if (tmpRange.ParentSlicerRange is CustomSlicerRange)
                                {
                                    levelInCurrentRange = (tmpRange.ParentSlicerRange.StartingPoint.X + tmpRange.ParentSlicerRange.Width) - tmpRange.StartingPoint.X;
                                }
                                else
                                {
                                    levelInCurrentRange = tmpRange.Width;
                                }

                                // The height reaches the bottom edge of the old range's cell at
                                // its starting row when that cell exists. Otherwise it runs from
                                // the slicer range start to the member range start inclusive.
                                if (tmpMemberRange.Cells.ContainsKey(tmpMemberRange.StartingPoint.Y) == true)
                                {
                                    memberrangeBoundary = new Rectangle(new Point(tmpRange.StartingPoint.X, tmpRange.StartingPoint.Y), new Size(levelInCurrentRange,
                                        tmpMemberRange.Cells[tmpMemberRange.StartingPoint.Y].GetRectangle().Y + tmpMemberRange.Cells[tmpMemberRange.StartingPoint.Y].GetRectangle().Height - tmpRange.StartingPoint.Y));
                                }
                                else
                                {
                                    memberrangeBoundary = new Rectangle(new Point(tmpRange.StartingPoint.X, tmpRange.StartingPoint.Y), new Size(levelInCurrentRange, tmpMemberRange.StartingPoint.Y - tmpRange.StartingPoint.Y + 1));
                                }

                                // The slicer range's cell at its starting row is replaced, and its
                                // start then moves to the marker, so the next closure measures
                                // from the new record.
                                tmpRange.Cells.Remove(tmpRange.StartingPoint.Y);
                                tmpRange.Cells.Add(tmpRange.StartingPoint.Y, new Prism.Core.GridServices.Matrix.MergedCell(tmpMemberRange.Direction, memberrangeBoundary));
                                currentSlicerRange.StartingPoint = new Point(this.marker.X, this.marker.Y);
                                mr.IsRepeated(false);
                            }
                        }
                        else
                        {
                            // Horizontal mirror: the span runs from the open range's start column
                            // up to, but not including, marker.X, with the old range's height.
                            // Cells are keyed by column and added only when that column has no
                            // entry yet.
                            memberrangeBoundary = new Rectangle(new Point(this.currentRangeInSlicerPosition[slicerInCollectionIndex].X, this.currentRangeInSlicerPosition[slicerInCollectionIndex].Y), new Size(this.marker.X - this.currentRangeInSlicerPosition[slicerInCollectionIndex].X, this.currentRangeInSlicer[slicerInCollectionIndex].Height));
                            Point dupCell = Point.Empty;
                            for (int y = memberrangeBoundary.Top; y < memberrangeBoundary.Top + memberrangeBoundary.Height; y++)
                            {
                                for (int x = memberrangeBoundary.Left; x < (memberrangeBoundary.Left + memberrangeBoundary.Width); x++)
                                {
                                    if (y != memberrangeBoundary.Top || x != memberrangeBoundary.Left)
                                    {
                                        this.report.Matrix.InsertRangePointer(y, x, this.currentRangeInSlicerPosition[slicerInCollectionIndex].Y, this.currentRangeInSlicerPosition[slicerInCollectionIndex].X);
                                    }
                                }
                            }

                            if (!tmpMemberRange.Cells.ContainsKey(memberrangeBoundary.X))
                            {
                                Prism.Core.GridServices.Matrix.IFormattedCell cell = null;
                                if (memberrangeBoundary.Width != 1 || memberrangeBoundary.Height != 1)
                                {
                                    // A merged horizontal cell shows its text at the span's first
                                    // column, on the row one past the level field's position.
                                    cell = new Prism.Core.GridServices.Matrix.MergedCell(this.direction, memberrangeBoundary);
                                    dupCell = new Point(memberrangeBoundary.X, tmpMemberRange.LevelRange.FieldRange.Position + 1);
                                    cell.DisplayedTextPosition = dupCell;
                                    tmpMemberRange.Cells.Add(memberrangeBoundary.X, cell);


                                }
                                else
                                {
                                    cell = new Prism.Core.GridServices.Matrix.SingleSizedCell(this.direction, memberrangeBoundary.X, memberrangeBoundary.Y);
                                    tmpMemberRange.Cells.Add(memberrangeBoundary.X, cell);
                                }

                            }

                            this.populateFromSplit[slicerInCollectionIndex] = false;

                            if (tmpMemberRange.HasCells())
                            {
                                tmpRange = tmpMemberRange.SlicerRange;
                                int levelInCurrentRange = 0;
                                // Under a custom parent range, the height runs from this range's
                                // start row to the parent's bottom edge; otherwise the slicer
                                // range's height is used.
                                if (tmpRange.ParentSlicerRange is CustomSlicerRange)
                                {
                                    levelInCurrentRange = (tmpRange.ParentSlicerRange.StartingPoint.Y + tmpRange.ParentSlicerRange.Height) - tmpRange.StartingPoint.Y;
                                }
                                else
                                {
                                    levelInCurrentRange = tmpRange.Height;
                                }

                                int width = 0;
                                // The width reaches the right edge of the old range's cell at its
                                // starting column when present. Otherwise it runs from the slicer
                                // range start to the member range start inclusive.
                                if (tmpMemberRange.Cells.ContainsKey(tmpMemberRange.StartingPoint.X))
                                {
                                    int xEdge = tmpMemberRange.Cells[tmpMemberRange.StartingPoint.X].GetRectangle().X + tmpMemberRange.Cells[tmpMemberRange.StartingPoint.X].GetRectangle().Width;
                                    width = xEdge - tmpRange.StartingPoint.X;
                                    memberrangeBoundary = new Rectangle(new Point(tmpRange.StartingPoint.X, tmpRange.StartingPoint.Y), new Size(width, levelInCurrentRange));
                                }
                                else
                                {
                                    memberrangeBoundary = new Rectangle(new Point(tmpRange.StartingPoint.X, tmpRange.StartingPoint.Y), new Size((tmpMemberRange.StartingPoint.X - tmpRange.StartingPoint.X) + 1, levelInCurrentRange));
                                }



                                tmpRange.Cells.Remove(tmpRange.StartingPoint.X);
                                if (memberrangeBoundary.Width != 1 || memberrangeBoundary.Height != 1)
                                {
                                    tmpRange.Cells.Add(tmpRange.StartingPoint.X, new Prism.Core.GridServices.Matrix.MergedCell(tmpRange.Direction, memberrangeBoundary));
                                }
                                else
                                {
                                    tmpRange.Cells.Add(tmpRange.StartingPoint.X, new Prism.Core.GridServices.Matrix.SingleSizedCell(tmpRange.Direction, memberrangeBoundary.X, memberrangeBoundary.Y));
                                }

                                currentSlicerRange.StartingPoint = new Point(this.marker.X, this.marker.Y);
                                mr.IsRepeated(false);
                            }
                        }

                        // The footer must be reserved before the new position is stored.
                        // FooterSpawner may move the marker, and the new range is then placed
                        // after the footer.
                        this.FooterSpawner(slicerInCollectionIndex, memberrangeBoundary);
                        this.currentRangeInSlicerPosition[slicerInCollectionIndex] = new Point(this.marker.X, this.marker.Y);

                        // The slicer range start is pulled forward to the marker if it lags
                        // behind, so its next span does not overlap cells already closed.
                        if (tmpMemberRange.HasCells())
                        {
                            if (this.direction == LayoutDirection.vertical)
                            {
                                if (tmpRange.StartingPoint.Y < this.marker.Y)
                                {
                                    tmpRange.StartingPoint = new Point(tmpRange.StartingPoint.X, this.marker.Y);
                                }
                            }
                            else
                            {
                                if (tmpRange.StartingPoint.X < this.marker.X)
                                {
                                    tmpRange.StartingPoint = new Point(this.marker.X, tmpRange.StartingPoint.Y);
                                }
                            }
                        }

                        // mr becomes the open range, is written at the marker, and gets its answer
                        // rows registered against its level field.
                        this.currentRangeInSlicer[slicerInCollectionIndex] = mr;
                        this.report.Matrix[this.marker.Y, this.marker.X] = mr;

                        mr.StartingPoint = new Point(this.marker.X, this.marker.Y);
                        report.AddSetInfoAnswerRows(mr, tmpLevelRange, new Point(this.marker.X, this.marker.Y));
                    }
                    else // This range does not need modified as it is the same value or it has no cells, but we need to map the range to maintain the table structure
                    {
                        // The member is unchanged, so only a pointer to the open range's origin is
                        // written. Lookups in this record still resolve to the grouped cell.
                        this.report.Matrix.InsertRangePointer(this.marker.Y, this.marker.X, this.currentRangeInSlicerPosition[slicerInCollectionIndex].Y, this.currentRangeInSlicerPosition[slicerInCollectionIndex].X);
                    }

                    this.lastMemberRangeUniqueNames[index] = mr.Member.UniqueName;
                    this.lastMemberRangeCoordinates[index] = new Point(this.marker.X, this.marker.Y);
                }
            }

            // The record key maps to the marker row (vertical) or column (horizontal). Only the
            // first occurrence of a key is kept.
            this.currentRecordValue = recordValue;

            if (this.direction == LayoutDirection.vertical)
            {
                if (!this.recordValues.ContainsKey(recordValue))
                {
                    this.recordValues.Add(recordValue, this.marker.Y);
                }
            }
            else
            {
                if (!this.recordValues.ContainsKey(recordValue))
                {
                    this.recordValues.Add(recordValue, this.marker.X);
                }
            }
            // The section grows by one record only if some range was placed. IncrementOneRecord
            // does the same step on request.
            if (needsMaintenance == true)
            {
                if (this.direction == LayoutDirection.vertical)
                {
                    this.height += 1;
                }
                else
                {
                    this.width += 1;
                }
            }
        }


        /// <summary>
        /// Concatenates, with no separator, the member unique names of each key-list entry that
        /// holds a MemberRange in the bucket, in key-list order. Keys that are missing or hold
        /// other values are skipped.
        /// </summary>
        internal string CreateUniqueName(Hashtable bucket)
        {
            StringBuilder sb = new StringBuilder();

            MemberRange mr = null;
            for (int i = 0; i < this.KeyList.Length; i++)
            {
                mr = bucket[this.keyList[i]] as MemberRange;
                if (mr != null)
                {
                    sb.Append((bucket[this.keyList[i]] as MemberRange).Member.UniqueName);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Like CreateUniqueName, but also writes each name into memberRangeUniqueNames, packed
        /// from slot 0 in key-list order. The array must hold at least as many slots as the bucket
        /// has matching keys, and each matching key must hold a MemberRange.
        /// </summary>
        internal string CreateTemporaryUniqueName(Hashtable bucket, ref string[] memberRangeUniqueNames)
        {
            StringBuilder sb = new StringBuilder();

            int traverseIndex = 0;
            for (int i = 0; i < this.KeyList.Length; i++)
            {
                if (bucket.ContainsKey(this.keyList[i]))
                {
                    memberRangeUniqueNames[traverseIndex] = (bucket[this.keyList[i]] as MemberRange).Member.UniqueName;
                    sb.Append(memberRangeUniqueNames[traverseIndex]);
                    traverseIndex++;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns true at the first key-list entry whose value in memberRanges is a
        /// CalculationRange.
        /// </summary>
        internal bool ContainsCalculationRange(Hashtable memberRanges)
        {
            for (int i = 0; i < this.KeyList.Length; i++)
            {
                if (memberRanges.ContainsKey(this.keyList[i]) && memberRanges[this.keyList[i]] is CalculationRange)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the row or column stored by MaintainTableStructure for the key. The Dictionary
        /// indexer throws KeyNotFoundException for an unknown key, so ContainsRecordValue can be
        /// checked first.
        /// </summary>
        internal int GetRecordValue(string keyValue)
        {
            return this.recordValues[keyValue];
        }

        internal void IncrementOneRecord()
        {
            if (this.direction == LayoutDirection.vertical)
                this.height += 1;
            else
                this.width += 1;
        }

        /// <summary>
        /// Looks at the slicer after the one whose span just closed; with one slicer, it looks at
        /// that same slicer. When the closed slicer is the last of several, there is no slicer
        /// after it and no footer is added. For example, with 3 slicers, index 1 checks slicer 2
        /// and index 2 checks none. Space is reserved only if that slicer's range has a footer.
        /// </summary>
        internal void FooterSpawner(int index, Rectangle rangeBoundary)
        {
            ISlicer slicerAfter = null;
            if (this.slicers.Count == 1)
            {
                slicerAfter = this.slicers[0];
            }
            else if (this.slicers.Count > 1 && index + 1 < this.slicers.Count)
            {
                slicerAfter = this.slicers[index + 1];
            }

            if (slicerAfter != null)
            {
                SlicerRange subSlicerInSlicerAfter = this.report.Matrix.SlicerRanges[slicerAfter.UniqueID];
                if (subSlicerInSlicerAfter.ContainsFooter == true)
                {
                    if (this.direction == LayoutDirection.vertical)
                    {
                        IncrementFooterVertically(index, rangeBoundary, subSlicerInSlicerAfter);
                    }
                    else
                    {
                        IncrementFooterHorizontally(index, rangeBoundary, subSlicerInSlicerAfter);
                    }
                }
            }
        }

        /// <summary>
        /// First, each open range lacking a cell at the closed span's column has its span closed up
        /// to the marker. Ranges just placed at the marker column lose their populateFromSplit
        /// flag. Next, the marker and width skip past the footer's rows. Last, every slicer before
        /// the replicated index has its open range re-placed at the new marker column, deleting the
        /// old start cell when it was already closed, so outer groups repeat after the footer. For
        /// example, marker 10 and 2 footer rows give column 12. Every slot must hold a range.
        /// </summary>
        internal void IncrementFooterHorizontally(int indexRequiringReplication, Rectangle currentRange, SlicerRange sr)
        {
            for (int i = 0; i < this.slicers.Count; i++)
            {
                if (this.currentRangeInSlicer[i].Cells.ContainsKey(currentRange.X) == false)
                {
                    this.SetCurrentMemberRange(this.report.Matrix.SlicerRanges[this.slicers[i].UniqueID], i, this.direction);
                }

                if (this.currentRangeInSlicerPosition[i].X == this.marker.X && this.populateFromSplit[i] == true)
                {
                    this.populateFromSplit[i] = false;
                }


            }

            this.width += sr.FooterRows.Count;
            this.marker.X += sr.FooterRows.Count;


            Point removal;
            Point replacement;
            int halt = indexRequiringReplication;

            for (int i = 0; i < halt; i++)
            {
                if (this.currentRangeInSlicerPosition[i].X < this.marker.X && this.populateFromSplit[i] == false)
                {
                    removal = this.currentRangeInSlicerPosition[i];

                    (this.report.Matrix[removal.Y, removal.X] as MemberRange).Cells.Remove(removal.X);
                    this.report.Matrix[removal.Y, removal.X] = null;

                }
                this.currentRangeInSlicerPosition[i] = new Point(this.marker.X, this.currentRangeInSlicerPosition[i].Y);
                replacement = this.currentRangeInSlicerPosition[i];

                this.report.Matrix[replacement.Y, replacement.X] = this.currentRangeInSlicer[i];
                this.populateFromSplit[i] = true;

            }
        }


        /// <summary>
        /// Vertical mirror of IncrementFooterHorizontally. Spans are keyed and compared by row, the
        /// marker and height skip the footer's row count, and earlier slicers' open ranges are
        /// re-placed on the new marker row.
        /// </summary>
        internal void IncrementFooterVertically(int indexRequiringReplication, Rectangle currentRange, SlicerRange sr)
        {
            for (int i = 0; i < this.slicers.Count; i++)
            {
                if (this.currentRangeInSlicer[i].Cells.ContainsKey(currentRange.Y) == false)
                {
                    this.SetCurrentMemberRange(this.report.Matrix.SlicerRanges[this.slicers[i].UniqueID], i, this.direction);
                }

                if (this.currentRangeInSlicerPosition[i].Y == this.marker.Y && this.populateFromSplit[i] == true)
                {
                    this.populateFromSplit[i] = false;
                }


            }

            this.height += sr.FooterRows.Count;
            this.marker.Y += sr.FooterRows.Count;


            Point removal;
            Point replacement;
            int halt = indexRequiringReplication;

            for (int i = 0; i < halt; i++)
            {
                if (this.currentRangeInSlicerPosition[i].Y < this.marker.Y && this.populateFromSplit[i] == false)
                {
                    removal = this.currentRangeInSlicerPosition[i];

                    (this.report.Matrix[removal.Y, removal.X] as MemberRange).Cells.Remove(removal.Y);
                    this.report.Matrix[removal.Y, removal.X] = null;

                }
                this.currentRangeInSlicerPosition[i] = new Point(this.currentRangeInSlicerPosition[i].X, this.marker.Y);
                replacement = this.currentRangeInSlicerPosition[i];

                this.report.Matrix[replacement.Y, replacement.X] = this.currentRangeInSlicer[i];
                this.populateFromSplit[i] = true;

            }
        }


        /// <summary>
        /// Closes the open span in one slot up to the marker without placing anything new.
        /// Vertically, the height is marker.Y minus the start row, and the width is 1 for a
        /// one-wide slicer range, otherwise the range's own width. For example, a start at (2,3)
        /// with marker.Y 6 gives height 3. Horizontally the axes swap. A cell is added only if none
        /// exists yet at that key.
        /// </summary>
        internal void SetCurrentMemberRange(SlicerRange slicerRange, int slicerIndex, LayoutDirection direction)
        {
            Rectangle memberrangeBoundary = new Rectangle(new Point(-1, -1), new Size(-1, -1));

            if (direction == LayoutDirection.vertical)
            {
                if (slicerRange.Width == 1)
                {
                    memberrangeBoundary = new Rectangle(new Point(this.currentRangeInSlicerPosition[slicerIndex].X, this.currentRangeInSlicerPosition[slicerIndex].Y), new Size(1, this.marker.Y - this.currentRangeInSlicerPosition[slicerIndex].Y));
                }
                else
                {
                    memberrangeBoundary = new Rectangle(new Point(this.currentRangeInSlicerPosition[slicerIndex].X, this.currentRangeInSlicerPosition[slicerIndex].Y), new Size(this.currentRangeInSlicer[slicerIndex].Width, this.marker.Y - this.currentRangeInSlicerPosition[slicerIndex].Y));
                }
                if (!this.currentRangeInSlicer[slicerIndex].Cells.ContainsKey(memberrangeBoundary.Y)) // see if the lower coordinate exists
                {
                    if (memberrangeBoundary.Width != 1 || memberrangeBoundary.Height != 1)
                    {
                        this.currentRangeInSlicer[slicerIndex].Cells.Add(memberrangeBoundary.Y, new Prism.Core.GridServices.Matrix.MergedCell(LayoutDirection.vertical, memberrangeBoundary));
                    }
                    else
                    {
                        this.currentRangeInSlicer[slicerIndex].Cells.Add(memberrangeBoundary.Y, new Prism.Core.GridServices.Matrix.SingleSizedCell(LayoutDirection.vertical, memberrangeBoundary.X, memberrangeBoundary.Y));
                    }
                }
            }
            else if (direction == LayoutDirection.horizontal)
            {
                if (slicerRange.Height == 1)
                {
                    memberrangeBoundary = new Rectangle(new Point(this.currentRangeInSlicerPosition[slicerIndex].X, this.currentRangeInSlicerPosition[slicerIndex].Y), new Size(this.marker.X - this.currentRangeInSlicerPosition[slicerIndex].X, 1));
                }
                else
                {
                    memberrangeBoundary = new Rectangle(new Point(this.currentRangeInSlicerPosition[slicerIndex].X, this.currentRangeInSlicerPosition[slicerIndex].Y), new Size(this.marker.X - this.currentRangeInSlicerPosition[slicerIndex].X, this.currentRangeInSlicer[slicerIndex].Height));
                }

                if (!this.currentRangeInSlicer[slicerIndex].Cells.ContainsKey(memberrangeBoundary.X))
                {
                    if (memberrangeBoundary.Width != 1 || memberrangeBoundary.Height != 1)
                    {
                        this.currentRangeInSlicer[slicerIndex].Cells.Add(memberrangeBoundary.X, new Prism.Core.GridServices.Matrix.MergedCell(LayoutDirection.horizontal, memberrangeBoundary));
                    }
                    else
                    {
                        this.currentRangeInSlicer[slicerIndex].Cells.Add(memberrangeBoundary.X, new Prism.Core.GridServices.Matrix.SingleSizedCell(LayoutDirection.horizontal, memberrangeBoundary.X, memberrangeBoundary.Y));
                    }
                }
            }
        }

        /// <summary>
        /// Closes the span of every member range still open at the end of the section.
        /// </summary>
        internal void CompleteLayout()
        {
            // The marker is moved to the end of the laid-out body, so the final spans run through
            // the last record.
            if (this.direction == LayoutDirection.vertical)
            {
                this.marker.X = this.location.X;
                this.marker.Y = this.location.Y + this.height;
            }
            else
            {
                this.marker.X = this.location.X + this.width;
                this.marker.Y = this.location.Y;
            }
            // The null check covers a section whose tracking arrays were never allocated. Empty
            // slots are skipped because they have no span to close.
            for (int i = 0; this.currentRangeInSlicer != null && i < this.slicers.Count; i++)
            {
                if (this.currentRangeInSlicer[i] != null)
                {
                    this.SetCurrentMemberRange(this.report.Matrix.SlicerRanges[this.slicers[i].UniqueID], i, this.direction);
                }
            }
        }

        /// <summary>
        /// Returns true only when otherBucket has an entry for every slicer's UniqueID; tmpBucket
        /// is not consulted. With no slicers it returns true.
        /// </summary>
        internal bool SlicerBucketContainsAllSlicers(Hashtable tmpBucket, Hashtable otherBucket)
        {
            int allLevels = this.slicers.Count;
            for (int i = 0; i < this.slicers.Count; i++)
            {
                if (otherBucket.ContainsKey(this.slicers[i].UniqueID))
                {
                    allLevels--;
                }
            }

            if (allLevels == 0)
                return true;
            else
                return false;
        }


        internal bool ContainsRecordValue(string key)
        {
            return this.recordValues.ContainsKey(key);
        }

        /// <summary>
        /// Adding or removing a slicer rebuilds the key list and resets all tracking arrays and
        /// record values, because their sizes depend on the slicer count.
        /// </summary>
        internal void AddSlicer(ISlicer slicer)
        {
            this.slicers.Add(slicer);
            this.AnalyzeSlicerHierarchy();
        }

        /// <summary>
        /// Only inserts the slicer. The key list and tracking arrays keep their old sizes until
        /// AddSlicer, RemoveSlicer or RestartLayout runs.
        /// </summary>
        internal void InsertSlicer(ISlicer slicer, int index)
        {
            this.slicers.Insert(index, slicer);
        }

        internal void RemoveSlicer(ISlicer slicer)
        {
            this.slicers.Remove(slicer);
            this.AnalyzeSlicerHierarchy();
        }

        /// <summary>
        /// Matches by the dimension's UniqueName string, not by object identity.
        /// </summary>
        public bool ContainsDimensionality(IDimension dimension)
        {
            if (this.slicers.Count == 0)
                return false;

            for (int i = 0; i < this.slicers.Count; i++)
            {
                if (this.slicers[i].Dimensionality.UniqueName == dimension.UniqueName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gives every per-slicer tracking array a fresh empty copy while keeping the key list and
        /// record values. With no slicers, the previous arrays are left in place.
        /// </summary>
        public override void RestartLayout()
        {
            base.RestartLayout();
            if (this.slicers.Count > 0)
            {
                this.currentRangeInSlicer = new MemberRange[this.slicers.Count];
                this.currentRangeInSlicerPosition = new Point[this.slicers.Count];
                this.populateFromSplit = new bool[this.slicers.Count];
                this.currentRangesInSection = new MemberRange[this.slicers.Count];
                this.newMemberRangeInRecord = new bool[this.slicers.Count];
            }
        }

        #region Analysis

        /// <summary>
        /// Builds the key list from every slicer level and sizes all tracking state. The per-slicer
        /// arrays get one slot per slicer, and the last-member arrays get one slot per key. Two
        /// slicer levels producing the same key make Hashtable.Add throw ArgumentException. Record
        /// values and the current record value are cleared, so any recorded coordinates are lost.
        /// </summary>
        internal override void AnalyzeSlicerHierarchy()
        {


            this.currentRecordValue = string.Empty;
            this.keyTable = new Hashtable();


            ArrayList list = new ArrayList();
            for (int i = 0; i < this.slicers.Count; i++)
            {
                for (int j = 0; j < this.slicers[i].Dimensionality.Levels.Count; j++)
                {
                    this.keyTable.Add(this.slicers[i].UniqueID + this.slicers[i].Dimensionality.Levels[j].UniqueName, null);
                    list.Add(this.slicers[i].UniqueID + this.slicers[i].Dimensionality.Levels[j].UniqueName);
                }
            }

            this.keyList = null;
            this.keyList = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                this.keyList[i] = list[i] as string;
            }

            this.memberRangeInstances = new Hashtable(this.keyList.Length);
            this.memberRangePositions = new Hashtable(this.keyList.Length);

            this.currentRangeInSlicer = new MemberRange[this.slicers.Count];
            this.currentRangeInSlicerPosition = new Point[this.slicers.Count];
            this.populateFromSplit = new bool[this.slicers.Count];
            this.newMemberRangeInRecord = new bool[this.slicers.Count];
            this.currentRangesInSection = new MemberRange[this.slicers.Count];

            this.lastMemberRangeUniqueNames = new string[this.keyList.Length];
            this.lastMemberRangeCoordinates = new Point[this.keyList.Length];

            this.lastDimensionBuckets = new Hashtable(this.keyList.Length);

            // (-1,-1) marks a key position with no coordinate recorded yet.
            for (int i = 0; i < this.keyList.Length; i++)
            {
                this.lastMemberRangeCoordinates[i] = new Point(-1, -1);
            }


            this.currentRecordValue = string.Empty;
            this.recordValues = new Dictionary<string, int>();

            this.keyTable = new Hashtable();

        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// Empties the key table and the slicer container, and drops the last-member names and the
        /// panel reference.
        /// </summary>
        public void Dispose()
        {
            this.keyTable.Clear();
            this.slicers.Clear();

            this.lastMemberRangeUniqueNames = null;

            this.panel = null;



        }

        #endregion
    }
}
