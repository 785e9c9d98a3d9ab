/*
 * Here default(StreamingSource) is None (0), and Unknown is a separate value, 4.
 */
namespace Component.DigitalAssistant.Wrapper.Model
{
    public enum StreamingSource
    {
        None = 0,
        Telephone = 1,
        TV = 2,
        Audio = 3,
        Unknown = 4
    }
}
