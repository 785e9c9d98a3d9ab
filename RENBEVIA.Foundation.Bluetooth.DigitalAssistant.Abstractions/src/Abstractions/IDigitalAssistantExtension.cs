namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using RENBEVIA.Foundation.Bluetooth.Abstractions;
    using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
    using RENBEVIA.Foundation.Shared.Abstractions.Models;
    using Component.DigitalAssistant.Models;

    /// <summary>
    /// Digital assistant extension.
    /// </summary>
    public interface IDigitalAssistantExtension : IExtension
    {
        /// <summary>
        /// The get context information async.
        /// </summary>
        /// <param name="side"> Side.</param>
        /// <param name="programId"> Program Id.</param>
        /// <param name="cancellationToken"> cancellationToken.</param>
        /// <returns>DigitalAssistantContextInformationDto.</returns>
        Task<DigitalAssistantContextInformationDto> GetContextInformationAsync(Side side, int programId, CancellationToken cancellationToken);

        /// <summary>
        /// The is available async.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <param name="cancellationToken">The cancellationToken.</param>
        /// <returns>Result.</returns>
        Task<bool> IsAvailableAsync(Side side, CancellationToken cancellationToken);

        /// <summary>
        /// The is enabled async.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <param name="cancellationToken">The cancellationToken.</param>
        /// <returns>Result.</returns>
        Task<bool> IsEnabledAsync(Side side, CancellationToken cancellationToken);

        /// <summary>
        /// The get Id async.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <param name="cancellationToken">The cancellationToken.</param>
        /// <returns>Result.</returns>
        Task<Guid> GetIdAsync(Side side, CancellationToken cancellationToken);

        /// <summary>
        /// The was changed async.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <param name="cancellationToken">The cancellationToken.</param>
        /// <returns>Result.</returns>
        Task<bool> WasChangedAsync(Side side, CancellationToken cancellationToken);

        /// <summary>
        /// The reset changed async.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <param name="cancellationToken">The cancellationToken.</param>
        /// <returns>Result.</returns>
        Task<bool> ResetChangedAsync(Side side, CancellationToken cancellationToken);

        /// <summary>
        /// The set actor settings async.
        /// </summary>
        /// <param name="actorSettings">The actor settings.</param>
        /// <param name="side">The side.</param>
        /// <param name="cancellationToken">The cancellationToken.</param>
        /// <returns>Result.</returns>
        Task<bool> SetActorSettingsAsync(ActorSettings actorSettings, Side side, CancellationToken cancellationToken);

        /// <summary>
        /// The reset user configurable feature async.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <param name="cancellationToken">The cancellationToken.</param>
        /// <returns>Result.</returns>
        Task<bool> ResetUserConfigurableFeatureAsync(Side side, CancellationToken cancellationToken);

        /// <summary>
        /// The get hi type.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <param name="cancellationToken">The cancellationToken.</param>
        /// <returns>Result.</returns>
        Task<HearingInstrumentTypeIdentifierDto> GetHiTypeAsync(Side side, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the streaming status and the active streamed source async.
        /// </summary>
        /// <returns>The streaming status and the active streamed source.</returns>
        /// <param name="side">Side.</param>
        /// <param name="cancellationToken">The cancellationToken.</param>
        Task<(bool IsStreaming, ActiveStreamedSource ActiveStreamedSource)> GetStreamingStatusAsync(Side side, CancellationToken cancellationToken);
    }
}
