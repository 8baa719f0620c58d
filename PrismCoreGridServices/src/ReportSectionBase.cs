using System.Collections.Generic;
using System.Drawing;

namespace Prism.Core.GridServices
{
	/// <summary>
	/// The common state of a section of a panel: the report it lays out, the marker cell that
	/// moves while records are placed, and the grid row or column of every record key.
	/// </summary>
	public abstract class ReportSectionBase : ReportLayoutElement
	{
		protected Report report;
		protected Point marker = new Point(0, 0);
		protected string currentRecordValue = string.Empty;
		protected Dictionary<string, int> recordValues = new Dictionary<string, int>();

		public ReportSectionBase(ReportPanel panel) : base(panel)
		{
			this.report = panel.Report;
		}

		public Report Report
		{
			get
			{
				return this.report;
			}
		}

		/// <summary>
		/// The key of the record placed last.
		/// </summary>
		public string CurrentRecordValue
		{
			get
			{
				return this.currentRecordValue;
			}
			set
			{
				this.currentRecordValue = value;
			}
		}

		/// <summary>
		/// The grid row (vertical) or column (horizontal) of each record key.
		/// </summary>
		public Dictionary<string, int> RecordValues
		{
			get
			{
				return this.recordValues;
			}
		}

		internal abstract void AnalyzeSlicerHierarchy();
	}
}
