using System;
using System.Globalization;
using System.Linq;
using System.Net;
using HearingAidSimulation;
using Microsoft.Extensions.DependencyInjection;
using Phone.Platform;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using Xamarin.Essentials.Implementation;
using Xamarin.Forms;

namespace Host
{
    /// <summary>
    /// Starts the app and reads the user's input from standard input, one line a step:
    /// tap X | type X TEXT | set X VALUE | back | network on|off | backend up|down |
    /// signin cancel|accept | wait MINUTES | aid SIDE SETTING VALUE... | connect SIDE |
    /// disconnect SIDE | bluetooth on|off | quit. It ends at quit or at the
    /// input's end.
    /// </summary>
    public static class Program
    {
        private static HearingAidSimulator _simulator;

        public static int Main(string[] args)
        {
            var settings = HostSettings.Load();
            var app = HostApp.Start(settings);
            _simulator = app.Services.GetRequiredService<HearingAidSimulator>();
            Console.Write(Screen.Render());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                Console.WriteLine($"> {line}");
                if (line == "quit")
                {
                    break;
                }
                try
                {
                    Run(line, settings);
                }
                catch (Exception e)
                {
                    Console.WriteLine($"! {e.Message}");
                }
                Console.Write(Screen.Render());
            }
            app.SendSleep();
            Screen.Pump();
            return 0;
        }

        private static void Run(string line, HostSettings settings)
        {
            var command = line.Split(' ', 2);
            var argument = command.Length > 1 ? command[1] : string.Empty;
            switch (command[0])
            {
                case "tap":
                    Screen.Tap(argument);
                    break;
                case "type":
                    var (target, text) = SplitLast(argument);
                    Screen.Type(target, text);
                    break;
                case "set":
                    var (name, value) = SplitLast(argument);
                    Screen.Set(name, value);
                    break;
                case "back":
                    Screen.Back();
                    break;
                case "network":
                    PhoneSettings.IsOnline = argument == "on";
                    break;
                case "backend":
                    var failWith = argument == "down" ? HttpStatusCode.ServiceUnavailable : (HttpStatusCode?)null;
                    foreach (var server in HostApp.PairingServers(settings))
                    {
                        server.FailWith = failWith;
                    }
                    foreach (var server in HostApp.DigitalAssistantServers(settings))
                    {
                        server.FailWith = failWith;
                    }
                    break;
                case "signin":
                    // The user closes the sign-in browser (cancel) or signs in (accept) when the
                    // app asks.
                    ((DRALADEX.App)Application.Current).Services.GetRequiredService<IdentityProvider.SignInService>().Cancel = argument == "cancel";
                    break;
                case "wait":
                    // The minutes pass: the hearing aids log them, then the phone's clock and its
                    // timers catch up.
                    var minutes = int.Parse(argument);
                    _simulator.AdvanceTime(minutes);
                    ((DRALADEX.App)Application.Current).Services.GetRequiredService<PhoneClock>().Advance(TimeSpan.FromMinutes(minutes));
                    break;
                case "aid":
                    // What the wearer changes on a hearing aid itself: a setting of one side;
                    // without values, the setting's values are shown.
                    var words = argument.Split(' ');
                    var instrument = _simulator.Pair.Instrument(Enum.Parse<Side>(words[0]));
                    if (words.Length == 2)
                    {
                        Console.WriteLine($"  {words[1]} = {string.Join(" ", instrument.Values(words[1]))}");
                        break;
                    }
                    instrument.Set(words[1], words.Skip(2).Select(word => double.Parse(word, CultureInfo.InvariantCulture)).ToArray());
                    break;
                case "connect":
                    _simulator.Connect(Enum.Parse<Side>(argument));
                    break;
                case "disconnect":
                    _simulator.Disconnect(Enum.Parse<Side>(argument));
                    break;
                case "bluetooth":
                    _simulator.SetBluetooth(argument == "on");
                    break;
                default:
                    throw new InvalidOperationException($"Unknown command '{command[0]}': use tap, type, set, back, network, backend, signin, wait, aid, connect, disconnect, bluetooth or quit.");
            }
        }

        /// <summary>
        /// "X TEXT": the element's name is the first word, the rest is the text.
        /// </summary>
        private static (string, string) SplitLast(string argument)
        {
            var parts = argument.Split(' ', 2);
            return (parts[0], parts.Length > 1 ? parts[1] : string.Empty);
        }
    }
}
