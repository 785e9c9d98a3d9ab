// Stand-in for one hearing aid: the state of one side, kept under the names of its fitting-API
// settings (plus a few names of its own for what the API does not show), so a value written over
// any path (a feature call, a fitting-API write or command) is read back over every other path.
// It executes fitting-API requests and simulates datalogging on a simulated clock.
using System;
using System.Collections.Generic;
using System.Linq;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using RENBEVIA.Foundation.Bluetooth.Abstractions.Models;
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Models;
using RENBEVIA.Foundation.Logger;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using Fapi = FapiAccessLayer.ProductFapiService;

namespace HearingAidSimulation
{
    public class SimulatedHearingInstrument
    {
        public const int ErrorNotConnected = 1;
        public const int ErrorServiceVersion = 2;
        public const int ErrorWriteInReadOnlyRequest = 3;
        public const int ErrorUnknownSetting = 4;
        public const int PackagesPerFitPacket = 15;
        public const int MaxFitPackets = 96;

        /// <summary>
        /// Fitting-API commands: the setting each one sets to its first argument (0 without one).
        /// </summary>
        private static readonly Dictionary<string, string> Commands = new Dictionary<string, string>
        {
            { "SetActiveHearingProgram", "ActiveHearingProgram" },
            { "SetVolumePosition", "CurrentVcPosition" },
            { "SetSoundBalancePosition", "SoundBalancePosition" },
            { "SetIntelliZoom1D", "IntelliZoom" },
            { "SideLookNarrowFocusOff", "Slnf" },
        };

        private readonly Dictionary<string, double[]> _settings = new Dictionary<string, double[]>();
        private readonly List<FitPacketDto> _fitPackets = new List<FitPacketDto>();
        private readonly List<FitPacketPackageDto> _packages = new List<FitPacketPackageDto>();
        private int _failNextWrite;
        private uint _minute;

        public SimulatedHearingInstrument(Side side, string serialNumber)
        {
            Side = side;
            SerialNumber = serialNumber;
            Services = new Dictionary<long, Version>
            {
                { Fapi.AcousticCoupling.Service.Id, new Version(6, 2) },
                { Fapi.Audiogram.Service.Id, new Version(1, 0) },
                { Fapi.AutomaticReceiverDetection.Service.Id, new Version(2, 2) },
                { Fapi.AuxMode.Service.Id, new Version(4, 1) },
                { Fapi.ChannelGain.Service.Id, new Version(3, 4) },
                { Fapi.ClassBasedFrequencyShaping.Service.Id, new Version(5, 2) },
                { Fapi.Datalogging.Service.Id, new Version(9, 9) },
                { Fapi.DeviceIdentification.Service.Id, new Version(5, 2) },
                { Fapi.DigitalAssistant.Service.Id, new Version(1, 0) },
                { Fapi.FittingParameters.Service.Id, new Version(5, 0) },
                { Fapi.FwSystemConfiguration.Service.Id, new Version(4, 0) },
                { Fapi.GeneralHearingInstrumentDescription.Service.Id, new Version(3, 1) },
                { Fapi.MicMode.Service.Id, new Version(6, 2) },
                { Fapi.NaturalFocus.Service.Id, new Version(2, 2) },
                { Fapi.OwnVoiceDetection.Service.Id, new Version(3, 0) },
                { Fapi.SignalRouting.Service.Id, new Version(8, 1) },
                { Fapi.UserConfigurableFeatures.Service.Id, new Version(3, 2) },
                { Fapi.VersionInfo.Service.Id, new Version(2, 3) },
            };
            AddDefaults();
        }

        /// <summary>
        /// Raised with the setting's name (and "/program" for a per-program setting) when its value
        /// changed.
        /// </summary>
        public event EventHandler<string> Changed;

        public Side Side { get; }

        public string SerialNumber { get; }

        /// <summary>
        /// The fitting-API services this side offers: service id and version.
        /// </summary>
        public IDictionary<long, Version> Services { get; }

        public ConnectionStatus ConnectionStatus => (ConnectionStatus)this["ConnectionStatus"];

        /// <summary>
        /// Newest first.
        /// </summary>
        public IReadOnlyList<FitPacketDto> FitPackets => _fitPackets;

        /// <summary>
        /// The first value of a setting; setting it keeps the setting's other values out.
        /// </summary>
        public double this[string key]
        {
            get => Values(key)[0];
            set => Set(key, value);
        }

        public double[] Values(string key)
        {
            switch (key)
            {
                case "SbssEnable":
                    return new double[] { ActiveStreamedSource() == 0 ? 0 : 1 };
                case "SignalRoutingSbssActiveStreamedSource":
                    return new double[] { ActiveStreamedSource() };
            }
            return _settings.TryGetValue(key, out var values) ? values.ToArray() : throw new KeyNotFoundException($"{Side} has no setting {key}.");
        }

        public bool Has(string key) => _settings.ContainsKey(key) || key == "SbssEnable" || key == "SignalRoutingSbssActiveStreamedSource";

        public void Set(string key, params double[] values)
        {
            if (!_settings.TryGetValue(key, out var old))
            {
                throw new KeyNotFoundException($"{Side} has no setting {key}.");
            }
            if (old.SequenceEqual(values))
            {
                return;
            }
            _settings[key] = values.ToArray();
            Log.Message($"{key} = {string.Join(",", values)}", $"Simulator {Side}");
            Changed?.Invoke(this, key);
        }

        /// <summary>
        /// The next fitting-API request fails with this error code.
        /// </summary>
        public void FailNextWrite(int errorCode)
        {
            _failNextWrite = errorCode;
        }

        /// <summary>
        /// Handles a fitting-API request in order: writes and commands change the settings, reads
        /// put the current value into the request's answers. Nothing is done when any operation is
        /// refused; the request's error code tells why (0 = handled).
        /// </summary>
        public bool Execute(FapiRequest request)
        {
            request.ErrorCode = Refusal(request);
            Log.Message($"Fitting-API {request.Mode} request, {request.Operations.Count} operations: {(request.ErrorCode == 0 ? "done" : "error " + request.ErrorCode)}", $"Simulator {Side}");
            if (request.ErrorCode != 0)
            {
                return false;
            }
            foreach (var operation in request.Operations)
            {
                var key = Key(operation);
                switch (operation.Kind)
                {
                    case FapiOperationKind.Read:
                        request.Answers[operation.AnswerKey] = Values(key);
                        break;
                    case FapiOperationKind.Write:
                        Set(key, operation.Values);
                        break;
                    default:
                        Set(Commands[operation.Setting], operation.Values.FirstOrDefault());
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// One simulated minute: datalogging records a package (a packet per 15), the counters and
        /// the leasing times run on.
        /// </summary>
        public void AdvanceMinute()
        {
            var minute = _minute++;
            var mobilityClass = minute / 30 % 6 + 1;
            var steps = (uint)this["StepCounter"] + (mobilityClass >= 4 ? 90u : 10u);
            var package = new FitPacketPackageDto
            {
                OwnVoice = minute % 4 == 0 ? 20u : 5u,
                Class1 = 10 + minute % 7,
                Class2 = 10 + minute % 5,
                Class3 = 10 + minute % 3,
                Class4 = 10,
                Class5 = 5,
                Class6 = 5,
                LevelMean = 50 + minute % 20,
                LevelMax = 65 + minute % 20,
                WindActivity = minute % 10,
                Classes = minute % 6 + 1,
                MobilityClass = mobilityClass,
                Hp = 1,
                Levels = 50 + minute % 20,
                StepCounter = steps,
            };
            _packages.Add(package);
            Set("StepCounter", steps);
            var mobility = Values("MobilityClasses");
            mobility[mobilityClass - 1]++;
            Set("MobilityClasses", mobility);
            Set("SnapshotClasses", package.Classes);
            Set("SnapshotLevel", package.LevelMean);
            Set("SnapshotWindActivity", package.WindActivity);
            Set("SnapshotEstimatedSnr", 10 + minute % 15);
            if (_packages.Count == PackagesPerFitPacket)
            {
                _fitPackets.Insert(0, new FitPacketDto
                {
                    PacketNumber = (_fitPackets.FirstOrDefault()?.PacketNumber ?? 0) + 1,
                    DataLoggingLatestFitMinute = PackagesPerFitPacket,
                    FitPackages = _packages.ToList(),
                });
                _packages.Clear();
                if (_fitPackets.Count > MaxFitPackets)
                {
                    _fitPackets.RemoveAt(MaxFitPackets);
                }
                this["SystemOperationTime"]++;
            }
            if (this["HaasEnabled"] != 0)
            {
                var remaining = this["HaasRemainingMinutes"];
                if (remaining > 0)
                {
                    this["HaasRemainingMinutes"] = remaining - 1;
                }
                else if (this["HaasTimeUntilShutdownMinutes"] > 0)
                {
                    this["HaasTimeUntilShutdownMinutes"]--;
                }
            }
        }

        /// <summary>
        /// A restart of datalogging: packets and counters start anew from now.
        /// </summary>
        public void ResetDataLogging(DateTimeOffset now)
        {
            _fitPackets.Clear();
            _packages.Clear();
            Set("MobilityClasses", new double[6]);
            Set("StepCounter", 0);
            Set("DataLoggingResetTimeStamp", now.ToUnixTimeSeconds());
        }

        private static string Key(FapiOperation operation) => operation.Program == null ? operation.Setting : $"{operation.Setting}/{operation.Program}";

        private int Refusal(FapiRequest request)
        {
            if (ConnectionStatus != ConnectionStatus.Connected)
            {
                return ErrorNotConnected;
            }
            var failure = _failNextWrite;
            _failNextWrite = 0;
            if (failure != 0)
            {
                return failure;
            }
            foreach (var operation in request.Operations)
            {
                if (!Services.TryGetValue(operation.ServiceId, out var version) || version != operation.Version)
                {
                    return ErrorServiceVersion;
                }
                if (request.Mode == FapiRequestMode.ReadOnly && operation.Kind != FapiOperationKind.Read)
                {
                    return ErrorWriteInReadOnlyRequest;
                }
                if (operation.Kind == FapiOperationKind.Command ? !Commands.ContainsKey(operation.Setting) : !Has(Key(operation)))
                {
                    return ErrorUnknownSetting;
                }
            }
            return 0;
        }

        /// <summary>
        /// The streamed source as signal routing reports it: 0 none, 1 telephone, 2 TV, 3 audio.
        /// </summary>
        private int ActiveStreamedSource()
        {
            switch ((StreamingSource)this["StreamingSource"])
            {
                case StreamingSource.TvBox:
                    return 2;
                case StreamingSource.ConnectClip:
                case StreamingSource.PocketTalker:
                    return 1;
                case StreamingSource.ASHA:
                case StreamingSource.J_Picus_Stream:
                case StreamingSource.NfmiStreaming:
                    return 3;
                default:
                    return 0;
            }
        }

        private void AddDefaults()
        {
            void Add(string key, params double[] values) => _settings.Add(key, values);
            void AddPerProgram(string key, params double[] values)
            {
                for (var program = 0; program < 4; program++)
                {
                    Add($"{key}/{program}", values);
                }
            }

            var bands = new double[8];
            Add("ConnectionStatus", (double)ConnectionStatus.Disconnected);
            // Identity and fitting.
            Add("BrandIdentifier", (double)Brand.SiemensVibe);
            Add("Platform", (double)Platform.V05);
            Add("FirmwareVersion", 1, 2, 3);
            Add("IdentifiedCompanyCode", 1);
            Add("ConfiguredReceiverSize", 2);
            Add("IdentifiedHiTypeHigh", 12);
            Add("IdentifiedHiTypeLow", 34);
            Add("IsSuperPowerHi", 0);
            Add("ShellType", 1);
            Add("ExperienceLevel", 1);
            Add("AcpEarhook", 0);
            Add("AcpEarMold", 1);
            Add("AcpVent", 2);
            Add("ReceiverTypePreset", 1);
            Add("AudiogramDataAvailable", 1);
            Add("AudiogramAc", 20, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65);
            AddPerProgram("GainLimitOffsets", Enumerable.Range(0, 48).Select(band => (double)(band % 6)).ToArray());
            AddPerProgram("PhysicalGains", Enumerable.Range(0, 48).Select(band => (double)(20 + band / 2)).ToArray());
            AddPerProgram("BroadbandGainLimit", 40);
            AddPerProgram("MicMode", 1);
            AddPerProgram("CbfsEnable", 1);
            AddPerProgram("NaturalFocusActive", 1);
            AddPerProgram("MultiSourceCompressionActive", 0);
            AddPerProgram("OvdApplicationEnable", 1);
            foreach (var kind in new[] { "Cr1", "Cr2", "Gain" })
            {
                foreach (var soundClass in new[] { "Car", "Challenging", "Music", "Relax" })
                {
                    Add($"Cbfs{kind}Offset{soundClass}", bands);
                }
            }
            Add("NaturalFocusAvailable", 1);
            Add("MultiSourceCompressionAvailable", 0);
            Add("NaturalFocusStrengthPreset", 4);
            Add("OvdTrainingSuccessful", 1);
            Add("OvdStrength", 2);
            Add("NearEndListeningEnhancementAvailable", 1);
            Add("NearEndListeningEnhancementUserDisable", 0);
            foreach (var source in new[] { "Audio", "Telephone", "Tv" })
            {
                Add($"SbssMicAttenuationFor{source}StreamingEnable", 0);
                Add($"SbssMicAttenuationFor{source}Streaming", 0);
                Add($"SbssGainOffset{source}", 0, 0, 0, 0);
            }
            Add("FapiRulesetMajorNumber", 12);
            Add("FapiRulesetMinorNumber", 2);
            Add("FapiRulesetBuildNumber", 3);
            Add("FapiRulesetRevisionNumber", 4);
            // Digital assistant.
            Add("DigitalAssistantAvailable", 1);
            Add("DigitalAssistantEnable", 1);
            Add("DigitalAssistantSettingsChanged", 0);
            Add("DigitalAssistantGuid", Enumerable.Range(0, 16).Select(index => (double)((int)Side * 16 + index)).ToArray());
            Add("FourBandLevelMeter", 40, 45, 50, 55);
            // What the user adjusts; the support lists name the programs that offer a feature.
            Add("ActiveHearingProgram", 0);
            Add("ProgramSupportedPrograms", 0, 1, 2, 3);
            Add("CurrentVcPosition", 8);
            Add("VolumeMax", 16);
            Add("VolumeIndependent", 1);
            Add("VolumeSupportedPrograms", 0, 1, 2, 3);
            Add("TinnitusVolume", 4);
            Add("TinnitusMax", 8);
            Add("TinnitusDecoupled", 0);
            Add("TinnitusSupportedPrograms", 0, 1);
            Add("SoundBalancePosition", 0);
            Add("SoundBalanceMax", 8);
            Add("SoundBalanceSupportedPrograms", 0, 1, 2, 3);
            Add("CrosVolume", 4);
            Add("CrosVolumeMax", 8);
            Add("CrosVolumeSupportedPrograms");
            Add("IntelliZoom", (double)IntelliZoom.IZoom5);
            Add("IntelliZoomSupportedPrograms", 0, 1);
            Add("Slnf", (double)Slnf.Off);
            Add("SlnfSupportedPrograms", 0, 1);
            Add("MaskMode", (double)MaskMode.Normal);
            Add("MaskModeSupportedPrograms", 0, 1, 2, 3);
            Add("BabyBoomer", (double)BabyBoomer.Off);
            Add("BabyBoomerSupportedPrograms", 0, 1, 2, 3);
            Add("TemporaryHearingInstrumentSetting", (double)TemporaryHearingInstrumentSetting.DefaultPersonalization);
            Add("TemporaryHearingInstrumentSettingSupportedPrograms", 0, 1, 2, 3);
            Add("TonePlaying", 0);
            // Streaming.
            Add("StreamingSource", (double)StreamingSource.None);
            Add("StreamingVolume", 5);
            Add("NumberOfTvBoxes", 1);
            Add("PhoneClipAvailable", 0);
            // Datalogging, wellbeing and leasing.
            Add("SystemOperationTime", 1000);
            Add("SnapshotClasses", 1);
            Add("SnapshotEstimatedSnr", 10);
            Add("SnapshotWindActivity", 0);
            Add("SnapshotLevel", 50);
            Add("DataLoggingResetTimeStamp", 1700000000);
            Add("MobilityClasses", new double[6]);
            Add("StepCounter", 0);
            Add("StepCounterSupported", 1);
            Add("OvdSupported", 1);
            Add("MotionSensorAvailable", 1);
            Add("HaasSupported", 1);
            Add("HaasEnabled", 0);
            Add("HaasProvidedMinutes", 0);
            Add("HaasRemainingMinutes", 0);
            Add("HaasTimeUntilShutdownMinutes", 14 * 24 * 60);
        }
    }
}
