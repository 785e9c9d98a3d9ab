/*
 * Contract for reading and requesting phone permissions, with Storage as the one permission type
 * and Xamarin.Essentials statuses as results.
 */
using System.Threading;
using System.Threading.Tasks;
using Component.Permission.Abstractions.Enums;
using Xamarin.Essentials;

namespace Component.Permission.Abstractions
{
    /// <summary>
    /// Reads and asks for the phone's permissions.
    /// </summary>
    public interface IPermissionManager
    {
        Task<PermissionStatus> GetPermissionStatusAsync(PermissionType permissionType, CancellationToken cancellationToken);

        /// <summary>
        /// A request returns its status wrapped in a PermissionResult rather than a bare
        /// PermissionStatus.
        /// </summary>
        Task<PermissionResult> RequestPermissionAsync(PermissionType permissionType, CancellationToken cancellationToken);
    }

    public class PermissionResult
    {
        /// <summary>
        /// Status is set only here, so a result cannot change after it is created.
        /// </summary>
        public PermissionResult(PermissionStatus status)
        {
            Status = status;
        }

        public PermissionStatus Status { get; }
    }
}

namespace Component.Permission.Abstractions.Enums
{
    public enum PermissionType
    {
        Storage,
    }
}
