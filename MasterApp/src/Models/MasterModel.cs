/*
 * Plain data classes for three response kinds: menus, user login and layout. Each response class
 * pairs state and error strings with a typed data payload, which nests further item classes. No
 * class holds any logic.
 */
using System.Collections.Generic;

namespace MasterApp.Models
{
    /// <summary>
    /// One menu entry, used for burger items, both footer slots and footer popup items alike.
    /// </summary>
    public class NavMeuItemXPModel
    {
        public string title { get; set; }
        public string icon { get; set; }
        public string icon_active { get; set; }
        public string link { get; set; }
        public int show_new_flag { get; set; }

    }

    /// <summary>
    /// Groups menu entries by place: lists for the burger and the footer popup, single entries for
    /// the left and middle footer slots.
    /// </summary>
    public class MenusXPModel
    {
        public MenusXPModel()
        {

        }
        public List<NavMeuItemXPModel> burger { get; set; }

        public NavMeuItemXPModel footerLeft { get; set; }

        public NavMeuItemXPModel footerMiddle { get; set; }
        public List<NavMeuItemXPModel> footerPopup { get; set; }


    }


    /// <summary>
    /// Menu response; privacy is a separate string beside the menu data.
    /// </summary>
    public class XPResponseModel
    {
        public XPResponseModel()
        {

        }
        public string state { get; set; }
        public MenusXPModel data { get; set; }
        public string error { get; set; }
        public string privacy { get; set; }
    }
    public class XPResponseUserModel
    {
        public XPResponseUserModel()
        {
            
        }
        public string state { get; set; }
        public string error { get; set; }
        public UserXPModel data { get; set; }
    }
    /// <summary>
    /// Login payload: the user together with a token string.
    /// </summary>
    public class UserXPModel
    {
        public UserXPModel()
        {
            
        }
        public User user { get; set; }
        public string logintoken { get; set; }
    }

    public class User
    {
        public int id { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string gender { get; set; }
        public string email { get; set; }
        public int is_test_user { get; set; }
        public int is_michelin_user { get; set; }
        public string[] memberships { get; set; }
    }
    public class LayoutXPModel
    {
        public LayoutXPModel()
        {

        }
        public string url { get; set; }
        public int show_buttons_in_header { get; set; }
        public int show_header { get; set; }
        public int show_footer { get; set; }
    }
    public class XPResponseLayoutModel
    {
        public XPResponseLayoutModel()
        {

        }
        public string state { get; set; }
        /// <summary>
        /// data is a list, so one response can carry several layout entries.
        /// </summary>
        public List<LayoutXPModel> data { get; set; }
        public string error { get; set; }
    }


}
