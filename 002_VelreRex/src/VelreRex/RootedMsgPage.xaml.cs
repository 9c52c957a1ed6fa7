/*
 * Content page with no logic beyond loading the layout defined in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelreRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootedMsgPage : ContentPage
    {
        public RootedMsgPage()
        {
            InitializeComponent();
        }
    }
}
