/*
 * Holds module extras, including a comma-separated keywords string that getKeyWordsArray splits
 * into trimmed entries and caches.
 */
using System;

namespace MasterApp.@static.Models
{
    public class ModuleExtra
    {
        public string   html_url { get; set; }
        public string   url{ get; set; }
        public string   openextern { get; set; }
        public string   preview_image { get; set; }
        public string   media_meta { get; set; }
        public int  update_kind { get; set; }
        public int  transfer_kind { get; set; }
        public string keywords { get; set; }
        private string[] keywordsArray{ get; set; }


        public ModuleExtra()
        {
        }

        /// <summary>
        /// Returns an empty array for null or empty keywords. Otherwise the first call splits on
        /// commas and trims each entry, so "a, b ,c" gives ["a","b","c"]. Later calls return that
        /// cached array even if keywords has changed since.
        /// </summary>
        public string[] getKeyWordsArray()
        {
            if(keywords == null || keywords == "")
            {
                return new string[0];
            }

            if (keywordsArray != null)
               return keywordsArray;

            keywordsArray = keywords.Split(',');

            for (int i = 0; i < keywordsArray.Length; i++)
            {
                keywordsArray[i] = keywordsArray[i].Trim();
            }

            return keywordsArray;
        }
    }
}
