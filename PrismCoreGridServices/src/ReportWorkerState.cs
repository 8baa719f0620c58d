using System;
using System.ComponentModel;
using Prism.Libraries.QuestionComposition.UalClient;

namespace Prism.Core.GridServices
{
	/// <summary>
	/// The state of a refresh that a background worker runs from a remote reader: the report
	/// fills its grid a page of rows at a time and reports its progress to the worker.
	/// </summary>
	public class ReportWorkerState
	{
		#region Fields

		protected IUalDataReader reader = null;
		protected BackgroundWorker worker = null;
		protected EventArgs eventArgs = EventArgs.Empty;
		protected bool isEmpty = false;
		protected int progress = 0;
		protected int pageSize = 0;
		protected int numberOfPopulatedPagesPerCall = 0;
		protected int currentPage = 0;
		protected int currentRow = 0;

		#endregion

		#region Construction

		/// <param name="reader">The reader the report takes its records from; null to let the report run its own query.</param>
		/// <param name="worker">The worker told of each page filled; may be null.</param>
		public ReportWorkerState(IUalDataReader reader, BackgroundWorker worker)
		{
			this.reader = reader;
			this.worker = worker;
		}

		#endregion

		#region Properties

		public IUalDataReader Reader
		{
			get
			{
				return this.reader;
			}
		}

		public BackgroundWorker Worker
		{
			get
			{
				return this.worker;
			}
		}

		/// <summary>
		/// Handed to the worker with each progress report.
		/// </summary>
		public EventArgs EventArgs
		{
			get
			{
				return this.eventArgs;
			}
			set
			{
				this.eventArgs = value;
			}
		}

		/// <summary>
		/// True while the grid being filled shows nothing yet: the report then restores its whole
		/// appearance after each page instead of only what the page changed.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return this.isEmpty;
			}
			set
			{
				this.isEmpty = value;
			}
		}

		/// <summary>
		/// The number of pages filled so far in the current call.
		/// </summary>
		public int Progress
		{
			get
			{
				return this.progress;
			}
			set
			{
				this.progress = value;
			}
		}

		/// <summary>
		/// The number of grid rows in a page.
		/// </summary>
		public int PageSize
		{
			get
			{
				return this.pageSize;
			}
			set
			{
				this.pageSize = value;
			}
		}

		/// <summary>
		/// The number of pages a call fills before it returns; 0 fills every row in one call.
		/// </summary>
		public int NumberOfPopulatedPagesPerCall
		{
			get
			{
				return this.numberOfPopulatedPagesPerCall;
			}
			set
			{
				this.numberOfPopulatedPagesPerCall = value;
			}
		}

		public int CurrentPage
		{
			get
			{
				return this.currentPage;
			}
			set
			{
				this.currentPage = value;
			}
		}

		/// <summary>
		/// The first grid row of the current page.
		/// </summary>
		public int CurrentRow
		{
			get
			{
				return this.currentRow;
			}
			set
			{
				this.currentRow = value;
			}
		}

		#endregion
	}
}
