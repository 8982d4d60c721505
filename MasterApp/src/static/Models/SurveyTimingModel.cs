/*
 * Holds an error code, the integers uid and sid, and a start date kept as text.
 */
namespace MasterApp.@static.Models
{
    public class SurveyTimingModel
    {
        public SurveyTimingModel()
        {
        }

        public int error { get; set; }
        public int uid { get; set; }
        public int sid { get; set; }
        public string start_date { get; set; }

    }
}
