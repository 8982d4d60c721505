/*
 * Holds an update timestamp and a viewed flag. Output returns both as a multi-line text block
 * between asterisk banner lines.
 */
namespace MasterApp.@static.Models
{
    public class ModuleProps
    {
        public long updatedTimestamp{ get; set; }
        public bool viewed { get; set; }


        public string Output()
        {
            return
                "*** ModuleProps ***\n" +
                "updatedTimestamp: " + updatedTimestamp.ToString() + "\n" +
                "viewed: " + viewed.ToString() + "\n" +
                "***************";
        }
    }
}
