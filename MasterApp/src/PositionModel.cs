/*
 * Holds a latitude and longitude, with time and creation stamps kept as strings.
 */
namespace MasterApp
{
    public class PositionModel
    {
        public double lat { get; set; }
        public double lon { get; set; }
        public string time { get; set; }
        public string created { get; set; }

    }
}
