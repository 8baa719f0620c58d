namespace Prism.Core.GridServices
{
	using System;
	using System.Collections;


	/// <summary>
	/// RangeSizesHashtable inherits from the Hastable class
	/// and adds constant time retrieval of the first and last Item 
	/// in the Hash.
	/// </summary>
    public class RangeSizesHashtable : Hashtable
	{
		/// <summary>
		/// return the null rectangle
		/// </summary> 
		static System.Drawing.Rectangle NullRect = new System.Drawing.Rectangle(new System.Drawing.Point(-1,-1), new System.Drawing.Size(0,0));

		/// <summary>
		/// First rectangle value
		/// </summary>
		private System.Drawing.Rectangle firstRangeRect= new System.Drawing.Rectangle(new System.Drawing.Point(-1,0), new System.Drawing.Size(0,0));
		
		/// <summary>
		/// Last rectangle value
		/// </summary>
		private System.Drawing.Rectangle lastRangeRect = new System.Drawing.Rectangle(new System.Drawing.Point(-1,0), new System.Drawing.Size(0,0));

		/// <summary>
		/// Serves as Cosntructor
		/// </summary>
        public RangeSizesHashtable()
		{
			
		}
	

		/// <summary>
		/// FirstRangeSize property
		/// </summary>
		public System.Drawing.Rectangle FirstRangeSize
		{
			get
			{
			  return firstRangeRect ;
			}
		}

		/// <summary>
		/// LastRangeSize property
		/// </summary>
		public System.Drawing.Rectangle LastRangeSize
		{
			get
			{
				return lastRangeRect;
			}
		}

        /// <summary>
        /// Add method
        /// </summary>
        /// <param name="key">key value</param>
        /// <param name="value">rectangle value</param>
		public void Add(Object key, System.Drawing.Rectangle value)
		{
			 if (firstRangeRect.X == -1 && this.Count == 0)
			{
				firstRangeRect  = value;
			}

			if (firstRangeRect.Equals(NullRect) && this.Count == 0)
			{
				firstRangeRect = value;
			}

			lastRangeRect = value;
			base.Add(key, value);
		}

        /// <summary>
        /// overloaded remove method
        /// </summary>
        /// <param name="key">key value</param>
		public override void Remove(Object key)
		{
			
			  if (this.ContainsKey(key))
			{
				System.Drawing.Rectangle value = (System.Drawing.Rectangle) this[key];
				if (firstRangeRect.Equals(value))
				{
					firstRangeRect = NullRect;
				}
				if (lastRangeRect.Equals(value))
				{
					lastRangeRect = NullRect;
				}
			}

			base.Remove(key);
		}

		/// <summary>
		/// clear hashtable
		/// </summary>
		public override void Clear()
		{
			
			firstRangeRect = NullRect;
			lastRangeRect = NullRect;
			base.Clear();
		}


	}
}
