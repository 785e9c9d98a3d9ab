namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models
{
    /// <summary>
    /// Active streamed source.
    /// </summary>
    public enum ActiveStreamedSource
    {
        /// <summary>
        /// The none.
        /// </summary>
        None = 0,

        /// <summary>
        /// The telephone.
        /// </summary>
        Telephone = 1,

        /// <summary>
        /// The tv.
        /// </summary>
        TV = 2,

        /// <summary>
        /// The audio.
        /// </summary>
        Audio = 3
    }
}
