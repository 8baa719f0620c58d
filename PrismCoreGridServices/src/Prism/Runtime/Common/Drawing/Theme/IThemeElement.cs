namespace Prism.Runtime.Common.Drawing.Theme
{
	using System.Drawing;

	/// <summary>
	/// One element of a theme: the color it gives the formats keyed to it.
	/// </summary>
	public interface IThemeElement
	{
		Color Color {get;}
	}
}
