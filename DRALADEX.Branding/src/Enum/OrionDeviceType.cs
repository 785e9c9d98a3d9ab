/*
 * Keys the per-device Orion survey and feedback URL tables, one entry per value.
 */
namespace DRALADEX.Branding.Enum
{
    public enum OrionDeviceType
    {
        CRE_C10 = 0,
        CRE_E10 = 1
    }
}
