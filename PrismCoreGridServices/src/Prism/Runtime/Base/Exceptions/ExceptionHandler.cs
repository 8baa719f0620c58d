namespace Prism.Runtime.Base.Exceptions
{
	using System;
	using System.Diagnostics;

	/// <summary>
	/// A piece of work run by ExceptionHandler.RunSafe.
	/// </summary>
	public delegate void NullHandler();

	/// <summary>
	/// An exception caught by an ExceptionHandler, with what its caller adds about the failed work.
	/// </summary>
	public class ExceptionWrap
	{
		private Exception exception;
		private string additionalInfo = string.Empty;

		public ExceptionWrap(Exception exception) {
			this.exception = exception;
		}

		public Exception Exception {
			get {
				return this.exception;
			}
		}

		public string AdditionalInfo {
			get {
				return this.additionalInfo;
			}
			set {
				this.additionalInfo = value;
			}
		}
	}

	/// <summary>
	/// Runs work and catches its exception, to be reported under the handler's name.
	/// </summary>
	public class ExceptionHandler
	{
		private string name;
		private bool handle;
		private bool reportAtOnce;
		private ExceptionWrap lastExceptionWrap;

		/// <param name="name">Names the work in the report.</param>
		/// <param name="handle">True keeps the exception here; false throws it on after it is recorded.</param>
		/// <param name="reportAtOnce">True reports the exception as soon as it is caught; false leaves it to Report().</param>
		public ExceptionHandler(string name, bool handle, bool reportAtOnce) {
			this.name = name;
			this.handle = handle;
			this.reportAtOnce = reportAtOnce;
		}

		/// <summary>
		/// The last exception caught, or null.
		/// </summary>
		public ExceptionWrap LastExceptionWrap {
			get {
				return this.lastExceptionWrap;
			}
		}

		/// <summary>
		/// Runs the work; returns false when it threw.
		/// </summary>
		public bool RunSafe(NullHandler work) {
			try {
				work();
				return true;
			} catch (Exception exception) {
				this.lastExceptionWrap = new ExceptionWrap(exception);
				if (this.reportAtOnce) {
					this.Report();
				}
				if (!this.handle) {
					throw;
				}
				return false;
			}
		}

		/// <summary>
		/// Reports the last exception caught, with its additional information.
		/// </summary>
		public void Report() {
			if (this.lastExceptionWrap != null) {
				Trace.TraceError("{0}: {1} {2}", this.name, this.lastExceptionWrap.Exception, this.lastExceptionWrap.AdditionalInfo);
			}
		}
	}
}
