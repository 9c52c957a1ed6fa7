/*
 * Defines an AppCompatActivity subclass whose static ActivityBegin starts the given intent from
 * the given context, without needing an instance of the activity.
 */
using Android.Support.V7.App;
using Android.Content;

namespace VelreRex.Droid
{
    public class BRAREVELActivity : AppCompatActivity
    {
        public BRAREVELActivity()
        {
        }

        public static void ActivityBegin(Intent intent, Context context)
        {
            context.StartActivity(intent);
        }
    }
}
