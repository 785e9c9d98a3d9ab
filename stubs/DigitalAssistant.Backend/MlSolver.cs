// Stand-in for the digital assistant's ML solution service: computes the hearing-aid settings for
// the problem of the request (sound source and attribute), the solution action and the step,
// variant and fitting it keeps in the backend state that the app sends back with the next request.
// The fitting is the hearing aids' settings in the request's context when a problem is first
// solved; every step moves from it, and step 0 is the fitting itself.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DigitalAssistant.Backend
{
    internal static class MlSolver
    {
        private const int MaxStep = 3;
        private static readonly string[] SoundClasses = { "Relax", "Challenging", "Music", "Car" };

        public static JObject Solve(JObject request)
        {
            var context = request["ContextState"] as JObject ?? new JObject();
            var action = (string)context["SolutionAction"] ?? "First";
            var source = (string)context["SoundSource"];
            var attribute = (string)context["SoundAttribute"];
            var streaming = (string)context["StreamingSource"];
            var state = request["BackendState"] as JObject ?? new JObject();
            var variants = Variants(source, streaming, request["HiContext"]);
            var variant = (string)state["variant"];
            var step = (int?)state["step"] ?? 0;
            var fitting = (action == "First" ? null : state["fitting"] as JObject)
                ?? request.SelectToken("HiContext.HiSettingsContext.ActorSettings") as JObject ?? new JObject();
            switch (action)
            {
                case "Keep":
                    return Response(action, false, false, new JObject { ["BackendState"] = state });
                case "More":
                    step++;
                    break;
                case "Undo":
                    step = Math.Max(step - 1, 0);
                    break;
                case "Other":
                    variant = variants.SkipWhile(v => v != variant).Skip(1).FirstOrDefault();
                    step = 1;
                    break;
                default:
                    variant = variants.FirstOrDefault();
                    step = 1;
                    break;
            }
            var solution = Settings(variant, source, attribute, streaming, step, fitting) ?? new JObject();
            // The problem's other ways stay at (or go back to) the fitting, so a solution tried
            // after another starts from the same fitting.
            foreach (var other in solution.HasValues ? variants.Where(v => v != variant) : Enumerable.Empty<string>())
            {
                solution.Merge(Settings(other, source, attribute, streaming, 0, fitting));
            }
            solution["BackendState"] = new JObject
            {
                ["solution_key"] = $"{source}-{attribute}-{variant}",
                ["variant"] = variant,
                ["step"] = step,
                ["fitting"] = fitting,
            };
            var isOtherSolutionAvailable = variant != null && variants.IndexOf(variant) + 1 < variants.Count;
            return Response(action, step < MaxStep, isOtherSolutionAvailable, solution);
        }

        private static JObject Response(string action, bool isOptimizable, bool isOtherSolutionAvailable, JObject solution) => new JObject
        {
            ["IsOptimizable"] = isOptimizable,
            ["IsOtherSolutionAvailable"] = isOtherSolutionAvailable,
            ["SolutionAction"] = action,
            ["Solution"] = solution,
        };

        /// <summary>
        /// The ways to solve a problem, best first: streamed sound by the streaming settings,
        /// speech by gain then natural focus (if the hearing aids have it), music by gain then
        /// compression, the own voice by its strength.
        /// </summary>
        private static List<string> Variants(string source, string streaming, JToken hiContext)
        {
            if (streaming == "Audio" || streaming == "TV" || streaming == "Telephone")
            {
                return new List<string> { "streaming" };
            }
            switch (source)
            {
                case "Speech":
                    var naturalFocusAvailable = (bool?)hiContext?.SelectToken("CapabilitiesContext.FeatureAvailability.NaturalFocusAvailable") != false;
                    return naturalFocusAvailable ? new List<string> { "gain", "focus" } : new List<string> { "gain" };
                case "Music":
                    return new List<string> { "gain", "compression" };
                case "OwnVoice":
                    return new List<string> { "ownvoice" };
                default:
                    return new List<string>();
            }
        }

        /// <summary>
        /// The settings of a variant at a step, moved from the fitting; step 0 is the fitting itself.
        /// Null when the problem has no (further) solution.
        /// </summary>
        private static JObject Settings(string variant, string source, string attribute, string streaming, int step, JObject fitting)
        {
            // Too soft and dull raise, too loud and sharp lower; sharp and dull touch the upper
            // bands only.
            var direction = attribute == "TooSoft" || attribute == "Dull" ? 1 : attribute == "TooLoud" || attribute == "Sharp" ? -1 : 0;
            var firstBand = attribute == "Sharp" || attribute == "Dull" ? 5 : 1;
            if (variant == null || direction == 0 || step > MaxStep)
            {
                return null;
            }
            var classes = source == "Music" ? new[] { "Music" } : new[] { "Relax", "Challenging" };
            switch (variant)
            {
                case "gain":
                    return new JObject { ["OffsetGain"] = Offsets(fitting["CBFS_GainOffsets"], classes, firstBand, 2 * direction * step) };
                case "compression":
                    return new JObject { ["OffsetCr1"] = Offsets(fitting["CBFS_CR1Offsets"], classes, firstBand, direction * step) };
                case "focus":
                    return new JObject { ["NaturalFocusStrength"] = $"Step{Math.Clamp(Number(fitting["NaturalFocusStrength"]) + (2 * direction * step), 1, 15):00}" };
                case "ownvoice":
                    return new JObject { ["OwnVoiceStrength"] = $"Set{Math.Clamp(Number(fitting["OwnVoiceStrength"]) + (direction * step), 1, 8)}" };
                default:
                    // Too soft attenuates the microphones more and raises the stream, too loud
                    // lowers both; neither goes below 0.
                    var fitted = fitting.SelectToken($"Sbss.{streaming}");
                    var micAttenuation = ((int?)fitted?["MicAttenuation"] ?? 0) + (direction * step);
                    return new JObject
                    {
                        ["Sbss"] = new JObject
                        {
                            [streaming] = step == 0 && fitted != null ? fitted : new JObject
                            {
                                ["MicAttenuationEnable"] = micAttenuation > 0 ? 1 : 0,
                                ["MicAttenuation"] = Math.Max(micAttenuation, 0),
                                ["GainOffsets"] = new JArray(Enumerable.Range(0, 4).Select(band => (uint)Math.Max(((int?)fitted?["GainOffsets"]?[band] ?? 0) + (2 * direction * step), 0))),
                            },
                        },
                    };
            }
        }

        /// <summary>
        /// Band01..Band08 of every sound class: the fitted offset, moved by the offset on the given
        /// classes from the first band on.
        /// </summary>
        private static JObject Offsets(JToken fitted, string[] classes, int firstBand, int offset)
        {
            var offsets = new JObject();
            foreach (var soundClass in SoundClasses)
            {
                var bands = new JObject();
                for (var band = 1; band <= 8; band++)
                {
                    bands[$"Band{band:00}"] = ((int?)fitted?[soundClass]?[$"Band{band:00}"] ?? 0) + (classes.Contains(soundClass) && band >= firstBand ? offset : 0);
                }
                offsets[soundClass] = bands;
            }
            return offsets;
        }

        /// <summary>
        /// The number in a fitted preset such as Step08 or Set4; 0 when it has none.
        /// </summary>
        private static int Number(JToken preset) => int.TryParse(new string(((string)preset ?? string.Empty).Where(char.IsDigit).ToArray()), out var number) ? number : 0;
    }
}
