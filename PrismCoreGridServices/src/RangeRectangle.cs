namespace Prism.Core.GridServices
{
	/// <summary>
	/// RangeRectangle class represents a rectangle (x,y - width and height);
	/// </summary>
	public class RangeRectangle
	{
        /// <summary>
        /// width
        /// </summary>
        private int wdh;

        /// <summary>
        /// Height
        /// </summary>
        private int hgt;

        /// <summary>
        /// x variable
        /// </summary>
        private int xPos;

        /// <summary>
        /// y variable
        /// </summary>
        private int yPos;

		/// <summary>
        /// Serves as cosntructor
        /// </summary>
		/// <param name="x">x position</param>
        /// <param name="y">y position</param>
        /// <param name="width">width</param>
        /// <param name="height">height</param>
		public RangeRectangle(int x, int y, int width, int height)
		{
			
			xPos = x ;
			yPos = y;
			wdh = width ;
			hgt = height;
		

		}
		/// <summary>
		/// Property for x
		/// </summary>
		public int X
		{
			get
			{
				return  xPos ;
			}
			set
			{
                xPos = value ;
			}
		}

        /// <summary>
        /// Property for y
        /// </summary>
		public int Y
		{
			get
			{
				return yPos ;
			}
			set
			{
                yPos = value;
			}
		}

        /// <summary>
        /// Property for Bottom
        /// </summary>
		public int Bottom
		{
			get
			{
				return yPos + hgt ;
			}
		}

        /// <summary>
        /// Property for Left
        /// </summary>
		public int Left
		{
			get
			{
				return xPos ;
			}
		}

        /// <summary>
        /// Property for Right
        /// </summary>
		public int Right
		{
			get
			{
				return xPos + wdh ;
			}
		}

        /// <summary>
        /// Property for Top
        /// </summary>
		public int Top
		{
				get
			{
				return yPos ;
			}
		}

	   /// <summary>
       /// Property for Width
	   /// </summary>
		public int Width
	    {	
			get
			{
				return wdh ;
			}
	
			set
			{
                wdh = value;
			}

	
	  }

        /// <summary>
        /// Property for height
        /// </summary>
		public int Height
		{
			get
			{
				return hgt;
			}
			set
			{
				hgt = value;
			}
		}
             
	}
}
