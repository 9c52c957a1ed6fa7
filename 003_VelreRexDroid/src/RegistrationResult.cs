using ME.Pushy.Sdk.Util.Exceptions;

namespace VelreRex.Droid
{
    /// <summary>
    /// Result of a Pushy device registration
    /// </summary>
    public class RegistrationResult
    {
        /// <summary>
        /// Plain holder; nothing here enforces that only one of DeviceToken or Error is set.
        /// </summary>
        public string DeviceToken { get; set; }

        public PushyException Error { get; set; }
    }
}
