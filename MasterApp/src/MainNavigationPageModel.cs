using Xamvvm;

namespace MasterApp
{
    /// <summary>
    /// Page model of the navigation page that holds MasterAppPage as its root.
    /// </summary>
    public class MainNavigationPageModel : BasePageModel
    {
    }
}
