/*
 * Editor subclass that adds a bindable Hint string property, defaulting to empty, which XAML can
 * set or bind.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelreRex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BrarevelEditor : Editor
	{
		public BrarevelEditor()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Registered under the name "Hint", so the Hint wrapper below reads and writes through
        /// GetValue and SetValue.
        /// </summary>
        public static readonly BindableProperty HintProperty = BindableProperty.Create("Hint", typeof(string), typeof(BrarevelEditor), string.Empty);

        public string Hint
        {
            get
            {
                return (string)GetValue(HintProperty);
            }
            set
            {
                SetValue(HintProperty, value);
            }
        }

    }
}
