/*
 * Describes one element of a module: its type, two texts, remote, local and preview URLs, file
 * name and size, rank, limits, and load and update state.
 */
using System.Net.Http;
using Xamarin.Forms;

namespace MasterApp
{
    public class ElementsModel
    {
        public int type { get; set; }
        public string text { get; set; }
        public string text_2 { get; set; }

        
        public string url { get; set; }
        public string localUrl { get; set; }
        public string previewURL { get; set; }
        public string filename { get; set; }

        public int rank { get; set; }
        public int id { get; set; }
        public int maxRate { get; set; }
        public int numElements { get; set; }
        public string pdf_name { get; set; }
        public int maxlength { get; set; }

        public long filesize { get; set; }
        public bool loaded { get; set; }
        public long updated { get; set; }

        /// <summary>
        /// Sets nothing, so the string properties start null and the numeric and bool properties
        /// start at 0 or false.
        /// </summary>
        public ElementsModel()
        {
           
        }
    }
}
