/*
 * Holds a timing amount, a timing unit code and an index for a survey section.
 */
namespace MasterApp.@static.Models
{
    public class SurveySectionExtra
    {
        public int timing_amount { get; set; }
        public int  timing_unit { get; set; }
        public int  index { get; set; }

        public SurveySectionExtra()
        {
        }
    }
}
