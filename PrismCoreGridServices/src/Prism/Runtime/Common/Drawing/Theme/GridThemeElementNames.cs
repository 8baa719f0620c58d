namespace Prism.Runtime.Common.Drawing.Theme
{
	/// <summary>
	/// The theme elements that supply colors to the grid's formats.
	/// </summary>
	public enum GridThemeElementNames
	{
		SummaryTable
	}
}
