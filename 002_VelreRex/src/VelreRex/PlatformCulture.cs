namespace VelreRex
{
    /// <summary>
    /// A platform culture name split for .NET: "en_US" or "en-US" gives LanguageCode "en".
    /// </summary>
    public class PlatformCulture
    {
        public string LanguageCode { get; private set; }

        public PlatformCulture(string platformCultureString)
        {
            LanguageCode = platformCultureString.Replace("_", "-").Split('-')[0];
        }
    }
}
