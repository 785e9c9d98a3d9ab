/*
 * Pairs a temporary hearing instrument setting with its active and passive image names, and
 * compares instances by the setting alone.
 */
using SELLATIX.Apps.Component.RemoteControl.Helpers;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Models
{
    internal class MyModeModel : BindableBase
    {
        public TemporaryHearingInstrumentSetting MyMode { get; }

        public string ActiveImage { get; }

        public string PassiveImage { get; }

        public MyModeModel(TemporaryHearingInstrumentSetting myMode, string activeImage, string passiveImage)
        {
            MyMode = myMode;
            ActiveImage = activeImage;
            PassiveImage = passiveImage;
        }

        /// <summary>
        /// The images are ignored, so two models with the same MyMode are equal even when their
        /// images differ. GetHashCode uses the same field so that it stays consistent with Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is MyModeModel toModel && MyMode == toModel.MyMode;
        }

        public override int GetHashCode()
        {
            return MyMode.GetHashCode();
        }
    }
}
