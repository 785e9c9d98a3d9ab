/*
 * Exposes the side look / narrow focus setting by plugging the hearing system's Slnf feature and
 * its change arguments into the shared Bluetooth setting base, which does the reading.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    /// <summary>
    /// The direction the hearing aids focus on (side look / narrow focus).
    /// </summary>
    internal class SideLookNarrowFocusService : BluetoothSettingService<Slnf, SlnfChangedArgs>, ISideLookNarrowFocusService
    {
        public SideLookNarrowFocusService(IHearingSystemProvider hearingSystemProvider, IProgramService programService, ILogger<SideLookNarrowFocusService> logger)
            : base(hearingSystemProvider, programService, logger)
        {
        }

        /// <summary>
        /// Wraps the base ReadAsync in a ValueTask for the interface; the read itself belongs to
        /// the base class.
        /// </summary>
        public async ValueTask<Slnf> GetAsync(Side side, CancellationToken cancellationToken) => await ReadAsync(side, cancellationToken);

        protected override ISideSettingFeature<Slnf, SlnfChangedArgs> Feature(IHearingSystem hearingSystem) => hearingSystem.Slnf();

        protected override SlnfChangedArgs ChangedArgs(Side side, Slnf value) => new SlnfChangedArgs { Side = side, Value = value };
    }
}
