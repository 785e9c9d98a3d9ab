/*
 * Reports the version of the assembly containing this class, read through reflection.
 */
using System.Reflection;

namespace Component.DigitalAssistant.Facade
{
    public static class DigitalAssistantInfo
    {
        public static string Version => typeof(DigitalAssistantInfo).GetTypeInfo().Assembly.GetName().Version.ToString();
    }
}
