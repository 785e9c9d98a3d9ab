/*
 * Holds Orion's external links: initial survey and feedback URLs per OrionDeviceType, plus single
 * customer service, help guide and community URLs, all of which Orion publishes in its MetaData.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using DRALADEX.Branding.Enum;

namespace DRALADEX.Branding.Constant
{
    public static class ExtenalUrlConstantKeys
    {
        /// <summary>
        /// Copied into an ImmutableDictionary at type initialization, so the shared table cannot be
        /// changed; both enum values, CRE_C10 and CRE_E10, have an entry.
        /// </summary>
        public static readonly ImmutableDictionary<OrionDeviceType, string> InitialSurveyUrlList = new Dictionary<OrionDeviceType, string>(){
            {OrionDeviceType.CRE_C10, "https://www.brand-one.example/hearing-c10-satisfaction-initial"},
            {OrionDeviceType.CRE_E10, "https://www.brand-one.example/hearing-e10-satisfaction-initial"}
        }.ToImmutableDictionary();

        public static readonly ImmutableDictionary<OrionDeviceType, string> FeedbackUrlList = new Dictionary<OrionDeviceType, string>(){
            {OrionDeviceType.CRE_C10, "https://www.brand-one.example/hearing-c10-satisfaction-general"},
            {OrionDeviceType.CRE_E10, "https://www.brand-one.example/hearing-e10-satisfaction-general"},
        }.ToImmutableDictionary();

        public static readonly string CustomerServiceUrl = "https://www.brand-one.example/hearing-support-contact";
        public static readonly string HelpGuideUrl = "https://www.brand-one.example/hearing-support";
        public static readonly string CommunityUrl = "https://www.brand-one.example/hearing-community";
    }
}
