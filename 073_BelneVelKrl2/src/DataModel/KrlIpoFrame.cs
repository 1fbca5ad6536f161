/*
 * Lists the two frame values, Base and Tcp, that this enum can hold.
 */
namespace BelneVel.Krl2.DataModel
{
    public enum KrlIpoFrame
    {
        Base,
        Tcp
    }
}
