/*
 * Maps directional hearing states to image resource names through two lookup tables built once in
 * the constructor. Each GetImage overload is a plain dictionary read. One table is keyed by
 * IntelliZoom values and the other by Slnf values, and the two tables are independent.
 */
using System.Collections.Generic;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Helpers
{
    internal class DirectionalHearingImageFactory : IDirectionalHearingImageFactory
    {
        /// <summary>
        /// Filled by InitializeStateToImageSource before any lookup can run. It holds eleven
        /// entries, so an IntelliZoom value outside them makes GetImage throw KeyNotFoundException.
        /// </summary>
        private IDictionary<IntelliZoom, string> _intelliZoomStateToImageSourceMappingDictionary;
        private IDictionary<Slnf, string> _slnfStateToImageSourceMappingDictionary;

        public DirectionalHearingImageFactory()
        {
            InitializeStateToImageSource();
        }

        /// <summary>
        /// There is no fallback here: any Slnf value other than the five listed throws
        /// KeyNotFoundException instead of returning a default image.
        /// </summary>
        public string GetImage(Slnf slnf)
        {
            return _slnfStateToImageSourceMappingDictionary[slnf];
        }

        public string GetImage(IntelliZoom intelliZoom)
        {
            return _intelliZoomStateToImageSourceMappingDictionary[intelliZoom];
        }

        private void InitializeStateToImageSource()
        {
            _intelliZoomStateToImageSourceMappingDictionary = new Dictionary<IntelliZoom, string>
            {
                { IntelliZoom.Natural, "Illustration_DH_360Degrees" },
                { IntelliZoom.NaturalFront, "Illustration_DH_345Degrees" },
                { IntelliZoom.NaturalFocused, "Illustration_DH_300Degrees" },
                { IntelliZoom.NaturalFrontFocused, "Illustration_DH_285Degrees" },
                { IntelliZoom.Focused, "Illustration_DH_255Degrees" },
                { IntelliZoom.FrontAnd30DegreesBehind, "Illustration_DH_210Degrees" },
                { IntelliZoom.FrontAnd60DegreesBehind, "Illustration_DH_165Degrees" },
                { IntelliZoom.FrontAnd120Degrees, "Illustration_DH_front_120Degrees" },
                { IntelliZoom.FrontAnd90Degrees, "Illustration_DH_front_90Degrees" },
                { IntelliZoom.FrontAnd60Degrees, "Illustration_DH_front_60Degrees" },
                { IntelliZoom.FocusedFront, "Illustration_DH_front_focused" },
            };

            // Slnf.Undefined has its own entry, so an undefined state still resolves to an image
            // instead of throwing.
            _slnfStateToImageSourceMappingDictionary = new Dictionary<Slnf, string>
            {
                { Slnf.BackwardForward, "Illustration_DH_back.png" },
                { Slnf.ForwardBackward, "Illustration_DH_210Degrees.png" },
                { Slnf.LeftOnly, "Illustration_DH_left.png" },
                { Slnf.RightOnly, "Illustration_DH_right.png" },
                { Slnf.Undefined, "Illustration_DH_auto.png" },
            };
        }
    }
}
