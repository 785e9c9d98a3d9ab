/*
 * Answers whether the connected hearing system supports step counting, asking only about the side
 * it reports as its readout side.
 */
using System.Threading;
using System.Threading.Tasks;
using Component.HearingAidConnection.Abstractions;
using Component.Wellbeing.Contracts.Services;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions;

namespace Component.Wellbeing.Data.DeviceReadout.Services
{
    public class HearingSystemFacade :  IHearingSystemFacade
    {
        private readonly IBleHearingSystemProvider _bleHearingSystemProvider;

        public HearingSystemFacade(IBleHearingSystemProvider bleHearingSystemProvider)
        {
            _bleHearingSystemProvider = bleHearingSystemProvider;
        }

        public async Task<bool> IsStepCounterSupported()
        {
            IHearingSystem hearingAidSystem = _bleHearingSystemProvider.BleHearingSystem;
            var side = await hearingAidSystem.Wellbeing().GetReadoutSide();
            // Passed CancellationToken.None, so the caller cannot cancel the device query.
            return await hearingAidSystem.Wellbeing().IsStepCounterSupportedAsync(side, CancellationToken.None);
        }
    }
}
