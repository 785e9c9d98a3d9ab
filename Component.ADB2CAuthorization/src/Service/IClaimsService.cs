/*
 * Asynchronously saves claims, given an access token string.
 */
using System.Threading.Tasks;

namespace Component.ADB2CAuthorization.Service
{
    public interface IClaimsService
    {
        Task SaveClaims(string accessToken);
    }
}
