/*
 * Holds two static strings decoded from Base64 text when the class loads; the private constructor
 * prevents creating instances.
 */
namespace Prism.Runtime.Common.Resources {
    public class GridImageLocations {
        public static string SortAscending = TextDecoder.DecodeBase64Text("");
        public static string SortDescending = TextDecoder.DecodeBase64Text("RwByAGkAZAAuAFMAbwByAHQARABlAHMAYwBlAG4AZABpAG4AZwAuAHAAbgBnAA==");
        
        private GridImageLocations() {
        }
    }
}
