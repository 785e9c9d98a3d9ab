/*
 * Builds Bluetooth requests for the class-based frequency shaping service and reads the results
 * back, branching on the service version the device reports. Each public method first looks up the
 * contract whose Id matches Service.Id in the supplied contracts. If it is missing, the method
 * logs and does nothing. If the version is exactly 5.1 the Communication_5_1 or SettingViewer_5_1
 * API is used, and any other version falls through to the 5_2 API. Requests are queued on the
 * caller's generator rather than sent here, and results are read from a caller-supplied viewer
 * after the device has answered.
 */
using System.Collections.Generic;
using System.Linq;
using Component.DigitalAssistant.Models;
using FapiAccessLayer.Abstractions;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using RENBEVIA.Foundation.Logger;
using FapiAccessLayer;
using FapiAccessLayer.ProductFapiService.ClassBasedFrequencyShaping;
using FapiProtocol.Core.Contracts;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.FapiServices
{
    /// <summary>
    /// Has no fields, so each call depends only on its arguments, and calls do not share state.
    /// </summary>
    internal class ClassBasedFrequencyShaping : IClassBasedFrequencyShaping
    {
        /// <summary>
        /// Queues the getters for the enable flag and all twelve offset sets (CR1, CR2 and gain,
        /// each for car, challenging, music and relax), so that AddContextInformationResult has
        /// values to read afterwards.
        /// </summary>
        public void AddContextInformationRequest(IEnumerable<IFapiContract> contracts, IFapiRequestGenerator fapiRequestGenerator, int programId)
        {
            // Materialises the sequence once, because it is enumerated twice below (All and then
            // Single); an array is reused without copying.
            var fapiContracts = contracts as IFapiContract[] ?? contracts.ToArray();

            // True when no contract has the service Id, which includes an empty contract list; the
            // method then returns without queuing anything.
            if (fapiContracts.All(x => x.Id != (long) Service.Id))
            {
                Log.Message($"{Service.Name} not available.");
                return;
            }

            // Single throws if two contracts share the service Id, so duplicate contracts surface
            // as an exception rather than a silent choice.
            var serviceVersion = fapiContracts.Single(x => x.Id == (long) Service.Id).Version;

            // Only the exact pair 5.1 selects the older API; for example 5.0, 5.2 and 6.1 all take
            // the else branch.
            if (serviceVersion.Major == 5 && serviceVersion.Minor == 1)
            {
                // Only the enable getter takes programId; the offset getters are requested without
                // a program argument.
                fapiRequestGenerator
                    .SelectService<Communication_5_1>()
                    .GetCbfsEnable(programId)
                    .GetCbfsCr1OffsetCar()
                    .GetCbfsCr1OffsetChallenging()
                    .GetCbfsCr1OffsetMusic()
                    .GetCbfsCr1OffsetRelax()
                    .GetCbfsCr2OffsetCar()
                    .GetCbfsCr2OffsetChallenging()
                    .GetCbfsCr2OffsetMusic()
                    .GetCbfsCr2OffsetRelax()
                    .GetCbfsGainOffsetCar()
                    .GetCbfsGainOffsetChallenging()
                    .GetCbfsGainOffsetMusic()
                    .GetCbfsGainOffsetRelax();
            }
            else
            {
                // Same getter chain as the 5.1 branch, issued against the 5_2 service type.
                fapiRequestGenerator
                    .SelectService<Communication_5_2>()
                    .GetCbfsEnable(programId)
                    .GetCbfsCr1OffsetCar()
                    .GetCbfsCr1OffsetChallenging()
                    .GetCbfsCr1OffsetMusic()
                    .GetCbfsCr1OffsetRelax()
                    .GetCbfsCr2OffsetCar()
                    .GetCbfsCr2OffsetChallenging()
                    .GetCbfsCr2OffsetMusic()
                    .GetCbfsCr2OffsetRelax()
                    .GetCbfsGainOffsetCar()
                    .GetCbfsGainOffsetChallenging()
                    .GetCbfsGainOffsetMusic()
                    .GetCbfsGainOffsetRelax();
            }
        }

        /// <summary>
        /// Queues setter requests for whichever of the three offset groups in actorSettings are
        /// non-null, so a group left null keeps its value on the device. Nothing is sent if the
        /// service contract is absent.
        /// </summary>
        public void AddActorSettingsRequest(
            ActorSettings actorSettings,
            IEnumerable<IFapiContract> contracts,
            IFapiRequestGenerator fapiRequestGenerator)
        {
            var fapiContracts = contracts as IFapiContract[] ?? contracts.ToArray();

            if (fapiContracts.All(x => x.Id != (long) Service.Id))
            {
                Log.Message($"{Service.Name} not available.");
                return;
            }

            var serviceVersion = fapiContracts.Single(x => x.Id == (long) Service.Id).Version;

            // Only these three group objects are null-checked; inside a non-null group, the Car,
            // Music, Relax and Challenging members are dereferenced directly.
            var gainOffsets = actorSettings.CBFS_GainOffsets;
            var cr1Offsets = actorSettings.CBFS_CR1Offsets;
            var cr2Offsets = actorSettings.CBFS_CR2Offsets;

            // Same version rule as the request method: exactly 5.1 uses the 5_1 types, anything
            // else uses 5_2.
            if (serviceVersion.Major == 5 && serviceVersion.Minor == 1)
            {
                // Gain offsets are cast to version-specific step enum types, while the CR offsets
                // below are passed as raw uint values.
                if (gainOffsets != null)
                {
                    // The Select projections are lazy, so the casts run whenever the generator
                    // enumerates the sequences, not at this call.
                    fapiRequestGenerator.SelectService<Communication_5_1>()
                        .SetCbfsGainOffsetCar(gainOffsets.Car.Values.Select(x => (FapiAccessLayer.ProductFapiConfiguration.ClassBasedFrequencyShaping.CbfsGainOffsetCarStep_5_1) x))
                        .SetCbfsGainOffsetMusic(gainOffsets.Music.Values.Select(x => (FapiAccessLayer.ProductFapiConfiguration.ClassBasedFrequencyShaping.CbfsGainOffsetMusicStep_5_1) x))
                        .SetCbfsGainOffsetRelax(gainOffsets.Relax.Values.Select(x => (FapiAccessLayer.ProductFapiConfiguration.ClassBasedFrequencyShaping.CbfsGainOffsetRelaxStep_5_1) x))
                        .SetCbfsGainOffsetChallenging(gainOffsets.Challenging.Values.Select(x => (FapiAccessLayer.ProductFapiConfiguration.ClassBasedFrequencyShaping.CbfsGainOffsetChallengingStep_5_1) x));
                }

                // Each group selects the service again and builds its own chain, so the three
                // groups are independent and any subset can be sent.
                if (cr1Offsets != null)
                {
                    fapiRequestGenerator
                        .SelectService<Communication_5_1>()
                        .SetRawCbfsCr1OffsetRelax(cr1Offsets.Relax.Values.Select(x => (uint) x))
                        .SetRawCbfsCr1OffsetCar(cr1Offsets.Car.Values.Select(x => (uint) x))
                        .SetRawCbfsCr1OffsetMusic(cr1Offsets.Music.Values.Select(x => (uint) x))
                        .SetRawCbfsCr1OffsetChallenging(cr1Offsets.Challenging.Values.Select(x => (uint) x));
                }

                if (cr2Offsets != null)
                {
                    fapiRequestGenerator
                        .SelectService<Communication_5_1>()
                        .SetRawCbfsCr2OffsetCar(cr2Offsets.Car.Values.Select(x => (uint) x))
                        .SetRawCbfsCr2OffsetMusic(cr2Offsets.Music.Values.Select(x => (uint) x))
                        .SetRawCbfsCr2OffsetChallenging(cr2Offsets.Challenging.Values.Select(x => (uint) x))
                        .SetRawCbfsCr2OffsetRelax(cr2Offsets.Relax.Values.Select(x => (uint) x));
                }
            }
            else
            {
                // Mirrors the 5.1 gain branch but casts to the _5_2 step enum types, which are
                // distinct types from the 5_1 ones.
                if (gainOffsets != null)
                {
                    fapiRequestGenerator.SelectService<Communication_5_2>()
                        .SetCbfsGainOffsetCar(gainOffsets.Car.Values.Select(x => (FapiAccessLayer.ProductFapiConfiguration.ClassBasedFrequencyShaping.CbfsGainOffsetCarStep_5_2) x))
                        .SetCbfsGainOffsetMusic(gainOffsets.Music.Values.Select(x => (FapiAccessLayer.ProductFapiConfiguration.ClassBasedFrequencyShaping.CbfsGainOffsetMusicStep_5_2) x))
                        .SetCbfsGainOffsetRelax(gainOffsets.Relax.Values.Select(x => (FapiAccessLayer.ProductFapiConfiguration.ClassBasedFrequencyShaping.CbfsGainOffsetRelaxStep_5_2) x))
                        .SetCbfsGainOffsetChallenging(gainOffsets.Challenging.Values.Select(x => (FapiAccessLayer.ProductFapiConfiguration.ClassBasedFrequencyShaping.CbfsGainOffsetChallengingStep_5_2) x));
                }

                if (cr1Offsets != null)
                {
                    fapiRequestGenerator
                        .SelectService<Communication_5_2>()
                        .SetRawCbfsCr1OffsetRelax(cr1Offsets.Relax.Values.Select(x => (uint) x))
                        .SetRawCbfsCr1OffsetCar(cr1Offsets.Car.Values.Select(x => (uint) x))
                        .SetRawCbfsCr1OffsetMusic(cr1Offsets.Music.Values.Select(x => (uint) x))
                        .SetRawCbfsCr1OffsetChallenging(cr1Offsets.Challenging.Values.Select(x => (uint) x));
                }

                if (cr2Offsets != null)
                {
                    fapiRequestGenerator
                        .SelectService<Communication_5_2>()
                        .SetRawCbfsCr2OffsetCar(cr2Offsets.Car.Values.Select(x => (uint) x))
                        .SetRawCbfsCr2OffsetMusic(cr2Offsets.Music.Values.Select(x => (uint) x))
                        .SetRawCbfsCr2OffsetChallenging(cr2Offsets.Challenging.Values.Select(x => (uint) x))
                        .SetRawCbfsCr2OffsetRelax(cr2Offsets.Relax.Values.Select(x => (uint) x));
                }
            }
        }

        /// <summary>
        /// Copies the values that were read from the device into the DTO. It expects the getters
        /// from AddContextInformationRequest to have been queued and answered first, and it
        /// overwrites the enable flag and all twelve offset dictionaries in one pass.
        /// </summary>
        public void AddContextInformationResult(
            IEnumerable<IFapiContract> contracts,
            IFapiSettingViewer settingsViewer,
            DigitalAssistantContextInformationDto digitalAssistantContext,
            int programId)
        {
            var fapiContracts = contracts as IFapiContract[] ?? contracts.ToArray();

            if (fapiContracts.All(x => x.Id != (long) Service.Id))
            {
                Log.Message($"{Service.Name} not available.");
                return;
            }

            var serviceVersion = fapiContracts.Single(x => x.Id == (long) Service.Id).Version;

            // The version check must match the one used when the requests were built, so the
            // viewer reads the same service type that was requested.
            if (serviceVersion.Major == 5 && serviceVersion.Minor == 1)
            {
                var v5 = settingsViewer.SelectService<SettingViewer_5_1>();
                // The enable flag is read for the given program and converted with ToBool, unlike
                // the offsets, which are read without a program.
                digitalAssistantContext.IsCbfsEnabled = v5.CbfsEnable.GetValueInProgram(programId).ToBool();
                // CR offsets come back as raw uint elements and go straight into band-keyed
                // dictionaries.
                digitalAssistantContext.CbfsCr1OffsetsCar = CreateDictionary(v5.CbfsCr1OffsetCar.GetRawElements());
                digitalAssistantContext.CbfsCr1OffsetsMusic = CreateDictionary(v5.CbfsCr1OffsetMusic.GetRawElements());
                digitalAssistantContext.CbfsCr1OffsetsChallenging = CreateDictionary(v5.CbfsCr1OffsetChallenging.GetRawElements());
                digitalAssistantContext.CbfsCr1OffsetsRelax = CreateDictionary(v5.CbfsCr1OffsetRelax.GetRawElements());
                digitalAssistantContext.CbfsCr2OffsetsCar = CreateDictionary(v5.CbfsCr2OffsetCar.GetRawElements());
                digitalAssistantContext.CbfsCr2OffsetsMusic = CreateDictionary(v5.CbfsCr2OffsetMusic.GetRawElements());
                digitalAssistantContext.CbfsCr2OffsetsChallenging = CreateDictionary(v5.CbfsCr2OffsetChallenging.GetRawElements());
                digitalAssistantContext.CbfsCr2OffsetsRelax = CreateDictionary(v5.CbfsCr2OffsetRelax.GetRawElements());
                // Gain offsets are read as typed elements and reduced to their ID as a uint, so
                // the DTO holds the same numeric form for gain as for the CR offsets.
                digitalAssistantContext.CbfsGainOffsetsCar = CreateDictionary(v5.CbfsGainOffsetCar.GetElements().Select(x => (uint) x.ID));
                digitalAssistantContext.CbfsGainOffsetsMusic = CreateDictionary(v5.CbfsGainOffsetMusic.GetElements().Select(x => (uint) x.ID));
                digitalAssistantContext.CbfsGainOffsetsChallenging = CreateDictionary(v5.CbfsGainOffsetChallenging.GetElements().Select(x => (uint) x.ID));
                digitalAssistantContext.CbfsGainOffsetsRelax = CreateDictionary(v5.CbfsGainOffsetRelax.GetElements().Select(x => (uint) x.ID));
            }
            else
            {
                // The variable is named v5 in this branch too, but here it is the 5_2 viewer.
                var v5 = settingsViewer.SelectService<SettingViewer_5_2>();
                digitalAssistantContext.IsCbfsEnabled = v5.CbfsEnable.GetValueInProgram(programId).ToBool();
                digitalAssistantContext.CbfsCr1OffsetsCar = CreateDictionary(v5.CbfsCr1OffsetCar.GetRawElements());
                digitalAssistantContext.CbfsCr1OffsetsMusic = CreateDictionary(v5.CbfsCr1OffsetMusic.GetRawElements());
                digitalAssistantContext.CbfsCr1OffsetsChallenging = CreateDictionary(v5.CbfsCr1OffsetChallenging.GetRawElements());
                digitalAssistantContext.CbfsCr1OffsetsRelax = CreateDictionary(v5.CbfsCr1OffsetRelax.GetRawElements());
                digitalAssistantContext.CbfsCr2OffsetsCar = CreateDictionary(v5.CbfsCr2OffsetCar.GetRawElements());
                digitalAssistantContext.CbfsCr2OffsetsMusic = CreateDictionary(v5.CbfsCr2OffsetMusic.GetRawElements());
                digitalAssistantContext.CbfsCr2OffsetsChallenging = CreateDictionary(v5.CbfsCr2OffsetChallenging.GetRawElements());
                digitalAssistantContext.CbfsCr2OffsetsRelax = CreateDictionary(v5.CbfsCr2OffsetRelax.GetRawElements());
                digitalAssistantContext.CbfsGainOffsetsCar = CreateDictionary(v5.CbfsGainOffsetCar.GetElements().Select(x => (uint) x.ID));
                digitalAssistantContext.CbfsGainOffsetsMusic = CreateDictionary(v5.CbfsGainOffsetMusic.GetElements().Select(x => (uint) x.ID));
                digitalAssistantContext.CbfsGainOffsetsChallenging = CreateDictionary(v5.CbfsGainOffsetChallenging.GetElements().Select(x => (uint) x.ID));
                digitalAssistantContext.CbfsGainOffsetsRelax = CreateDictionary(v5.CbfsGainOffsetRelax.GetElements().Select(x => (uint) x.ID));
            }
        }

        /// <summary>
        /// Turns a positional list of values into a map keyed by band, where position i becomes
        /// band i + 1. For example, [3, 7] gives {(band)1: 3, (band)2: 7}, and an empty input gives
        /// an empty dictionary. Keys come from a rising counter, so Add never meets a duplicate
        /// key.
        /// </summary>
        private IDictionary<ClassBasedFrequencyBands, int> CreateDictionary(IEnumerable<uint> cbfsValues)
        {
            // Copied into an array once so that the length and the indexed reads below do not
            // re-enumerate the source.
            var values = cbfsValues.ToArray();
            var dict = new Dictionary<ClassBasedFrequencyBands, int>();
            // The uint-to-int cast keeps the bit pattern under the default unchecked arithmetic,
            // so a value above int.MaxValue would come out negative. The band cast is not
            // range-checked, so more values than declared bands produce undeclared enum keys.
            for (var i = 0; i < values.Length; i++)
                dict.Add((ClassBasedFrequencyBands) (i + 1), (int) values.ElementAt(i));
            // Returned as a new dictionary on every call, so no two DTO properties share one
            // instance.
            return dict;
        }
    }
}
