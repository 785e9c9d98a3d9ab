/*
 * Names audiogram air-condition frequency points from 125 Hz to 8000 Hz at 1 to 11;
 * AudiogramAirCondition maps raw index i to point 1 + i.
 */
namespace Component.DigitalAssistant.Configuration.Therapy
{
    public enum AirConditionFrequencyPoints
    {
        None = 0,
        Frequency125Hz = 1,
        Frequency250Hz = 2,
        Frequency500Hz = 3,
        Frequency750Hz = 4,
        Frequency1000Hz = 5,
        Frequency1500Hz = 6,
        Frequency2000Hz = 7,
        Frequency3000Hz = 8,
        Frequency4000Hz = 9,
        Frequency6000Hz = 10,
        Frequency8000Hz = 11
    }
}
