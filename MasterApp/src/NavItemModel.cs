using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace MasterApp
{
    /// <summary>
    /// One entry of the main menu. post_title and meta_name default to "", so an item that sets only
    /// title and url passes the menu rules; hview and parent are runtime links and are not stored.
    /// </summary>
    public class NavItemModel
    {
        public int ID { get; set; }
        public int menu_item_parent { get; set; }
        public string title { get; set; }
        public string post_title { get; set; } = "";
        public string url { get; set; }
        public string icon { get; set; }
        public string icon_active { get; set; }
        public string meta_name { get; set; } = "";
        public int hide_element { get; set; }
        public int hide_ios { get; set; }
        public int hide_android { get; set; }
        public int show_on_startup { get; set; }
        public int show_header_footer { get; set; }
        public int open_new_window { get; set; }
        public List<NavItemModel> children { get; set; }

        public bool hasChildren
        {
            get { return children != null && children.Count > 0; }
        }

        [JsonIgnore]
        public View hview { get; set; }

        [JsonIgnore]
        public NavItemModel parent { get; set; }

        public NavItemModel()
        {
        }

        public NavItemModel(string title, string url, string icon)
        {
            this.title = title;
            this.url = url;
            this.icon = icon;
        }
    }
}
