/*
 * Names the two API modes, TEST and LIVE, as enum values 0 and 1.
 */
namespace Paymentwall
{
    public enum API_MODE
    {
        TEST,
        LIVE
    }
}
