/*
 * Maps an Slnf or IntelliZoom value to an image, returned as a string.
 */
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface IDirectionalHearingImageFactory
    {
        string GetImage(Slnf slnf);

        string GetImage(IntelliZoom intelliZoom);
    }
}
