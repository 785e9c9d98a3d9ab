/*
 * Maps two-letter region codes to a support mail address. Orion publishes this dictionary itself
 * under SalesMarketMailIds, while Vibe copies it and replaces the JP and US entries, so this table
 * is the shared baseline for both.
 */
using System.Collections.Generic;

namespace DRALADEX.Branding.Constant
{
    public static class SalesMarketEmailldConstant
    {
        /// <summary>
        /// readonly only fixes the field; the Dictionary stays writable, and any write is seen by
        /// every holder of this instance. Lookups use the default case-sensitive comparer, so "us"
        /// does not find "US". Several codes share one address, e.g. "AU" and "NZ" return the same
        /// value, and both "UK" and "GB" are present. A repeated key in this initializer would
        /// throw when the class is first initialized.
        /// </summary>
        public static readonly Dictionary<string, string> EmaildList = new Dictionary<string, string>()
        {
            { "US",  "apps.usa@maker.example"},
            { "DE", "apps.germany@maker.example"},
            { "FR", "apps.france@maker.example"},
            { "JP", "apps.jp@maker.example"},
            { "UK", "apps.uk@maker.example"},
            { "GB", "apps.uk@maker.example"},
            { "AU", "apps.anz@maker.example"},
            { "NZ", "apps.anz@maker.example"},
            { "CH",  "apps.ch@maker.example"},
            { "FI",  "contact.fi@partner-fi.example"},
            { "DK", "apps.dk@maker.example"},
            { "CA", "apps.ca@maker.example"},
            { "CZ", "apps.cz@maker.example"},
            { "BR", "audiologia.br@maker-group.example"},
            { "PT", "audiologia.br@maker-group.example"},
            { "SE", "apps.se@maker.example"},
            { "CN", "apps.cn@maker.example"},
            { "IT", "apps.it@maker.example"},
            { "NO", "apps.no@maker.example"},
            { "NL", "apps.nl@maker.example"},
            { "SG", "customerservice.sg@maker-group.example"},
            { "ID", "customerservice.sg@maker-group.example"},
            { "MY", "customerservice.sg@maker-group.example"},
            { "BN", "customerservice.sg@maker-group.example"},
            { "KH", "customerservice.sg@maker-group.example"},
            { "TP", "customerservice.sg@maker-group.example"},
            { "LA", "customerservice.sg@maker-group.example"},
            { "MM", "customerservice.sg@maker-group.example"},
            { "PH", "customerservice.sg@maker-group.example"},
            { "VN", "customerservice.sg@maker-group.example"},
            { "IR", "customerservice.sg@maker-group.example"},
            { "RU",  "apps.ru@maker.example"},
            { "IN", "apps.in@maker.example"},
            { "PL", "apps.pl@maker.example"},
            { "KR", "apps.kr@maker.example"},
            { "TR", "apps.tr@maker.example"},
            { "ZA", "apps.za@maker.example"},
            { "ES", "apps.international@maker.example"},
            { "MX", "apps.international@maker.example"},
            { "CO", "apps.international@maker.example"},
            { "PE", "apps.international@maker.example"},
            { "AR", "apps.international@maker.example"},
            { "UY", "apps.international@maker.example"},
            { "PY", "apps.international@maker.example"},
            { "CR", "apps.international@maker.example"},
            { "GT", "apps.international@maker.example"},
            { "BO", "apps.international@maker.example"},
            { "CL", "apps.international@maker.example"},
            { "DO", "apps.international@maker.example"},
            { "EC", "apps.international@maker.example"},
            { "SV", "apps.international@maker.example"},
            { "HN", "apps.international@maker.example"},
            { "GQ", "apps.international@maker.example"},
            { "VE", "apps.international@maker.example"},
            { "PA", "apps.international@maker.example"},
            { "CU", "apps.international@maker.example"},
            { "PR", "apps.international@maker.example"},
            { "NI", "apps.international@maker.example"}
        };
    }
}
