using System;

namespace Component.HearingAsAService.Models
{
    /// <summary>
    /// The leasing contract of a hearing system as the backend sends it. Two contracts are equal
    /// when all their values are, so an unchanged contract is not written to the hearing aids again.
    /// </summary>
    public record HearingSystemContract
    {
        public string Id { get; set; }

        public DateTime ContractExpiryDate { get; set; }

        /// <summary>
        /// In UTC.
        /// </summary>
        public DateTime PaymentExpiryDate { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }

        public HearingDevice LeftHearingDevice { get; set; }

        public HearingDevice RightHearingDevice { get; set; }

        public bool IsActive { get; set; }

        public int RemainingUsageHours { get; set; }
    }

    /// <summary>
    /// A contract with the usage hours read from the hearing aids before they were updated.
    /// </summary>
    public record HearingSystemContractWithUsageHour : HearingSystemContract
    {
        public int RemainingUsageHoursInHA { get; set; }
    }

    public record HearingDevice(string SerialNumber);

    public enum ErrorType
    {
        User,
        System,
        LastAPICallFailed,
    }

    public enum ErrorDefinition
    {
        BluetoothOff,
        InternetOff,
        BackendNotReachable,
        HearingAidCouldNotBeUpdated,
    }
}
