/*
 * Returns local and UTC clock readings behind IDateTimeHelper.
 */
using System;

namespace Component.HearingAsAService.Utils
{
    public class DateTimeHelper : IDateTimeHelper
    {
        public DateTime Now() => DateTime.Now;

        public DateTime UtcNow() => DateTime.UtcNow;
    }
}
