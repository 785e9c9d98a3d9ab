// Stand-in for the generated step types of the fitting-API access layer's service
// configurations: a step per setting and version, made from its device ID.
using FapiAccessLayer;

namespace FapiAccessLayer.ProductFapiConfiguration.AuxMode
{
    public sealed class NearEndListeningEnhancementUserDisableStep_4_0 : Step
    {
        public static readonly NearEndListeningEnhancementUserDisableStep_4_0 Enabled = new NearEndListeningEnhancementUserDisableStep_4_0(0);
        public static readonly NearEndListeningEnhancementUserDisableStep_4_0 Disabled = new NearEndListeningEnhancementUserDisableStep_4_0(1);

        private NearEndListeningEnhancementUserDisableStep_4_0(int id) : base(id) { }
    }

    public sealed class NearEndListeningEnhancementUserDisableStep_4_1 : Step
    {
        public static readonly NearEndListeningEnhancementUserDisableStep_4_1 Enabled = new NearEndListeningEnhancementUserDisableStep_4_1(0);
        public static readonly NearEndListeningEnhancementUserDisableStep_4_1 Disabled = new NearEndListeningEnhancementUserDisableStep_4_1(1);

        private NearEndListeningEnhancementUserDisableStep_4_1(int id) : base(id) { }
    }

    public sealed class SbssMicAttenuationForAudioStreamingStep_4_0 : Step
    {
        private SbssMicAttenuationForAudioStreamingStep_4_0(int id) : base(id) { }

        public static explicit operator SbssMicAttenuationForAudioStreamingStep_4_0(int id) => new SbssMicAttenuationForAudioStreamingStep_4_0(id);
    }

    public sealed class SbssMicAttenuationForAudioStreamingStep_4_1 : Step
    {
        private SbssMicAttenuationForAudioStreamingStep_4_1(int id) : base(id) { }

        public static explicit operator SbssMicAttenuationForAudioStreamingStep_4_1(int id) => new SbssMicAttenuationForAudioStreamingStep_4_1(id);
    }

    public sealed class SbssMicAttenuationForTelephoneStreamingStep_4_0 : Step
    {
        private SbssMicAttenuationForTelephoneStreamingStep_4_0(int id) : base(id) { }

        public static explicit operator SbssMicAttenuationForTelephoneStreamingStep_4_0(int id) => new SbssMicAttenuationForTelephoneStreamingStep_4_0(id);
    }

    public sealed class SbssMicAttenuationForTelephoneStreamingStep_4_1 : Step
    {
        private SbssMicAttenuationForTelephoneStreamingStep_4_1(int id) : base(id) { }

        public static explicit operator SbssMicAttenuationForTelephoneStreamingStep_4_1(int id) => new SbssMicAttenuationForTelephoneStreamingStep_4_1(id);
    }

    public sealed class SbssMicAttenuationForTvStreamingStep_4_0 : Step
    {
        private SbssMicAttenuationForTvStreamingStep_4_0(int id) : base(id) { }

        public static explicit operator SbssMicAttenuationForTvStreamingStep_4_0(int id) => new SbssMicAttenuationForTvStreamingStep_4_0(id);
    }

    public sealed class SbssMicAttenuationForTvStreamingStep_4_1 : Step
    {
        private SbssMicAttenuationForTvStreamingStep_4_1(int id) : base(id) { }

        public static explicit operator SbssMicAttenuationForTvStreamingStep_4_1(int id) => new SbssMicAttenuationForTvStreamingStep_4_1(id);
    }
}

namespace FapiAccessLayer.ProductFapiConfiguration.ClassBasedFrequencyShaping
{
    public sealed class CbfsGainOffsetCarStep_5_1 : Step
    {
        private CbfsGainOffsetCarStep_5_1(int id) : base(id) { }

        public static explicit operator CbfsGainOffsetCarStep_5_1(int id) => new CbfsGainOffsetCarStep_5_1(id);
    }

    public sealed class CbfsGainOffsetCarStep_5_2 : Step
    {
        private CbfsGainOffsetCarStep_5_2(int id) : base(id) { }

        public static explicit operator CbfsGainOffsetCarStep_5_2(int id) => new CbfsGainOffsetCarStep_5_2(id);
    }

    public sealed class CbfsGainOffsetChallengingStep_5_1 : Step
    {
        private CbfsGainOffsetChallengingStep_5_1(int id) : base(id) { }

        public static explicit operator CbfsGainOffsetChallengingStep_5_1(int id) => new CbfsGainOffsetChallengingStep_5_1(id);
    }

    public sealed class CbfsGainOffsetChallengingStep_5_2 : Step
    {
        private CbfsGainOffsetChallengingStep_5_2(int id) : base(id) { }

        public static explicit operator CbfsGainOffsetChallengingStep_5_2(int id) => new CbfsGainOffsetChallengingStep_5_2(id);
    }

    public sealed class CbfsGainOffsetMusicStep_5_1 : Step
    {
        private CbfsGainOffsetMusicStep_5_1(int id) : base(id) { }

        public static explicit operator CbfsGainOffsetMusicStep_5_1(int id) => new CbfsGainOffsetMusicStep_5_1(id);
    }

    public sealed class CbfsGainOffsetMusicStep_5_2 : Step
    {
        private CbfsGainOffsetMusicStep_5_2(int id) : base(id) { }

        public static explicit operator CbfsGainOffsetMusicStep_5_2(int id) => new CbfsGainOffsetMusicStep_5_2(id);
    }

    public sealed class CbfsGainOffsetRelaxStep_5_1 : Step
    {
        private CbfsGainOffsetRelaxStep_5_1(int id) : base(id) { }

        public static explicit operator CbfsGainOffsetRelaxStep_5_1(int id) => new CbfsGainOffsetRelaxStep_5_1(id);
    }

    public sealed class CbfsGainOffsetRelaxStep_5_2 : Step
    {
        private CbfsGainOffsetRelaxStep_5_2(int id) : base(id) { }

        public static explicit operator CbfsGainOffsetRelaxStep_5_2(int id) => new CbfsGainOffsetRelaxStep_5_2(id);
    }
}

namespace FapiAccessLayer.ProductFapiConfiguration.NaturalFocus
{
    public sealed class NaturalFocusStrengthPresetStep_2_0 : Step
    {
        private NaturalFocusStrengthPresetStep_2_0(int id) : base(id) { }

        public static explicit operator NaturalFocusStrengthPresetStep_2_0(int id) => new NaturalFocusStrengthPresetStep_2_0(id);
    }

    public sealed class NaturalFocusStrengthPresetStep_2_1 : Step
    {
        private NaturalFocusStrengthPresetStep_2_1(int id) : base(id) { }

        public static explicit operator NaturalFocusStrengthPresetStep_2_1(int id) => new NaturalFocusStrengthPresetStep_2_1(id);
    }

    public sealed class NaturalFocusStrengthPresetStep_2_2 : Step
    {
        private NaturalFocusStrengthPresetStep_2_2(int id) : base(id) { }

        public static explicit operator NaturalFocusStrengthPresetStep_2_2(int id) => new NaturalFocusStrengthPresetStep_2_2(id);
    }
}

namespace FapiAccessLayer.ProductFapiConfiguration.OwnVoiceDetection
{
    public sealed class OvdStrengthStep_3_0 : Step
    {
        private OvdStrengthStep_3_0(int id) : base(id) { }

        public static explicit operator OvdStrengthStep_3_0(int id) => new OvdStrengthStep_3_0(id);
    }
}

namespace FapiAccessLayer.ProductFapiConfiguration.UserConfigurableFeatures
{
    public sealed class CommandInput_IntelliZoomValueStep_2_5 : Step
    {
        private CommandInput_IntelliZoomValueStep_2_5(int id) : base(id) { }

        public static explicit operator CommandInput_IntelliZoomValueStep_2_5(int id) => new CommandInput_IntelliZoomValueStep_2_5(id);
    }

    public sealed class CommandInput_IntelliZoomValueStep_3_0 : Step
    {
        private CommandInput_IntelliZoomValueStep_3_0(int id) : base(id) { }

        public static explicit operator CommandInput_IntelliZoomValueStep_3_0(int id) => new CommandInput_IntelliZoomValueStep_3_0(id);
    }

    public sealed class CommandInput_IntelliZoomValueStep_3_1 : Step
    {
        private CommandInput_IntelliZoomValueStep_3_1(int id) : base(id) { }

        public static explicit operator CommandInput_IntelliZoomValueStep_3_1(int id) => new CommandInput_IntelliZoomValueStep_3_1(id);
    }

    public sealed class CommandInput_IntelliZoomValueStep_3_2 : Step
    {
        private CommandInput_IntelliZoomValueStep_3_2(int id) : base(id) { }

        public static explicit operator CommandInput_IntelliZoomValueStep_3_2(int id) => new CommandInput_IntelliZoomValueStep_3_2(id);
    }
}
