using Models;
using BigTed;

[assembly: Xamarin.Forms.Dependency(typeof(VelreRex.iOS.Hud))]
namespace VelreRex.iOS
{
    public class Hud : IHud
    {
        public Hud()
        {
        }

        public void Show()
        {
            // A black mask blocks touches while the HUD shows. -1 means no progress value, so an
            // indeterminate spinner is shown.
            BTProgressHUD.Show(null, -1, ProgressHUD.MaskType.Black);
        }

        public void Show(string message)
        {
            BTProgressHUD.Show(message, -1, ProgressHUD.MaskType.Black);
        }

        public void Dismiss()
        {
            BTProgressHUD.Dismiss();
        }

        public void ShowToast(string message)
        {
            // The toast stays up for 2000 ms, with no centering option.
            BTProgressHUD.ShowToast(message, false, 2000);
        }
    }
}
