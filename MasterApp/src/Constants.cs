/*
 * Holds the app's settings as public static fields on a class deriving from ConstantsCommon:
 * feature switches, API base addresses, endpoint names, credentials, and menu and layout state.
 * The class runs no logic of its own. Every field is a mutable static, so any code may reassign
 * one at runtime and all readers see the change.
 */
using MasterApp.Models;
using System;
using System.Collections.Generic;
namespace MasterApp {
	public class Constants : ConstantsCommon {
            /// <summary>
            /// The constructor does nothing, because every field is static and instances carry no
            /// state of their own.
            /// </summary>
            public Constants() {

            }
        /// <summary>
        /// Has no initializer, so it stays null until other code assigns it, and readers must allow
        /// for null.
        /// </summary>
        public static MenusXPModel menus;
        public static String AppIdentifier = "de.zenrevel.xperts";

        public static bool simpleSearch = true;
        public static bool loadActualSiteModulesOnly = true;

        public static string DemoUserEmail = "";
		public static bool usePush = true;
		public static bool useLogin = true;
		public static bool useQR = true;
		public static bool useLoginTest = false;

        /// <summary>
        /// baseURL and baseURLDev hold the same address, so choosing between them changes nothing
        /// unless one is reassigned.
        /// </summary>
        public static string baseURL = "https://app.example/api/v1/XpertsDuell/";
        public static string baseURLDev = "https://app.example/api/v1/XpertsDuell/";
        public static string WP_Menu_Name = "app_menu";
        /// <summary>
        /// Stores the enum's integer value, so comparisons must cast a DisplayHelper.MenuType
        /// member to int.
        /// </summary>
        public static int menuType = (int)DisplayHelper.MenuType.LIST;

        public static string URL_Scheme = "xperts";
        public static bool addHeadersToWebView = true;
        public static bool reloadWebPageDirectly = false;

        //UI Style Options
        public static bool isObsalia = true;
        public static bool navigationOpened = false;

        public static string baseWebURL = "https://app.example";

		// UI Style Options
		public static List<LayoutXPModel> layouts = new List<LayoutXPModel>();
		public static string devGroup = "dev";

		public static bool isAnimated = false;

		public static int GPSCacheMaxMinutes = 15; //Positionen in diesem Zeitraum älter auch offline noch verwenden.

		/// <summary>
		/// Lists a single language code, so the array length is 1.
		/// </summary>
		public static string[] supported_languages = { "de" };


        public static string WP_Endpoint_User_set_Timing = "";


        // Onesignal App ID
        public static string OneSignalAppID = "YOUR_ONESIGNAL_APP_ID";

        // user ID from RestAPI Key
        public static string WP_userId = "1";

        // WooCommerce API from WooCommerce --> Einstellungen --> API
        // Key -> Consumer Key
        public static string WP_key = "YOUR_CONSUMER_KEY";
        // Secret -> Consumer Secret
        public static string WP_secret = "YOUR_CONSUMER_SECRET";

        public static bool useBearerAuth = false;
        public static string bearerToken = "";

        // leave blank if not needed
        public static string WP_callback = "https://app.example/";

        // set 'true' to encrypt your data
        public static bool encryptData = true;
        public static bool encryptUsername = true;
        public static string encodeString = "YOUR_ENCODE_STRING";

        //Projekteinstellungen
        public static string XP_Endpoint_Menu_Items = "getNavigation";
        /// <summary>
        /// Like XP_Endpoint_Menu_Items, each endpoint field holds only a path segment, not a full
        /// address.
        /// </summary>
        public static string XP_Endpoint_Layout_Info = "getLayoutInfo";
        public static string XP_Endpoint_Login = "login";
        public static string XP_Endpoint_Logout = "logout";
        public static string XP_Endpoint_Privacy = "privacy";

        //Optionen einstellungen Prefix für option
        public static string FTP_URL = "";
        public static string FTP_USER = "";
        public static string FTP_PASS = "";
        public static string FTP_REPLACE_URL = "";
        public static string FTP_PREFIX = "";
        public static string FTP_REPLACE_PREFIX = "";
        /// <summary>
        /// With this false, nothing in these FTP settings asks for SSL.
        /// </summary>
        public static bool FTP_SSL = false;

        public static string URL_News = "https://app.example/push-nachrichten/";



    }

}
