// Stand-in for the Plugin.Permissions plugin (Plugin.Permissions, Plugin.Permissions.Abstractions): every asked permission is granted.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();
    }

    public class PermissionsImplementation
    {
        /// <summary>
        /// No permission prompt is shown here, unlike the plugin, which asks the user.
        /// </summary>
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            => Task.FromResult(permissions.Distinct().ToDictionary(p => p, p => PermissionStatus.Granted));
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Unknown, Storage, Photos }

    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }
}
