// Stand-in for DLToolkit.Forms.Controls.FlowListView, which no registry here serves: a plain ListView.
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static void Init()
        {
        }
    }
}
