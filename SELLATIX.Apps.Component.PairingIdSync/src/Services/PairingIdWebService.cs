/*
 * Keeps one pairing id on the phone and mirrors it to the backend. SyncPairingIdAsync first makes
 * sure an id exists, creating and storing one together with the generated and sync-required flags
 * when needed. Then, only while a sync is required, it writes the id into both sides of the stored
 * hearing-instrument info and posts the id and that info. The sync-required flag is cleared only
 * after both posts succeed, so a failed attempt is repeated on the next call.
 */
using System;
using System.Threading.Tasks;
using Component.Contracts;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.PairingIdSync.Model;

namespace SELLATIX.Apps.Component.PairingIdSync.Services
{
    /// <summary>
    /// Sends the pairing id to Config.PairingIdUrl and the hearing instruments' info, which carries
    /// it for each side, to Config.HiDeviceInfoUrlEnd.
    /// </summary>
    public class PairingIdWebService : IPairingIdWebService
    {
        private readonly IConfigurationService _configurationService;
        private readonly IApiService _apiService;
        private readonly IErrorDialogService _errorDialogService;
        private readonly ILogger<PairingIdWebService> _logger;

        public PairingIdWebService(IConfigurationService configurationService, IApiService apiService, IErrorDialogService errorDialogService, ILogger<PairingIdWebService> logger)
        {
            _configurationService = configurationService;
            _apiService = apiService;
            _errorDialogService = errorDialogService;
            _logger = logger;
        }

        public async Task<bool> SyncPairingIdAsync()
        {
            var pairingId = await _configurationService.GetConfiguration(ConfigurationKeys.PairingId);
            // A new id is made when the generated flag is false or when no id is stored, even if
            // the flag says one was generated.
            if (!await _configurationService.GetConfiguration(ConfigurationKeys.IsPairingIdGenerated) || pairingId == null)
            {
                // The "N" format gives 32 hex digits with no hyphens.
                pairingId = new PairingId { ArcPairing = Guid.NewGuid().ToString("N") };
                await _configurationService.SetConfiguration(ConfigurationKeys.PairingId, pairingId);
                await _configurationService.SetConfiguration(ConfigurationKeys.IsPairingIdGenerated, true);
                // A freshly created id always needs sending, so the sync flag is set here as well.
                await _configurationService.SetConfiguration(ConfigurationKeys.IsPairingIdSyncRequired, true);
                _logger.LogInformation("Pairing id {PairingId} generated", pairingId.ArcPairing);
            }
            if (!await _configurationService.GetConfiguration(ConfigurationKeys.IsPairingIdSyncRequired))
            {
                return true;
            }

            // Missing info or a missing side becomes an empty object so the id can be written into
            // each side. The updated info is saved before posting.
            var hiDeviceInfo = await _configurationService.GetConfiguration(ConfigurationKeys.HIDeviceInfo) ?? new HiDeviceInfo();
            hiDeviceInfo.Left = hiDeviceInfo.Left ?? new HiDevice();
            hiDeviceInfo.Right = hiDeviceInfo.Right ?? new HiDevice();
            hiDeviceInfo.Left.ArcPairing = pairingId.ArcPairing;
            hiDeviceInfo.Right.ArcPairing = pairingId.ArcPairing;
            await _configurationService.SetConfiguration(ConfigurationKeys.HIDeviceInfo, hiDeviceInfo);

            // && short-circuits: when the pairing id post fails, the device info is not posted.
            if (await _apiService.PostAsync(Config.PairingIdUrl, pairingId) && await _apiService.PostAsync(Config.HiDeviceInfoUrlEnd, hiDeviceInfo))
            {
                await _configurationService.SetConfiguration(ConfigurationKeys.IsPairingIdSyncRequired, false);
                _logger.LogInformation("Pairing id {PairingId} synced", pairingId.ArcPairing);
                return true;
            }
            // A failure of either post shows the error dialog and leaves the sync flag set.
            await _errorDialogService.ShowErrorDialog();
            return false;
        }
    }
}
