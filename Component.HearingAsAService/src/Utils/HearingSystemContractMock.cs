/*
 * Returns canned contracts keyed by hearing-device serial number. One pair of serials yields an
 * active contract whose payment and contract expiry lie 20 days ahead with 20 usage hours left.
 * Another pair yields an expired one whose dates lie 20 days back with zero hours. Either serial
 * of a pair gets the same contract with both devices filled in, and all dates come from local time
 * at the moment of the call.
 */
using Component.HearingAsAService.Models;

namespace Component.HearingAsAService.Utils
{
    public class HearingSystemContractMock
    {
        public static HearingSystemContract GetHearingSystemContractMock(string serialNumber)
        {
            var dateTimeHelper = new DateTimeHelper();
            if (serialNumber == "DAL123456" || serialNumber == "DAL123457")
            {
                return new HearingSystemContract()
                {
                    Id = "0Q0TESTtestNIRV001",
                    ContractExpiryDate = dateTimeHelper.Now().AddDays(20),
                    PaymentExpiryDate = dateTimeHelper.Now().AddDays(20),
                    CreateDate = dateTimeHelper.Now().AddDays(-20),
                    LeftHearingDevice = new HearingDevice("DAL123456"),
                    RightHearingDevice = new HearingDevice("DAL123457"),
                    IsActive = true,
                    RemainingUsageHours = 20,
                    UpdateDate = dateTimeHelper.Now()
                };
            }

            if (serialNumber == "DAL654321" || serialNumber == "DAL754321")
            {
                return new HearingSystemContract()
                {
                    Id = "0Q0TESTtestNIRV001",
                    ContractExpiryDate = dateTimeHelper.Now().AddDays(-20),
                    PaymentExpiryDate = dateTimeHelper.Now().AddDays(-20),
                    CreateDate = dateTimeHelper.Now().AddDays(-20),
                    LeftHearingDevice = new HearingDevice("DAL654321"),
                    RightHearingDevice = new HearingDevice("DAL754321"),
                    IsActive = true,
                    RemainingUsageHours = 0,
                    UpdateDate = dateTimeHelper.Now()
                };
            }

            // Any other serial gets an empty contract whose PaymentExpiryDate keeps the DateTime
            // default, so GetCurrentPaymentState reports Expired for it.
            return new HearingSystemContract
            {
                //Dummy contract
            };
        }
    }
}
