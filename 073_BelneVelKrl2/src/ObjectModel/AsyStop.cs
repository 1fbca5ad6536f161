/*
 * Supplies the ASYSTOP keyword, which the shared base class writes before the axis number.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// The ASYSTOP statement.
    /// </summary>
    internal class AsyStop : AsyStatement, IKrlAsyncStop
    {
        protected override string GetAsyncType()
        {
            return "ASYSTOP";
        }
    }
}
