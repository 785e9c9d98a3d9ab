using Component.Contracts.Models;
using Component.Wellbeing.Data.DeviceReadout.Models;

namespace Component.Wellbeing.Data.DeviceReadout.Interfaces.Utils
{
    /// <summary>
    /// Used in DepInj to register features that want to be part of the Contract IHearingSystem
    /// </summary>
    internal interface IHearingSystemFeatureRegistry
    {
        /// <summary>
        /// Adds a feature under a name so it becomes part of the hearing-system contract.
        /// </summary>
        void Register(BaseHearingSystemFeature feature, string name);
    }
}
