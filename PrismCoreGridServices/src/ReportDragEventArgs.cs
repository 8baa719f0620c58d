/*
 * Carries the state of a drag over the report: the dragged data, the preview rectangle, the insert
 * mode and the layout direction. All of these are fixed at construction and read-only afterwards.
 */
using System.Drawing;
using Prism.Runtime.Common.DragAndDrop;

namespace Prism.Core.GridServices
{
	public class ReportDragEventArgs:System.EventArgs
	{
		protected bool isValid = false;
		protected Rectangle dragOverRect;
		protected SlicerInsertMode dragOverMode;
		protected LayoutDirection direction;
		protected DragData dragData;

		/// <summary>
		/// This constructor always marks the drag as valid; the other one takes validity from the
		/// caller.
		/// </summary>
		public ReportDragEventArgs(DragData dragData, int x, int y, int width, int height, SlicerInsertMode previewMode, LayoutDirection direction)
		{
			// The rectangle is built from x, y, width and height, so DragOverRect.Right equals x
			// plus width.
			this.dragOverRect = new Rectangle(x, y, width, height);
			this.dragOverMode = previewMode;
			this.direction = direction;
			this.dragData = dragData;
			this.isValid = true;
		}

		public ReportDragEventArgs(DragData dragData, int x, int y, int width, int height, SlicerInsertMode previewMode, LayoutDirection direction, bool isValid)
		{
			this.dragOverRect = new Rectangle(x, y, width, height);
			this.dragOverMode = previewMode;
			this.direction = direction;
			this.dragData = dragData;
			this.isValid = isValid;
		}

		public bool IsValid
		{
			get
			{
				return this.isValid;
			}
		}
		public Rectangle DragOverRect
		{
			get
			{
				return this.dragOverRect;
			}
		}
		public SlicerInsertMode DragOverMode
		{
			get
			{
				return this.dragOverMode;
			}
		}
		public LayoutDirection Direction
		{
			get
			{
				return this.direction;
			}
		}
		public DragData DragData
		{
			get
			{
				return this.dragData;
			}
		}
	}
}
