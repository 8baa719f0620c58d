/*
 * Holds one matrix value as a raw string and returns it through the current style's mask. The
 * masked text is cached until Value is set again or IsCachedValue is cleared. The range also holds
 * a buffered image that Dispose releases.
 */
namespace Prism.Core.GridServices
{
	using Prism.Core.GridServices;

	public class ValueRange : MatrixRangeBase
	{
		private string cachedValue = string.Empty;
		private Prism.Core.GridServices.Style formatStyle = null;
		private System.Drawing.Image bufferedBitmap = null;
		private bool isCachedValue = false;

		public ValueRange()
		{
		}

		public ValueRange(string val) : base(val)
		{
			// A range built from a value is one cell wide and one cell tall and is laid out
			// vertically.
			this.width = 1;
			this.height = 1;
			this.direction = LayoutDirection.vertical;
		}

		public override void Dispose() {
			if (this.bufferedBitmap != null) {
				this.bufferedBitmap.Dispose();
			}
			base.Dispose();
		}

		public string UnMaskedValue {
			get {
				return base.Value;
			}
		}

		//
		// Raw value accessor/modifier overrides
		//
		public override string Value {
			get {
				if (CurrentStyle != null) {
					if (!this.isCachedValue) {
						this.isCachedValue= true;
						// When the style hides values, null is cached and returned, not the raw
						// text.
						this.cachedValue = (CurrentStyle.ShowValues) ? CurrentStyle.Mask.GetValue(UnMaskedValue) : null;
						return this.cachedValue;
					} else {
						return this.cachedValue;
					}
				} else {
					return base.Value;
				}
			}
			set {
				base.Value = value;
				this.isCachedValue = false;
			}
		}


		public Prism.Core.GridServices.Style FormatStyle {
			get {
				return formatStyle;
			}
			set {
				formatStyle = value;
			}
		}

		public System.Drawing.Image BufferedBitmap {
			get {
				return bufferedBitmap;
			}
			set {
				bufferedBitmap = value;
			}
		}

		public bool IsCachedValue {
			get {
				return this.isCachedValue;
			}
			set {
				this.isCachedValue = value;
			}
		}
	}
}
