/*
 * Lets a range format name its grid theme element and take either a theme element or a single
 * color.
 */
namespace Prism.Core.GridServices.Appearance.Styles
{
	using System.Drawing;
	using Prism.Core.GridServices;
	using Prism.Runtime.Common.Drawing.Theme;
	
	public interface IThemedRangeFormat : IRangeFormat
	{
		GridThemeElementNames ThemeKey {get;}
		void ApplyThemeColor(Color color);
		void ApplyTheme(IThemeElement element);
	}
}
