// Stand-in for the generated service classes of the fitting-API access layer: per service a
// namespace with its id and name (Service), its request methods (Communication_M_m, one class per
// protocol version the app knows) and its answered settings (SettingViewer_M_m). The request
// methods of all versions of a service are the same here; the device tells the versions apart.
using System.Collections.Generic;
using FapiAccessLayer;

namespace FapiAccessLayer.ProductFapiService.AcousticCoupling
{
    public static class Service
    {
        public const long Id = 1;
        public const string Name = "AcousticCoupling";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetAcpEarhook() => Read();

        public Communication GetAcpEarMold() => Read();

        public Communication GetAcpVent() => Read();
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<Step> AcpEarhook => Steps();

        public Setting<Step> AcpEarMold => Steps();

        public Setting<Step> AcpVent => Steps();
    }

    public class Communication_3_0 : Communication { }
    public class SettingViewer_3_0 : SettingViewer { }
    public class Communication_3_4 : Communication { }
    public class SettingViewer_3_4 : SettingViewer { }
    public class Communication_6_0 : Communication { }
    public class SettingViewer_6_0 : SettingViewer { }
    public class Communication_6_1 : Communication { }
    public class SettingViewer_6_1 : SettingViewer { }
    public class Communication_6_2 : Communication { }
    public class SettingViewer_6_2 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.Audiogram
{
    public static class Service
    {
        public const long Id = 2;
        public const string Name = "Audiogram";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetAudiogramDataAvailable() => Read();

        public Communication GetAudiogramAc() => Read();
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<Step> AudiogramDataAvailable => Steps();

        public Setting<double> AudiogramAc => Numbers();
    }

    public class Communication_1_0 : Communication { }
    public class SettingViewer_1_0 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.AutomaticReceiverDetection
{
    public static class Service
    {
        public const long Id = 3;
        public const string Name = "AutomaticReceiverDetection";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetReceiverTypePreset() => Read();
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<Step> ReceiverTypePreset => Steps();
    }

    public class Communication_2_1 : Communication { }
    public class SettingViewer_2_1 : SettingViewer { }
    public class Communication_2_2 : Communication { }
    public class SettingViewer_2_2 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.AuxMode
{
    public static class Service
    {
        public const long Id = 4;
        public const string Name = "AuxMode";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetNearEndListeningEnhancementAvailable() => Read();

        public Communication GetNearEndListeningEnhancementUserDisable() => Read();

        public Communication SetNearEndListeningEnhancementUserDisable(Step step) => Write(new[] { step });

        public Communication GetSbssMicAttenuationForAudioStreamingEnable() => Read();

        public Communication SetSbssMicAttenuationForAudioStreamingEnable(Step step) => Write(new[] { step });

        public Communication GetSbssMicAttenuationForAudioStreaming() => Read();

        public Communication SetSbssMicAttenuationForAudioStreaming(Step step) => Write(new[] { step });

        public Communication GetSbssMicAttenuationForTelephoneStreamingEnable() => Read();

        public Communication SetSbssMicAttenuationForTelephoneStreamingEnable(Step step) => Write(new[] { step });

        public Communication GetSbssMicAttenuationForTelephoneStreaming() => Read();

        public Communication SetSbssMicAttenuationForTelephoneStreaming(Step step) => Write(new[] { step });

        public Communication GetSbssMicAttenuationForTvStreamingEnable() => Read();

        public Communication SetSbssMicAttenuationForTvStreamingEnable(Step step) => Write(new[] { step });

        public Communication GetSbssMicAttenuationForTvStreaming() => Read();

        public Communication SetSbssMicAttenuationForTvStreaming(Step step) => Write(new[] { step });
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<Step> NearEndListeningEnhancementAvailable => Steps();

        public Setting<Step> NearEndListeningEnhancementUserDisable => Steps();

        public Setting<Step> SbssMicAttenuationForAudioStreamingEnable => Steps();

        public Setting<Step> SbssMicAttenuationForAudioStreaming => Steps();

        public Setting<Step> SbssMicAttenuationForTelephoneStreamingEnable => Steps();

        public Setting<Step> SbssMicAttenuationForTelephoneStreaming => Steps();

        public Setting<Step> SbssMicAttenuationForTvStreamingEnable => Steps();

        public Setting<Step> SbssMicAttenuationForTvStreaming => Steps();
    }

    public class Communication_4_0 : Communication { }
    public class SettingViewer_4_0 : SettingViewer { }
    public class Communication_4_1 : Communication { }
    public class SettingViewer_4_1 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.ChannelGain
{
    public static class Service
    {
        public const long Id = 5;
        public const string Name = "ChannelGain";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetGainLimitOffsets(int programId) => Read(programId);

        public Communication GetPhysicalGains(int programId) => Read(programId);

        public Communication GetBroadbandGainLimit(int programId) => Read(programId);
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<Step> GainLimitOffsets => Steps();

        public Setting<Step> PhysicalGains => Steps();

        public Setting<Step> BroadbandGainLimit => Steps();
    }

    public class Communication_3_1 : Communication { }
    public class SettingViewer_3_1 : SettingViewer { }
    public class Communication_3_3 : Communication { }
    public class SettingViewer_3_3 : SettingViewer { }
    public class Communication_3_4 : Communication { }
    public class SettingViewer_3_4 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.ClassBasedFrequencyShaping
{
    public static class Service
    {
        public const long Id = 6;
        public const string Name = "ClassBasedFrequencyShaping";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetCbfsEnable(int programId) => Read(programId);

        public Communication GetCbfsCr1OffsetCar() => Read();

        public Communication GetCbfsCr1OffsetChallenging() => Read();

        public Communication GetCbfsCr1OffsetMusic() => Read();

        public Communication GetCbfsCr1OffsetRelax() => Read();

        public Communication GetCbfsCr2OffsetCar() => Read();

        public Communication GetCbfsCr2OffsetChallenging() => Read();

        public Communication GetCbfsCr2OffsetMusic() => Read();

        public Communication GetCbfsCr2OffsetRelax() => Read();

        public Communication GetCbfsGainOffsetCar() => Read();

        public Communication GetCbfsGainOffsetChallenging() => Read();

        public Communication GetCbfsGainOffsetMusic() => Read();

        public Communication GetCbfsGainOffsetRelax() => Read();

        public Communication SetCbfsGainOffsetCar(IEnumerable<Step> steps) => Write(steps);

        public Communication SetCbfsGainOffsetChallenging(IEnumerable<Step> steps) => Write(steps);

        public Communication SetCbfsGainOffsetMusic(IEnumerable<Step> steps) => Write(steps);

        public Communication SetCbfsGainOffsetRelax(IEnumerable<Step> steps) => Write(steps);

        public Communication SetRawCbfsCr1OffsetCar(IEnumerable<uint> values) => WriteRaw(values);

        public Communication SetRawCbfsCr1OffsetChallenging(IEnumerable<uint> values) => WriteRaw(values);

        public Communication SetRawCbfsCr1OffsetMusic(IEnumerable<uint> values) => WriteRaw(values);

        public Communication SetRawCbfsCr1OffsetRelax(IEnumerable<uint> values) => WriteRaw(values);

        public Communication SetRawCbfsCr2OffsetCar(IEnumerable<uint> values) => WriteRaw(values);

        public Communication SetRawCbfsCr2OffsetChallenging(IEnumerable<uint> values) => WriteRaw(values);

        public Communication SetRawCbfsCr2OffsetMusic(IEnumerable<uint> values) => WriteRaw(values);

        public Communication SetRawCbfsCr2OffsetRelax(IEnumerable<uint> values) => WriteRaw(values);
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<Step> CbfsEnable => Steps();

        public Setting<double> CbfsCr1OffsetCar => Numbers();

        public Setting<double> CbfsCr1OffsetChallenging => Numbers();

        public Setting<double> CbfsCr1OffsetMusic => Numbers();

        public Setting<double> CbfsCr1OffsetRelax => Numbers();

        public Setting<double> CbfsCr2OffsetCar => Numbers();

        public Setting<double> CbfsCr2OffsetChallenging => Numbers();

        public Setting<double> CbfsCr2OffsetMusic => Numbers();

        public Setting<double> CbfsCr2OffsetRelax => Numbers();

        public Setting<Step> CbfsGainOffsetCar => Steps();

        public Setting<Step> CbfsGainOffsetChallenging => Steps();

        public Setting<Step> CbfsGainOffsetMusic => Steps();

        public Setting<Step> CbfsGainOffsetRelax => Steps();
    }

    public class Communication_5_1 : Communication { }
    public class SettingViewer_5_1 : SettingViewer { }
    public class Communication_5_2 : Communication { }
    public class SettingViewer_5_2 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.Datalogging
{
    public static class Service
    {
        public const long Id = 7;
        public const string Name = "Datalogging";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetSnapshotClasses() => Read();

        public Communication GetSnapshotEstimatedSnr() => Read();

        public Communication GetSnapshotWindActivity() => Read();

        public Communication GetSnapshotLevel() => Read();
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<double> SnapshotClasses => Numbers();

        public Setting<double> SnapshotEstimatedSnr => Numbers();

        public Setting<double> SnapshotWindActivity => Numbers();

        public Setting<double> SnapshotLevel => Numbers();
    }

    public class Communication_2_1 : Communication { }
    public class SettingViewer_2_1 : SettingViewer { }
    public class Communication_5_0 : Communication { }
    public class SettingViewer_5_0 : SettingViewer { }
    public class Communication_5_2 : Communication { }
    public class SettingViewer_5_2 : SettingViewer { }
    public class Communication_9_0 : Communication { }
    public class SettingViewer_9_0 : SettingViewer { }
    public class Communication_9_3 : Communication { }
    public class SettingViewer_9_3 : SettingViewer { }
    public class Communication_9_6 : Communication { }
    public class SettingViewer_9_6 : SettingViewer { }
    public class Communication_9_9 : Communication { }
    public class SettingViewer_9_9 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.DeviceIdentification
{
    public static class Service
    {
        public const long Id = 8;
        public const string Name = "DeviceIdentification";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetIdentifiedCompanyCode() => Read();

        public Communication GetConfiguredReceiverSize() => Read();

        public Communication GetIdentifiedHiTypeHigh() => Read();

        public Communication GetIdentifiedHiTypeLow() => Read();
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<double> IdentifiedCompanyCode => Numbers();

        public Setting<Step> ConfiguredReceiverSize => Steps();

        public Setting<double> IdentifiedHiTypeHigh => Numbers();

        public Setting<double> IdentifiedHiTypeLow => Numbers();
    }

    public class Communication_4_0 : Communication { }
    public class SettingViewer_4_0 : SettingViewer { }
    public class Communication_5_1 : Communication { }
    public class SettingViewer_5_1 : SettingViewer { }
    public class Communication_5_2 : Communication { }
    public class SettingViewer_5_2 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.DigitalAssistant
{
    public static class Service
    {
        public const long Id = 9;
        public const string Name = "DigitalAssistant";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetDigitalAssistantEnable() => Read();

        public Communication GetDigitalAssistantAvailable() => Read();

        public Communication GetDigitalAssistantGuid() => Read();

        public Communication GetDigitalAssistantSettingsChanged() => Read();

        public Communication SetDigitalAssistantSettingsChanged(Step step) => Write(new[] { step });

        public Communication GetFourBandLevelMeter() => Read();
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<Step> DigitalAssistantEnable => Steps();

        public Setting<Step> DigitalAssistantAvailable => Steps();

        public Setting<double> DigitalAssistantGuid => Numbers();

        public Setting<Step> DigitalAssistantSettingsChanged => Steps();

        public Setting<double> FourBandLevelMeter => Numbers();
    }

    public class Communication_1_0 : Communication { }
    public class SettingViewer_1_0 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.FittingParameters
{
    public static class Service
    {
        public const long Id = 10;
        public const string Name = "FittingParameters";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetExperienceLevel() => Read();
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<Step> ExperienceLevel => Steps();
    }

    public class Communication_4_0 : Communication { }
    public class SettingViewer_4_0 : SettingViewer { }
    public class Communication_5_0 : Communication { }
    public class SettingViewer_5_0 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.FwSystemConfiguration
{
    public static class Service
    {
        public const long Id = 11;
        public const string Name = "FwSystemConfiguration";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetBrandIdentifier() => Read();

        public Communication GetSystemOperationTime() => Read();
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<double> BrandIdentifier => Numbers();

        public Setting<double> SystemOperationTime => Numbers();
    }

    public class Communication_4_0 : Communication { }
    public class SettingViewer_4_0 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.GeneralHearingInstrumentDescription
{
    public static class Service
    {
        public const long Id = 12;
        public const string Name = "GeneralHearingInstrumentDescription";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetIsSuperPowerHi() => Read();

        public Communication GetShellType() => Read();
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<Step> IsSuperPowerHi => Steps();

        public Setting<Step> ShellType => Steps();
    }

    public class Communication_3_1 : Communication { }
    public class SettingViewer_3_1 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.MicMode
{
    public static class Service
    {
        public const long Id = 13;
        public const string Name = "MicMode";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetMicMode(int programId) => Read(programId);
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<Step> MicMode => Steps();
    }

    public class Communication_3_0 : Communication { }
    public class SettingViewer_3_0 : SettingViewer { }
    public class Communication_6_0 : Communication { }
    public class SettingViewer_6_0 : SettingViewer { }
    public class Communication_6_1 : Communication { }
    public class SettingViewer_6_1 : SettingViewer { }
    public class Communication_6_2 : Communication { }
    public class SettingViewer_6_2 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.NaturalFocus
{
    public static class Service
    {
        public const long Id = 14;
        public const string Name = "NaturalFocus";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetNaturalFocusAvailable() => Read();

        public Communication GetMultiSourceCompressionAvailable() => Read();

        public Communication GetNaturalFocusActive(int programId) => Read(programId);

        public Communication GetMultiSourceCompressionActive(int programId) => Read(programId);

        public Communication GetNaturalFocusStrengthPreset() => Read();

        public Communication SetNaturalFocusStrengthPreset(Step step) => Write(new[] { step });
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<Step> NaturalFocusAvailable => Steps();

        public Setting<Step> MultiSourceCompressionAvailable => Steps();

        public Setting<Step> NaturalFocusActive => Steps();

        public Setting<Step> MultiSourceCompressionActive => Steps();

        public Setting<Step> NaturalFocusStrengthPreset => Steps();
    }

    public class Communication_2_0 : Communication { }
    public class SettingViewer_2_0 : SettingViewer { }
    public class Communication_2_1 : Communication { }
    public class SettingViewer_2_1 : SettingViewer { }
    public class Communication_2_2 : Communication { }
    public class SettingViewer_2_2 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.OwnVoiceDetection
{
    public static class Service
    {
        public const long Id = 15;
        public const string Name = "OwnVoiceDetection";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetOvdApplicationEnable(int programId) => Read(programId);

        public Communication GetOvdTrainingSuccessful() => Read();

        public Communication GetOvdStrength() => Read();

        public Communication SetOvdStrength(Step step) => Write(new[] { step });
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<Step> OvdApplicationEnable => Steps();

        public Setting<Step> OvdTrainingSuccessful => Steps();

        public Setting<Step> OvdStrength => Steps();
    }

    public class Communication_3_0 : Communication { }
    public class SettingViewer_3_0 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.SignalRouting
{
    public static class Service
    {
        public const long Id = 16;
        public const string Name = "SignalRouting";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetSbssEnable() => Read();

        public Communication GetSignalRoutingSbssActiveStreamedSource() => Read();

        public Communication GetSbssGainOffsetAudio() => Read();

        public Communication GetSbssGainOffsetTelephone() => Read();

        public Communication GetSbssGainOffsetTv() => Read();

        public Communication SetRawSbssGainOffsetAudio(IEnumerable<uint> values) => WriteRaw(values);

        public Communication SetRawSbssGainOffsetTelephone(IEnumerable<uint> values) => WriteRaw(values);

        public Communication SetRawSbssGainOffsetTv(IEnumerable<uint> values) => WriteRaw(values);
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<Step> SbssEnable => Steps();

        public Setting<Step> SignalRoutingSbssActiveStreamedSource => Steps();

        public Setting<double> SbssGainOffsetAudio => Numbers();

        public Setting<double> SbssGainOffsetTelephone => Numbers();

        public Setting<double> SbssGainOffsetTv => Numbers();
    }

    public class Communication_8_0 : Communication { }
    public class SettingViewer_8_0 : SettingViewer { }
    public class Communication_8_1 : Communication { }
    public class SettingViewer_8_1 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.UserConfigurableFeatures
{
    public static class Service
    {
        public const long Id = 17;
        public const string Name = "UserConfigurableFeatures";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetCurrentVcPosition() => Read();

        public Communication SendSetActiveHearingProgramCommand(byte program, YesNoStep mute) => Command(new double[] { program, mute.ID });

        public Communication SendSetSoundBalancePositionCommand(byte position, YesNoStep mute) => Command(new double[] { position, mute.ID });

        public Communication SendSetVolumePositionCommand(byte position, YesNoStep mute) => Command(new double[] { position, mute.ID });

        public Communication SendSetIntelliZoom1DCommand(Step step) => Command(new double[] { step.ID });

        public Communication SendSideLookNarrowFocusOffCommand() => Command(new double[0]);
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<double> CurrentVcPosition => Numbers();
    }

    public class Communication_2_5 : Communication { }
    public class SettingViewer_2_5 : SettingViewer { }
    public class Communication_3_0 : Communication { }
    public class SettingViewer_3_0 : SettingViewer { }
    public class Communication_3_1 : Communication { }
    public class SettingViewer_3_1 : SettingViewer { }
    public class Communication_3_2 : Communication { }
    public class SettingViewer_3_2 : SettingViewer { }
}

namespace FapiAccessLayer.ProductFapiService.VersionInfo
{
    public static class Service
    {
        public const long Id = 18;
        public const string Name = "VersionInfo";
    }

    public class Communication : FapiCommunication<Communication>
    {
        public Communication() : base(Service.Id) { }

        public Communication GetFapiRulesetMajorNumber() => Read();

        public Communication GetFapiRulesetMinorNumber() => Read();

        public Communication GetFapiRulesetBuildNumber() => Read();

        public Communication GetFapiRulesetRevisionNumber() => Read();
    }

    public class SettingViewer : FapiServiceViewer
    {
        public Setting<double> FapiRulesetMajorNumber => Numbers();

        public Setting<double> FapiRulesetMinorNumber => Numbers();

        public Setting<double> FapiRulesetBuildNumber => Numbers();

        public Setting<double> FapiRulesetRevisionNumber => Numbers();
    }

    public class Communication_2_3 : Communication { }
    public class SettingViewer_2_3 : SettingViewer { }
}
