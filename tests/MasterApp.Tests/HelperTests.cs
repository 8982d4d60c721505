/*
 * Unit-checks the static helpers: WebService.addURLParameters and addLoginRedirect, AppURLModel
 * parsing, the Tools string, category and survey filters, and DisplayHelper.createMainMenu in LIST
 * mode against a started app. The URL tests read the query string back with Query and undo the
 * credential encoding with Decode. Decode XORs the Base64 bytes with Constants.encodeString,
 * cycled from the start index that the URL itself carries. Each test sets AppProperties before
 * calling a helper, because the helpers read the user's ID, name and password from there. The menu
 * test needs the app from Start so that the startup notice has a browser to open in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text;
using MasterApp.Pages.Views;
using Xamarin.Forms;
using Xunit;
using static MasterApp.Tests.AppHost;

namespace MasterApp.Tests
{
    /// <summary>
    /// The URL and survey helpers, and the rules by which createMainMenu builds a LIST menu.
    /// </summary>
    public class HelperTests
    {
        /// <summary>
        /// Every test instance asserts that AppHost.Origin is set, so a test fails at once if the
        /// shared host has none.
        /// </summary>
        public HelperTests()
        {
            Assert.NotNull(Origin);
        }

        /// <summary>
        /// Takes everything after the first '?', splits it on '&amp;', and splits each pair at its
        /// first '=' for the URL-decoded value. For example, "x?a=1&amp;b=c%3Dd" gives a → "1" and
        /// b → "c=d". A URL with no '?' gives IndexOf -1, so the whole string is parsed, and a
        /// repeated key makes ToDictionary throw.
        /// </summary>
        static Dictionary<string, string> Query(string url) =>
            url.Substring(url.IndexOf('?') + 1).Split('&').ToDictionary(p => p.Split('=')[0], p => WebUtility.UrlDecode(p.Substring(p.IndexOf('=') + 1)));

        /// <summary>
        /// Reverses the app's encoding. The byte at position i is XORed with key byte (start + i)
        /// mod key length, so start 3 with a 10-byte key begins at key[3] and wraps after key[9].
        /// The result is read as UTF-8.
        /// </summary>
        static string Decode(string encoded, int start)
        {
            var key = Encoding.UTF8.GetBytes(Constants.encodeString);
            var bytes = Convert.FromBase64String(encoded);
            return Encoding.UTF8.GetString(bytes.Select((b, i) => (byte)(b ^ key[(start + i) % key.Length])).ToArray());
        }

        [Fact]
        public void LoginParametersAreAddedEncodedFromTheirStartIndex()
        {
            AppProperties.UserID = "12";
            AppProperties.UserName = "ben@portal.example";
            AppProperties.UserPassword = "Winter 2026";
            // With the default arguments, the trailing slash before the query is dropped and
            // fromapp=1, the user ID, doLogin and the encoded user are appended, in the order the
            // prefix assertion fixes.
            var url = WebService.addURLParameters("https://www.portal.example/news/");
            Assert.StartsWith("https://www.portal.example/news?fromapp=1&userid=12&doLogin=1&user=", url);
            var query = Query(url);
            // encr=1 marks the values as encoded. pass is decoded from the index in start and user
            // from the index in startA, so each field carries its own key offset.
            Assert.Equal("1", query["encr"]);
            Assert.Equal("Winter 2026", Decode(query["pass"], int.Parse(query["start"])));
            Assert.Equal("ben@portal.example", Decode(query["user"], int.Parse(query["startA"])));
            // The same text at different start indices gives different output, which is why the
            // start index must travel with the value.
            Assert.NotEqual(new RestService().encodeString("Winter 2026", 0), new RestService().encodeString("Winter 2026", 1));

            // With true and false as the extra arguments, an existing query is extended with '&'
            // and fromapp=0, and no login fields are added.
            Assert.Equal("https://www.portal.example/a?b=1&fromapp=0&userid=12", WebService.addURLParameters("https://www.portal.example/a?b=1", true, false));
            // The fourth argument turns the link into a login redirect under baseWebURL, carrying
            // the whole original URL, query included, in redir.
            var redirect = WebService.addURLParameters("https://www.portal.example/quiz?runde=2&frage=5", false, true, true);
            Assert.StartsWith(Constants.baseWebURL + "/app-login?fromapp=1&", redirect);
            Assert.Equal("https://www.portal.example/quiz?runde=2&frage=5", Query(redirect)["redir"]);
            // addLoginRedirect instead URL-encodes the target into redir, behind app-login with a
            // trailing slash.
            Assert.Equal(Constants.baseWebURL + "/app-login/?redir=https%3A%2F%2Fwww.portal.example%2Fquiz%3Frunde%3D2", WebService.addLoginRedirect("https://www.portal.example/quiz?runde=2"));
        }

        [Fact]
        public void AppUrlModelTakesItsParametersAllOrNoneUnlessNotStrict()
        {
            // A strict parse, the default, fills every field when mid, sid, inst and checkAccess
            // are all present; inst lands in install and checkAccess=1 becomes true.
            var model = new AppURLModel("appconnect://?mid=5&sid=3&inst=2&checkAccess=1&site=kurs&mode=edit&url=https://a.example&extra=x");
            Assert.Equal((5L, 3L, 2L, true), (model.mid, model.sid, model.install, model.check_access));
            Assert.Equal(("kurs", "edit", "https://a.example", "x"), (model.site, model.mode, model.web_url, model.extra));

            // With only mid and sid present, the strict parse leaves even mid at 0: the numeric
            // fields are taken together or not at all.
            Assert.Equal(0, new AppURLModel("appconnect://?mid=5&sid=3").mid);
            // Passing false keeps the parameters that are present and leaves the missing install
            // at 0.
            var loose = new AppURLModel("appconnect://?mid=5&sid=3", false);
            Assert.Equal((5L, 3L, 0L), (loose.mid, loose.sid, loose.install));
        }

        [Fact]
        public void ToolsReadAppUrlsAndMenuTexts()
        {
            // getIDfromAppURL reads id only from an app-scheme URL that has a path segment; a web
            // URL, or the scheme with no query, gives 0.
            Assert.Equal(42, Tools.getIDfromAppURL("xperts://page/?id=42"));
            Assert.Equal(0, Tools.getIDfromAppURL("https://www.portal.example/?id=42"));
            Assert.Equal(0, Tools.getIDfromAppURL("xperts://page"));
            Assert.Equal(0, Tools.getIDfromAppURL("xperts://page/"));
            // getURLfromAppURL decodes the last path part and returns what follows url=; without
            // url= it returns an empty string.
            Assert.Equal("https://a.example/x", Tools.getURLfromAppURL("xperts://page/x/" + WebUtility.UrlEncode("&url=https://a.example/x")));
            Assert.Equal("", Tools.getURLfromAppURL("xperts://page/x"));
            // "<br />" becomes CR LF, the same line break the menu titles use.
            Assert.Equal("Neues\r\nSpiel", Tools.ReplaceBRwithNewline("Neues<br />Spiel"));
            Assert.Equal("a.b-c", Tools.ReplaceLastOccurrence("a.b.c", ".", "-"));
            // getAppMenu returns the app_menu_ name found in the first list, and falls back to
            // plain app_menu when there is none.
            Assert.Equal("app_menu_kurs", Tools.getAppMenu(new[] { "andere", "app_menu_kurs" }, new string[0]));
            Assert.Equal("app_menu", Tools.getAppMenu(new[] { "andere" }, new string[0]));
        }

        [Fact]
        public void CategoryFiltersKeepWhatTheSurveysUse()
        {
            // Survey 3 has no categories_sub at all, so the sub-category filters also run here
            // over a survey without that list.
            var surveys = new List<SurveyModel>
            {
                new SurveyModel { id = 1, extra = new SurveyExtra { categories_main = new List<string> { "Sport" }, categories_sub = new List<string> { "Fußball" } } },
                new SurveyModel { id = 2, extra = new SurveyExtra { categories_main = new List<string> { "Kultur" }, categories_sub = new List<string> { "Theater" } } },
                new SurveyModel { id = 3, extra = new SurveyExtra { categories_main = new List<string> { "Sport" } } }
            };
            // The first row, Titel, is kept by filterCategories. Musik is dropped because no
            // survey uses it.
            var categories = Tools.convert2DStringListToArray(new List<List<string>>
            {
                new List<string> { "Titel" }, new List<string> { "Sport" }, new List<string> { "Musik" }, new List<string> { "Kultur" }
            });

            // The last argument gives the level: 1 matches main categories and 2 matches
            // sub-categories. "Alle" at level 1 keeps every survey.
            Assert.Equal(new[] { "Titel", "Sport", "Kultur" }, Tools.filterCategories(surveys, categories, 0));
            Assert.Equal(new[] { 2 }, Tools.filterSurveysByCategory(surveys, "Kultur", 1).Select(s => s.id));
            Assert.Equal(new[] { 1, 2, 3 }, Tools.filterSurveysByCategory(surveys, "Alle", 1).Select(s => s.id));
            Assert.Equal(new[] { 2 }, Tools.filterSurveysByCategory(surveys, "Theater", 2).Select(s => s.id));
            // From the given sub-categories, only those used by a survey in main category Sport
            // remain, so Theater goes.
            Assert.Equal(new[] { "Fußball" }, Tools.filterSubCategoriesByMainCategory(new List<string> { "Fußball", "Theater" }, surveys, "Sport", 2, 1));
        }

        [Fact]
        public void ListMenuShowsTheItemsItsRulesLetThroughAndOpensTheFirstNotice()
        {
            var app = Start();
            // There is one item per rule. hide_element, hide_android, a gdrive_folder meta name
            // and an empty URL each drop an item. Of the INFO_ items, the gr_ one is dropped and
            // the kl_ and gl_ ones stay.
            var items = new List<NavItemModel>
            {
                new NavItemModel("Sichtbar", "https://www.portal.example/1", "i.png"),
                new NavItemModel("Versteckt", "https://www.portal.example/2", "i.png") { hide_element = 1 },
                new NavItemModel("Nicht auf Android", "https://www.portal.example/3", "i.png") { hide_android = 1 },
                new NavItemModel("Drive", "https://www.portal.example/4", "i.png") { meta_name = "gdrive_folder" },
                new NavItemModel("Leer", "", "i.png") { meta_name = "show" },
                new NavItemModel("Kurze Version", "https://www.portal.example/7", "i.png") { show_on_startup = 1, meta_name = "2.5" },
                new NavItemModel("Neuer als die App", "https://www.portal.example/info", "i.png") { meta_name = "INFO_kl_200" },
                new NavItemModel("Genau diese App", "https://www.portal.example/5", "i.png") { meta_name = "INFO_gl_100" },
                new NavItemModel("Aelter als die App", "https://www.portal.example/6", "i.png") { meta_name = "INFO_gr_100" }
            };
            var container = new StackLayout();
            // createMainMenu runs inside Ui and fills the first container with one
            // HorizontalNavItem per shown item, in list order.
            Ui(() => DisplayHelper.createMainMenu((int)DisplayHelper.MenuType.LIST, null, container, new StackLayout(), items,
                new ObservableCollection<MasterAppPageModel.SimpleItem>(), SettingsLocal.Default.NavigationControl, app.Page));

            Assert.Equal(new[] { "Sichtbar", "Kurze Version", "Neuer als die App", "Genau diese App" },
                Ui(() => container.Children.Select(item => ((HorizontalNavItem)item).FindByName<Label>("Label").Text).ToArray()));
            // The browser ends on the INFO_kl_200 item's URL, not on the show_on_startup item's
            // URL, and startUpInfoShown records the notice as 1.
            WaitFor(() => app.Browser().Url == "https://www.portal.example/info", "the startup notice");
            Assert.Equal(1, SettingsLocal.Default.startUpInfoShown);
        }
    }
}
