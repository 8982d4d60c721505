/*
 * Holds a post's ID and title, with post_date and its GMT counterpart as DateTime values.
 */
using System;

namespace MasterApp.@static.Models
{
    public class WP_PostModel
    {
        public int ID { get; set; }
        public string post_title { get; set; }

        public DateTime post_date { get; set; }
        public DateTime post_date_gmt { get; set; }


        public WP_PostModel()
        {
        }
    }
}
