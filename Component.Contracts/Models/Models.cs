using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Component.Contracts.Models
{
    /// <summary>
    /// Status of an application or hearing-system feature. The callers use several words for
    /// "on", so these share one value.
    /// </summary>
    public enum FeatureStatus
    {
        Unknown = 0,
        Enabled = 1,
        Available = Enabled,
        Active = Enabled,
        Supported = Enabled,
        ApplicationSupportsFunctionality = Enabled,
        SupportedInactive = 2,
        Disabled = 3,
        ApplicationSupportsFunctionalityConfigurationUndefined = 4,
    }

    public class FeatureStatusChangedEventArgs : EventArgs
    {
        public FeatureStatus Status { get; set; }
    }

    public interface IHearingSystemFeature
    {
        FeatureStatus Status { get; }
    }

    /// <summary>
    /// Values handed to a view when it is navigated to.
    /// </summary>
    public interface INavigationParameters
    {
        void Add(string key, object value);

        bool TryGetValue<T>(string key, out T value);
    }

    /// <summary>
    /// The backend environment the user works against.
    /// </summary>
    public enum Environment
    {
        Dev,
        Stage,
        Prod,
    }

    public static class GlobalConfigurationKeys
    {
        public static readonly ConfigurationKey<Environment> Environment =
            new ConfigurationKey<Environment>("Global", nameof(Environment), Models.Environment.Prod);
    }

    /// <summary>
    /// Lifecycle of the app. Background and AppBackground name the same state.
    /// </summary>
    public enum LifecycleState
    {
        AppForeground,
        AppBackground,
        Foreground = AppForeground,
        Background = AppBackground,
    }

    /// <summary>
    /// A colour of a component with its default.
    /// </summary>
    public class ColorKey
    {
        public ColorKey(string componentName, string name, System.Drawing.Color defaultColor)
        {
            ComponentName = componentName;
            Name = name;
            DefaultColor = defaultColor;
        }

        public string ComponentName { get; }

        public string Name { get; }

        public System.Drawing.Color DefaultColor { get; }

        public override string ToString() => $"{ComponentName}/{Name}";
    }

    public class AuthenticationToken
    {
        public string AuthType { get; set; }

        public string Token { get; set; }
    }

    public enum VolumeStatus
    {
        Increased,
        Decreased,
    }

    public enum VolumeType
    {
        Manual,
    }

    public class VolumeChangedEventArgs : EventArgs
    {
        public int OldValue { get; set; }

        public int NewValue { get; set; }

        public VolumeStatus Action { get; set; }

        public VolumeType VolumeType { get; set; }
    }

    /// <summary>
    /// Opens the phone's settings pages.
    /// </summary>
    public interface ISettingPageService
    {
        void OpenBluetoothSettingPage();

        void OpenInternetSettingPage();
    }

    /// <summary>
    /// Names of the token providers that the digital assistant asks for.
    /// </summary>
    public enum AuthenticationScope
    {
        AudiologistMobile,
        TeleCareAudiologistMobile,
    }

    public enum OnboardingScope
    {
        Complete,
        FeaturePagesOnly,
        NonRepeatingPagesOnly,
    }
}
