/*
 * Subclasses Entry without adding any members or behaviour of its own.
 */
using Xamarin.Forms;
using MasterApp;

namespace MasterApp
{
    public class NoHelperEntry : Entry
    {
        public NoHelperEntry()
        {
        }
    }
}
