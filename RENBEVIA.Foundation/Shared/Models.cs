namespace RENBEVIA.Foundation.Shared.Abstractions.Models
{
    /// <summary>
    /// Hardware platform of a hearing aid; later platforms compare greater.
    /// </summary>
    public enum Platform
    {
        Unknown = 0,
        V01 = 1,
        V02 = 2,
        V03 = 3,
        V04 = 4,
        V05 = 5,
    }

    /// <summary>
    /// Brand a hearing aid reports, by its brand identifier.
    /// </summary>
    public enum Brand
    {
        Signia = 0,
        Connexx = 1,
        Hansaton = 2,
        AudioService = 3,
        SigniaMf = 4,
        AmHearingLimited = 5,
        ConnexxMf = 6,
        Symphonix = 7,
        MiracleEar = 8,
        Rion = 9,
        Costco = 10,
        MiracleMf = 11,
        Hulc = 12,
        Audionova = 13,
        Test = 14,
        SiemensVibe = 15,
        Invalid = 16,
        Unknown = 17,
        WhiteLabel = 18,
        Audibene = 19,
        ViO = 20,
        NorriVio = 21,
        HearCom = 22,
        Soniton = 23,
        Sympatico = 24,
        Optimus = 25,
        Specsavers = 26,
        OuieZen = 27,
        Neutral = 32,
    }

    /// <summary>
    /// One ear of a hearing system. Undefined, Unknown and Unspecified name the same "no side".
    /// </summary>
    public enum Side
    {
        Undefined = 0,
        Unknown = Undefined,
        Unspecified = Undefined,
        Left = 1,
        Right = 2,
        Master = 3,
        Slave = 4,
    }

    /// <summary>
    /// The ears a write goes to; All is another name for Both.
    /// </summary>
    public enum ReceiverSide
    {
        Left = 1,
        Right = 2,
        Both = 3,
        All = Both,
    }

    public static class SideExtensions
    {
        /// <summary>
        /// Left and Right keep their ear; any other side addresses both ears.
        /// </summary>
        public static ReceiverSide ToReceiverSide(this Side side)
        {
            return side == Side.Left ? ReceiverSide.Left : side == Side.Right ? ReceiverSide.Right : ReceiverSide.Both;
        }

        /// <summary>
        /// Left and Right keep their ear; Both has no single side and gives Undefined.
        /// </summary>
        public static Side ToSide(this ReceiverSide receiverSide)
        {
            return receiverSide == ReceiverSide.Left ? Side.Left : receiverSide == ReceiverSide.Right ? Side.Right : Side.Undefined;
        }
    }

    /// <summary>
    /// A hearing program slot (0 to 254); Universal is the first program.
    /// </summary>
    public enum ProgramId : byte
    {
        Universal = 0,
        Unknown = byte.MaxValue,
    }

    /// <summary>
    /// Directional focus steps, from all around (0) to narrow front (10).
    /// </summary>
    public enum IntelliZoom
    {
        Natural = 0,
        NaturalFront = 1,
        NaturalFocused = 2,
        NaturalFrontFocused = 3,
        Focused = 4,
        FrontAnd30DegreesBehind = 5,
        FrontAnd60DegreesBehind = 6,
        FrontAnd120Degrees = 7,
        FrontAnd90Degrees = 8,
        FrontAnd60Degrees = 9,
        FocusedFront = 10,
        Status360 = Natural,
        IZoom1 = NaturalFront,
        IZoom5 = FrontAnd30DegreesBehind,
    }

    /// <summary>
    /// Side look / narrow focus direction; the Lock names and Off are other names of the
    /// directions.
    /// </summary>
    public enum Slnf
    {
        Undefined = 0,
        ForwardBackward = 1,
        BackwardForward = 2,
        LeftOnly = 3,
        RightOnly = 4,
        Off = Undefined,
        LockFront = ForwardBackward,
        LockBack = BackwardForward,
        LockLeft = LeftOnly,
        LockRight = RightOnly,
    }

    /// <summary>
    /// The temporary setting ("my mode") laid over the current program.
    /// </summary>
    public enum TemporaryHearingInstrumentSetting
    {
        DefaultPersonalization = 0,
        Music = 1,
        Active = 2,
        Comfort = 3,
        Relax = 4,
        Unblocked = 5,
    }

    public enum MaskMode
    {
        Normal = 0,
        Movement = 1,
    }

    public enum BabyBoomer
    {
        Off = 0,
        On = 1,
        Blocked = 2,
    }

    /// <summary>
    /// Why a mode cannot be switched on now.
    /// </summary>
    public enum ModeLimitations
    {
        None = 0,
        TtsIsOngoing = 1,
    }
}
