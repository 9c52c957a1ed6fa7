/*
 * Check1 raises PropertyChanged under its own name on every set, even when the value is unchanged;
 * journeyList is a plain property that raises nothing.
 */
namespace VelreRex.ViewModel
{
    public class CheckboxViewModel : ViewModelBase
    {
        bool _check;
        public bool Check1
        {
            get
            {
                return _check;
            }
            set
            {
                _check = value;
                OnPropertyChanged("Check1");
            }
        }

        public string journeyList { get; set; }
    }
}
