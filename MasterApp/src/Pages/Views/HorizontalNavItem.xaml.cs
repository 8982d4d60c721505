/*
 * Tappable menu entry with an icon, a label and an optional expand arrow. The first constructor
 * builds a plain item whose tap gesture carries a callback string. The second wraps a
 * NavItemModel: only top-level items get an icon, and items with children show an arrow. Tapping a
 * parent flips its opened state and broadcasts its ID as "navItemTapped" so a container can show
 * or hide the children, while tapping a leaf opens its url in a webview. setOpened and setSubmenu
 * let that container sync the state and spacing.
 */
using System;

using Xamarin.Forms;

namespace MasterApp.Pages.Views
{
	public partial class HorizontalNavItem : ContentView 
	{
        NavItemModel navItem;
        /// <summary>
        /// Whether this item's children are shown; it changes only through a tap or setOpened and
        /// decides the arrow image.
        /// </summary>
        bool opened;

        public HorizontalNavItem(string url, string title, string callback)
        {
            InitializeComponent();
            Icon.Source = url;
            Label.Text = title;
            gesture.CommandParameter = callback;
        }

        public void SetState()
        {
        }

        //submenu item
        public HorizontalNavItem(string title, string url, string icon, NavItemModel ni)
        {
            InitializeComponent();
            // Only items whose parent is 0 get an icon, so submenu entries show text only.
            if (ni.menu_item_parent == 0)
            {
                Icon.Source = icon;
            }

            Label.Text = title;
            navItem = ni;
            setState();
        }

        

        public void setState()
        {
            // Parents show up.png while opened and down.png while closed; leaves hide the arrow.
            if (navItem.hasChildren)
            {
                Arrow.IsVisible = true;
                if (opened)
                {
                    Arrow.Source = "up.png";
                }
                else
                {
                    Arrow.Source = "down.png";
                }
            }
            else
            {
                Arrow.IsVisible = false;
            }
        }


        void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            if (navItem.hasChildren)
            {
                opened = !opened;
                setState();
                // Appending "" turns the ID into the message text, so ID 12 sends "12".
                MessagingCenter.Send<string>(navItem.ID + "", "navItemTapped");
            }
            else
            {
                SettingsLocal.Default.NavigationControl.TapCommandExecute("webview", navItem.url, navItem.title,null,0,navItem.show_header_footer,navItem.open_new_window);
            }
        }
        public void setSubmenu(int position)
        {
            Icon_Container.BackgroundColor = Color.Transparent;
            // Position 1 pads the top, 2 pads neither top nor bottom, and 3 pads the bottom; any
            // other value leaves the padding as it was.
            switch (position)
            {
                case 1:
                    Container.Padding = new Thickness(2, 2, 2, 0);
                    break;
                case 2:
                    Container.Padding = new Thickness(2, 0, 2, 0);
                    break;
                case 3:
                    Container.Padding = new Thickness(2, 0, 2, 2);
                    break; 
            }
        }
        public Boolean IsOpened()
        {
            return this.opened;
        }
        public void setOpened(Boolean opened)
        {
            // setState runs right away, so the arrow matches the new state without a tap.
            this.opened = opened;
            setState();
        }

    }
}
