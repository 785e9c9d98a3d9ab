/*
 * Derives a contract's payment state from the clock: a PaymentExpiryDate strictly before the
 * current UTC time is Expired, and an equal or later one is Active.
 */
using Component.HearingAsAService.Models;

namespace Component.HearingAsAService.Utils
{
    public static class HearingSystemContractExtensions
    {
        public static PaymentState GetCurrentPaymentState(this HearingSystemContract contract)
        {
            var dateTimeHelper = new DateTimeHelper();
            return contract.PaymentExpiryDate < dateTimeHelper.UtcNow()
                       ? PaymentState.Expired
                       : PaymentState.Active;
        }
    }
}
