/*
 * Holds extra survey settings: an image path, a timing number and unit kept as strings, a search
 * string, and four lists of category names from main down to sub_2.
 */
using System.Collections.Generic;

namespace MasterApp
{
    public class SurveyExtra
    {
        public string survey_image_path { get; set; }
        public string timing_number { get; set; }
        public string timing_unit { get; set; }
        public string search { get; set; }

        public List<string> categories_main { get; set; }
        public List<string> categories_sub { get; set; }
        public List<string> categories_sub_1 { get; set; }
        public List<string> categories_sub_2 { get; set; }
    }
}
