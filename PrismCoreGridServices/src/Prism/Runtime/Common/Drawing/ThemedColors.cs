namespace Prism.Runtime.Common.Drawing
{
	using System.Drawing;

	/// <summary>
	/// Colours that follow the colours of the current system theme.
	/// </summary>
	public static class ThemedColors
	{
		/// <summary>
		/// The dark shade of panels, for their borders.
		/// </summary>
		public static Color PanelDarkColor
		{
			get { return SystemColors.ControlDark; }
		}
	}
}
