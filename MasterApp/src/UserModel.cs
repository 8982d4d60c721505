/*
 * Holds a user record with the login result, identity, admin and logout flags, groups, menus,
 * survey timings and cloud credentials.
 */
using System.Collections.Generic;
using MasterApp.@static.Models;

namespace MasterApp
{
    public class UserModel
    {
        public int error { get; set; }
        public string message { get; set; }
        public bool login { get; set; }
        public int ID { get; set; }
        public int user_id { get; set; }
        public string user_nicename { get; set; }
        public string user_email { get; set; }
        public string display_name { get; set; }
        public string user_gdrive_url { get; set; }

        public bool user_is_admin { get; set; }
        public bool user_no_logout { get; set; }

        public string[] user_groups { get; set; }
        public string[] app_menus { get; set; }
        public List<SurveyTimingModel> survey_timings { get; set; }
        public string username_cloud { get; set; }
        public string password_cloud { get; set; }

        /// <summary>
        /// Sets user_gdrive_url to "" and app_menus to an empty array, so both can be read or
        /// iterated without a null check; user_groups and survey_timings still start null.
        /// </summary>
        public UserModel()
        {
            this.user_gdrive_url = "";
            this.app_menus = new string[0];
        }


    }
}
