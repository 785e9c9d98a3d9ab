/*
 * Maps a device data logging DTO to a LongTermActivity. It copies the six mobility class values
 * one to one, and a null step counter becomes its type's default. WearingTime is not set.
 */
using RENBEVIA.Foundation.Bluetooth.Wellbeing.Abstractions.Models;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Utils
{
    public static class DataLoggingWellbeingDtoExtensions
    {
        public static LongTermActivity ToLongTermActivity(this DataLoggingWellbeingDto dto)
        {
            return new LongTermActivity
            {
                Motionless = dto.MobilityClassMotionless,
                Relaxing = dto.MobilityClassRelaxing,
                LessActive = dto.MobilityClassLessActive,
                MoreActive = dto.MobilityClassMoreActive,
                Sports = dto.MobilityClassSports,
                StrenuousSports = dto.MobilityClassStrenuousSports,
                Steps = dto.StepCounter.GetValueOrDefault()
            };
        }
    }
}
