// Stand-in for the phone itself: the small device record that the plugin, Android and iOS
// stand-ins write to (messages sent, links opened, notifications shown) and read from
// (network state, the photo gallery, the address book). Examples and tests read and fill it.
using System.Collections.Generic;

namespace Stubs
{
    public static class Phone
    {
        /// <summary>Airplane mode: when true the network is off.</summary>
        public static bool AirplaneMode { get; set; }

        /// <summary>SMS handed to the messaging app: (recipient, text).</summary>
        public static List<KeyValuePair<string, string>> SentSms { get; } = new List<KeyValuePair<string, string>>();

        /// <summary>Links opened in the browser, the store or another app.</summary>
        public static List<string> OpenedUris { get; } = new List<string>();

        /// <summary>Texts handed to the share sheet.</summary>
        public static List<string> Shared { get; } = new List<string>();

        /// <summary>Notifications shown: "title: text".</summary>
        public static List<string> Notifications { get; } = new List<string>();

        /// <summary>The app icon's badge number.</summary>
        public static int Badge { get; set; }

        /// <summary>Photo files in the gallery; a pick takes the first one.</summary>
        public static List<string> Gallery { get; } = new List<string>();

        /// <summary>The address book: (display name, phone number).</summary>
        public static List<KeyValuePair<string, string>> AddressBook { get; } = new List<KeyValuePair<string, string>>();
    }
}
