/*
 * Defines this component's colour keys. Each one pairs the component name "HaaS" with the
 * property's own name and a default RGB colour. The properties are expression-bodied, so each read
 * builds a new ColorKey instead of returning a cached instance. Because the key name comes from
 * nameof, renaming a property also renames its key.
 */
using System.Drawing;
using Component.Contracts.Models;

namespace Component.HearingAsAService
{
    public class ColorKeys
    {
        private const string ComponentName = "HaaS";

        public static ColorKey PrimaryColor => new ColorKey(ComponentName, nameof(PrimaryColor), Color.FromArgb(37, 50, 123));

        public static ColorKey PrimaryTextColor => new ColorKey(ComponentName, nameof(PrimaryTextColor), Color.FromArgb(0, 0, 0));

        public static ColorKey SuccessColor => new ColorKey(ComponentName, nameof(SuccessColor), Color.FromArgb(0, 190, 127));

        public static ColorKey WarningColor => new ColorKey(ComponentName, nameof(WarningColor), Color.FromArgb(255, 190, 66));

        public static ColorKey ErrorColor => new ColorKey(ComponentName, nameof(ErrorColor), Color.FromArgb(225, 36, 63));

        public static ColorKey ErrorBackGroundColor => new ColorKey(ComponentName, nameof(ErrorBackGroundColor), Color.FromArgb(2, 92, 157));

        public static ColorKey SuccessBackGroundColor => new ColorKey(ComponentName, nameof(SuccessBackGroundColor), Color.FromArgb(0, 136, 88));
    }
}
