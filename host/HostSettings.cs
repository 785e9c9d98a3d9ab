using System;
using System.Collections.Generic;
using System.IO;
using IdentityProvider;
using Newtonsoft.Json;

namespace Host
{
    /// <summary>
    /// The host's settings (host.settings.json): the app's package name, which picks the brand,
    /// the phone's data folder, the local port of each backend host's stand-in, and the account
    /// that signs in.
    /// </summary>
    public class HostSettings
    {
        public string PackageName { get; set; } = "com.hicontrol.app";

        /// <summary>
        /// Empty: a folder under the system's temp folder.
        /// </summary>
        public string DataFolder { get; set; }

        public Dictionary<string, int> Backends { get; set; } = new Dictionary<string, int>();

        /// <summary>
        /// The account that the sign-in stand-in signs in.
        /// </summary>
        public TestAccount TestAccount { get; set; } = new TestAccount();

        /// <summary>
        /// Runs the sign-in part as this brand of its own (Vibe, NorriVio, Other) instead of the
        /// one the package name's brand maps to; empty: that one.
        /// </summary>
        public string SignInBrand { get; set; }

        /// <summary>
        /// Feature switches that differ from the brand's own, as in a build of the brand with
        /// them (both brands switch "Logout" off, for example); empty: the brand's.
        /// </summary>
        public Dictionary<string, bool> FeatureToggles { get; set; } = new Dictionary<string, bool>();

        /// <summary>
        /// The hearing aids were renamed (by the part that configures them, which is not in this
        /// repo), so a completed fitting asks to restart them.
        /// </summary>
        public bool HiRenamed { get; set; }

        /// <summary>
        /// The user is connected with remote care (by its part, which is not in this repo), so the
        /// digital assistant offers remote help where it has no solution.
        /// </summary>
        public bool ConnectedWithTeleCare { get; set; }

        public static HostSettings Load()
        {
            var path = Path.Combine(AppContext.BaseDirectory, "host.settings.json");
            var settings = File.Exists(path) ? JsonConvert.DeserializeObject<HostSettings>(File.ReadAllText(path)) : new HostSettings();
            if (string.IsNullOrEmpty(settings.DataFolder))
            {
                settings.DataFolder = Path.Combine(Path.GetTempPath(), "draladex-host");
            }
            return settings;
        }
    }
}
