/*
 * Lists the seven controller models a device's type can take.
 */
namespace ElraRex
{
    public enum PritaTraTypes
    {
        Mez1,
        Mez2,
        Mez3,
        Mez4,
        Mez5,
        Mez6,
        Mez7,
    }
}
