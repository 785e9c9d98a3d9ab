/*
 * Asynchronously logs out and returns a bool result.
 */
using System.Threading.Tasks;

namespace Component.ADB2CAuthorization.Service
{
    public interface ILogOutService
    {
        Task<bool> Logout();
    }
}
