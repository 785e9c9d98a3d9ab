/*
 * Declares the contract for building a FAPI request for actor settings from the contracts, a
 * request-generator factory and a ProgramSettingInformation.
 */
using System.Collections.Generic;
using DORVINIX.SAT.Fitting.DeviceAccess.FapiFramework.Contracts;
using RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Abstractions.Models;
using FapiProtocol.Core.Contracts;

namespace RENBEVIA.Foundation.Bluetooth.DigitalAssistant.Requests.ActorSettings
{
    public interface IActorSettingsRequest
    {
        FapiRequest GetRequest(IEnumerable<IFapiContract> fapiContracts, IFapiRequestGeneratorFactory fapiRequestGeneratorFactory, ProgramSettingInformation programSettingInformation);
    }
}
