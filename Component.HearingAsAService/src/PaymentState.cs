namespace Component.HearingAsAService
{
    /// <summary>
    /// Whether the payment of the stored contract has expired.
    /// </summary>
    public enum PaymentState
    {
        Active,
        Expired,
    }
}
