/*
 * Supplies the ASYCANCEL keyword to the shared asynchronous statement base.
 */
namespace BelneVel.Krl2.ObjectModel
{
    internal class AsyCancel : AsyStatement
    {
        protected override string GetAsyncType()
        {
            return "ASYCANCEL";
        }
    }
}
