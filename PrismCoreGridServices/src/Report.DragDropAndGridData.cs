/*
 * Handles dragging slicers over the report grid and dropping them, and builds the ranges and grid
 * data the report shows. InitiateDragOver and InitiateDragDrop first ask IsDropAllowed whether the
 * pointer cell may take the dragged data. They then ask GetDragArgs for the cells to highlight and
 * the insert mode, and raise ReportDragOver or ReportDragDrop with those arguments. Both checks
 * read the dragged slicer's dimension and the matrix range under the pointer, and snap value or
 * empty cells to the nearest panel in the same way. GetMergeState steps a state machine that
 * compares existing member ranges with incoming grid rows. The factory, attach and refresh methods
 * style new ranges and push panel slicers into attached grid data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Slicers;
using Prism.Libraries.QuestionComposition.Data.Sets;
using Prism.Runtime.Common.DragAndDrop;

namespace Prism.Core.GridServices
{
    /// <summary>
    /// Represents a data grid report.
    /// </summary>
    public partial class Report
    {
        /// <summary>
        /// Checks whether the specified mouse move action is allowed or not.
        /// </summary>
        /// <param name="point">The location of the mouse pointer.</param>
        /// <returns>True if allowed; otherwise, false.</returns>
        public virtual bool IsDropAllowed(Point point, CellPositions cellPosition, DragData dragData)
        {
            // The drop is judged from the dragged slicer's dimension and the matrix range under
            // the pointer. These locals are filled in step by step, and any early return of false
            // refuses the drop.
            IMatrixRange range = null;
            ISlicer slicer = null;
            IDimension dimension = null;
            bool isExistingDimension = false;

            // A pointer that has no cell position never allows a drop.
            if (cellPosition.Equals(CellPositions.None))
                return false;

            object data = null;

            // Drag data comes either as an array, which is read by its first element, or as a
            // single Set. Any other data leaves data null and is refused below.
            if (dragData.Data is Array)
                data = (dragData.Data as object[])[0];
            else if (dragData.Data is Set)
                data = dragData.Data;
            
            // A Set gives its own slicer. A bare slicer is accepted only when it is the sole
            // element of the array, so dragging several slicers at once is refused.
            if (data is Set)
            {
                slicer = (data as Set).Slicer;
                dimension = slicer.Dimensionality;
            }
            else if (data is ISlicer)
            {
                if ((dragData.Data as Array).Length == 1)
                {
                    slicer = (data as ISlicer);
                    dimension = slicer.Dimensionality;
                }
                else
                    return false;
            }
            else
                return false;

            // Without a dimension there is nothing to place, so the drop is refused.
            if (dimension == null)
                return false;

            // Once the query has a data source, only slicers from that same data source may be
            // dropped.
            if (Query.DataSource != null && !slicer.DataSource.Equals(Query.DataSource))
                return false;

            // An existing dimension is one already laid out in the matrix. Further down, such a
            // dimension may only be dropped back onto its own dimension range.
            if (matrix.DimensionRanges.ContainsKey(dimension.UniqueName))
                isExistingDimension = true;

            // Matrix lookups take the row (Y) first, then the column (X).
            range = matrix.FindRangeFromPosition(point.Y, point.X);

            // A panel that has reached its maximum number of dimensions refuses a new dimension.
            // It still accepts moving a dimension it already holds.
            PanelRange panelRange = matrix.FindPanelRangeFromPosition(point.Y, point.X);
            if (panelRange != null)
            {                                
                if (!isExistingDimension && panelRange.HasReachedMaxDimensions())
                    return false;
            }

            // A value cell is not a drop target itself. The point is moved to the nearest panel
            // range cell for this cell position, and the cell position is inverted for that
            // panel's direction. An X of -1 from the search means no cell was found, and the range
            // stays the value range.
            if (range is ValueRange)
            {
                panelRange = matrix.FindNearestPanelRangeFromPosition(point.Y, point.X, cellPosition, out point);
                if (panelRange != null && point.X != -1)
                {
                    range = matrix.FindRangeFromPosition(point.Y, point.X);
                    cellPosition = InverseCellPosition(cellPosition, panelRange.Direction);
                }

            }

            // A drop on a panel cell is allowed when the body is empty. Otherwise it is allowed
            // only when no panel already holds the slicer's dimension.
            if (range is PanelRange)
            {                
                ReportPanel panel = (range as PanelRange).Panel;

                if (layout.Body.IsEmpty)
                    return true;
                else
                {
                    ReportPanel existingPanel = layout.FindPanelByDimension(slicer.Dimensionality);

                    if (existingPanel != null)
                        return false;
                    else
                        return true;
                }
            }

            // This is the dimension block the point lies in. It stays null when the point is in no
            // dimension range.
            DimensionRange dimensionRange = null;
            

            // For an empty cell, search for a dimension range whose rectangle contains the point.
            // Each miss resets dimensionRange to null, so it ends null when nothing matches.
            if (range == null)
            {
                int i;
                for (i = 0; i < matrix.DimensionRanges.Count; i++)
                {
                    dimensionRange = matrix.DimensionRanges[i];
                    System.Drawing.Rectangle area = dimensionRange.GetRectangle();

                    if (area.Contains(point))
                        break;
                    else
                        dimensionRange = null;
                }

                // When the point is outside every dimension range, it is snapped to the nearest
                // panel range and the search is repeated with the snapped point.
                if (dimensionRange == null)
                {
                    panelRange = matrix.FindNearestPanelRangeFromPosition(point.Y, point.X, cellPosition, out point);
                    if (panelRange != null && point.X != -1)
                    {
                        range = matrix.FindRangeFromPosition(point.Y, point.X);
                        cellPosition = InverseCellPosition(cellPosition, panelRange.Direction);

                        for (i = 0; i < matrix.DimensionRanges.Count; i++)
                        {
                            dimensionRange = matrix.DimensionRanges[i];

                            if (dimensionRange.GetRectangle().Contains(point))
                                break;
                            else
                                dimensionRange = null;

                        }
                    }

                }
            }
                
            // On a member header, a dimension already placed in a panel is accepted at once if the
            // member belongs to that same dimension. Otherwise the member's own dimension range is
            // used for the checks below.
            if (range is MemberRange)
            {
                ReportPanel panel = layout.FindPanelByDimension(slicer.Dimensionality);
                if ( panel != null && (range as MemberRange).SlicerRange.Slicer.Dimensionality.UniqueName.Equals(slicer.Dimensionality.UniqueName))
                    return true;

                dimensionRange = (range as MemberRange).LevelRange.DimensionRange;
            }

            // An existing dimension may only go back into the range of its own dimension, matched
            // by unique name. With no dimension range found, the drop is refused.
            if (isExistingDimension)
            {
                if (dimensionRange == null)
                    return false;
                else
                    return dimensionRange.Dimensionality.UniqueName.Equals(dimension.UniqueName);
            }

            // A new dimension dropped on a dimension range is checked by the range's size across
            // its direction. Sizes of one or more than two accept any point. A size of two accepts
            // only the first or last cell; for example, a vertical range at X=4 with width 2
            // accepts X=4 or X=5 and no other column.
            if (dimensionRange != null)
            {
                System.Drawing.Rectangle area = dimensionRange.GetRectangle();

                if (dimensionRange.Direction == LayoutDirection.vertical)
                {
                    if (area.Width == 1)
                        return true;
                    else if (area.Width == 2)
                    {
                        if (point.X == area.X)
                            return true;
                        else if (point.X == area.X + area.Width - 1)
                            return true;
                    }
                    else if (area.Width > 2)
                        return true;
                }
                else
                {
                    if (area.Height == 1)
                        return true;
                    else if (area.Height == 2)
                    {
                        if (point.Y == area.Y)
                            return true;
                        else if (point.Y == area.Y + area.Height - 1)
                            return true;
                    }
                    else if (area.Height > 2)
                        return true;
                }
            }

            // Every remaining case ends here and is refused, such as a value range that could not
            // be snapped.
            return false;
        }

        /// <summary>
        /// Builds the drag feedback: the matrix cells to highlight and the insert mode. It returns
        /// null when no case matches. InitiateDragOver and InitiateDragDrop call it only after
        /// IsDropAllowed has passed for their point.
        /// </summary>
        internal ReportDragEventArgs GetDragArgs(Point point, CellPositions cellPosition, DragData dragData)
        {
            ReportDragEventArgs args = null;
            // xy keeps the raw pointer cell, while point is replaced by the nearest range
            // position; the edge tests below use xy.
            Point xy = new Point(point.X, point.Y);
            // point becomes the nearest range position. An X of -1 here skips the same-dimension
            // cases further down.
            point = matrix.FindNearestRangePosition(point.Y, point.X);
            IMatrixRange range = matrix.FindRangeFromPosition(point.Y, point.X);
            ISlicer slicer = null;

            // Slicer extraction follows IsDropAllowed. It accepts a single-element slicer array, a
            // Set, or an object array whose first element is a Set or whose sole element is a
            // slicer. Other data leaves slicer null.
            if (dragData.Data is ISlicer[])
            {
                if ((dragData.Data as ISlicer[]).Length == 1)
                    slicer = (dragData.Data as ISlicer[])[0];
            }
            else if (dragData.Data is Set)
                slicer = (dragData.Data as Set).Slicer;
            else if (dragData.Data is object[])
            {
                // An object[] is read by its first element, as IsDropAllowed reads it.
                object data = (dragData.Data as object[])[0];
                if (data is Set)
                    slicer = (data as Set).Slicer;
                else if ((dragData.Data as object[]).Length == 1)
                    slicer = data as ISlicer;
            }

            DimensionRange dimensionRange = null;

            // Value cells are snapped to the nearest panel as in IsDropAllowed. On success xy is
            // overwritten with the snapped cell, and the edge tests below then use that cell.
            if (range is ValueRange)
            {
                PanelRange panelRange = matrix.FindNearestPanelRangeFromPosition(xy.Y, xy.X, cellPosition, out xy);
                if (panelRange != null && xy.X != -1)
                {
                    range = matrix.FindRangeFromPosition(xy.Y, xy.X);
                    cellPosition = InverseCellPosition(cellPosition, panelRange.Direction);
                }

            }
            else if (range == null)
            {
                for (int i = 0; i < matrix.DimensionRanges.Count; i++)
                {
                    System.Drawing.Rectangle area = matrix.DimensionRanges[i].GetRectangle();

                    if (area.Contains(xy))
                    {
                        dimensionRange = matrix.DimensionRanges[i];
                        break;
                    }
                }

                // Here the snapped position goes into clonedPoint, so xy keeps the raw pointer
                // cell for the edge tests below.
                if (dimensionRange == null)
                {

                    Point clonedPoint = new Point(xy.X, xy.Y);
                    PanelRange panelRange = matrix.FindNearestPanelRangeFromPosition(xy.Y, xy.X, cellPosition, out clonedPoint);
                    if (panelRange != null && clonedPoint.X != -1)
                    {
                        range = matrix.FindRangeFromPosition(clonedPoint.Y, clonedPoint.X);
                        cellPosition = InverseCellPosition(cellPosition, panelRange.Direction);

                        for (int i = 0; i < matrix.DimensionRanges.Count; i++)
                        {
                            dimensionRange = matrix.DimensionRanges[i];
                            
                            if (dimensionRange.GetRectangle().Contains(clonedPoint))
                                break;
                            else
                                dimensionRange = null;

                        }
                    }

                }
            }

            // On a member header, a custom slicer range, when present, takes the place of the
            // member's own slicer range in choosing the dimension range.
            if (range is MemberRange )
            {
                SlicerRange slicerRange = (range as MemberRange).SlicerRange;                

                if ((range as MemberRange).CustomSlicerRange != null)
                {   
                    slicerRange = (range as MemberRange).CustomSlicerRange;
                    dimensionRange = slicerRange.DimensionRange;
                }
                else
                    dimensionRange = (range as MemberRange).SlicerRange.DimensionRange;

            }

            

            if (dimensionRange != null)
            {
                System.Drawing.Rectangle area = dimensionRange.GetRectangle();

                // When the target range holds the dragged slicer's own dimension, the drop
                // reorders members or replaces the set. When it holds a different dimension, a new
                // dimension is placed before or after the range.
                if (dimensionRange.Dimensionality.UniqueName.Equals(slicer.Dimensionality.UniqueName))
                {
                    // moving within the same dimension range 
                    if (point.X != -1)
                    {
                        // When the dimension's set uses a member slicer, the target is a single
                        // member row or column. Otherwise the whole range is marked for Replace.
                        if ((FindSetByDimensionality(dimensionRange.Dimensionality).Slicer as MemberSlicer) != null)
                        {
                            #region If dimension range has split by member slicer
                            if (range is MemberRange)
                            {
                                // Member cells are keyed by row in vertical ranges and by column
                                // in horizontal ones.
                                if (dimensionRange.Direction.Equals(LayoutDirection.vertical))
                                {
                                    if ((range as MemberRange).Cells.ContainsKey(point.Y))
                                    {
                                        System.Drawing.Rectangle memberArea = (range as MemberRange).Cells[point.Y].GetRectangle();

                                        // A member one row tall goes by cell position: a top
                                        // position gives BeforeMember, a middle one ReplaceMember
                                        // and a bottom one AfterMember. For a taller member, a raw
                                        // pointer on its top row gives BeforeMember, and anything
                                        // else gives AfterMember at its last row. For example, a
                                        // member at Y=3 with height 2 yields row 4 for
                                        // AfterMember.
                                        if (memberArea.Height == 1)
                                        {
                                            if (cellPosition == CellPositions.LeftTop || cellPosition == CellPositions.CenterTop || cellPosition == CellPositions.RightTop)
                                                return new ReportDragEventArgs(dragData, area.Left, memberArea.Y, area.Width, 1, SlicerInsertMode.BeforeMember, dimensionRange.Direction);
                                            if (cellPosition == CellPositions.LeftMiddle || cellPosition == CellPositions.CenterMiddle || cellPosition == CellPositions.RightMiddle)
                                                return new ReportDragEventArgs(dragData, area.Left, memberArea.Y, area.Width, 1, SlicerInsertMode.ReplaceMember, dimensionRange.Direction);
                                            if (cellPosition == CellPositions.LeftBottom || cellPosition == CellPositions.CenterBottom || cellPosition == CellPositions.RightBottom)
                                                return new ReportDragEventArgs(dragData, area.Left, memberArea.Y, area.Width, 1, SlicerInsertMode.AfterMember, dimensionRange.Direction);
                                        }
                                        else
                                        {
                                            if (xy.Y.Equals(memberArea.Top))
                                                return new ReportDragEventArgs(dragData, area.Left, point.Y, area.Width, 1, SlicerInsertMode.BeforeMember, dimensionRange.Direction);
                                            else
                                                return new ReportDragEventArgs(dragData, area.Left, memberArea.Y + memberArea.Height - 1, area.Width, 1, SlicerInsertMode.AfterMember, dimensionRange.Direction);
                                        }
                                    }
                                }
                                else
                                {
                                    if ((range as MemberRange).Cells.ContainsKey(point.X))
                                    {
                                        System.Drawing.Rectangle memberArea = (range as MemberRange).Cells[point.X].GetRectangle();

                                        // A member one column wide has no replace case: left and
                                        // center positions give BeforeMember and right positions
                                        // give AfterMember. For a wider member, its left column
                                        // gives BeforeMember, and any other column gives
                                        // AfterMember at column Right - 1 (or Right when that is
                                        // 1).
                                        if (memberArea.Width == 1)
                                        {

                                            if (cellPosition == CellPositions.LeftTop || cellPosition == CellPositions.LeftMiddle || cellPosition == CellPositions.LeftBottom)
                                                return new ReportDragEventArgs(dragData, memberArea.X, area.Y, 1, area.Height, SlicerInsertMode.BeforeMember, dimensionRange.Direction);
                                            if (cellPosition == CellPositions.CenterTop || cellPosition == CellPositions.CenterMiddle || cellPosition == CellPositions.CenterBottom)
                                                return new ReportDragEventArgs(dragData, memberArea.X, area.Y, 1, area.Height, SlicerInsertMode.BeforeMember, dimensionRange.Direction);
                                            if (cellPosition == CellPositions.RightTop || cellPosition == CellPositions.RightMiddle || cellPosition == CellPositions.RightBottom)
                                                return new ReportDragEventArgs(dragData, memberArea.X, area.Y, 1, area.Height, SlicerInsertMode.AfterMember, dimensionRange.Direction);
                                        }
                                        else
                                        {
                                            if (xy.X.Equals(memberArea.Left))
                                                return new ReportDragEventArgs(dragData, memberArea.Left, area.Y, 1, area.Height, SlicerInsertMode.BeforeMember, dimensionRange.Direction);
                                            else
                                                return new ReportDragEventArgs(dragData, (memberArea.Right != 1 ? memberArea.Right - 1 : memberArea.Right), area.Y, 1, area.Height, SlicerInsertMode.AfterMember, dimensionRange.Direction);
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        #region If dimension range is not split by member slicer
                        else
                        {
                            // The whole dimension range is highlighted and its set is replaced.
                            return new ReportDragEventArgs(dragData, area.Left, area.Y, area.Width, area.Height, SlicerInsertMode.Replace, dimensionRange.Direction);
                        }
                        #endregion

                    }
                }
                else
                {
                    // different dimension, resulting new dimension
                    if (dimensionRange.Direction == LayoutDirection.vertical)
                    {
                        // A new dimension beside a vertical range depends on the range's width. At
                        // width 1, left and center positions give Before and right positions give
                        // After. At width 2, the first column gives Before and the last gives
                        // After.
                        if (area.Width == 1)
                        {
                            if (cellPosition == CellPositions.LeftTop || cellPosition == CellPositions.LeftMiddle || cellPosition == CellPositions.LeftBottom)
                                return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.Before, dimensionRange.Direction);
                            if (cellPosition == CellPositions.CenterTop || cellPosition == CellPositions.CenterMiddle || cellPosition == CellPositions.CenterBottom)
                                return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.Before, dimensionRange.Direction);
                            if (cellPosition == CellPositions.RightTop || cellPosition == CellPositions.RightMiddle || cellPosition == CellPositions.RightBottom)
                                return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.After, dimensionRange.Direction);

                        }
                        if (area.Width == 2)
                        {
                            if (xy.X == area.X)
                                return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.Before, dimensionRange.Direction);
                            else if (xy.X == area.X + area.Width - 1)
                                return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.After, dimensionRange.Direction);
                        }
                        // In wider ranges the edge columns behave as at width 2, and inner columns
                        // go to the nearer side. Because Right is exclusive, X=2 with width 5 has
                        // Right=7. There xy.X=4 gives 2 against 3, so Before, and xy.X=5 gives 3
                        // against 2, so After.
                        if (area.Width > 2)
                        {
                            if (xy.X == area.X)
                                return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.Before, dimensionRange.Direction);
                            else if (xy.X == area.X + area.Width - 1)
                                return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.After, dimensionRange.Direction);
                            else if (xy.X != area.X && area.X != area.X + area.Width - 1)
                            {
                                int dif1 = xy.X - area.X;
                                int dif2 = area.Right - xy.X;
                                if (dif1 < dif2)
                                    return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.Before, dimensionRange.Direction);
                                else
                                    return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.After, dimensionRange.Direction);
                            }
                        }
                    }
                    else
                    {
                        // Horizontal ranges use the same rules along rows. At height 1, top and
                        // middle positions give Before and bottom gives After.
                        if (area.Height == 1)
                        {
                            if (cellPosition == CellPositions.LeftTop || cellPosition == CellPositions.CenterTop || cellPosition == CellPositions.RightTop)
                                return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.Before, dimensionRange.Direction);
                            if (cellPosition == CellPositions.LeftMiddle || cellPosition == CellPositions.CenterMiddle || cellPosition == CellPositions.RightMiddle)
                                return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.Before, dimensionRange.Direction);
                            if (cellPosition == CellPositions.LeftBottom || cellPosition == CellPositions.CenterBottom || cellPosition == CellPositions.RightBottom)
                                return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.After, dimensionRange.Direction);

                        }
                        if (area.Height == 2)
                        {
                            if (xy.Y == area.Y)
                                return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.Before, dimensionRange.Direction);
                            else if (xy.Y == area.Y + area.Height - 1)
                                return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.After, dimensionRange.Direction);
                        }
                        // Inner rows go to the nearer side, with ties going After. For Y=1 with
                        // height 4, Bottom is 5. There xy.Y=2 gives 1 against 3, so Before, and
                        // xy.Y=3 gives 2 against 2, so After.
                        if (area.Height > 2)
                        {
                            if (xy.Y == area.Y)
                                return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.Before, dimensionRange.Direction);
                            else if (xy.Y == area.Y + area.Height - 1)
                                return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.After, dimensionRange.Direction);
                            else if (xy.Y != area.Y && area.Y != area.Y + area.Height - 1)
                            {
                                int dif1 = xy.Y - area.Y;
                                int dif2 = area.Bottom - xy.Y;
                                if (dif1 < dif2)
                                    return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.Before, dimensionRange.Direction);
                                else
                                    return new ReportDragEventArgs(dragData, area.X, area.Y, area.Width, area.Height, SlicerInsertMode.After, dimensionRange.Direction);
                            }
                        }
                    }

                }
            }
            
            // Only reached when no dimension case returned. A panel cell gives a one-by-one
            // Replace marker at the panel's location, and both directions differ only in the
            // direction passed.
            if (range is PanelRange)
            {                
                PanelRange panelRange = range as PanelRange;

                if (panelRange.Direction == LayoutDirection.vertical)
                    args = new ReportDragEventArgs(dragData, panelRange.Panel.Location.X, panelRange.Panel.Location.Y, 1, 1, SlicerInsertMode.Replace, panelRange.Direction);
                else
                    args = new ReportDragEventArgs(dragData, panelRange.Panel.Location.X, panelRange.Panel.Location.Y, 1, 1, SlicerInsertMode.Replace, panelRange.Direction);
            }

            
            // Null when nothing matched; the callers then raise no event.
            return args;

        }

        /// <summary>
        /// Raises the same arguments a refused drag-over sends: cell -1,-1, an empty size, mode
        /// None and a false flag, with no sender.
        /// </summary>
        public void InitiateInvalidDragOver(DragData dragData)
        {
            if (ReportDragOver != null)
                ReportDragOver(null, new ReportDragEventArgs(dragData, -1, -1, 0, 0, SlicerInsertMode.None, LayoutDirection.vertical, false));
        }

        /// <summary>
        /// The sender is the range under the raw pointer, while the arguments come from
        /// GetDragArgs.
        /// </summary>
        public void InitiateDragOver(Point point, CellPositions cellPosition, DragData dragData)
        {
            // For a refused position, listeners get the invalid marker so that any earlier
            // feedback can be cleared.
            if (!IsDropAllowed(point, cellPosition, dragData))
            {
                if (ReportDragOver != null)
                    ReportDragOver(null, new ReportDragEventArgs(dragData, -1, -1, 0, 0, SlicerInsertMode.None, LayoutDirection.vertical, false));

                return;
            }

            IMatrixRange range = matrix.FindRangeFromPosition(point.Y, point.X);
            ReportDragEventArgs args = GetDragArgs(point, cellPosition, dragData);

            if (args != null && ReportDragOver != null)
                ReportDragOver(range, args);
        }

        public void InitiateDragDrop(Point point, CellPositions cellPosition, DragData dragData)
        {
            // The verdict is taken on the raw pointer cell, before the snapping below changes
            // point and cellPosition.
            bool result = IsDropAllowed(point, cellPosition, dragData);            
            IMatrixRange range = matrix.FindRangeFromPosition(point.Y, point.X);

            // The snapping is repeated here so that the range passed as sender matches the
            // adjusted target.
            if (range is ValueRange)
            {
                PanelRange panelRange = matrix.FindNearestPanelRangeFromPosition(point.Y, point.X, cellPosition, out point);
                if (panelRange != null && point.X != -1)
                {
                    range = matrix.FindRangeFromPosition(point.Y, point.X);
                    cellPosition = InverseCellPosition(cellPosition, panelRange.Direction);
                }
            }
            else if (range == null)
            {
                range = null;
                // When the point lies in a dimension range, the first member of its first slicer
                // range stands in as the drop target. Otherwise, once no dimension range holds
                // it, the point is snapped to the nearest panel.
                for (int i = 0; i < matrix.DimensionRanges.Count; i++)
                {
                    if (matrix.DimensionRanges[i].GetRectangle().Contains(point))
                    {
                        range = (matrix.DimensionRanges[i].SlicerRanges[0].Children[0]) as MemberRange;
                        break;
                    }
                    else
                    {
                        // If the matrix has no dimension ranges, this loop does not run and range
                        // stays null.
                        if (i == matrix.DimensionRanges.Count - 1)
                        {
                           
                            PanelRange panelRange = matrix.FindNearestPanelRangeFromPosition(point.Y, point.X, cellPosition, out point);
                            if (panelRange != null && point.X != -1)
                            {
                                range = matrix.FindRangeFromPosition(point.Y, point.X);
                                cellPosition = InverseCellPosition(cellPosition, panelRange.Direction);
                            }
                        }

                    }

                }
            }

            // The arguments are computed from the possibly snapped point and cell position, not
            // the raw pointer; a refused drop raises nothing.
            ReportDragEventArgs args = result ? GetDragArgs(point, cellPosition, dragData) : null;

            // The event fires only for an allowed drop that produced arguments and has
            // subscribers.
            if (args != null && ReportDragDrop != null)
                ReportDragDrop(range, args);
        }

        /// <summary>
        /// Decides the next step of a merge that walks existing member ranges alongside incoming
        /// grid rows. A null input ends the walk: a missing row gives ReaderFinished, a missing
        /// member range gives IteratorFinished, and both missing give Finished.
        /// </summary>
        internal ReportMergeState GetMergeState(MemberRange memberRange, IMember gridDataRow, SlicerRange slicerRange, ReportMergeState oldState)
        {
            if (gridDataRow == null && memberRange != null)
                return ReportMergeState.ReaderFinished;
            else if (gridDataRow != null && memberRange == null)
                return ReportMergeState.IteratorFinished;
            else if (gridDataRow == null && memberRange == null)
                return ReportMergeState.Finished;

            // Member ranges are matched to rows by comparing the range key with the row's unique
            // name.
            string memberRangeUniqueName = memberRange.Key;
            string gridRowUniqueName = gridDataRow.UniqueName;

            // A match leads to IteratorReader from every listed state except Reader. From Reader
            // it leads to CreateMemberRanges when the slicer range already has a child under the
            // row's name.
            if (memberRangeUniqueName.Equals(gridRowUniqueName))
            {
                switch (oldState)
                {
                    case ReportMergeState.Start:
                        return ReportMergeState.IteratorReader;
                    case ReportMergeState.Iterator:
                        return ReportMergeState.IteratorReader;
                    case ReportMergeState.IteratorReader:
                        return ReportMergeState.IteratorReader;
                    case ReportMergeState.Reader:
                        if (slicerRange.Children.ContainsKey(gridRowUniqueName))
                            return ReportMergeState.CreateMemberRanges;
                        else
                            return ReportMergeState.IteratorReader;
                    case ReportMergeState.CreateMemberRanges:
                        return ReportMergeState.IteratorReader;
                }
            }
            else
            {
                // On a mismatch, Start and Iterator lead to Iterator and IteratorReader leads to
                // Reader. For example, old state IteratorReader with key "A" against row "B" gives
                // Reader.
                switch (oldState)
                {
                    case ReportMergeState.Start:
                        return ReportMergeState.Iterator;
                    case ReportMergeState.Iterator:
                        return ReportMergeState.Iterator;
                    case ReportMergeState.IteratorReader:
                        return ReportMergeState.Reader;
                    case ReportMergeState.Reader:
                        // From Reader, a row name already among the slicer range's children leads
                        // to CreateMemberRanges; an unknown name stays in Reader.
                        if (slicerRange.Children.ContainsKey(gridRowUniqueName))
                            return ReportMergeState.CreateMemberRanges;
                        else
                            return ReportMergeState.Reader;
                    case ReportMergeState.CreateMemberRanges:
                        // From CreateMemberRanges, a known child name moves back to Iterator; an
                        // unknown name leads to Reader.
                        if (slicerRange.Children.ContainsKey(gridRowUniqueName))
                            return ReportMergeState.Iterator;
                        else
                            return ReportMergeState.Reader;
                }

            }

            // A state not listed in either switch falls back to Start.
            return ReportMergeState.Start;

        }

        internal ValueRange CreateValueRange(string key)
        {
            // A null key becomes an empty string. The default, highlight and selection styles are
            // taken from the report's Styles by their text style keys.
            ValueRange valueRange = new ValueRange(key != null ? key : "");
            valueRange.DefaultStyle = Styles[StylesFactory.STYLE_DEFAULT_TEXT];
            valueRange.HighlightStyle = Styles[StylesFactory.STYLE_HIGHLIGHT_TEXT];
            valueRange.SelectionStyle = Styles[StylesFactory.STYLE_SELECTION_TEXT];
            return valueRange;
        }

        internal ValueRange CreateValueRange(object key)
        {
            // Same as the string overload, but the key is turned into text with ToString.
            ValueRange valueRange = new ValueRange(key != null ? key.ToString() : "");
            valueRange.DefaultStyle = Styles[StylesFactory.STYLE_DEFAULT_TEXT];
            valueRange.HighlightStyle = Styles[StylesFactory.STYLE_HIGHLIGHT_TEXT];
            valueRange.SelectionStyle = Styles[StylesFactory.STYLE_SELECTION_TEXT];
            return valueRange;
        }

        internal MemberRange CreateMemberRange(IMember member, SlicerRange slicerRange, DimensionRange dimensionRange, LevelRange levelRange)
        {
            // The style set is chosen by the direction the constructor gives: vertical ranges get
            // level header styles and others get level slicer header styles. Only afterwards is
            // the direction set to the dimension range's.
            MemberRange memberRange = new MemberRange(member, levelRange, slicerRange);

            if (memberRange.Direction == LayoutDirection.vertical)
            {
                memberRange.DefaultStyle = StylesFactory.GetNewPivotStyle(StylesFactory.STYLE_DEFAULT_LEVEL_HEADER);
                memberRange.HighlightStyle = StylesFactory.GetNewPivotStyle(StylesFactory.STYLE_HIGHLIGHT_LEVEL_HEADER);
                memberRange.SelectionStyle = StylesFactory.GetNewPivotStyle(StylesFactory.STYLE_SELECTION_LEVEL_HEADER);
            }
            else
            {
                memberRange.DefaultStyle = StylesFactory.GetNewPivotStyle(StylesFactory.STYLE_DEFAULT_LEVEL_SLICER_HEADER);
                memberRange.HighlightStyle = StylesFactory.GetNewPivotStyle(StylesFactory.STYLE_HIGHLIGHT_LEVEL_SLICER_HEADER);
                memberRange.SelectionStyle = StylesFactory.GetNewPivotStyle(StylesFactory.STYLE_SELECTION_LEVEL_SLICER_HEADER);
            }

            memberRange.Direction = dimensionRange.Direction;
            
            return memberRange;
        }

        internal MemberRange CreateMemberRange(IMember member, MemberRange parentRange, SlicerRange slicerRange, DimensionRange dimensionRange, LevelRange levelRange)
        {
            MemberRange memberRange = CreateMemberRange(member, slicerRange, dimensionRange, levelRange);

            // Builds the range as the base overload does, then adds it to the parent member
            // range's children.
            parentRange.Children.Add(memberRange);

            return memberRange;
        }

        internal MemberRange CreateMemberRange(IMember member, SlicerRange parentSlicerRange, SlicerRange slicerRange, DimensionRange dimensionRange, LevelRange levelRange)
        {
            MemberRange memberRange = CreateMemberRange(member, slicerRange, dimensionRange, levelRange);

            // The range records its parent slicer range and is added to that slicer range's
            // children.
            memberRange.ParentSlicerRange = parentSlicerRange;

            parentSlicerRange.Children.Add(memberRange);

            return memberRange;
        }

        /// <summary>
        /// Attaches the report's output to an <see cref="IGridData"/>. Once attached, GridData's refresh will trigger the refresh of this report.
        /// </summary>        
        public void AttachGridData(IGridData gridData)
        {
            // The grid data is registered, then its slicers and data are cleared before the axes
            // are rebuilt.
            attachedGridData.Add(gridData);
            gridData.ClearSlicers();
            gridData.ClearData();

            for (int j = 0; j < layout.Body.Panels.Count; j++)
            {
                ReportPanel panel = layout.Body.Panels[j] as ReportPanel;

                for (int i = 0; i < panel.Sections.Count; i++)
                {
                    ReportSection section = panel.Sections[i];

                    for (int k = 0; k < section.Slicers.Count; k++)
                    {
                        ISlicer slicer = section.Slicers[k];

                        // The first body panel's slicers go to axis 0 and every other panel's go
                        // to axis 1, in section and slicer order.
                        if (j == 0)
                            gridData.GetAxis(0).Slicers.Add(slicer);
                        else
                            gridData.GetAxis(1).Slicers.Add(slicer);

                    }
                }
            }

            // The slicers are refreshed once, after all of them have been added.
            gridData.RefreshSlicers();
        }

        /// <summary>
        /// Removes the attachment from the <see cref="IGridData"/> to this report.
        /// </summary>
        public void RemoveGridData(IGridData gridData)
        {
            // Removal works either by the grid data object or by its key.
            attachedGridData.Remove(gridData);
        }

        public void RemoveGridData(string gridDataKey)
        {
            attachedGridData.Remove(gridDataKey);
        }

        public void RefreshAttachedGridDataOnly(string gridDataKey)
        {
            // Does nothing when no grid data is attached or the matrix is empty. isRefreshed is
            // set only when population ran.
            if (attachedGridData.Count == 0 || matrix.IsEmpty)
                return;

            // Only the grid data stored under this key is populated from the matrix.
            GridData gridData = attachedGridData[gridDataKey] as GridData;
            gridData.PopulateFromMatrix();
            isRefreshed = true;
        }
        public void RefreshAttachedGridDataOnly()
        {  
            GridData gridData = null;
            // Every attached grid data is populated from the matrix. isRefreshed is set afterwards
            // even when none is attached.
            for (int i = 0; i < attachedGridData.Count; i++)
            {
                gridData = (attachedGridData[i] as GridData);
                gridData.PopulateFromMatrix();
            }

            isRefreshed = true;
        }

        internal void OnNewMemberRange(MemberRange memberRange, FieldRange field, Point xy)
        {
            // The event is raised only with subscribers, with the report as sender.
            if (ReportNewMemberRange != null)
                ReportNewMemberRange(this, new ReportNewMemberRangeEventArgs(memberRange, field, xy));
        }

        internal void OnNewRange(IMatrixRange range, FieldRange field, Point xy)
        {
            if (ReportNewRange != null)
            {

                // Before a new range is announced, a column or row header whose largest range is a
                // panel range has it cleared. Headers are indexed by xy.X and xy.Y, and this is
                // done only when there are subscribers.
                if (matrix.ColumnHeaders[xy.X] != null && matrix.ColumnHeaders[xy.X].MaxRange is PanelRange)
                    matrix.ColumnHeaders[xy.X].MaxRange = null;

                if (matrix.RowHeaders[xy.Y] != null && matrix.RowHeaders[xy.Y].MaxRange is PanelRange)
                    matrix.RowHeaders[xy.Y].MaxRange = null;

                // The argument constructor that takes a field is used only when a field is given.
                if (field != null)
                    ReportNewRange(this, new ReportNewRangeEventArgs(range, field, xy));
                else
                    ReportNewRange(this, new ReportNewRangeEventArgs(range, xy));
            }
        }
        internal void FireUnNewRange(IMatrixRange range, Point xy)
        {
            if (ReportNewRange != null)
            {
                // Clears headers the same way as OnNewRange, without the null checks on the
                // headers, then raises the event without a field.
                if (matrix.ColumnHeaders[xy.X].MaxRange is PanelRange)
                    matrix.ColumnHeaders[xy.X].MaxRange = null;

                if (matrix.RowHeaders[xy.Y].MaxRange is PanelRange)
                    matrix.RowHeaders[xy.Y].MaxRange = null;


                ReportNewRange(this, new ReportNewRangeEventArgs(range, xy));
            }

        }
        /// <summary>
        /// Gets the rectangle of current population.
        /// <para>This rectangular area represents the bounds that the report has populated grid's <see cref="GridAxis">axes</see>.</para>
        /// </summary>        
        public Rectangle GetCurrentPopulationRect()
        {
            // The width adds the vertical and horizontal panel widths, and the height adds their
            // heights, starting at 0,0. For example, a vertical panel 3 by 10 and a horizontal one
            // 5 by 2 give 8 by 12.
            PanelRange verticalRange = this.Matrix.FindPanelRangeByDirection(LayoutDirection.vertical);
            PanelRange horizontalRange = this.Matrix.FindPanelRangeByDirection(LayoutDirection.horizontal);

            int PanelVHeight = 0;
            int PanelVWidth = 0;
            int PanelHWidth = 0;
            int PanelHHeight = 0;

            PanelVHeight = verticalRange.Panel.Height;
            PanelVWidth = verticalRange.Panel.Width;
            // The vertical panel range is read directly, while a missing horizontal panel range
            // adds zero to both sides.
            if (horizontalRange != null)
            {
                PanelHWidth = horizontalRange.Panel.Width;
                PanelHHeight = horizontalRange.Panel.Height;
            }

            return new Rectangle(new Point(0, 0), new Size(PanelVWidth + PanelHWidth, PanelVHeight + PanelHHeight));
        }
    }
}
