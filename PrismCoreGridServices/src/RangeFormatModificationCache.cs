namespace Prism.Core.GridServices
{
    using System.Collections;

    /// <summary>
    /// RangeFormatModificationCache class implements a cache for RangeFormatModification enumration.
    /// Implementation of singleton pattern is used to create instance off the cache.
    /// </summary>
    public class RangeFormatModificationCache
    {
        /// <summary>
        /// The instance of RangeFormatModificationCache class 
        /// </summary>
        public static RangeFormatModificationCache Instance = new RangeFormatModificationCache();

        /// <summary>
        ///A collection of string representation of RangeFormatModification
        /// </summary>
        private static Hashtable modificationNames = new Hashtable(12);

        /// <summary>
        /// A  RangeFormatModificationCache
        /// </summary>
        static RangeFormatModificationCache singleton = null;

        /// <summary>
        /// String representation of None
        /// </summary>
        public readonly string None = TextDecoder.DecodeBase64Text("TgBvAG4AZQA=");

        /// <summary>
        /// String representation of Font Name
        /// </summary>
        public string FontName = TextDecoder.DecodeBase64Text("");

        /// <summary>
        /// String representation of Font Size
        /// </summary>
        public string FontSize = TextDecoder.DecodeBase64Text("");

        /// <summary>
        /// String representation of Font Style
        /// </summary>
        public string FontStyle = TextDecoder.DecodeBase64Text("RgBvAG4AdABTAHQAeQBsAGUA");

        /// <summary>
        /// String representation of Fore Color
        /// </summary>
        public string ForeColor = TextDecoder.DecodeBase64Text("RgBvAHIAZQBDAG8AbABvAHIA");

        /// <summary>
        /// String representation of Back Color
        /// </summary>
        public string BackColor = TextDecoder.DecodeBase64Text("QgBhAGMAawBDAG8AbABvAHIA");

        /// <summary>
        /// String representation of Alignment
        /// </summary>
        public string Alignment = TextDecoder.DecodeBase64Text("");

        /// <summary>
        /// String representation of Borders
        /// </summary>
        public string Borders = TextDecoder.DecodeBase64Text("");

        /// <summary>
        /// String representation of Mask
        /// </summary>
        public string Mask = TextDecoder.DecodeBase64Text("TQBhAHMAawA=");

        /// <summary>
        /// String representation of Grouping
        /// </summary>
        public string Grouping = TextDecoder.DecodeBase64Text("");
        
        /// <summary>
        /// String representation of Border Color
        /// </summary>
        public string BorderColor = TextDecoder.DecodeBase64Text("");

        /// <summary>
        /// String representation of Any
        /// </summary>
        public string Any = TextDecoder.DecodeBase64Text("QQBuAHkA");

        /// <summary>
        /// Serves as a Constructor
        /// </summary>
        public RangeFormatModificationCache()
        {
        }

        /// <summary>
        /// GetInstance returns instance of RangeFormatModificationCache
        /// </summary>
        /// <returns>RangeFormatModificationCache</returns>
        public static RangeFormatModificationCache GetInstance()
        {
            if (singleton == null)
                singleton = new RangeFormatModificationCache();
            return singleton;
        }

        /// <summary>
        /// ConvertToString - converts the RangeFormatModification to the corresponding string.
        /// </summary>
        /// <param name="modification">modification to convert</param>
        /// <returns>string representation of the modification</returns>
        public string ConvertToString(RangeFormatModification modification)
        {
            if (modification == RangeFormatModification.Alignment)
            {
                return RangeFormatModificationCache.GetInstance().Alignment;
            }
            else if (modification == RangeFormatModification.Any)
            {
                return RangeFormatModificationCache.GetInstance().Any;
            }
            else if (modification == RangeFormatModification.BackColor)
            {
                return RangeFormatModificationCache.GetInstance().BackColor;
            }
            else if (modification == RangeFormatModification.BorderColor)
            {
                return RangeFormatModificationCache.GetInstance().BorderColor;
            }
            else if (modification == RangeFormatModification.Borders)
            {
                return RangeFormatModificationCache.GetInstance().Borders;
            }
            else if (modification == RangeFormatModification.FontName)
            {
                return RangeFormatModificationCache.GetInstance().FontName;
            }
            else if (modification == RangeFormatModification.FontSize)
            {
                return RangeFormatModificationCache.GetInstance().FontSize;
            }
            else if (modification == RangeFormatModification.FontStyle)
            {
                return RangeFormatModificationCache.GetInstance().FontStyle;
            }
            else if (modification == RangeFormatModification.ForeColor)
            {
                return RangeFormatModificationCache.GetInstance().ForeColor;
            }
            else if (modification == RangeFormatModification.Grouping)
            {
                return RangeFormatModificationCache.GetInstance().Grouping;
            }
            else if (modification == RangeFormatModification.Mask)
            {
                return RangeFormatModificationCache.GetInstance().Mask;
            }
            else if (modification == RangeFormatModification.None)
            {
                return RangeFormatModificationCache.GetInstance().None;
            }
            else
                return null;
        }
    }
}
