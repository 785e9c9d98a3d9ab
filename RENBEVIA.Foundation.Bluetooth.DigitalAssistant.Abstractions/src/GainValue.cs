/*
 * An int gain held as a value type; it defaults to zero and converts implicitly to int.
 */
namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    public struct GainValue
    {
        public int Value { get; set; }

        public static GainValue Create(int value) => new GainValue { Value = value };
        /// <summary>
        /// uint values above int.MaxValue wrap to negative in the default unchecked context.
        /// </summary>
        public static GainValue Create(uint value) => GainValue.Create((int)value);

        public static implicit operator int(GainValue gainValue) => gainValue.Value;

        public override string ToString() => this.Value.ToString();
    }
}
