/*
 * Bundles arrays of strings, bools, longs, doubles and objects with overlay display flags into one
 * object.
 */
namespace MasterApp
{
    public class MessagingModel
    {
        public object[] extraObjects { get; set; }
        public string[] text;
        public bool[] bools;
        public long[] longs;
        public double[] doubles;

        public bool showProgressBar;
        public bool showSpinner;
        public bool isShow = true;
        public string overlayTitle = "";

        public MessagingModel()
        {
        }

        /// <summary>
        /// Parameters come in bool, string, long, double order, not field order; each array is
        /// stored as given, so later changes by the caller show through.
        /// </summary>
        public MessagingModel(bool[] b, string[] t, long[] l, double[] d)
        {
            this.text = t;
            this.bools = b;
            this.longs = l;
            this.doubles = d;
        }
    }
}
