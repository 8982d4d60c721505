using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using MasterApp.Models;
using MasterApp.@static.Models;
using Newtonsoft.Json;

namespace MasterApp
{
    /// <summary>
    /// Calls the REST backend under Constants.baseURL (Constants.baseURLDev while AppProperties.APIModeDev)
    /// with ConstantsCommon.headers, and the WordPress posts under Constants.baseWebURL.
    /// </summary>
    public class RestService
    {
        static readonly HttpClient client = new HttpClient();

        string apiURL(string endpoint)
        {
            return (AppProperties.APIModeDev ? Constants.baseURLDev : Constants.baseURL) + endpoint;
        }

        async Task<T> send<T>(HttpMethod method, string url, object body = null)
        {
            var request = new HttpRequestMessage(method, url);
            foreach (var header in ConstantsCommon.headers)
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }
            var response = await client.SendAsync(request);
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Checks the stored credentials. On success the token is stored and sent from then on; on
        /// failure the server's error is kept in ConstantsCommon.errorMessageLogin.
        /// </summary>
        public async Task<bool> userLoginXP()
        {
            ConstantsCommon.errorMessageLogin = "";
            try
            {
                var response = await send<XPResponseUserModel>(HttpMethod.Post, apiURL(Constants.XP_Endpoint_Login),
                    new { username = AppProperties.UserName, password = AppProperties.UserPassword });
                if (response.state != "success")
                {
                    ConstantsCommon.errorMessageLogin = response.error ?? "";
                    return false;
                }
                AppProperties.LoginToken = response.data.logintoken;
                ConstantsCommon.headers["XD-LOGIN-TOKEN"] = response.data.logintoken;
                AppProperties.UserID = response.data.user.id.ToString();
                AppProperties.UserIsAdmin = response.data.user.memberships != null && response.data.user.memberships.Contains(Constants.devGroup);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> userLogoutXP()
        {
            try
            {
                var response = await send<XPResponseModel>(HttpMethod.Post, apiURL(Constants.XP_Endpoint_Logout));
                return response.state == "success";
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the layout rules into Constants.layouts and the menus into Constants.menus. When the
        /// server can't be reached the menus loaded last are returned, or empty ones, never null.
        /// </summary>
        public async Task<MenusXPModel> GetAllNavItems()
        {
            try
            {
                var layouts = await send<XPResponseLayoutModel>(HttpMethod.Get, apiURL(Constants.XP_Endpoint_Layout_Info));
                Constants.layouts = layouts.data ?? new List<LayoutXPModel>();
                var menus = await send<XPResponseModel>(HttpMethod.Get, apiURL(Constants.XP_Endpoint_Menu_Items));
                Constants.menus = menus.data ?? new MenusXPModel();
            }
            catch (Exception)
            {
            }
            return Constants.menus ?? new MenusXPModel();
        }

        public async Task<string> GetPrivacyXP()
        {
            try
            {
                var response = await send<XPResponseModel>(HttpMethod.Get, apiURL(Constants.XP_Endpoint_Privacy));
                return response.privacy ?? "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        public async Task<List<WP_PostModel>> GetPushMessages()
        {
            try
            {
                var url = Constants.baseWebURL + ConstantsCommon.WP_RestUrl + ConstantsCommon.WP_End_Posts + "?categories=" + ConstantsCommon.pushCategoryID;
                return await send<List<WP_PostModel>>(HttpMethod.Get, url) ?? new List<WP_PostModel>();
            }
            catch (Exception)
            {
                return new List<WP_PostModel>();
            }
        }

        /// <summary>
        /// Reversible encoding of a login parameter: each UTF-8 byte of text is XORed with the byte of
        /// Constants.encodeString at key index start + i (wrapping round the key), then Base64.
        /// </summary>
        public string encodeString(string text, int start)
        {
            var key = Encoding.UTF8.GetBytes(Constants.encodeString);
            var bytes = Encoding.UTF8.GetBytes(text);
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] ^= key[(start + i) % key.Length];
            }
            return Convert.ToBase64String(bytes);
        }
    }
}
