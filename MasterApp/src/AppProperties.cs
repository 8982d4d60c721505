/*
 * Gives the rest of the app typed, static access to values kept in the Plugin.Settings key-value
 * store, so they persist across app restarts. Each property pairs a private key string with a
 * default value. Its getter returns the stored value, or that default when the key has never been
 * written. Its setter writes under the same key. Nothing is cached in this class: every read and
 * write goes through AppSettings to CrossSettings.Current. Because stored values are found by the
 * key string alone, two properties that use the same string share one stored value, and changing a
 * string leaves what was saved under the old one unreachable.
 */
using System;
using System.Collections.Generic;

using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace MasterApp
{
    public static class AppProperties
    {
        /// <summary>
        /// Only the key strings, not the constant names, identify saved values on the device.
        /// Renaming a constant is harmless, but editing the string it holds makes values saved by
        /// earlier runs unreachable through this property.
        /// </summary>
        private const string AccessTokenKey = "accessToken";
        /// <summary>
        /// Each default is passed to GetValueOrDefault as the fallback for a missing key. The
        /// setters below never use it, so a fresh install keeps returning it until something
        /// assigns the property.
        /// </summary>
        private static readonly string AccesTokenDefault = string.Empty;

        private const string AccessTokenSecretKey = "accessTokenSecret";
        private static readonly string AccesTokenSecretDefault = string.Empty;

        private const string NavigationItemsKey = "navigationItems";
        /// <summary>
        /// default(string) is null, unlike the empty-string defaults around it. NavigationItems
        /// therefore returns null until it is first set, so callers must check for null rather than
        /// for an empty string.
        /// </summary>
        private static readonly string NavigationItemsDefault = default(string);

        private const string UserNameKey = "userName";
        private static readonly string UserNameDefault = string.Empty;

        private const string UserFirstNameKey = "userFirstName";
        private static readonly string UserFirstNameDefault = string.Empty;

        private const string UserLastNameKey = "userLastName";
        private static readonly string UserLastNameDefault = string.Empty;

        private const string UserGenderKey = "userGender";
        private static readonly string UserGenderDefault = string.Empty;

        private const string UserTestUserKey = "userTestUser";
        /// <summary>
        /// This value is stored as an int rather than a bool, and it reads 0 when nothing has been
        /// saved.
        /// </summary>
        private static readonly int UserTestUserDefault = 0;

        /// <summary>
        /// This key holds the same string as UserTestUserKey, so UserObsaliaUser and UserTestUser
        /// read and write one stored value.
        /// </summary>
        private const string UserObsaliaUserKey = "userTestUser";
        /// <summary>
        /// This default matches UserTestUserDefault. Because both properties look up the same key,
        /// matching defaults make them agree even before anything is stored. Different defaults
        /// would make the two return different values for the same missing key.
        /// </summary>
        private static readonly int UserObsaliaUserDefault = 0;

        private const string DeviceIDKey = "deviceID";
        private static readonly string DeviceIDDefault = string.Empty;

        private const string UserIDKey = "userID";
        private static readonly string UserIDDefault = string.Empty;

        private const string UserPasswordKey = "userPassword";
        private static readonly string UserPasswordDefault = string.Empty;

        private const string UserEmailKey = "userEmail";
        private static readonly string UserEmailDefault = string.Empty;

        private const string UserFullNameKey = "userFullName";
        private static readonly string UserFullNameDefault = string.Empty;

        /// <summary>
        /// The stored key is GDriveURL, without the user prefix most neighbouring keys carry.
        /// Existing data is found by this exact string, whatever the property is called.
        /// </summary>
        private const string UserGDriveURLKey = "GDriveURL";
        private static readonly string UserGDriveURLDefault = string.Empty;

        private const string SurveyPasswordKey = "surveyPassword";
        private static readonly string SurveyPasswordDefault = string.Empty;

        private const string UserIsAdminKey = "userIsAdmin";
        /// <summary>
        /// UserIsAdmin, UserIsVerification and UserDoesNotLogout each read false on a device where
        /// they were never written.
        /// </summary>
        private static readonly bool UserIsAdminDefault = false;

        private const string UserIsVerificationKey = "userIsVerification";
        private static readonly bool UserIsVerificationDefault = false;

        private const string UserDoesNotLogoutKey = "userNoLogout";
        private static readonly bool UserDoesNotLogoutDefault = false;

        private const string UserGroupsKey = "userGroups";
        private static readonly string UserGroupsDefault = string.Empty;

        private const string CourseTimingsKey = "courseTimings";
        private static readonly string CourseTimingsDefault = string.Empty;

        private const string MainMenuTypeKey = "mainMenuType";
        /// <summary>
        /// The menu type and menu name defaults come from Constants. Changing those constants
        /// changes what devices without a stored value see, while devices that already stored a
        /// value keep returning it.
        /// </summary>
        private static readonly int MainMenuTypeDefault = Constants.menuType;

        private const string MainMenuNameKey = "appMenu";
        private static readonly string MainMenuNameDefault = Constants.WP_Menu_Name;

        private const string PushMessagesNewKey = "pushMessagesNew";
        private static readonly int PushMessagesNewDefault = 0;

        private const string PushArchiveLastVisitedKey = "pushArchiveVisited";
        /// <summary>
        /// DateTime.Now is evaluated once, when this class's static fields are initialized, not on
        /// each read. A never-set PushArchiveLastVisited returns that same moment for the rest of
        /// the process and a different moment after each restart.
        /// </summary>
        private static readonly DateTime PushArchiveLastVisitedDefault = DateTime.Now;

        private const string PushTokenAndKey = "pushTokenAnd";
        /// <summary>
        /// PushTokenAnd and PushTokeniOS use two separate keys, so writing one never touches the
        /// other. Each reads as an empty string until it is written.
        /// </summary>
        private static readonly string PushTokenAndDefault = string.Empty;
        private const string PushTokeniOSKey = "pushTokeniOS";
        private static readonly string PushTokeniOSDefault = string.Empty;

        private const string LoginTokenKey = "loginToken";
        private static readonly string LoginTokenDefault = string.Empty;

        private const string APIModeDevKey = "apiMode";
        /// <summary>
        /// APIModeDev reads false until it is explicitly stored as true.
        /// </summary>
        private static readonly bool APIModeDevDfault = false;

        /// <summary>
        /// The stored key is privavyText. Reads look up that exact string, so it must stay exactly
        /// as written to keep finding existing data.
        /// </summary>
        private const string PrivacyTextKey = "privavyText";
        private static readonly string PrivacyTextDefault = string.Empty;

        private const string PrivacyAcceptedKey = "privacyAccepted";
        private static readonly bool PrivacyAcceptedDfault = false;

        private const string UserNameCloudKey = "userNameCloud";
        private static readonly string UserNameCloudDefault = string.Empty;

        private const string UserPWCloudKey = "userPWCloud";
        private static readonly string UserPWCloudDefault = string.Empty;

        private const string StartupMessageDateKey = "startupMessageDate";
        /// <summary>
        /// StartupMessageDate and ShowStartupMessageAfter are plain doubles that default to 0. This
        /// class imposes no unit or range on them; it stores whatever number is assigned.
        /// </summary>
        private static readonly double StartupMessageDateDefault = 0;

        private const string ShowStartupMessageAfterKey = "showStartupMessageAfter";
        private static readonly double ShowStartupMessageAfterDefault = 0;

        private const string StartupMessageVersionKey = "startupMessageVersion";
        /// <summary>
        /// StartupMessageVersion reads 0 until a version number is stored.
        /// </summary>
        private static readonly int StartupMessageVersionDefault = 0;

        private const string DebugMessageKey = "debugMessage";
        private static readonly string DebugMessageDefault = string.Empty;

        /// <summary>
        /// The store is fetched from CrossSettings.Current on every access rather than being kept
        /// in a field. Each property therefore always works against the plugin's current instance.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        /// <summary>
        /// Every public property below follows this pattern: the getter passes its key and default
        /// to GetValueOrDefault, and the setter calls AddOrUpdateValue with the same key. When a
        /// key constant is replaced, both accessors must switch together, or reads and writes would
        /// go to different stored values.
        /// </summary>
        public static string AccessToken
        {
            get
            {
                return AppSettings.GetValueOrDefault(AccessTokenKey, AccesTokenDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(AccessTokenKey, value);
            }

        }

        public static string AccessTokenSecret
        {
            get
            {
                return AppSettings.GetValueOrDefault(AccessTokenSecretKey, AccesTokenSecretDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(AccessTokenSecretKey, value);
            }
        }

        /// <summary>
        /// The navigation items are held as one string. Any structure inside it is up to the code
        /// that writes and reads it.
        /// </summary>
        public static string NavigationItems
        {
            get
            {
                return AppSettings.GetValueOrDefault(NavigationItemsKey, NavigationItemsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(NavigationItemsKey, value);
            }
        }

        public static string DeviceID
        {
            get
            {
                return AppSettings.GetValueOrDefault(DeviceIDKey, DeviceIDDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(DeviceIDKey, value);
            }
        }

        public static string UserName
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserNameKey, UserNameDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserNameKey, value);
            }
        }

        public static string UserFirstName
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserFirstNameKey, UserFirstNameDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserFirstNameKey, value);
            }
        }

        public static string UserLastName
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserLastNameKey, UserLastNameDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserLastNameKey, value);
            }
        }

        public static string UserGender
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserGenderKey, UserGenderDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserGenderKey, value);
            }
        }

        /// <summary>
        /// Writing this property also changes what UserObsaliaUser returns, because both properties
        /// go through the same stored int.
        /// </summary>
        public static int UserTestUser
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserTestUserKey, UserTestUserDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserTestUserKey, value);
            }
        }

        public static int UserObsaliaUser
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserObsaliaUserKey, UserObsaliaUserDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserObsaliaUserKey, value);
            }
        }

        public static string UserID
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserIDKey, UserIDDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserIDKey, value);
            }
        }

        public static string UserPassword
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserPasswordKey, UserPasswordDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserPasswordKey, value);
            }
        }

        public static string UserGDriveURL
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserGDriveURLKey, UserGDriveURLDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserGDriveURLKey, value);
            }
        }

        public static string SurveyPassword
        {
            get
            {
                return AppSettings.GetValueOrDefault(SurveyPasswordKey, SurveyPasswordDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(SurveyPasswordKey, value);
            }
        }

        public static string UserEmail
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserEmailKey, UserEmailDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserEmailKey, value);
            }
        }

        public static string UserFullName
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserFullNameKey, UserFullNameDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserFullNameKey, value);
            }
        }

        /// <summary>
        /// Before any write this reads the false default. Once a value is written, that stored
        /// value is returned on every later read, including after restarts.
        /// </summary>
        public static bool UserIsAdmin
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserIsAdminKey, UserIsAdminDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserIsAdminKey, value);
            }

        }

        public static bool UserIsVerification
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserIsVerificationKey, UserIsVerificationDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserIsVerificationKey, value);
            }
        }

        public static bool UserDoesNotLogout
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserDoesNotLogoutKey, UserDoesNotLogoutDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserDoesNotLogoutKey, value);
            }
        }

        /// <summary>
        /// User groups and course timings are each held as a single string that defaults to empty.
        /// Splitting or parsing the string is left to callers.
        /// </summary>
        public static string UserGroups
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserGroupsKey, UserGroupsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserGroupsKey, value);
            }

        }

        public static string CourseTimings
        {
            get
            {
                return AppSettings.GetValueOrDefault(CourseTimingsKey, CourseTimingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(CourseTimingsKey, value);
            }

        }

        /// <summary>
        /// Returns the stored int if one exists. Otherwise it returns the value captured into
        /// MainMenuTypeDefault from Constants.menuType when the class was initialized.
        /// </summary>
        public static int MainMenuType
        {
            get
            {
                return AppSettings.GetValueOrDefault(MainMenuTypeKey, MainMenuTypeDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(MainMenuTypeKey, value);
            }
        }

        /// <summary>
        /// Returns the stored menu name, or Constants.WP_Menu_Name when the appMenu key was never
        /// written.
        /// </summary>
        public static string MainMenuName
        {
            get
            {
                return AppSettings.GetValueOrDefault(MainMenuNameKey, MainMenuNameDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(MainMenuNameKey, value);
            }
        }

        /// <summary>
        /// PushMessagesNew is an int counter that defaults to 0. This class does not increment it;
        /// any change comes from callers assigning a new value.
        /// </summary>
        public static int PushMessagesNew
        {
            get
            {
                return AppSettings.GetValueOrDefault(PushMessagesNewKey, PushMessagesNewDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(PushMessagesNewKey, value);
            }
        }

        /// <summary>
        /// Assigning this property stores a DateTime, after which the fallback fixed at class
        /// initialization is no longer used, even after a restart.
        /// </summary>
        public static DateTime PushArchiveLastVisited
        {
            get
            {
                return AppSettings.GetValueOrDefault(PushArchiveLastVisitedKey, PushArchiveLastVisitedDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(PushArchiveLastVisitedKey, value);
            }
        }

        public static string PushTokenAnd
        {
            get
            {
                return AppSettings.GetValueOrDefault(PushTokenAndKey, PushTokenAndDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(PushTokenAndKey, value);
            }
        }

        public static string PushTokeniOS
        {
            get
            {
                return AppSettings.GetValueOrDefault(PushTokeniOSKey, PushTokeniOSDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(PushTokeniOSKey, value);
            }
        }

        public static string LoginToken
        {
            get
            {
                return AppSettings.GetValueOrDefault(LoginTokenKey, LoginTokenDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(LoginTokenKey, value);
            }
        }

        public static bool APIModeDev
        {
            get
            {
                return AppSettings.GetValueOrDefault(APIModeDevKey, APIModeDevDfault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(APIModeDevKey, value);
            }
        }

        public static string PrivacyText
        {
            get
            {
                return AppSettings.GetValueOrDefault(PrivacyTextKey, PrivacyTextDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(PrivacyTextKey, value);
            }
        }

        /// <summary>
        /// PrivacyAccepted reads false until true is stored, so a fresh install starts without
        /// acceptance recorded.
        /// </summary>
        public static bool PrivacyAccepted
        {
            get
            {
                return AppSettings.GetValueOrDefault(PrivacyAcceptedKey, PrivacyAcceptedDfault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(PrivacyAcceptedKey, value);
            }
        }

        public static string UserNameCloud
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserNameCloudKey, UserNameCloudDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserNameCloudKey, value);
            }
        }

        public static string UserPWCloud
        {
            get
            {
                return AppSettings.GetValueOrDefault(UserPWCloudKey, UserPWCloudDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(UserPWCloudKey, value);
            }
        }

        /// <summary>
        /// StartupMessageDate returns whatever double was last assigned, or 0 before the first
        /// assignment.
        /// </summary>
        public static double StartupMessageDate
        {
            get
            {
                return AppSettings.GetValueOrDefault(StartupMessageDateKey, StartupMessageDateDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(StartupMessageDateKey, value);
            }
        }

        public static double ShowStartupMessageAfter
        {
            get
            {
                return AppSettings.GetValueOrDefault(ShowStartupMessageAfterKey, ShowStartupMessageAfterDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(ShowStartupMessageAfterKey, value);
            }
        }

        /// <summary>
        /// StartupMessageVersion is an int that returns 0 until a value is assigned.
        /// </summary>
        public static int StartupMessageVersion
        {
            get
            {
                return AppSettings.GetValueOrDefault(StartupMessageVersionKey, StartupMessageVersionDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(StartupMessageVersionKey, value);
            }
        }

        /// <summary>
        /// DebugMessage holds a single string that persists like every other value here. It reads
        /// empty until it is assigned.
        /// </summary>
        public static string DebugMessage
        {
            get
            {
                return AppSettings.GetValueOrDefault(DebugMessageKey, DebugMessageDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(DebugMessageKey, value);
            }
        }
    }
}
