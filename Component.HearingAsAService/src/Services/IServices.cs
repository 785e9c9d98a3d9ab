using System;
using System.Threading.Tasks;
using Component.HearingAsAService.Models;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace Component.HearingAsAService.Services
{
    /// <summary>
    /// The licence backend: the contract of a hearing aid, and the usage hours reported back.
    /// </summary>
    public interface IContractDataAccessService
    {
        /// <summary>
        /// Null when the serial number is empty or the call fails.
        /// </summary>
        Task<HearingSystemContract> GetHearingSystemContracts(string serialNumber);

        Task PushUsageHours(HearingSystemContractWithUsageHour hearingSystemContractWithUsageHour);
    }

    /// <summary>
    /// Keeps the stored contract and the hearing aids' leasing in step with the backend.
    /// </summary>
    public interface IContractInfoService
    {
        Task UpdateHearingSystemContract();

        Task<HearingSystemContract> GetCurrentHearingSystemContract();

        void RegisterEventsToUpdateLeasingContracts();
    }

    /// <summary>
    /// The error the licence page shows in its banner.
    /// </summary>
    public interface IErrorMessageService
    {
        void AddErrorMessage(ErrorDefinition errorDefinition);

        ErrorMessage GetErrorMessage();

        void Reset();
    }

    /// <summary>
    /// Leasing on the selected Bluetooth hearing system.
    /// </summary>
    public interface IBleHearingSystemService
    {
        event EventHandler<ConnectionStatusChangedArgs> BleHearingSystemConnectionStatusChanged;

        IHearingSystem BleHearingSystem { get; }

        Task<bool> UpdateRemainingUsageTime(TimeSpan timeSpan);

        bool AreBothHearingAidsConnected();

        Task<TimeSpan> GetCurrentUsageTime(Side side);

        Task<bool> EnableLeasingOnHearingAid();

        Task<bool> DisableLeasingOnHearingAid();

        Task<bool> IsHaaSSupported();
    }

    /// <summary>
    /// Icon-font glyphs of the banner.
    /// </summary>
    public interface IIconService
    {
        string Bluetooth { get; }

        string Wifi { get; }

        string Warning { get; }

        string CheckMark { get; }
    }

    public interface IConnectivityService
    {
        Task<bool> IsInternetConnectedAsync();
    }
}
