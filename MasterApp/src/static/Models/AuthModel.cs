/*
 * Holds an error code, a message, a device id and a flag for differing IDs.
 */
namespace MasterApp.@static.Models
{
    public class AuthModel
    {
        public int Error { get; set; }
        public string Message { get; set; }

        public string DeviceId { get; set; }
        public bool DifferentIDs { get; set; }
    }
}
