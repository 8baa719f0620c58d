using System;

namespace Prism.Core.GridServices
{
	public class ReportExecutionFinishedEventArgs:System.EventArgs
	{
		/// <summary>
		/// A protected member that holds the Execution Summary.
		/// </summary>
		protected ReportExecutionSummary summary;
		/// <summary>
		/// The constructor
		/// </summary>
		public ReportExecutionFinishedEventArgs()
		{
			summary = ReportExecutionSummary.RefreshFromReader;
		}
		/// <summary>
		/// Another constructor
		/// </summary>
		public ReportExecutionFinishedEventArgs(ReportExecutionSummary summary)
		{
			this.summary = summary;
		}
		/// <summary>
		/// Property Encapsulation For Summary. Can Get and Set
		/// </summary>
		public ReportExecutionSummary Summary
		{
			get
			{
				return this.summary;
			}
			set
			{
				this.summary = value;
			}
		}
	}
}
