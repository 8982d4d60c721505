/*
 * Pairs a page name with a completion flag; the parameterless constructor starts with an empty
 * name and false.
 */
namespace MasterApp
{
    public class SurveyPageModel
    {
        public string pageName { get; set; }
        public bool complete { get; set; }
        public SurveyPageModel()
        {
            this.pageName = "";
            this.complete = false;
        }
        public SurveyPageModel(string pn, bool c)
        {
            this.pageName = pn;
            this.complete = c;
        }
    }
}
