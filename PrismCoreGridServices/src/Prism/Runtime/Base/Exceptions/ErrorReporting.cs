namespace Prism.Runtime.Base.Exceptions
{
	using System.Diagnostics;

	/// <summary>
	/// Reports faults to the trace listeners.
	/// </summary>
	public static class ErrorReporting
	{
		/// <summary>
		/// Reports a failed condition with the class and method it failed in; a true condition reports nothing.
		/// </summary>
		public static void Assert(bool condition, string source, string method, string message) {
			if (!condition) {
				Trace.TraceError("{0}.{1}: {2}", source, method, message);
			}
		}
	}
}
