/*
 * Describes one page by section number, page number, title, icon and the modules on it.
 */
using Xamarin.Forms;

namespace MasterApp
{
    public class PageModel
    {
        public int section { get; set; }
        public int page { get; set; }
        public string title { get; set; }
        public string icon { get; set; }
        public ModuleModel[] module { get; set; }

        public PageModel()
        {

        }

        /// <summary>
        /// Takes page before section, the reverse of the property order; title and module stay
        /// null.
        /// </summary>
        public PageModel(int page, int section, string icon)
        {
            this.section = section;
            this.page = page;
            this.icon = icon;
        }
    }
}
