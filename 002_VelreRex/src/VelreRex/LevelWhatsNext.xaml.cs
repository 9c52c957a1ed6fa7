/*
 * Computes a completion flag from the cached journey data, "1" only when Level1, Level2 and
 * Platinum all equal "1", and binds the page to itself.
 */
using Models;

namespace VelreRex
{
    public partial class LevelWhatsNext
    {
        public string AreLevelsCompleted { get; set;}

        public LevelWhatsNext ()
        {
            InitializeComponent ();

            if (JourneyCacheData.Parent.Level1.Equals ("1") && JourneyCacheData.Parent.Level2.Equals ("1") && JourneyCacheData.Parent.Platinum.Equals ("1"))
            {
                AreLevelsCompleted = "1";
            } else {
                AreLevelsCompleted = "0";
            }

            // Set after the flag is computed, so bindings read the final value when they attach.
            BindingContext = this;

        }
    }
}
