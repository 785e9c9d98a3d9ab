/*
 * Helper that tells whether a program id equals the universal program.
 */
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Helpers.Extensions
{
    internal static class ProgramExtensions
    {
        internal static bool IsUniversal(this ProgramId programId) => programId == ProgramId.Universal;
    }
}
