// Stand-in for the Xam.Plugin.Badge plugin (Badge.Plugin): clearing the badge sets the phone's badge number to 0.
namespace Badge.Plugin
{
    public static class CrossBadge
    {
        public static BadgeImplementation Current { get; } = new BadgeImplementation();
    }

    public class BadgeImplementation
    {
        public void ClearBadge() { Stubs.Phone.Badge = 0; }
    }
}
