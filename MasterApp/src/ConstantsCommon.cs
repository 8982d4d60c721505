/*
 * Holds the app's configuration and shared runtime values as public static fields on an abstract
 * class, so all members are read and written by type name and never through an instance. Feature
 * switches, server paths, endpoint names, credentials, colors and enums sit beside mutable lists
 * and flags such as lastURLs and afterLogin. No field is const or readonly, so any code may
 * reassign any of them at any time. The static initializers run once, in declaration order, before
 * the first static field is used. That order fixes fields derived from other fields, such as
 * WP_callback, at that moment.
 */
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MasterApp
{
    public abstract class ConstantsCommon
    {
        public static bool simpleSearch = true;
        public static bool loadActualSiteModulesOnly = true;
        public static bool allowQRSurveyAccess = true;
        public static int networkHintMax = 5;
        public static bool alwaysShowAllFiters = true;
        public static bool appTrackingAllowed = true;

        //iOs only
        public static bool useZoomWebView = false;//https://forums.xamarin.com/discussion/186565/webview-zoom-support-mui-site-works-perfect


        public static bool showHideStartupMessageDialogue = false;
        public static bool validationMode = false;
        public static bool openiFramesInNewWindow = false;
        public static bool reloadWebPageDirectly = true;
        public static bool alwaysCheckFileExistence = false;
        public static bool firstAndroidWebViewLoad = true;//fix webview not clickable on first use to navigate webviews after receiving push msg
        /// <summary>
        /// afterLogin and errorMessageLogin are plain statics, so a value set once stays for the
        /// rest of the process until some code assigns it again.
        /// </summary>
        public static bool afterLogin = false;
        public static string errorMessageLogin = "";
        public static bool navigationOpened = false;        //stop iphone x animation warning
        /// <summary>
        /// Starts empty; the one list object is shared by every caller, so additions made by one
        /// part of the app are seen by all others.
        /// </summary>
        public static List<string> lastURLs = new List<string>();
        /// <summary>
        /// Starts with the single entry "Transfer"; as a mutable list, more folder names can be
        /// added at runtime.
        /// </summary>
        public static List<string> transferFolders = new List<string>
        {
            "Transfer",
        };
        

        //Default values
        public static AppType appType = AppType.DEFAULT;
        public static string AppIdentifier = "";
        public static string DemoUserEmail = "";
        public static bool usePush = false;
        public static int pushCategoryID = 89;
        public static bool useLogin = true;
        public static bool useQR = false;
        public static bool useLoginTest = true;
        /// <summary>
        /// Read once by the WP_callback initializer further down; reassigning baseURL later does
        /// not change WP_callback, because string fields hold their own reference.
        /// </summary>
        public static string baseURL = "";
        public static string survURL = "";
        public static string baseURLDev = "";
        public static string baseWebURL = "";
        /// <summary>
        /// Stored as an int, not as the enum, so the cast fixes it to
        /// DisplayHelper.MenuType.DEFAULT's numeric value; comparisons need a cast back to that
        /// enum type.
        /// </summary>
        public static int menuType = (int)DisplayHelper.MenuType.DEFAULT;

        public static string URL_Scheme = "appconnect";
        public static bool showCategories = false;
        public static bool menuIndentNoImage = false;
        /// <summary>
        /// Holds a LanguageType as its int: LANGUAGE_DE is 0, LANGUAGE_EN 1 and LANGUAGE_ES 2, so
        /// the stored number depends on the member order in that enum.
        /// </summary>
        public static int actualLanguage = (int)LanguageType.LANGUAGE_DE;
        /// <summary>
        /// A three-level jagged array with no initializer, so it is null until assigned, and
        /// indexing it before then throws NullReferenceException.
        /// </summary>
        public static string[][][] allCategoryLanguages;//Filled by Preferences!!!
        public static bool showCategoryHeadings = false;
        public static bool addHeadersToWebView = false;
        /// <summary>
        /// Starts empty with the default string comparer, which is case-sensitive, so keys that
        /// differ only in case become separate entries.
        /// </summary>
        public static Dictionary<string, string> headers = new Dictionary<string, string>();

        public static bool returnFromSurvey = false;

        public static bool useSwitchedMenu = false;

        public static uint manimationDuration_Menu = 300;

        public static bool hidePageNavigationWhenSinglePage = false;

        public static bool showCourseFilters = false;
        public static bool isObsalia = false;
        public static bool isAnimated = false;
        public static int GPSCacheMaxMinutes = 30;
        public static int deletionTimespanDays = 21;

        public static bool encryptData = true;
        public static bool encryptUsername = true;
        public static string encodeString = "ENCODE_KEY_PLACEHOLDER";
        public static bool useBearerAuth = false;
        public static string bearerToken = "";




        /// <summary>
        /// Lists a single language code; LanguageType declares three members, and nothing in this
        /// class ties the array to that enum.
        /// </summary>
        public static string[] supported_languages = new string[] { "de" };

        //Wordpress
        public static string WP_Menu_Name = "app_menu";
        public static string QR_URL_Scheme = "appconnect";

        public static string WP_userId = "";
        public static string WP_key = "";
        public static string WP_secret = "";
        /// <summary>
        /// Takes baseURL's value when the type initializes, because static initializers run top to
        /// bottom; later assignments to baseURL do not reach this field.
        /// </summary>
        public static string WP_callback = baseURL;

        public static string OneSignalAppID = "";

        //iOS
        public static string VariantIdI_IOS = "IOS_VARIANT_ID_PLACEHOLDER";
        public static string VariantSecret_IOS = "IOS_VARIANT_SECRET_PLACEHOLDER";

        //Android
        public static string Token_Secret_And = "ANDROID_TOKEN_SECRET_PLACEHOLDER";
        public static string VariantID_And = "ANDROID_VARIANT_ID_PLACEHOLDER";
        public static string VariantSecret_And = "ANDROID_VARIANT_SECRET_PLACEHOLDER";

        //FTP ja WebDav mit Query nutzen
        public static string FTP_URL = "";
        public static string FTP_USER = "";
        public static string FTP_PASS = "";
        public static string FTP_REPLACE_URL = "";
        public static string FTP_PREFIX = "";
        public static bool FTP_SSL = false;
        /// <summary>
        /// Both replace-prefix fields start with the same path string and are reassigned
        /// independently.
        /// </summary>
        public static string FTP_REPLACE_PREFIX = "/html/wordpress";
        public static string FTP_REPLACE_PREFIX_HTMLWOPRDPRESS_UPLOAD = "/html/wordpress";

        public static string WebDav_URL = "";

        public static Color successColor = Color.Green;
        public static Color neutralColor = Color.Gray;
        public static Color failedColor = Color.Red;
        /// <summary>
        /// Color.FromRgb takes each red, green and blue channel as an int from 0 to 255; for
        /// example, (153, 153, 153) gives equal channels and therefore a gray.
        /// </summary>
        public static Color colorSelected = Color.FromRgb(237, 137, 35);
        public static Color colorDeselected = Color.FromRgb(153, 153, 153);
        public static Color colorDeselectedChoice = Color.FromRgb(255, 255, 255);
        public static Color colorLernboxMenuSelectedFG = Color.White;
        public static Color colorLernboxMenuSelectedBG = Color.FromRgb(255, 127, 0);
        public static Color colorLernboxMenuDeselectedFG = Color.Black;
        public static Color colorLernboxMenuDeselectedBG = Color.FromRgb(230, 230, 230);
        public static Color colorProgressDownloaded = Color.FromRgb(222, 221, 222);
        public static Color colorProgressUpdateAvailable = Color.FromRgb(250, 250, 4);


        //Settings you should't have to change



        public enum AppType
        {
            /// <summary>
            /// Members take implicit values 0 to 3 in order; appType starts at DEFAULT, which is 0
            /// and also default(AppType).
            /// </summary>
            DEFAULT, OBMETRA, QUAVARO, OBROTIX
        }

        /// <summary>
        /// actualLanguage stores these as ints, so inserting or reordering members changes what an
        /// already stored number means.
        /// </summary>
        public enum LanguageType
        {
            LANGUAGE_DE,
            LANGUAGE_EN,
            LANGUAGE_ES
        }

        /// <summary>
        /// Values run from CATEGORY_DEFAULT as 0 to CATEGORY_SUB_2 as 4, in declaration order.
        /// </summary>
        public enum CategoryType
        {
	        CATEGORY_DEFAULT,
	        CATEGORY_MAIN,
	        CATEGORY_SUB,
	        CATEGORY_SUB_1,
	        CATEGORY_SUB_2
        }

        /// <summary>
        /// Implicit values run 0 to 4 in order, so the member names do not affect the numbers.
        /// </summary>
        public enum PermissionType
        {
	        PERMISSION_DEFAULT,
	        PERMISSION_CAMERA,
	        PERMISSIOM_MICROPHONE,
	        PERMISSION_STORAGE,
            PERMISSION_LOCATION
        }

        public enum SurveyType
        {
            TYPE_DEFAULT,
            TYPE_SURVEY,
            TYPE_COURSE
        }

        //WordPress Settings (should not be necessary to change)
        public static string WP_RestUrl = "/wp-json/wp/v2/";
        /// <summary>
        /// Like WP_RestUrl, these start and end with a slash, so an endpoint name without a leading
        /// slash can follow them directly; WP_TriRESTUrl followed by WP_Endpoint_Survey_GetResult
        /// gives "/wp-json/tri/v1/get_result".
        /// </summary>
        public static string WP_TriRESTUrl = "/wp-json/tri/v1/";
        public static string WP_TriSurveyUrl = "/wp-json/tri/v1/survey/";

        /// <summary>
        /// Rooted paths for the request, authorize and access steps of the OAuth 1.0a flow.
        /// </summary>
        public static string WP_RequestURL = "/oauth1/request";
        public static string WP_AuthURL = "/oauth1/authorize";
        public static string WP_AccessURL = "oauth1/access";

        public static string WP_End_Posts = "posts";
        public static string WP_Endpoint_Post_Items = "posts/items";
        /// <summary>
        /// A query-string prefix ending in '=', so a category name goes straight after it; with
        /// "news" the suffix becomes "?filter[category_name]=news".
        /// </summary>
        public static string WP_Filter_Categories = "?filter[category_name]=";

        public static string WP_Endpoint_Menu_Items = "menus/items";
        public static string WP_Endpoint_Menu_ItemsEnc = "menus/itemsEnc";
        public static string WP_Endpoint_Menu_ItemsEncA = "menus/itemsEncA";

        public static string WP_Endpoint_User_Loggedin = "user/loggedin";
        public static string WP_Endpoint_User_LoggedinEnc = "user/loggedinEnc";
        public static string WP_Endpoint_User_LoggedinEncA = "user/loggedinEncA";
        public static string WP_Endpoint_User_LoggedinEncTest = "user/loggedinEncTest";
        public static string WP_Endpoint_User_LoggedinEncATest = "user/loggedinEncATest";
        public static string WP_Endpoint_User_Login_Test = "test_different_device_ids";
        public static string WP_Endpoint_User_set_Timing = "set_survey_start_date";

        public static string WP_Endpoint_Survey_GetMail = "get_surveys_by_email";
        public static string WP_Endpoint_Survey_GetMailInstall = "get_surveys_by_email_install";
        public static string WP_Endpoint_Survey_GetMailInstallA = "get_surveys_by_email_installA";
        public static string WP_Endpoint_Survey_GetMailInstallLoginTest = "get_surveys_by_email_install_login_test";
        public static string WP_Endpoint_Survey_GetMailInstallLoginTestA = "get_surveys_by_email_install_login_testA";
        /// <summary>
        /// Holds the same path as WP_Endpoint_Survey_GetMailInstallLoginTest, so choosing either
        /// field reaches one endpoint.
        /// </summary>
        public static string WP_Endpoint_Survey_GetMailInstallLoginTestBearer = "get_surveys_by_email_install_login_test";

        public static string WP_Endpoint_Survey_GetID = "get_survey_by_id";
        public static string WP_Endpoint_Survey_GetIDA = "get_survey_by_idA";
        public static string WP_Endpoint_Survey_GetIDLoginTest = "get_survey_by_id_login_test";
        public static string WP_Endpoint_Survey_GetIDLoginTestA = "get_survey_by_id_login_testA";
        public static string WP_Endpoint_Survey_CheckAccess = "check_user_access";

        public static string WP_Endpoint_Survey_GetResult = "get_result";
        public static string WP_Endpoint_Survey_UploadResult = "upload_result";
        public static string WP_Endpoint_Survey_UploadFile = "upload_file";
        public static string WP_Endpoint_Survey_UploadFilePath = "get_download_path";

        /// <summary>
        /// Built at type initialization from the app's site root, Constants.baseWebURL, like
        /// URL_LOGIN_REDIRECT. Reassign both after Constants.baseWebURL is changed.
        /// </summary>
        public static string Mantis_RestUrl = Constants.baseWebURL + "/apis/mantis/api/";
        public static int Mantis_projectID = 1;
        public static string Mantis_End_INSERT = "insert_issue";

        /// <summary>
        /// The URL fields start empty unless code assigns them; URL_LOGIN_REDIRECT is the
        /// exception, built from a base address.
        /// </summary>
        public static string URL_News = "";
        public static string URL_Feedback = "";
        public static string URL_LOGIN_REDIRECT = Constants.baseWebURL + "/app-login/";
        public static string URL_Password = "";
        public static string URL_PasswordFogotten = "";

        /// <summary>
        /// A user-facing German message; the \r\n pair splits it onto two lines when it is shown.
        /// </summary>
        public static string GPS_Info_String = "GPS Daten werden erfasst, dies kann einen kurzen Zeitraum dauern.\r\nIst GPS für diese App aktiviert?";
    }

    
}
