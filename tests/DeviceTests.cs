/*
 * The tests drive the digital-assistant extension of the App's selected hearing system against the
 * pair simulated by HearingAidSimulator. Named values are set directly on a simulated instrument
 * and read back through the extension's async calls, or written through the extension and checked
 * on the volume, program and other features. xUnit builds a new instance of the class for each
 * test, so each test gets its own App, simulator and extension. Further tests cover the rules for
 * refusing sides, errors carrying a code, older service versions, and volume writes to one or both
 * sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Component.DigitalAssistant.Configuration.Therapy;
using Component.DigitalAssistant.Models;
using Component.HearingAidConnection.Abstractions;
using HearingAidSimulation;
using Host;
using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Exceptions;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Logger;
using RENBEVIA.Foundation.Shared.Abstractions.Exceptions;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using Xunit;
using Fapi = FapiAccessLayer.ProductFapiService;

namespace FrontEnd.Tests
{
    /// <summary>
    /// The digital assistant's device extension (016/017) as the App joins it, against the
    /// simulated pair of hearing aids, and the request rules it rests on.
    /// </summary>
    public class DeviceTests
    {
        private readonly DRALADEX.App _app;
        private readonly HearingAidSimulator _simulator;
        private readonly IHearingSystem _hearingSystem;
        private readonly IDigitalAssistantExtension _digitalAssistant;

        /// <summary>
        /// Runs once per test because xUnit creates the class anew each time, so values set on the
        /// simulator never carry over between tests.
        /// </summary>
        public DeviceTests()
        {
            _app = TestApp.Start();
            _simulator = _app.Get<HearingAidSimulator>();
            _hearingSystem = _app.Get<IBleHearingSystemProvider>().BleHearingSystem;
            // Taken once here; the test at 743 checks that later calls return this same instance
            // until the pair is deselected.
            _digitalAssistant = _hearingSystem.DigitalAssistant();
        }

        /// <summary>
        /// The indexer and Set write named values, which the simulator then returns to the App's
        /// requests for the right hearing aid.
        /// </summary>
        private SimulatedHearingInstrument Right => _simulator.Pair.Instrument(Side.Right);

        [Fact]
        public async Task ContextOfOneSideIsReadFromThatHearingAid()
        {
            // These values differ from the simulator's defaults, so reading them back shows they
            // came from the right side.
            Right["CurrentVcPosition"] = 11;
            Right.Set("AudiogramAc", 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60);

            var context = await _digitalAssistant.GetContextInformationAsync(Side.Right, 1, CancellationToken.None);

            Assert.Equal(11, context.CurrentVcPosition);
            // Frequency point 2 reads 15, the second of the values set on the line above.
            Assert.Equal(15, context.AudiogramAc.AirConditioningValues[(AirConditionFrequencyPoints)2]);
            Assert.Equal(EarMoldType.CRTough, context.AcpEarMold);
            // The right aid's simulated id is the bytes 32 to 47. The left aid's id, checked at
            // 672, is the bytes 16 to 31.
            Assert.Equal(new Guid(Enumerable.Range(32, 16).Select(value => (byte)value).ToArray()), context.DigitalAssistantGuid);
            Assert.Equal(EnumBrand.SiemensVibe, context.BrandIdentifier);
            Assert.Equal(48, context.PhysicalGains.Count);
            Assert.Equal(new[] { 40, 45, 50, 55 }, context.DigitalAssistantFourBandLevelMeter.FourBandLevels.Values);
            // Each request is logged with its side and the serial of the hearing aid that
            // answered.
            Assert.Contains(Log.Instance.GetAllEntries(), entry => entry.Content.Contains("[Right/SIM0001R] Got Context Information"));
        }

        [Fact]
        public async Task AvailabilityIdHiTypeAndStreamingStatusAreRead()
        {
            // Turning the feature off on the right side changes IsEnabled but not IsAvailable.
            Right["DigitalAssistantEnable"] = 0;
            // SetAll writes the value to both sides. A TV box source is then reported as active
            // streaming from the TV.
            _simulator.Pair.SetAll("StreamingSource", (double)StreamingSource.TvBox);

            Assert.True(await _digitalAssistant.IsAvailableAsync(Side.Right, CancellationToken.None));
            Assert.False(await _digitalAssistant.IsEnabledAsync(Side.Right, CancellationToken.None));
            Assert.Equal(new Guid(Enumerable.Range(16, 16).Select(value => (byte)value).ToArray()), await _digitalAssistant.GetIdAsync(Side.Left, CancellationToken.None));
            var hiType = await _digitalAssistant.GetHiTypeAsync(Side.Right, CancellationToken.None);
            Assert.Equal((12u, 34u, 2u), (hiType.IdentifiedHiTypeHigh, hiType.IdentifiedHiTypeLow, hiType.ConfiguredReceiverSize));
            Assert.Equal((true, ActiveStreamedSource.TV), await _digitalAssistant.GetStreamingStatusAsync(Side.Right, CancellationToken.None));
        }

        [Fact]
        public async Task SettingsChangedFlagIsSetOnlyOnceUntilReset()
        {
            // The first call on a side returns true and the context then reports the flag set; a
            // second call returns false. Only after ResetChangedAsync does a call return true
            // again.
            Assert.True(await _digitalAssistant.WasChangedAsync(Side.Left, CancellationToken.None));
            Assert.False(await _digitalAssistant.WasChangedAsync(Side.Left, CancellationToken.None));
            Assert.True((await _digitalAssistant.GetContextInformationAsync(Side.Left, 0, CancellationToken.None)).DigitalAssistantSettingsChanged);

            Assert.True(await _digitalAssistant.ResetChangedAsync(Side.Left, CancellationToken.None));
            Assert.True(await _digitalAssistant.WasChangedAsync(Side.Left, CancellationToken.None));
        }

        [Fact]
        public async Task ActorSettingsWrittenAreReadBack()
        {
            // Music and every other class get gain offset 3 and CR1 offset -2 on all eight bands,
            // and the presets are given by name. Only TV streaming settings are set under Sbss.
            var settings = new ActorSettings
            {
                CBFS_GainOffsets = Offsets(3),
                CBFS_CR1Offsets = Offsets(-2),
                NaturalFocusStrength = "Step07",
                OwnVoiceStrength = "Set5",
                Sbss = new Sbss
                {
                    NearEndListeningEnhancementUserDisable = true,
                    TV = new SbssStreamingSettings { MicAttenuationEnable = 1, MicAttenuation = 4, GainOffsets = new uint[] { 1, 2, 3, 4 } },
                },
            };

            Assert.True(await _digitalAssistant.SetActorSettingsAsync(settings, Side.Left, CancellationToken.None));
            var context = await _digitalAssistant.GetContextInformationAsync(Side.Left, 0, CancellationToken.None);

            Assert.All(context.CbfsGainOffsetsMusic.Values, value => Assert.Equal(3, value));
            Assert.All(context.CbfsCr1OffsetsCar.Values, value => Assert.Equal(-2, value));
            // CR2 offsets were not given, so they read 0.
            Assert.All(context.CbfsCr2OffsetsCar.Values, value => Assert.Equal(0, value));
            Assert.Equal(NaturalFocusStrengthPreset.Step07, context.NaturalFocusStrengthPreset);
            Assert.Equal(OvdStrength.Set5, context.OvdStrength);
            Assert.True(context.NearEndListeningEnhancementUserDisable);
            Assert.True(context.SbssMicAttenuationForTvStreamingEnable);
            Assert.Equal(4, context.SbssMicAttenuationForTvStreaming);
            // Audio streaming had no settings, so its attenuation stays off.
            Assert.False(context.SbssMicAttenuationForAudioStreamingEnable);
            Assert.Equal(new uint[] { 1, 2, 3, 4 }, context.SbssGainOffsetTv);
            // The write went only to the left side, so the right side keeps Set3.
            Assert.Equal(OvdStrength.Set3, (await _digitalAssistant.GetContextInformationAsync(Side.Right, 0, CancellationToken.None)).OvdStrength);
        }

        [Fact]
        public async Task ResettingUserConfigurableFeaturesBringsBackTheDefaultsOnTheFeaturesToo()
        {
            var volumeChanges = new List<VolumeChangedArgs>();
            // The handler is attached before the direct write of 12, so that write is recorded as
            // well.
            _hearingSystem.Volume().Changed += (sender, args) => volumeChanges.Add(args);
            Right["CurrentVcPosition"] = 12;
            Right["ActiveHearingProgram"] = 2;
            Right["SoundBalancePosition"] = 3;
            Right["IntelliZoom"] = (double)IntelliZoom.FocusedFront;
            Right["Slnf"] = (double)Slnf.LockFront;

            Assert.True(await _digitalAssistant.ResetUserConfigurableFeatureAsync(Side.Right, CancellationToken.None));

            Assert.Equal(7, (await _hearingSystem.Volume().GetAsync(Side.Right, CancellationToken.None)).SliderValue);
            Assert.Equal(ProgramId.Universal, await _hearingSystem.Program().GetAsync(Side.Right, CancellationToken.None));
            Assert.Equal(0, (await _hearingSystem.SoundBalance().GetAsync(Side.Right, CancellationToken.None)).SliderValue);
            Assert.Equal(IntelliZoom.IZoom5, await _hearingSystem.IntelliZoom().GetAsync(Side.Right, CancellationToken.None));
            Assert.Equal(Slnf.Off, await _hearingSystem.Slnf().GetAsync(Side.Right, CancellationToken.None));
            // Two events, not one: the direct write of 12 raises one, and the reset raises the
            // second, with 7.
            Assert.Equal(new[] { 12, 7 }, volumeChanges.Select(change => change.Volume.SliderValue.Value));
            // Resetting the right side leaves the left at 8, the same as the right side's
            // untouched value at 813.
            Assert.Equal(8, (await _hearingSystem.Volume().GetAsync(Side.Left, CancellationToken.None)).SliderValue);
        }

        [Fact]
        public void AppRegistersOneExtensionPerHearingSystemUntilItIsDeselected()
        {
            Assert.Same(_digitalAssistant, _hearingSystem.DigitalAssistant());

            // Deselecting drops the extension registered for the hearing system, and selecting
            // again registers a new one.
            _simulator.Select(null);
            _simulator.Select(_simulator.Pair);
            // The selection of a connected pair starts the licence sync, which ends on the main thread.
            Screen.Pump();

            Assert.NotSame(_digitalAssistant, _hearingSystem.DigitalAssistant());
        }

        [Fact]
        public async Task FailedRequestsThrowWithTheirErrorCodeExceptFlagWritesWhichReturnFalse()
        {
            // The next write to the right aid fails with code 9. Reading the id sends such a
            // write, so GetIdAsync throws an Exception whose message carries that code.
            Right.FailNextWrite(9);
            var error = await Assert.ThrowsAsync<Exception>(() => _digitalAssistant.GetIdAsync(Side.Right, CancellationToken.None));
            Assert.Contains("error code - 9", error.Message);

            Right.FailNextWrite(9);
            // A failing flag write returns false instead of throwing.
            Assert.False(await _digitalAssistant.ResetChangedAsync(Side.Right, CancellationToken.None));
            // Only the one write failed, so the next request on that side succeeds.
            Assert.True(await _digitalAssistant.WasChangedAsync(Side.Right, CancellationToken.None));
        }

        [Fact]
        public async Task SidesThatAreUnspecifiedMissingOrDisconnectedAreRefused()
        {
            _simulator.Disconnect(Side.Right);

            // Each kind of refusal has its own exception type: Unspecified, Master, and a side
            // that is disconnected.
            await Assert.ThrowsAsync<InvalidSideException>(() => _digitalAssistant.IsEnabledAsync(Side.Unspecified, CancellationToken.None));
            await Assert.ThrowsAsync<OperationNotSupportedException>(() => _digitalAssistant.IsEnabledAsync(Side.Master, CancellationToken.None));
            await Assert.ThrowsAsync<HearingAidNotConnectedException>(() => _digitalAssistant.IsEnabledAsync(Side.Right, CancellationToken.None));
            // The left side still answers, so a disconnected right side does not block the left.
            Assert.True(await _digitalAssistant.IsEnabledAsync(Side.Left, CancellationToken.None));
        }

        [Fact]
        public async Task OlderServiceVersionsAreRequestedAndReadInTheirOwnForm()
        {
            // These versions are below the ones the simulator has by default, so the App must
            // request each value in the older form.
            Right.Services[Fapi.AcousticCoupling.Service.Id] = new Version(3, 0);
            Right.Services[Fapi.AuxMode.Service.Id] = new Version(3, 0);
            Right.Services[Fapi.SignalRouting.Service.Id] = new Version(4, 1);
            Right.Services[Fapi.NaturalFocus.Service.Id] = new Version(2, 0);
            // Without the digital-assistant service, the id reads as Guid.Empty and the feature is
            // not available.
            Right.Services.Remove(Fapi.DigitalAssistant.Service.Id);
            Right["MultiSourceCompressionAvailable"] = 1;
            Right["NaturalFocusAvailable"] = 0;
            _simulator.Pair.SetAll("StreamingSource", (double)StreamingSource.TvBox);

            var context = await _digitalAssistant.GetContextInformationAsync(Side.Right, 0, CancellationToken.None);

            Assert.Equal(EarMoldType.EarMoldNone, context.AcpEarMold);
            Assert.False(context.NearEndListeningEnhancementAvailable);
            Assert.False(context.SbssEnable);
            Assert.False(context.IsNaturalFocusAvailable);
            Assert.Equal(Guid.Empty, context.DigitalAssistantGuid);
            // Both sides stream from a TV box, but with these service versions the status reads as
            // not streaming.
            Assert.Equal((false, ActiveStreamedSource.None), await _digitalAssistant.GetStreamingStatusAsync(Side.Right, CancellationToken.None));
            Assert.False(await _digitalAssistant.IsAvailableAsync(Side.Right, CancellationToken.None));
        }

        [Fact]
        public async Task VolumeWriteReachesTheAddressedSidesRaisesChangedAndReadsBack()
        {
            var volume = _hearingSystem.Volume();
            var changes = new List<VolumeChangedArgs>();
            volume.Changed += (sender, args) => changes.Add(args);
            var provider = _app.Get<IVolumeProvider>();

            Assert.True(await volume.WriteAsync(provider.FromSlider(10), CancellationToken.None, ReceiverSide.Left));
            // Writing to the left side alone raises exactly one Changed event, for the left side,
            // and leaves the right at 8.
            Assert.Equal(Side.Left, changes.Single().Side);
            Assert.Equal(10, (await volume.GetAsync(Side.Left, CancellationToken.None)).SliderValue);
            Assert.Equal(8, (await volume.GetAsync(Side.Right, CancellationToken.None)).SliderValue);

            // With independent volume off on the right side, a write to the right also moves the
            // left to 4.
            Right["VolumeIndependent"] = 0;
            Assert.True(await volume.WriteAsync(provider.FromSlider(4), CancellationToken.None, ReceiverSide.Right));
            Assert.Equal(4, (await volume.GetAsync(Side.Left, CancellationToken.None)).SliderValue);

            _simulator.Disconnect(Side.Left);
            // With the left side disconnected, a write to both sides returns false. The right side
            // keeps 4, not 5, so neither side was written.
            Assert.False(await volume.WriteAsync(provider.FromSlider(5), CancellationToken.None, ReceiverSide.Both));
            Assert.Equal(4, (await volume.GetAsync(Side.Right, CancellationToken.None)).SliderValue);
        }

        /// <summary>
        /// Builds offsets for every class, with bands Band01 to Band08 each set to the value. For
        /// example, 3 gives Band01 = 3 through Band08 = 3 in Car, Challenging, Music and Relax.
        /// </summary>
        private static ClassBasedFrequencyOffset Offsets(int value)
        {
            Dictionary<string, int> Bands() => Enumerable.Range(1, 8).ToDictionary(band => $"Band{band:00}", band => value);
            return new ClassBasedFrequencyOffset { Car = Bands(), Challenging = Bands(), Music = Bands(), Relax = Bands() };
        }
    }
}
