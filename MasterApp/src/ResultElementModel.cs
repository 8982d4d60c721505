/*
 * Holds one answer in a result: module id and slug, value texts, a jagged array of ints, and two
 * separate lists of URL entries, plus a position.
 */
using System.Collections.Generic;

namespace MasterApp
{
    public class ResultElementModel
    {
        public int mid { get; set; }
        public string slug { get; set; }
        public string value { get; set; }
        public string value_text { get; set; }
        public int[][] valuesMC { get; set; }

        public string created { get; set; }
        public List<URLModel> urls { get; set; }
        public PositionModel location { get; set; }

        public List<URLModel> l_urls { get; set; }

    }
}
