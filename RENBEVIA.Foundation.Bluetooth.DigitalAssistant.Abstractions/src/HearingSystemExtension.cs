using RENBEVIA.Foundation.Bluetooth.Abstractions;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    /// <summary>
    /// Adds assistant support to the hearing systems. 
    /// </summary>
    public static class HearingSystemExtension
    {
        /// <summary>
        /// Gets the assistant. 
        /// </summary>
        /// <returns>The digital assistant extension.</returns>
        public static IDigitalAssistantExtension DigitalAssistant(this IHearingSystem hearingSystem)
        {
            // Returns whatever the hearing system's extension lookup yields for this interface; no
            // null check or fallback is made here.
            return hearingSystem.GetExtension<IDigitalAssistantExtension>();
        }
    }
}
