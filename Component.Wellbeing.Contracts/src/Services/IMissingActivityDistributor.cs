/*
 * Combines a MissingActivity record with the read-out packages and returns the resulting
 * distributed packages as a sequence.
 */
using Component.Wellbeing.Contracts.Models;
using System.Collections.Generic;

namespace Component.Wellbeing.Contracts.Services
{
    public interface IMissingActivityDistributor
    {
        IEnumerable<FitbitPackage> GetDistributedPackages(MissingActivity missingActivity, List<FitbitPackage> readOutPackets);
    }
}
