/*
 * Holds the configuration key names and typed keys that the digital assistant reads and writes.
 * The typed keys combine the name DigitalAssistant with the field's own name through nameof, so
 * renaming a field also changes the key it stores under.
 */
using Component.Contracts.Models;
using Component.DigitalAssistant.Wrapper.Model;
using System;

namespace Component.DigitalAssistant
{
    public static class ConfigurationKeys
    {
        public static readonly string PersonalDataConsentGivenConfigurationKey = "DigitalAssistant_PersonalDataConsentGiven";
        public static readonly string ShareDataWithHcpConsentGivenConfigurationKey = "DigitalAssistant_ShareDataWithHcpConsentGiven";

        public static readonly ConfigurationKey<bool> ConnectWithTeleCare = new ConfigurationKey<bool>(
            nameof(DigitalAssistant), nameof(ConnectWithTeleCare), false);

        public static readonly ConfigurationKey<StreamingSource> DAStreamingSource = new ConfigurationKey<StreamingSource>(
            nameof(DigitalAssistant), nameof(DAStreamingSource), StreamingSource.None);

        public static readonly ConfigurationKey<Guid> DigitalAssistantGUID = new ConfigurationKey<Guid>(
            nameof(DigitalAssistant), nameof(DigitalAssistantGUID), new Guid());

    }
}
