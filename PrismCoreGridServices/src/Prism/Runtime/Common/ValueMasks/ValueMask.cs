namespace Prism.Runtime.Common.ValueMasks
{
	using System.Globalization;

	/// <summary>
	/// Formats the values of a range for display.
	/// </summary>
	public class ValueMask
	{
		private MaskCategory category;
		private string format;

		/// <summary>
		/// A general mask: values show as they are stored.
		/// </summary>
		public ValueMask() : this(MaskCategory.General, null)
		{
		}

		/// <summary>
		/// A mask of the given category; a number mask shows numbers in the given .NET
		/// numeric format string.
		/// </summary>
		public ValueMask(MaskCategory category, string format)
		{
			this.category = category;
			this.format = format;
		}

		/// <summary>
		/// The value as the mask shows it. A number mask reads the value in the current culture,
		/// as the report does; text that is not a number shows as it is.
		/// </summary>
		public string GetValue(string value)
		{
			double number;
			if (this.category == MaskCategory.Number
				&& double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, null, out number))
			{
				return number.ToString(this.format);
			}
			return value;
		}
	}
}
