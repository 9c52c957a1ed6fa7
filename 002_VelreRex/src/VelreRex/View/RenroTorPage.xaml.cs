/*
 * Page code-behind whose constructor only loads the XAML layout through InitializeComponent.
 */
using Utils;
using Xamarin.Forms;

namespace VelreRex.View
{
	public partial class RenroTorPage : ContentPage
	{ 
		public RenroTorPage ()
		{
			InitializeComponent ();
		}
	}
}
