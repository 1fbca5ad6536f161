/*
 * Supplies the ASYCANCEL keyword, which the shared base class writes before the axis number.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// The ASYCANCEL statement.
    /// </summary>
    internal class AsyncCancel : AsyStatement, IKrlAsyncCancel
    {
        protected override string GetAsyncType()
        {
            return "ASYCANCEL";
        }
    }
}
