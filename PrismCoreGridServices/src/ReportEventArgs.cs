using System.Drawing;

namespace Prism.Core.GridServices
{
	public partial class Report
	{
		#region Event handlers

		public delegate void ReportExecutionFinishedHandler(object sender, ReportExecutionFinishedEventArgs e);
		public delegate void ReportDragOverEventHandler(object sender, ReportDragEventArgs e);
		public delegate void ReportDragDropEventHandler(object sender, ReportDragEventArgs e);
		public delegate void ReportNewMemberRangeEventHandler(object sender, ReportNewMemberRangeEventArgs e);
		public delegate void ReportNewRangeEventHandler(object sender, ReportNewRangeEventArgs e);
		public delegate void ReportMetaDataModifiedEventHandler(object sender);

		#endregion
	}

	/// <summary>
	/// Tells that a member range was laid out at a grid cell, under the given field.
	/// </summary>
	public class ReportNewMemberRangeEventArgs : System.EventArgs
	{
		protected MemberRange memberRange;
		protected FieldRange field;
		protected Point position;

		public ReportNewMemberRangeEventArgs(MemberRange memberRange, FieldRange field, Point position)
		{
			this.memberRange = memberRange;
			this.field = field;
			this.position = position;
		}

		public MemberRange MemberRange
		{
			get { return this.memberRange; }
		}

		public FieldRange Field
		{
			get { return this.field; }
		}

		public Point Position
		{
			get { return this.position; }
		}
	}

	/// <summary>
	/// Tells that a range was laid out at a grid cell, under the given field when there is one.
	/// </summary>
	public class ReportNewRangeEventArgs : System.EventArgs
	{
		protected IMatrixRange range;
		protected FieldRange field;
		protected Point position;

		public ReportNewRangeEventArgs(IMatrixRange range, FieldRange field, Point position)
		{
			this.range = range;
			this.field = field;
			this.position = position;
		}

		public ReportNewRangeEventArgs(IMatrixRange range, Point position) : this(range, null, position)
		{
		}

		public IMatrixRange Range
		{
			get { return this.range; }
		}

		public FieldRange Field
		{
			get { return this.field; }
		}

		public Point Position
		{
			get { return this.position; }
		}
	}
}
