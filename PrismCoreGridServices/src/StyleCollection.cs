namespace Prism.Core.GridServices
{
	using System.Collections.Generic;

	/// <summary>
	/// Styles by name.
	/// </summary>
	public class StyleCollection
	{
		protected Dictionary<string, Style> table = new Dictionary<string, Style>();

		/// <summary>
		/// The first style added under a name answers for it: the list-box factory adds its
		/// highlight and selected styles under the names of its regular ones.
		/// </summary>
		public void Add(Style style)
		{
			if (!this.table.ContainsKey(style.Name))
			{
				this.table.Add(style.Name, style);
			}
		}

		/// <summary>
		/// The style of that name, or null.
		/// </summary>
		public Style this[string key]
		{
			get
			{
				Style style = null;
				this.table.TryGetValue(key, out style);
				return style;
			}
		}

		public bool ContainsKey(string key)
		{
			return this.table.ContainsKey(key);
		}

		/// <summary>
		/// A new collection of the same styles.
		/// </summary>
		public object Clone()
		{
			StyleCollection styles = new StyleCollection();
			foreach (Style style in this.table.Values)
			{
				styles.Add(style);
			}
			return styles;
		}
	}
}
