namespace Prism.Runtime.Common.ValueMasks
{
	/// <summary>
	/// How a mask shows the values it formats.
	/// </summary>
	public enum MaskCategory
	{
		/// <summary>
		/// As they are stored.
		/// </summary>
		General,
		/// <summary>
		/// As numbers, in the mask's number format.
		/// </summary>
		Number
	}
}
