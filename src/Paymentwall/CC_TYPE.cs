namespace Paymentwall
{
    /// <summary>
    /// Define credit card type.
    /// </summary>
    public enum CC_TYPE
    {
        /// <summary>
        /// Invalid is 0, so an unset card type reads as Invalid.
        /// </summary>
        Invalid,
        Visa,
        MasterCard,
        Discover,
        Amex,
    }
}
