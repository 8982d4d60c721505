/*
 * Holds one URL with its position, an uploaded flag, a web URL and a creation stamp.
 */
namespace MasterApp
{
    public class URLModel
    {
        public string url { get; set; }
        public PositionModel location { get; set; }
        public bool uploaded { get; set; }
        public string web_url { get; set; }
        public string created { get; set; }
    }
}
