/*
 * Builds web URLs that carry the signed-in user's login data, posts JSON reports over HTTP, parses
 * app-scheme links into fields, and offers static helpers for category filtering, translation,
 * navigation lookup, runtime permissions and text cleanup. addURLParameters reads the user from
 * AppProperties and, when Constants says so, encodes credentials through RestService before
 * appending them. AppURLModel turns a scheme link's query string into typed fields. Tools filters
 * SurveyModel lists by the category lists under each survey's extra and maps category keys to the
 * current language through ConstantsCommon.allCategoryLanguages and
 * ConstantsCommon.actualLanguage.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Collections.ObjectModel;

using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Text.RegularExpressions;


namespace MasterApp
{
	/// <summary>
	/// Builds login-aware URLs through static methods and sends reports through an instance that
	/// owns its own HttpClient.
	/// </summary>
	public class WebService
	{
		/// <summary>
		/// Created once per WebService instance and reused by every fileBug call on that instance.
		/// </summary>
		HttpClient client;

		public static string addLoginRedirect(string url)
		{
			// The target is URL-encoded so its own '?' and '&' stay inside the single redir value
			// instead of splitting into extra parameters.
			url = ConstantsCommon.URL_LOGIN_REDIRECT + "?redir=" + System.Net.WebUtility.UrlEncode(url);
			return url;
		}


		//add URL parameters 
		public static string addURLParameters(string url, bool noLogin = false, bool removeHeaderFooter = true, bool redirectTo = false)
		{
			//if url is the 1st login redirect, encode the url into a string. Add this redirection to the actual
			//URL, which the user originally wanted, then switch back to the login redirecter URL.
			string redirectionURL = "";
			if (redirectTo)
			{
				// The wanted target is kept aside here and only appended at the end as the redir
				// parameter, after all login parameters.
				redirectionURL = url;
				url = ConstantsCommon.URL_LOGIN_REDIRECT;
			}


			//remove trailing /
			if (url.Substring(Math.Max(0, url.Length - 1)) == "/")
			{
				// Only one trailing slash is dropped: a URL ending in "page/" becomes "page"
				// before the query is appended.
				url = url.Substring(0, url.Length - 1);

			}

			//check if there are already parameters in the url
			string prefix = "?";
			if (url.Contains("?"))
			{
				// A URL that already has a query gets its extra parameters joined with '&', so
				// "a?x=1" becomes "a?x=1&fromapp=1".
				prefix = "&";
			}
			url = url + prefix;
			if (removeHeaderFooter)
			{
				url += "fromapp=1";
			}
			else
			{
				url += "fromapp=0";
			}

			// userid is appended even when noLogin is set, because the early return comes after
			// this point.
			url += "&userid=" + AppProperties.UserID;

			string userName = "";
			if (AppProperties.UserName != "")
			{
				userName = AppProperties.UserName;
			}
			string password = "";
			if (AppProperties.UserPassword != "")
			{
				password = AppProperties.UserPassword;
			}

			// Always 1 here, so every URL that reaches the final format asks for a login.
			int doLogin = 1;
			//encrypt password

			int startChar = 0;
			int startCharA = 0; //separate start index for userdata encoding
			int encr = 0;
			int encrA = 0;
			// The random offset from 0 to 499 is passed to encodeString and also sent as start (or
			// startA for the name), and encr/encrA flag which values were encoded. With encryption
			// off, all four stay 0.
			if (Constants.encryptData)
			{
				startChar = new System.Random().Next(0, 500);
				RestService restService = new RestService();
				password = restService.encodeString(password, startChar);
				encr = 1;
				if (Constants.encryptUsername)
				{
					startCharA = new System.Random().Next(0, 500);
					userName = restService.encodeString(userName, startCharA);
					encrA = 1;
				}
			}

			//need to encdode username and passwort as urlencodedstrings
			password = System.Net.WebUtility.UrlEncode(password);
			// Encoding happens after the optional encodeString step, so both plain and encoded
			// values are made safe for the query string.
			userName = System.Net.WebUtility.UrlEncode(userName);

			//do not login, if this is a second URL opened within a surey (ie. EmbeddedQuestion)
			if (noLogin)
			{
				// Returns with only fromapp and userid added. With redirectTo also set, the result
				// is the login redirect URL without any redir parameter.
				return url;
			}


			// With encryption off this yields
			// "...&doLogin=1&user=NAME&pass=PASS&encr=0&start=0&encrA=0&startA=0", where NAME and
			// PASS are URL-encoded.
			url = string.Format("{0}&doLogin={1}&user={2}&pass={3}&encr={4}&start={5}&encrA={6}&startA={7}", url, doLogin, userName, password, encr, startChar, encrA, startCharA);


			if (redirectTo)
			{
				url = string.Format("{0}&redir={1}", url, System.Net.WebUtility.UrlEncode(redirectionURL));
			}


			return url;

		}

		public WebService()
		{
			client = new HttpClient();
		}

		/// <summary>
		/// Returns true only for a success status code. Any other status, and any exception thrown
		/// while sending or reading, returns false. The response body is read, but the result
		/// depends only on the status.
		/// </summary>
		public async Task<bool> fileBug(BugModel item)
		{
			string ticketURL = String.Format("{0}{1}", ConstantsCommon.Mantis_RestUrl, ConstantsCommon.Mantis_End_INSERT);

			Uri uri = new Uri(string.Format("{0}", ticketURL));

			// The whole item is serialized with Json.NET and sent as a UTF-8 JSON body.
			var content = new StringContent(JsonConvert.SerializeObject(item), Encoding.UTF8, "application/json");
			try
			{
				HttpResponseMessage response = null;
				response = await client.PostAsync(uri, content);

				if (response.IsSuccessStatusCode)
				{
					var result = await response.Content.ReadAsStringAsync();
					return true;
				}
				else
				{
					var result = await response.Content.ReadAsStringAsync();
					return false;
				}

			}
			catch (Exception)
			{
				return false;
			}

		}
	}

	/// <summary>
	/// Holds the fields carried by an app-scheme link. Fields a parse cannot fill keep their
	/// defaults.
	/// </summary>
	public class AppURLModel
	{
		public bool check_access;
		public long install;
		public long sid;
		public long mid;
		public string original_url = "";
		public string site = "";
		public string mode = "";
		public string web_url = "";
		public string extra = "";

		public AppURLModel()
		{

		}
		/// <summary>
		/// Stores the raw link and parses it at once, so original_url is set even when parsing
		/// fails.
		/// </summary>
		public AppURLModel(string url, bool strict = true)
		{
			original_url = url;
			extractParametersFromURL(url, strict);
		}

		public void extractParametersFromURL(string url, bool strict = true)
		{
			// Removes the scheme prefix followed by "://?", leaving just the "key=value&key=value"
			// part.
			string dropAppPrefix = url.Replace(ConstantsCommon.QR_URL_Scheme + "://?", "");
			try
			{
				// Every '?' is removed, and only the text between the first and second '=' of each
				// pair is kept. A pair without '=' or a repeated key throws, and the empty catch
				// then leaves the fields as they were.
				Dictionary<string, string> parameters = dropAppPrefix.Replace("?", "").Split('&').ToDictionary(x => x.Split('=')[0], x => x.Split('=')[1]);

				string mid = "";
				string sid = "";
				string install = "";
				string checkAccess = "";
				// The single '&' makes every lookup run, so each out field is assigned. A missing
				// key sets site, mode, web_url or extra to null. The block runs when all eight
				// keys exist, or always when strict is false.
				if (parameters.TryGetValue("mid", out mid) &
					parameters.TryGetValue("sid", out sid) &
					parameters.TryGetValue("inst", out install) &
					parameters.TryGetValue("checkAccess", out checkAccess) &
					parameters.TryGetValue("site", out site) &
					parameters.TryGetValue("mode", out mode) &
					parameters.TryGetValue("url", out web_url) &
					parameters.TryGetValue("extra", out extra) || !strict)
				{
					int checkAccessInt = 0;
					// For example "mid=5&sid=7&inst=2&checkAccess=1&..." sets mid 5, sid 7,
					// install 2 and check_access true. When strict is false, failed parses leave 0
					// and check_access false.
					if (long.TryParse(mid, out this.mid) &
						long.TryParse(sid, out this.sid) &
						long.TryParse(install, out this.install) &
						int.TryParse(checkAccess, out checkAccessInt) || !strict)
					{
						if (checkAccessInt == 1)
						{
							check_access = true;
						}
						else
						{
							check_access = false;
						}
					}
				}
			}
			catch (Exception)
			{


			}
		}

		/// <summary>
		/// Gives a multi-line dump of all fields, with each value on its own labelled line.
		/// </summary>
		public override string ToString()
		{
			string ret = "***** AppURLModel ****" +
				"\n** url: " + original_url +
				"\n** site: " + site +
				"\n** mode: " + mode +
				"\n** checkAccess: " + check_access.ToString() +
				"\n** url: " + web_url +
				"\n** install: " + install.ToString() +
				"\n** sid: " + sid.ToString() +
				"\n** mid: " + mid.ToString() +
				"\n** extra: " + extra;

			return ret;
		}


	}


	//wrapper class for global static functions
	public class Tools
	{

		public Tools()
		{

		}

		/// <summary>
		/// Copies each inner list into its own array, keeping their order. An empty outer list
		/// yields an empty jagged array.
		/// </summary>
		public static string[][] convert2DStringListToArray(List<List<string>> list)
		{
			int arraylength = list.ToArray().Length;
			if (arraylength == 0)
			{
				return new string[0][];
			}
			string[][] ret = new string[arraylength][];
			var enumerator = list.GetEnumerator();
			int i = 0;

			while (enumerator.MoveNext())
			{
				ret[i] = enumerator.Current.ToArray();
				i++;
			}
			if (i == 0)
			{
				return new string[0][];
			}
			return ret;
		}

		/// <summary>
		/// Keeps the first column of each category row in row order. A "Titel" row is always kept.
		/// Any other row is kept once, if at least one survey lists it. type 0..3 selects
		/// categories_main, categories_sub, categories_sub_1 or categories_sub_2, and any other
		/// type keeps only "Titel" rows. Example: rows [Titel],[A],[B] with one survey whose main
		/// list is [B] and type 0 give [Titel, B].
		/// </summary>
		public static List<string> filterCategories(List<SurveyModel> surveys, string[][] categories, int type = 0)
		{
			List<string> list = new List<string>();
			for (int i = 0; i < categories.Length; i++)
			{
				if (categories[i][0] == "Titel")
				{
					list.Add(categories[i][0]);
					continue;
				}

				foreach (var survey in surveys)
				{
					bool breakOut = false;
					// A null list for the chosen type counts as empty, so that survey matches
					// nothing.
					List<string> curCats = new List<string>();

					if (type == 0)
					{
						if (survey.extra.categories_main != null)
						{
							curCats = survey.extra.categories_main;
						}

					}
					if (type == 1)
					{
						if (survey.extra.categories_sub != null)
						{
							curCats = survey.extra.categories_sub;
						}
					}
					if (type == 2)
					{
						if (survey.extra.categories_sub_1 != null)
						{
							curCats = survey.extra.categories_sub_1;
						}
					}
					if (type == 3)
					{
						if (survey.extra.categories_sub_2 != null)
						{
							curCats = survey.extra.categories_sub_2;
						}
					}

					foreach (var cat in curCats)
					{
						if (cat == categories[i][0])
						{
							list.Add(cat);
							breakOut = true;
							// After the first matching survey, the category is added and the
							// survey loop stops, so each row adds its value at most once.
							break;
						}
					}
					if (breakOut)
					{
						break;
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Works in two steps: first keep the surveys in mainCat under mainType, then keep the
		/// entries of cats that those surveys list under type. Both type values use the 1..4
		/// numbering.
		/// </summary>
		public static List<string> filterSubCategoriesByMainCategory(List<string> cats, List<SurveyModel> surveys, string mainCat, int type, int mainType)
		{


			List<SurveyModel> filteredSurveys = Tools.filterSurveysByCategory(surveys, mainCat, mainType);

			return Tools.filterCategoriesBySurveysCategories(cats, filteredSurveys, type);

		}

		/// <summary>
		/// Keeps each entry of cats in input order if "Titel" or listed by any survey. type 1..4
		/// selects main, sub, sub_1 or sub_2, unlike the 0..3 numbering in filterCategories. Null
		/// survey lists count as empty, and the Contains check adds each match only once.
		/// </summary>
		public static List<string> filterCategoriesBySurveysCategories(List<string> cats, List<SurveyModel> survs, int type = 0)
		{
			List<string> ret = new List<string>();
			foreach (var cat in cats)
			{
				if (cat == "Titel")
				{
					ret.Add(cat);
				}
				foreach (var survey in survs)
				{
					List<string> catsOfSurvey = new List<string>();
					if (type == 1)
					{
						catsOfSurvey = survey.extra.categories_main;
					}
					if (type == 2)
					{
						catsOfSurvey = survey.extra.categories_sub;
					}
					if (type == 3)
					{
						catsOfSurvey = survey.extra.categories_sub_1;
					}
					if (type == 4)
					{
						catsOfSurvey = survey.extra.categories_sub_2;
					}

					foreach (var catToCheck in catsOfSurvey ?? new List<string>())
					{
						if (catToCheck == cat && !ret.Contains(cat))
						{
							ret.Add(cat);
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns each survey at most once, in input order, when its list for type (1..4) contains
		/// cat. With alwaysShowAllFiters on, the All label or "Titel" matches any survey, but only
		/// if that survey has at least one entry in the selected list, since the test runs per
		/// entry.
		/// </summary>
		public static List<SurveyModel> filterSurveysByCategory(List<SurveyModel> surveys, string cat, int type)
		{
			List<SurveyModel> ret = new List<SurveyModel>();
			foreach (var survey in surveys)
			{
				List<string> curCats = new List<string>();
				if (type == 1)
				{
					curCats = survey.extra.categories_main;
				}
				else if (type == 2)
				{
					curCats = survey.extra.categories_sub;
				}
				else if (type == 3)
				{
					curCats = survey.extra.categories_sub_1;
				}
				else if (type == 4)
				{
					curCats = survey.extra.categories_sub_2;
				}

				foreach (var catToCheck in curCats ?? new List<string>())
				{
					if (catToCheck == cat || (ConstantsCommon.alwaysShowAllFiters && (cat == MasterApp.Resources.AppResource.All || cat == "Titel")))
					{
						if (!ret.Contains(survey))
						{
							ret.Add(survey);
						}
					}

				}
			}
			return ret;
		}

		/// <summary>
		/// Depth-first search that checks each item before its children and returns the first item
		/// in that order whose ID matches, or null.
		/// </summary>
		public static NavItemModel getNavItemFromID(List<NavItemModel> navItems, int navID)
		{
			var enumerator = navItems.GetEnumerator();
			while (enumerator.MoveNext())
			{
				var navItem = enumerator.Current;
				if (navItem.ID == navID)
				{
					return navItem;
				}
				if (navItem.hasChildren)
				{
					NavItemModel tmp = Tools.getNavItemFromID(navItem.children, navID);
					if (tmp != null)
					{
						return tmp;
					}
				}
			}
			return null;

		}

		public static int getIDfromAppURL(string url)
		{
			if ((url == null) || (url == ""))
				return 0;
			if (url.StartsWith(Constants.URL_Scheme))
			{
				url = url.Replace(Constants.URL_Scheme + "://", "");
				string[] arrURL = url.Split('/');
				string site = arrURL[0];
				string idStr = "";
				if ((arrURL.Length > 1) && (arrURL[1].Contains("?id=")))
				{
					idStr = arrURL[1].Replace("?id=", "");
				}
				return Int32.TryParse(idStr, out int id) ? id : 0;
			}
			return 0;
		}

		/// <summary>
		/// Needs at least three '/'-separated parts after the scheme. The third part is URL-decoded
		/// and "&amp;url=" is removed from it, so "%26url%3Dabc" becomes "abc". A part without
		/// "&amp;url=" gives "".
		/// </summary>
		public static string getURLfromAppURL(string url)
		{
			if ((url == null) || (url == ""))
				return "";
			if (url.StartsWith(Constants.URL_Scheme))
			{
				url = url.Replace(Constants.URL_Scheme + "://", "");
				string[] arrURL = url.Split('/');
				if (arrURL.Length < 3)
				{
					return "";
				}
				string newURL = "";
				arrURL[2] = System.Net.WebUtility.UrlDecode(arrURL[2]);
				if ((arrURL[2] != null) && (arrURL[2].Contains("&url=")))
				{
					newURL = arrURL[2].Replace("&url=", "");
				}
				return newURL;
			}
			return "";
		}

		/// <summary>
		/// Returns the last entry of appMenus that starts with "app_menu", or
		/// Constants.WP_Menu_Name when none does.
		/// </summary>
		public static string getAppMenu(string[] appMenus, string[] groups)
		{



			string ret = Constants.WP_Menu_Name;

			string appMenuPatient = "";
			foreach (string menu in appMenus)
			{
				if (menu.StartsWith("app_menu"))
				{
					appMenuPatient = menu;
				}
			}
			if (appMenuPatient != "")
			{
				foreach (string menu in appMenus)
				{
					if (menu == appMenuPatient)
					{
						return menu;
					}
				}
			}

			return ret;



		}


		/// <summary>
		/// Replaces the collection's contents with each list item translated via the table for
		/// type. Items with no row, or with an empty or missing language column, are shown
		/// unchanged. If several rows match, the last one wins.
		/// </summary>
		public static void updatePickerCollectionItemsWithStringList(ObservableCollection<string> col, List<string> list, int type = 0)
		{
			string[][] langCats = ConstantsCommon.allCategoryLanguages[type];
			col.Clear();
			foreach (var item in list)
			{
				string foundTranslation = item;

				foreach (var cat in langCats)
				{
					if (cat[0] == item)
					{
						// Column 0 holds the key and language columns start at index 2, so
						// actualLanguage 1 reads column 3.
						int lang = ConstantsCommon.actualLanguage + 2; // OFFSET
						if (cat.Length > lang && cat[lang] != "")
						{
							foundTranslation = cat[lang];
						}
					}
				}
				col.Add(foundTranslation);
			}
		}


		/// <summary>
		/// Same lookup as the picker update, for one value: the last matching row with a non-empty
		/// column for the current language wins, and otherwise cat is returned.
		/// </summary>
		public static string getCategoryTitleForActualLanguage(string cat, int type)
		{
			string[][] langCats = ConstantsCommon.allCategoryLanguages[type];
			string foundTranslation = cat;

			foreach (var langcat in langCats)
			{
				if (langcat[0] == cat)
				{
					int lang = ConstantsCommon.actualLanguage + 2; // OFFSET
					if (langcat.Length > lang && langcat[lang] != "")
					{
						foundTranslation = langcat[lang];
					}
				}
			}

			return foundTranslation;
		}

		/// <summary>
		/// permissionType 1 asks for camera and 2 for microphone. Storage write and read are
		/// checked before the media request and requested after it. Any other type leaves the media
		/// status Unknown, so the result is false and the alert is always sent.
		/// </summary>
		public static async Task<bool> checkPermissionStatusRecordFiles(int permissionType, object caller)
		{
			bool requestedPermissionsGranted = true;
			PermissionStatus mediaStatus = PermissionStatus.Unknown;

			PermissionStatus storageStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageWrite>();

			//check  in any case for storageRead, because it could be needed for saving multimedia files

			PermissionStatus storageReadStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageRead>();

			switch (permissionType)
			{
				//camera (picture, video)
				case 1:
					mediaStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Camera>();

					if (mediaStatus != PermissionStatus.Granted)
					{
						mediaStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Camera>();
					}


					break;

				//MIC
				case 2:
					mediaStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Microphone>();

					if (mediaStatus != PermissionStatus.Granted)
					{
						mediaStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Microphone>();
					}


					break;



			}
			if (storageStatus != PermissionStatus.Granted)
			{
				storageStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>();
			}
			if (storageReadStatus != PermissionStatus.Granted)
			{
				storageReadStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageRead>();
			}



			//they are either requested and granted or already granted - otherwise user canceled the request
			if (mediaStatus != PermissionStatus.Granted || storageReadStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
			{
				// Publishes a "DisplayAlert" message with caller as sender and a three-string
				// array holding title, text and button label.
				Xamarin.Forms.MessagingCenter.Send<object, string[]>(caller, "DisplayAlert", new string[] { "Fehler: Berechtigungen", "Bitte erlauben Sie Fotoaufnahmen und den Zugriff auf das Dateisystem in den Einstellungen. Die App kann sonst kein Bildmaterial aufzeichnen.", "OK" });
				requestedPermissionsGranted = false;
			}

			return requestedPermissionsGranted;
		} //end of checkPermissionStatusRecordFiles

		/// <summary>
		/// Checks location-when-in-use, requests it if not granted, and on refusal publishes the
		/// same DisplayAlert message shape before returning false.
		/// </summary>
		public static async Task<bool> checkPermissionStatusLocation(object caller)
		{
			bool requestedPermissionsGranted = true;

			PermissionStatus locationStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();

			if (locationStatus != PermissionStatus.Granted)
			{
				locationStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();
			}


			//they are either requested and granted or already granted - otherwise user canceled the request
			if (locationStatus != PermissionStatus.Granted)
			{
				Xamarin.Forms.MessagingCenter.Send<object, string[]>(caller, "DisplayAlert", new string[] { "Fehler: Berechtigungen", "Bitte erlauben Sie die Nutzung der Lokalisierung in den Einstellungen. Die aufgezeichneten Daten sind sonst nicht vollständig.", "OK" });
				requestedPermissionsGranted = false;
			}

			return requestedPermissionsGranted;
		} //end of checkPermissionStatuslocation

		/// <summary>
		/// Same translation rule as getCategoryTitleForActualLanguage, with the column length
		/// checked before the key comparison.
		/// </summary>
		public static string getTranslatedCatItem(string orig, int type)
		{
			string ret = orig;

			string[][] catLang = ConstantsCommon.allCategoryLanguages[type];
			int lang = ConstantsCommon.actualLanguage + 2; // 2 is offset for lang arr
			foreach (var entry in catLang)
			{
				if (entry.Length > lang && entry[0] == orig && entry[lang] != "")
				{
					ret = entry[lang];
				}
			}
			return ret;
		}

		/// <summary>
		/// Empties target and then appends source's items in order. If both arguments are the same
		/// list, the Clear leaves it empty.
		/// </summary>
		public static void copyListToList(List<string> source, List<string> target)
		{
			target.Clear();
			foreach (var item in source)
			{
				target.Add(item);
			}
		}

		/// <summary>
		/// Adds the same SurveyModel references to target, so both lists share the objects
		/// afterwards.
		/// </summary>
		public static void copyListToList(List<SurveyModel> source, List<SurveyModel> target)
		{
			target.Clear();
			foreach (var item in source)
			{
				target.Add(item);
			}
		}

		public static void LogStringList(List<string> list)
		{
			var enumerator = list.GetEnumerator();
			while (enumerator.MoveNext())
			{
			}
		}

		public static string getAppVersion()
		{
			// Resolves the platform's ISpecific implementation through Xamarin.Forms
			// DependencyService and asks it for the version string.
			ISpecific specific = DependencyService.Get<ISpecific>();
			return specific.GetAppVersion();
		}

		public static string ReplaceBRwithNewline(string txtVal)
		{
			string ret = "";
			// The five listed break-tag spellings each become CRLF. Other spellings, such as upper
			// case, are left as they are.
			ret = new Regex(@"(<br>|<br />|<br/>|</ br>|</br>)").Replace(txtVal, "\r\n");
			// Each soft-hyphen entity becomes a visible hyphen followed by a line break.
			ret = new Regex(@"(&shy;|&shy;)").Replace(ret, "-\r\n"); //&shy;
			return ret;
		}

		public static string ReplaceLastOccurrence(string Source, string Find, string Replace)
		{
			// Replaces only the final match: Source "a.b.c", Find ".", Replace "-" gives "a.b-c".
			// With no match, Source is returned unchanged.
			int place = Source.LastIndexOf(Find);
			if (place == -1)
			{
				return Source;
			}
			string result = Source.Remove(place, Find.Length).Insert(place, Replace);
			return result;
		}

	}
}
