/*
 * Supplies the ASYCONT keyword, which the shared base class writes before the axis number.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// The ASYCONT statement.
    /// </summary>
    internal class AsyCont : AsyStatement, IKrlAsyncContinue
    {
        protected override string GetAsyncType()
        {
            return "ASYCONT";
        }
    }
}
