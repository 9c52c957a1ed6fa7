/*
 * Declares a pair of calls, one to hide the status bar and one to show it.
 */
using Xamarin.Forms;

namespace Models
{
    public interface IStatusBar
    {
        void HideStatusBar();
        void ShowStatusBar();
    }
}
