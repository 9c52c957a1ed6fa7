using VelreRex.iOS;
using System;

namespace VelreRex.iOS
{
    public class BaseUrl_iOS : IBaseUrl
    {
        public string BaseDir
        {
            get
            {
                // The app's Documents directory on iOS; it serves as the base folder for local
                // files.
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }
    }
}
