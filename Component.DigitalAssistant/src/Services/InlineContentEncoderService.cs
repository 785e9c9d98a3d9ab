/*
 * Finds one embedded resource in the executing assembly whose name contains the key between dots,
 * and returns its bytes as a base64 SVG data URI. It returns an empty string when no name matches,
 * and SingleOrDefault throws when several do.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Component.DigitalAssistant.Services
{
    public class InlineContentEncoderService
    {
        public static string GetBase64UrlEncodedSvgResource(string key)
        {
                Assembly _assembly = Assembly.GetExecutingAssembly();
                var resourcePath = _assembly.GetManifestResourceNames().SingleOrDefault(name => name.Contains("." + key + "."));

                if (resourcePath == null)
                {
                    return string.Empty;
                }

                using (Stream stream = _assembly.GetManifestResourceStream(resourcePath))
                {
                    byte[] bytes = new byte[stream.Length];
                    stream.Read(bytes, 0, bytes.Length);
                    return "data:image/svg+xml;base64," + Convert.ToBase64String(bytes);
                }
        }
    }
}
