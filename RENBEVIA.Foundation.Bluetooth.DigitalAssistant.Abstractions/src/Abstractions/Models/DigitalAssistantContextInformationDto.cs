using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Component.DigitalAssistant.Configuration.Therapy;
using FourBandLevel = Component.DigitalAssistant.Configuration.DigitalAssistant.FourBandLevelMeter;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models
{
    /// <summary>
    /// Context information for the digital assistant. The default constructor prefills every
    /// collection so that ToString and callers find keys and entries without null checks.
    /// </summary>
    public class DigitalAssistantContextInformationDto
    {
        /// <summary>
        /// Default constructor to create an empty object.
        /// </summary>
        public DigitalAssistantContextInformationDto()
        {
            // Digital Assistant Four Band Level
            IEnumerable<FourBandLevel> values = Enum.GetValues(typeof(FourBandLevel)).Cast<FourBandLevel>();
            // The meter gets a zero for every FourBandLevel, including None, so the map always
            // holds five keys.
            DigitalAssistantFourBandLevelMeter = new FourBandLevelMeter
            {
                FourBandLevels = new Dictionary<FourBandLevel, int>()
            };
            foreach (FourBandLevel fourBandLevel in values)
            {
                this.DigitalAssistantFourBandLevelMeter.FourBandLevels.Add(fourBandLevel, 0);
            }

            // Audiogram Air Condition
            IEnumerable<AirConditionFrequencyPoints> airConditionFrequencyPoints = Enum.GetValues(typeof(AirConditionFrequencyPoints)).Cast<AirConditionFrequencyPoints>();
            var airConditionRawValues = new Dictionary<AirConditionFrequencyPoints, uint>();
            // Enum.GetValues returns the values in ascending order, None first. Only the list of
            // values is passed on, and the constructor keys them from 1 upward. The twelve zeros
            // therefore land under keys 1 to 12, with None absent, and key 12 has no enum name.
            foreach (AirConditionFrequencyPoints airConditionFrequencyPoint in airConditionFrequencyPoints)
            {
                airConditionRawValues.Add(airConditionFrequencyPoint, 0);
            }

            this.AudiogramAc = new AudiogramAirCondition(airConditionRawValues.Values);

            // Broadband Gain Limit Offsets and Physical Gains
            this.GainLimitOffsets = new List<GainValue>();
            this.PhysicalGains = new List<GainValue>();
            // Both gain lists are filled with 48 zeroed entries, one per index that callers may
            // overwrite.
            for (var index = 0; index < 48; index++)
            {
                this.GainLimitOffsets.Add(new GainValue());
                this.PhysicalGains.Add(new GainValue());
            }

            // Classbased Frequency Bands
            IEnumerable<ClassBasedFrequencyBands> classBasedFrequencyBands = Enum.GetValues(typeof(ClassBasedFrequencyBands)).Cast<ClassBasedFrequencyBands>();
            var cbfsDictionaryTemplate = new Dictionary<ClassBasedFrequencyBands, int>();
            foreach (ClassBasedFrequencyBands band in classBasedFrequencyBands)
            {
                // Each offset dictionary copies this template, so the twelve maps are independent,
                // and each starts with nine keys (None and Band01 to Band08) set to zero.
                cbfsDictionaryTemplate.Add(band, 0);
            }

            // GainOffsets
            this.CbfsGainOffsetsRelax = new Dictionary<ClassBasedFrequencyBands, int>(cbfsDictionaryTemplate);
            this.CbfsGainOffsetsChallenging = new Dictionary<ClassBasedFrequencyBands, int>(cbfsDictionaryTemplate);
            this.CbfsGainOffsetsMusic = new Dictionary<ClassBasedFrequencyBands, int>(cbfsDictionaryTemplate);
            this.CbfsGainOffsetsCar = new Dictionary<ClassBasedFrequencyBands, int>(cbfsDictionaryTemplate);
            this.CbfsCr1OffsetsRelax = new Dictionary<ClassBasedFrequencyBands, int>(cbfsDictionaryTemplate);
            this.CbfsCr1OffsetsChallenging = new Dictionary<ClassBasedFrequencyBands, int>(cbfsDictionaryTemplate);
            this.CbfsCr1OffsetsMusic = new Dictionary<ClassBasedFrequencyBands, int>(cbfsDictionaryTemplate);
            this.CbfsCr1OffsetsCar = new Dictionary<ClassBasedFrequencyBands, int>(cbfsDictionaryTemplate);
            this.CbfsCr2OffsetsRelax = new Dictionary<ClassBasedFrequencyBands, int>(cbfsDictionaryTemplate);
            this.CbfsCr2OffsetsChallenging = new Dictionary<ClassBasedFrequencyBands, int>(cbfsDictionaryTemplate);
            this.CbfsCr2OffsetsMusic = new Dictionary<ClassBasedFrequencyBands, int>(cbfsDictionaryTemplate);
            this.CbfsCr2OffsetsCar = new Dictionary<ClassBasedFrequencyBands, int>(cbfsDictionaryTemplate);

            // Mic attenuation
            this.SbssGainOffsetAudio = Enumerable.Empty<uint>();
            this.SbssGainOffsetTelephone = Enumerable.Empty<uint>();
            this.SbssGainOffsetTv = Enumerable.Empty<uint>();
        }

        /// <summary>
        /// Gets or sets the (Digital Assistant) guid received from read guid characteristic.
        /// </summary>
        public Guid DigitalAssistantGuid { get; set; }

        /// <summary>
        /// Gets or sets the level meter values.
        /// </summary>
        public FourBandLevelMeter DigitalAssistantFourBandLevelMeter { get; set; }

        /// <summary>
        /// Gets or sets the status value whether the digital assistant is enabled or not.
        /// </summary>
        public bool IsDigitalAssistantEnabled { get; set; }

        /// <summary>
        /// Gets or sets the indication whether a setting for a digital assistant was changed.
        /// </summary>
        public bool DigitalAssistantSettingsChanged { get; set; }

        /// <summary>
        /// Gets or sets the earhook type.
        /// </summary>
        public EarhookType AcpEarhook { get; set; }

        /// <summary>
        /// Gets or sets the earmold type.
        /// </summary>
        public EarMoldType AcpEarMold { get; set; }

        /// <summary>
        /// Gets or sets the vent.
        /// </summary>
        public VentType AcpVent { get; set; }

        /// <summary>
        /// Gets or sets the audiogram air condition values.
        /// </summary>
        public AudiogramAirCondition AudiogramAc { get; set; }

        /// <summary>
        /// Gets or sets the value whether audiogram data is available.
        /// </summary>
        public bool AudiogramDataAvailable { get; set; }

        /// <summary>
        /// Gets or sets the receiver type.
        /// </summary>
        public ReceiverTypePreset ReceiverTypePreset { get; set; }

        /// <summary>
        /// Gets or sets the broadband gain limit.
        /// </summary>
        public GainValue BroadbandGainLimit { get; set; }

        /// <summary>
        /// Gets or sets the gain limit offsets.
        /// </summary>
        public List<GainValue> GainLimitOffsets { get; set; }

        /// <summary>
        /// Gets or sets the physical gain values.
        /// </summary>
        public List<GainValue> PhysicalGains { get; set; }

        /// <summary>
        /// Gets or sets a value whether classbased frequency shaping (cbfs) is enabled or not.
        /// </summary>
        public bool IsCbfsEnabled { get; set; }

        // digital assistant cbfs
        public IDictionary<ClassBasedFrequencyBands, int> CbfsGainOffsetsRelax { get; set; }

        public IDictionary<ClassBasedFrequencyBands, int> CbfsGainOffsetsChallenging { get; set; }
        public IDictionary<ClassBasedFrequencyBands, int> CbfsGainOffsetsMusic { get; set; }
        public IDictionary<ClassBasedFrequencyBands, int> CbfsGainOffsetsCar { get; set; }
        public IDictionary<ClassBasedFrequencyBands, int> CbfsCr1OffsetsRelax { get; set; }
        public IDictionary<ClassBasedFrequencyBands, int> CbfsCr1OffsetsChallenging { get; set; }
        public IDictionary<ClassBasedFrequencyBands, int> CbfsCr1OffsetsMusic { get; set; }
        public IDictionary<ClassBasedFrequencyBands, int> CbfsCr1OffsetsCar { get; set; }
        public IDictionary<ClassBasedFrequencyBands, int> CbfsCr2OffsetsRelax { get; set; }
        public IDictionary<ClassBasedFrequencyBands, int> CbfsCr2OffsetsChallenging { get; set; }
        public IDictionary<ClassBasedFrequencyBands, int> CbfsCr2OffsetsMusic { get; set; }
        public IDictionary<ClassBasedFrequencyBands, int> CbfsCr2OffsetsCar { get; set; }

        // digital assistant snapshot
        public uint SnapshotClasses { get; set; }

        public uint SnapshotEstimatedSnr { get; set; }

        public uint SnapshotLevels { get; set; }

        public uint SnapshotWindActivity { get; set; }

        /// <summary>
        /// Gets or sets the level of experience.
        /// </summary>
        public ExperienceLevel ExperienceLevel { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the brand.
        /// </summary>
        public EnumBrand BrandIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the system operation time (in seconds).
        /// </summary>
        public uint SystemOperationTime { get; set; }

        /// <summary>
        /// Gets or sets the shell type.
        /// </summary>
        public ShellType HiShellType { get; set; }

        /// <summary>
        /// Gets or sets a value whether the high super power is configured or not.
        /// </summary>
        public bool IsSuperPowerHi { get; set; }

        /// <summary>
        /// Gets or sets the microphone operation mode.
        /// </summary>
        public MicrophoneOperationMode MicMode { get; set; }

        /// <summary>
        /// Gets or sets a value whether natural focus settings are available or not.
        /// </summary>
        public bool IsNaturalFocusAvailable { get; set; }

        /// <summary>
        /// Gets or sets a value whether natural focus is activated or not.
        /// </summary>
        public bool IsNaturalFocusActivated { get; set; }

        /// <summary>
        /// Gets or sets the natural focus strength preset.
        /// </summary>
        public NaturalFocusStrengthPreset NaturalFocusStrengthPreset { get; set; }

        /// <summary>
        /// Gets or sets a value whether the ovd application (fitting assistant) is enabled or not.
        /// </summary>
        public bool IsOvdApplicationEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value whether the ovd application (fitting assistant) training was successful or not.
        /// </summary>
        public bool IsOvdTrainingSuccessful { get; set; }

        /// <summary>
        /// Gets or sets the ovd strength.
        /// </summary>
        public OvdStrength OvdStrength { get; set; }

        /// <summary>
        /// Gets or sets the current volume control position.
        /// </summary>
        public int CurrentVcPosition { get; set; }

        /// <summary>
        /// Gets or sets the fapi ruleset version info major.
        /// </summary>
        public int FapiRulesetVersionInfoMajor { get; set; }

        /// <summary>
        /// Gets or sets the fapi ruleset version info minor.
        /// </summary>
        public int FapiRulesetVersionInfoMinor { get; set; }

        /// <summary>
        /// Gets or sets the fapi ruleset version info build.
        /// </summary>
        public int FapiRulesetVersionInfoBuild { get; set; }

        /// <summary>
        /// Gets or sets the fapi ruleset version info revision.
        /// </summary>
        public int FapiRulesetVersionInfoRevision { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether an SBSS feature is available.
        /// </summary>
        public bool SbssEnable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating what streaming source is configured but currently not active.
        /// </summary>
        public ActiveStreamedSource SignalRoutingSbssActiveStreamedSource { get; set; }

        /// <summary> Gets or sets tnear-end listening enhancement feature availability and status.</summary>
        public bool NearEndListeningEnhancementAvailable { get; set; }

        public bool NearEndListeningEnhancementUserDisable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether near-end-listening for streaming audio is enabled.
        /// </summary>
        public bool SbssMicAttenuationForAudioStreamingEnable { get; set; }

        /// <summary>
        /// Gets or sets a value between 0 to 100 indicating the microphone attenuation streaming audio.
        /// </summary>
        public int SbssMicAttenuationForAudioStreaming { get; set; }

        /// <summary>
        /// Gets or sets the value in dB to boost or attenuate the band specific microphone gain of the hearing device.
        /// </summary>
        public IEnumerable<uint> SbssGainOffsetAudio { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether near-end-listening for streaming TV is enabled.
        /// </summary>
        public bool SbssMicAttenuationForTvStreamingEnable { get; set; }

        /// <summary>
        /// Gets or sets a value between 0 to 100 indicating the microphone attenuation for streaming TV.
        /// </summary>
        public int SbssMicAttenuationForTvStreaming { get; set; }

        /// <summary>
        /// Gets or sets the value in dB to boost or attenuate the band specific microphone gain of the hearing device.
        /// </summary>
        public IEnumerable<uint> SbssGainOffsetTv { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether near-end-listening for streaming Telephone is enabled.
        /// </summary>
        public bool SbssMicAttenuationForTelephoneStreamingEnable { get; set; }

        /// <summary>
        /// Gets or sets a value between 0 to 100 indicating the microphone attenuation streaming Telephone.
        /// </summary>
        public int SbssMicAttenuationForTelephoneStreaming { get; set; }

        /// <summary>
        /// Gets or sets the value in dB to boost or attenuate the band specific microphone gain of the hearing device.
        /// </summary>
        public IEnumerable<uint> SbssGainOffsetTelephone { get; set; }

        /// <summary>
        /// Builds a single-line log text of "Name: value;" pairs. Dictionaries print as "[key,
        /// value]" pairs. The method throws if AudiogramAc or any collection property was set to
        /// null.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append($"AcpEarHook: {this.AcpEarhook};");
            sb.Append($"AcpEarMold: {this.AcpEarMold};");
            sb.Append($"AcpVent: {this.AcpVent};");
            sb.Append("AudiogramAc: " + string.Join(",", this.AudiogramAc.AirConditioningValues) + ";");
            sb.Append($"AudiogramDataAvailable: {this.AudiogramDataAvailable};");
            // AudiogramDataAvailable appears twice in the output.
            sb.Append($"AudiogramDataAvailable: {this.AudiogramDataAvailable};");
            sb.Append($"BrandIdentifier: {this.BrandIdentifier};");
            sb.Append($"BroadbandGainLimit: {this.BroadbandGainLimit};");
            sb.Append("CbfsCr1OffsetsCar: " + string.Join(",", this.CbfsCr1OffsetsCar) + ";");
            sb.Append("CbfsCr1OffsetsChallenging: " + string.Join(",", this.CbfsCr1OffsetsChallenging) + ";");
            sb.Append("CbfsCr1OffsetsMusic: " + string.Join(",", this.CbfsCr1OffsetsMusic) + ";");
            sb.Append("CbfsCr1OffsetsRelax: " + string.Join(",", this.CbfsCr1OffsetsRelax) + ";");
            sb.Append("CbfsCr2OffsetsCar: " + string.Join(",", this.CbfsCr2OffsetsCar) + ";");
            sb.Append("CbfsCr2OffsetsChallenging: " + string.Join(",", this.CbfsCr2OffsetsChallenging) + ";");
            sb.Append("CbfsCr2OffsetsMusic: " + string.Join(",", this.CbfsCr2OffsetsMusic) + ";");
            sb.Append("CbfsCr2OffsetsRelax: " + string.Join(",", this.CbfsCr2OffsetsRelax) + ";");
            sb.Append("CbfsGainOffsetsCar: " + string.Join(",", this.CbfsGainOffsetsCar) + ";");
            sb.Append("CbfsGainOffsetsChallenging: " + string.Join(",", this.CbfsGainOffsetsChallenging) + ";");
            sb.Append("CbfsGainOffsetsMusic: " + string.Join(",", this.CbfsGainOffsetsMusic) + ";");
            sb.Append("CbfsGainOffsetsRelax: " + string.Join(",", this.CbfsGainOffsetsRelax) + ";");
            sb.Append($"CurrentVcPosition: {this.CurrentVcPosition};");
            sb.Append($"DigitalAssistantFourBandLevelMeter: {this.DigitalAssistantFourBandLevelMeter};");
            sb.Append($"DigitalAssistantGuid: {this.DigitalAssistantGuid};");
            sb.Append($"DigitalAssistantSettingsChanged: {this.DigitalAssistantSettingsChanged};");
            sb.Append($"ExperienceLevel: {this.ExperienceLevel};");
            sb.Append($"FapiRulesetVersionInfoBuild: {this.FapiRulesetVersionInfoBuild};");
            sb.Append($"FapiRulesetVersionInfoMajor: {this.FapiRulesetVersionInfoMajor};");
            sb.Append($"FapiRulesetVersionInfoMinor: {this.FapiRulesetVersionInfoMinor};");
            sb.Append($"FapiRulesetVersionInfoRevision: {this.FapiRulesetVersionInfoRevision};");
            sb.Append("GainLimitOffsets: " + string.Join(",", this.GainLimitOffsets) + ";");
            sb.Append($"HiShellType: {this.HiShellType};");
            sb.Append($"IsCbfsEnabled: {this.IsCbfsEnabled};");
            sb.Append($"IsDigitalAssistantEnabled: {this.IsDigitalAssistantEnabled};");
            sb.Append($"IsNaturalFocusActivated: {this.IsNaturalFocusActivated};");
            sb.Append($"IsNaturalFocusAvailable: {this.IsNaturalFocusAvailable};");
            sb.Append($"IsOvdApplicationEnabled: {this.IsOvdApplicationEnabled};");
            sb.Append($"IsOvdTrainingSuccessful: {this.IsOvdTrainingSuccessful};");
            sb.Append($"IsSuperPowerHi: {this.IsSuperPowerHi};");
            sb.Append($"MicMode: {this.MicMode};");
            sb.Append($"NaturalFocusStrengthPreset: {this.NaturalFocusStrengthPreset};");
            sb.Append($"OvdStrength: {this.OvdStrength};");
            sb.Append("PhysicalGains: " + string.Join(",", this.PhysicalGains) + ";");
            sb.Append($"ReceiverTypePreset: {this.ReceiverTypePreset};");
            sb.Append($"SnapshotClasses: {this.SnapshotClasses};");
            sb.Append($"SnapshotEstimatedSnr: {this.SnapshotEstimatedSnr};");
            sb.Append($"SnapshotLevels: {this.SnapshotLevels};");
            sb.Append($"SnapshotWindActivity: {this.SnapshotWindActivity};");
            sb.Append($"SystemOperationTime: {this.SystemOperationTime};");
            sb.Append($"SignalRoutingSbssActiveStreamedSource: {this.SignalRoutingSbssActiveStreamedSource};");
            sb.Append($"NearEndListeningEnhancementAvailable: {this.NearEndListeningEnhancementAvailable};");
            sb.Append($"NearEndListeningEnhancementUserDisable: {this.NearEndListeningEnhancementUserDisable};");
            sb.Append($"SbssMicAttenuationForAudioStreamingEnable: {this.SbssMicAttenuationForAudioStreamingEnable};");
            sb.Append($"SbssMicAttenuationForAudioStreaming: {this.SbssMicAttenuationForAudioStreaming};");
            sb.Append("SbssGainOffsetAudio: " + string.Join(",", this.SbssGainOffsetAudio) + ";");
            sb.Append($"SbssMicAttenuationForTvStreamingEnable: {this.SbssMicAttenuationForTvStreamingEnable};");
            sb.Append($"SbssMicAttenuationForTvStreaming: {this.SbssMicAttenuationForTvStreaming};");
            sb.Append("SbssGainOffsetTv: " + string.Join(",", this.SbssGainOffsetTv) + ";");
            sb.Append($"SbssMicAttenuationForTelephoneStreamingEnable: {this.SbssMicAttenuationForTelephoneStreamingEnable};");
            sb.Append($"SbssMicAttenuationForTelephoneStreaming: {this.SbssMicAttenuationForTelephoneStreaming};");
            sb.Append("SbssGainOffsetTelephone: " + string.Join(",", this.SbssGainOffsetTelephone) + ";");
            return sb.ToString();
        }
    }
}
