using Component.HearingAsAService.Services;

namespace Component.HearingAsAService.Forms.Services
{
    /// <summary>
    /// Glyphs of the component's icon font.
    /// </summary>
    public class IconService : IIconService
    {
        public string Bluetooth => "\uE904";

        public string Wifi => "\uE905";

        public string Warning => "\uE901";

        public string CheckMark => "\uE906";
    }
}
