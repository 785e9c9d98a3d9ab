/*
 * Earhook types carried in the context DTO's AcpEarhook. None is zero and Undefined is a separate
 * value, 1, so the two are not interchangeable.
 */
namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant
{
    public enum EarhookType
    {
        None = 0,
        Undefined = 1,
        StandardEarhookWithDamper = 2,
        StandardEarhookWithoutDamper = 3,
        LifeTube = 4,
        ERUDome = 5,
        ERUClickmold = 6,
        ERUCustom = 7,
        ITEStandardReceiver = 8,
        SmallEarhookWithDamper = 9,
        SmallEarhookWithoutDamper = 10,
        FlexibleEarhookWithDamper = 11,
        ITEDome = 12
    }
}
