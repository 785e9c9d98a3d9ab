/*
 * Clock abstraction returning the current local time and UTC time.
 */
using System;

namespace Component.HearingAsAService.Utils
{
    public interface IDateTimeHelper
    {
        DateTime Now();

        DateTime UtcNow();
    }
}
