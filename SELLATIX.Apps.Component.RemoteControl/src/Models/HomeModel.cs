/*
 * Holds bindable display state for a set of tabs: visibility flags, width strings, image sources,
 * Xamarin.Forms tint colours and boolean label flags for each tab, plus a title, the current tab
 * content, the current program list entry and a program-switch flag. Every setter goes through the
 * inherited Set helper from BindableBase rather than writing its field directly. SetDefaultTabSize
 * is the only method. It hides the optional tabs and sets their widths to "0", but leaves the
 * control tab, the images, the colours and the label flags as they are. No constructor assigns
 * anything, so until set, strings and references are null, bools are false and colours hold the
 * Color struct's default.
 */
namespace SELLATIX.Apps.Component.RemoteControl.Models
{
    using SELLATIX.Apps.Component.RemoteControl.Helpers;
    using Xamarin.Forms;

    public class HomeModel : BindableBase
    {
        /// <summary>
        /// A bool despite its name; this class only stores the flag and never turns it into a
        /// colour.
        /// </summary>
        private bool _controlTabLabelTextColor;

        /// <summary>
        /// Image sources are kept as plain strings; nothing here resolves or checks them.
        /// </summary>
        private string _controlTabSourceImage;

        private Color _controlTabImageTintColor;

        /// <summary>
        /// Widths are strings, not numbers. SetDefaultTabSize writes "0" to collapse a tab, so any
        /// other value must be in a form that the consumer of this string accepts.
        /// </summary>
        private string _volumeGridWidth;

        private string _directionalHearingTabGridWidth;

        private bool _directionalHearingTabLabelTextColor;

        private string _directionalHearingTabSourceImage;

        private Color _directionalHearingTabImageTintColor;

        private bool _isDirectionalHearingTabVisible;

        private bool _isVolumeTabVisible;

        /// <summary>
        /// CrosBiCros has only a visibility flag, with no matching width, image, colour or label
        /// property, unlike the other optional tabs.
        /// </summary>
        private bool _isCrosBiCrosTabVisible;

        private bool _isTinnitusTabVisible;

        private bool _isSoundBalanceTabVisible;

        private bool _isStreamingTabVisible;

        private string _tinnitusGridWidth;

        private bool _tinnitusTabLabelTextColor;

        private string _tinnitusTabSourceImage;

        private Color _tinnitusTabImageTintColor;

        private string _soundBalanceGridWidth;

        private bool _soundBalanceTabLabelTextColor;

        private string _soundBalanceTabSourceImage;

        private Color _soundBalanceTabImageTintColor;

        private string _streamingTabGridWidth;

        private bool _streamingTabLabelTextColor;

        private string _streamingTabSourceImage;

        private Color _streamingTabImageTintColor;

        /// <summary>
        /// Stored and published as given; this class never reads it.
        /// </summary>
        private TabContent _tabContent;

        private string _title;

        /// <summary>
        /// Replaced only as a whole reference, so changes made inside the referenced object do not
        /// pass through this setter.
        /// </summary>
        private ProgramListModel _currentProgramListModel;
        /// <summary>
        /// The only field whose property uses expression-bodied accessors; it still writes through
        /// Set like the rest.
        /// </summary>
        private bool _programSwitchAvailable;

        /// <summary>
        /// Plain title text; null until first assigned.
        /// </summary>
        public string Title
        {
            get
            {
                return this._title;
            }

            set
            {
                this.Set(ref this._title, value);
            }
        }

        public TabContent TabContent
        {
            get
            {
                return this._tabContent;
            }

            set
            {
                this.Set(ref this._tabContent, value);
            }
        }

        /// <summary>
        /// Each tab has one of these label flags; what true or false means is left to whatever
        /// binds them.
        /// </summary>
        public bool ControlTabLabelTextColor
        {
            get
            {
                return this._controlTabLabelTextColor;
            }

            set
            {
                this.Set(ref this._controlTabLabelTextColor, value);
            }
        }

        public bool TinnitusTabLabelTextColor
        {
            get
            {
                return this._tinnitusTabLabelTextColor;
            }

            set
            {
                this.Set(ref this._tinnitusTabLabelTextColor, value);
            }
        }

        public bool SoundBalanceTabLabelTextColor
        {
            get
            {
                return this._soundBalanceTabLabelTextColor;
            }

            set
            {
                this.Set(ref this._soundBalanceTabLabelTextColor, value);
            }
        }

        public bool StreamingTabLabelTextColor
        {
            get
            {
                return this._streamingTabLabelTextColor;
            }

            set
            {
                this.Set(ref this._streamingTabLabelTextColor, value);
            }
        }

        public bool DirectionalHearingTabLabelTextColor
        {
            get
            {
                return this._directionalHearingTabLabelTextColor;
            }

            set
            {
                this.Set(ref this._directionalHearingTabLabelTextColor, value);
            }
        }

        /// <summary>
        /// Visibility and width are separate properties, so showing a tab takes both writes.
        /// Setting IsVolumeTabVisible alone leaves VolumeGridWidth at its last value, for example
        /// "0" after SetDefaultTabSize.
        /// </summary>
        public bool IsVolumeTabVisible
        {
            get
            {
                return this._isVolumeTabVisible;
            }

            set
            {
                this.Set(ref this._isVolumeTabVisible, value);
            }
        }

        public bool IsCrosBiCrosTabVisible
        {
            get
            {
                return this._isCrosBiCrosTabVisible;
            }

            set
            {
                this.Set(ref this._isCrosBiCrosTabVisible, value);
            }
        }

        public string VolumeGridWidth
        {
            get
            {
                return this._volumeGridWidth;
            }

            set
            {
                this.Set(ref this._volumeGridWidth, value);
            }
        }

        public bool IsTinnitusTabVisible
        {
            get
            {
                return this._isTinnitusTabVisible;
            }

            set
            {
                this.Set(ref this._isTinnitusTabVisible, value);
            }
        }

        public string TinnitusGridWidth
        {
            get
            {
                return this._tinnitusGridWidth;
            }

            set
            {
                this.Set(ref this._tinnitusGridWidth, value);
            }
        }

        public bool IsSoundBalanceTabVisible
        {
            get
            {
                return this._isSoundBalanceTabVisible;
            }

            set
            {
                this.Set(ref this._isSoundBalanceTabVisible, value);
            }
        }

        public string SoundBalanceGridWidth
        {
            get
            {
                return this._soundBalanceGridWidth;
            }

            set
            {
                this.Set(ref this._soundBalanceGridWidth, value);
            }
        }

        public bool IsStreamingTabVisible
        {
            get
            {
                return this._isStreamingTabVisible;
            }

            set
            {
                this.Set(ref this._isStreamingTabVisible, value);
            }
        }

        public string StreamingTabGridWidth
        {
            get
            {
                return this._streamingTabGridWidth;
            }

            set
            {
                this.Set(ref this._streamingTabGridWidth, value);
            }
        }

        public bool IsDirectionalHearingTabVisible
        {
            get
            {
                return this._isDirectionalHearingTabVisible;
            }

            set
            {
                this.Set(ref this._isDirectionalHearingTabVisible, value);
            }
        }

        public string DirectionalHearingTabGridWidth
        {
            get
            {
                return this._directionalHearingTabGridWidth;
            }

            set
            {
                this.Set(ref this._directionalHearingTabGridWidth, value);
            }
        }

        /// <summary>
        /// Each tab has an image and tint colour pair. SetDefaultTabSize never resets these, so
        /// they keep their last values while a tab is hidden.
        /// </summary>
        public string ControlTabSourceImage
        {
            get
            {
                return this._controlTabSourceImage;
            }

            set
            {
                this.Set(ref this._controlTabSourceImage, value);
            }
        }

        public Color ControlTabImageTintColor
        {
            get
            {
                return this._controlTabImageTintColor;
            }

            set
            {
                this.Set(ref this._controlTabImageTintColor, value);
            }
        }

        public string TinnitusTabSourceImage
        {
            get
            {
                return this._tinnitusTabSourceImage;
            }

            set
            {
                this.Set(ref this._tinnitusTabSourceImage, value);
            }
        }

        public Color TinnitusTabImageTintColor
        {
            get
            {
                return this._tinnitusTabImageTintColor;
            }

            set
            {
                this.Set(ref this._tinnitusTabImageTintColor, value);
            }
        }

        public string SoundBalanceTabSourceImage
        {
            get
            {
                return this._soundBalanceTabSourceImage;
            }

            set
            {
                this.Set(ref this._soundBalanceTabSourceImage, value);
            }
        }

        public Color SoundBalanceTabImageTintColor
        {
            get
            {
                return this._soundBalanceTabImageTintColor;
            }

            set
            {
                this.Set(ref this._soundBalanceTabImageTintColor, value);
            }
        }

        public string StreamingTabSourceImage
        {
            get
            {
                return this._streamingTabSourceImage;
            }

            set
            {
                this.Set(ref this._streamingTabSourceImage, value);
            }
        }

        public Color StreamingTabImageTintColor
        {
            get
            {
                return this._streamingTabImageTintColor;
            }

            set
            {
                this.Set(ref this._streamingTabImageTintColor, value);
            }
        }

        public string DirectionalHearingTabSourceImage
        {
            get
            {
                return this._directionalHearingTabSourceImage;
            }

            set
            {
                this.Set(ref this._directionalHearingTabSourceImage, value);
            }
        }

        public Color DirectionalHearingTabImageTintColor
        {
            get
            {
                return this._directionalHearingTabImageTintColor;
            }

            set
            {
                this.Set(ref this._directionalHearingTabImageTintColor, value);
            }
        }

        public ProgramListModel CurrentProgramListModel
        {
            get
            {
                return this._currentProgramListModel;
            }

            set
            {
                this.Set(ref this._currentProgramListModel, value);
            }
        }

        public bool ProgramSwitchAvailable
        {
            get => _programSwitchAvailable;
            set => Set(ref this._programSwitchAvailable, value);
        }

        /// <summary>
        /// Puts the optional tabs into their hidden state: six visibility flags become false and
        /// five widths become "0". Each assignment goes through its public setter, one at a time in
        /// the order written, so anything reacting to Set can see mixed states, such as Volume
        /// hidden while Tinnitus is still visible.
        /// </summary>
        public void SetDefaultTabSize()
        {
            this.IsVolumeTabVisible = false;
            this.VolumeGridWidth = "0";
            // CrosBiCros is only hidden here, because it has no width to collapse.
            this.IsCrosBiCrosTabVisible = false;

            this.IsTinnitusTabVisible = false;
            this.TinnitusGridWidth = "0";

            this.IsSoundBalanceTabVisible = false;
            this.SoundBalanceGridWidth = "0";
            this.IsStreamingTabVisible = false;
            this.StreamingTabGridWidth = "0";

            this.IsDirectionalHearingTabVisible = false;
            this.DirectionalHearingTabGridWidth = "0";
        }
    }
}
