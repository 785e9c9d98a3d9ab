namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models
{
    /// <summary>
    /// Identification data for the hearing instrument type, printed as plain decimal numbers by
    /// ToString.
    /// </summary>
    public class HearingInstrumentTypeIdentifierDto
    {
        /// <summary>
        /// Gets or sets the identified hearing instrument type.
        /// </summary>
        /// <remarks>
        /// Zero means that no hearing instrument is identified (or more correctly, the type is not one known by the implementation).
        /// A number different from zero is a hexadecimal number that needs to be converted to int/double when used.
        /// </remarks>
        public uint IdentifiedHiTypeHigh { get; set; }

        public uint IdentifiedHiTypeLow { get; set; }

        public uint IdentifiedCompanyCode { get; set; }

        public uint ConfiguredReceiverSize { get; set; }

        public override string ToString()
        {
            return $"IdentifiedHiTypeHigh: {this.IdentifiedHiTypeHigh}; IdentifiedHiTypeLow: {this.IdentifiedHiTypeLow}; IdentifiedCompanyCode: {this.IdentifiedCompanyCode}; ConfiguredReceiverSize: {this.ConfiguredReceiverSize}";
        }
    }
}
