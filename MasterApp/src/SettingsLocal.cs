/*
 * Holds app-wide session state, including navigation objects, network counters and alert flags,
 * offline and admin switches, downloaded page icons and the current category selection. One shared
 * instance is reachable through Default. That reference cannot be replaced, but any code can
 * change its members.
 */
using System.Collections.Generic;
using Xamvvm;

namespace MasterApp
{
    public class SettingsLocal
    {
        public string SomeSetting { get; set; }
        public List<string> PageStack { get; set; }
       
        public BasePageModel NavigationPage { get; set; }
        public NavigationControl NavigationControl { get; set; }
        public Network Network { get; set; }
        public bool reloadMenu { get; set; }
        public bool forceReg { get; set; }
        public bool startedFromURL;
        public int networkHintCount { get; set; }
        public int networkSlowCount { get; set; }


        public bool hideNetworkSlowAlert { get; set; }

        public bool hideNetworkHintAlert { get; set; }

        public bool globalOfflineMode { get; set; }

        public bool adminMode { get; set; }

        public List<string> pageIconsDownloaded { get; set; }
        public int startUpInfoShown { get; set; }  //0 not, 1 after login, 2 after navigation
        public AppURLModel appURLModel { get; set; }
        public CategoryModel categories { get; set; }

        public string actualMainCategory { get; set; }
        public string actualSubCategory { get; set; }
        public string actualSubCategory1 { get; set; }
        public string actualSubCategory2 { get; set; }

        public int loadSurveyError {get;set;}

        /// <summary>
        /// Created once during type initialization and shared by every caller that uses Default.
        /// </summary>
        public static readonly SettingsLocal Default = new SettingsLocal();

        /// <summary>
        /// These assignments equal the values the members would have anyway; lists and object
        /// members such as PageStack stay null until assigned.
        /// </summary>
        public SettingsLocal()
        {
            hideNetworkSlowAlert = false;
            hideNetworkHintAlert = false;
            loadSurveyError = 0;
        }
    }
}
