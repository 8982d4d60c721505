namespace MasterApp
{
    /// <summary>
    /// The request token that IOAuth.GetRequestToken hands back.
    /// </summary>
    public class Token
    {
    }
}
