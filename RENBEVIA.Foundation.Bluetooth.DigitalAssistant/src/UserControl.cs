namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    /// <summary>
    /// Snapshot of user-adjustable device state; most members are virtual so they can be
    /// overridden.
    /// </summary>
    public class UserControl
    {
        /// <summary>
        /// Numeric values are fixed and start at zero; changing them changes any value read from or
        /// written to a device as a number.
        /// </summary>
        public enum IntelliZoomPosition
        {
            OmniDirectional1 = 0,
            OmniDirectional2 = 1,
            DirMicStatic1 = 2,
            DirMicStatic2 = 3,
            DirMicStatic3 = 4,
            DirMicStaticAdaptive = 5,
            DirMicAdaptive1 = 6,
            DirMicAdaptive2 = 7,
            DirMicAdaptive3 = 8,
            NarrowFocus1 = 9,
            NarrowFocus2 = 10
        }

        public enum ProgramInfo
        {
            /// <summary>
            /// Zero-based: Program1 is 0, so program N has value N - 1.
            /// </summary>
            Program1 = 0,
            Program2 = 1,
            Program3 = 2,
            Program4 = 3,
            Program5 = 4,
            Program6 = 5,
        }

        /// <summary>
        /// This enumeration is used in the context of the GetId-Notification (enumeration of device’s state of sound localization network feature)
        /// </summary>
        public enum SlnfInfo
        {
            /// <summary>
            /// 255 marks the feature as absent; real positions run from 0 to 4.
            /// </summary>
            NotAvailable = 255,
            Off_Auto = 0,
            Front = 1,
            Left = 2,
            Back = 3,
            Right = 4,
        }

        public virtual bool AudioShoeIsDetected { get; set; }

        /// <summary>
        /// Index-based program identification (Program1..Program6)
        /// </summary>
        public virtual ProgramInfo CurrentProgram { get; set; }

        /// <summary>
        /// Zero-based index based volume control index.
        /// </summary>
        public virtual int CurrentVcPosition { get; set; }

        public virtual IntelliZoomPosition IntelliZoom { get; set; }

        public virtual bool IsInStandBy { get; set; }

        public virtual bool MicrophoneIsMute { get; set; }

        public virtual int MixMode { get; set; }

        /// <summary>
        /// Is Nele enabled
        /// </summary>
        public bool NeleEnabled { get; set; }

        public virtual bool ReceiverIsMute { get; set; }

        /// <summary>
        /// This property provides the device’s state of sound localization network feature.
        /// </summary>
        public SlnfInfo Slnf { get; set; }

        public virtual int SoundBalance { get; set; }

        public virtual bool TCoilIsDetected { get; set; }

        public virtual int TinnitusVc { get; set; }

        /// <summary>
        /// Percentual level of the volume. (0-100%)
        /// </summary>
        public virtual int VolumeInPercent { get; set; }

        /// <summary>
        /// Zero-based index of the volume.
        /// </summary>
        public virtual int VolumePosition { get; set; }
    }
}
