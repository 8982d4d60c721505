/*
 * Describes one stored survey result with its ids, hash, title, creation stamp, submitting user
 * and the list of answer elements.
 */
using System.Collections.Generic;

namespace MasterApp
{
    public class ResultModel
    {
        public int id { get; set; }
        public int sid { get; set; }
        public string hash { get; set; }
        public string title { get; set; }
        public string created { get; set; }
        public string user { get; set; }
        public string user_name { get; set; }
        public string user_email { get; set; }
        public List<ResultElementModel> result { get; set; }
    }
}
