/*
 * Code-behind for a Xamarin.Forms page whose content comes from XAML.
 */
using Xamarin.Forms;

namespace VelreRex.View
{
	public partial class XamplePage : ContentPage
	{
		public XamplePage()
		{
			// Builds the XAML content; named elements exist only after this.
			InitializeComponent();
		}
	}
}
