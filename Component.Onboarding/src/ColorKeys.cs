/*
 * Declares the onboarding branding colors as keys scoped to the Onboarding service name, each
 * named after its own field and carrying a default color that the view models pass to a color
 * repository.
 */
using System.Drawing;
using Component.Contracts.Models;
using Xamarin.Essentials;

namespace Component.Onboarding
{
    public static class ColorKeys
    {
        public const string ServiceName = "Onboarding";
        public static readonly ColorKey BackgroundColor = new ColorKey(ServiceName, nameof(BackgroundColor), Color.White);
        public static readonly ColorKey TextColor = new ColorKey(ServiceName, nameof(TextColor), Color.Black);
        public static readonly ColorKey AccentColor = new ColorKey(ServiceName, nameof(AccentColor), ColorConverters.FromHex("#FF0400"));
        public static readonly ColorKey ButtonColor = new ColorKey(ServiceName, nameof(ButtonColor), ColorConverters.FromHex("#B4B4B4"));
    }
}
