/*
 * Turns a logger message into a display row for the log page. It copies the timestamp, type and
 * content, then asks the configurator for that type's settings to pick a text colour, a faint
 * background tint and whether the row is shown at all.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using RENBEVIA.Foundation.Logger;
using Xamarin.Forms;

namespace DRALADEX.Core.DebugPages.Models
{
    public class LogEntry
    {
        public Color BackgroundColor { get; set; }
        public string Content { get; set; }
        public bool IsVisible { get; set; }
        public Color TextColor { get; set; }
        public string Timestamp { get; set; }
        public string Type { get; set; }

        public LogEntry(LogMessage logMessage, ILogEntryConfigurator logEntryConfigurator)
        {
            // The fff part adds milliseconds after a colon, so entries logged within the same
            // second still read apart.
            Timestamp = logMessage.Timestamp.ToString("yyyy-MM-dd - HH:mm:ss:fff");
            Type = logMessage.Type;
            Content = logMessage.Content;

            ApplyConfiguration(logEntryConfigurator);
        }

        private void ApplyConfiguration(ILogEntryConfigurator logEntryConfigurator)
        {
            // Type must already be set, because the configuration is looked up by it.
            LogEntryConfiguration configuration = logEntryConfigurator.ResolveConfiguration(Type);
            TextColor = Color.FromHex(configuration.ColorCode);
            // Alpha is scaled to a tenth, so an opaque text colour gives a background with alpha
            // 0.1 in the same hue.
            BackgroundColor = TextColor.MultiplyAlpha(0.1);
            IsVisible = configuration.ShouldShowInLog;
        }
    }
}
