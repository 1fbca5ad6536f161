#region Using directives
using BelneVel.KrcFileLib.Implementation;
#endregion

namespace BelneVel.KrcFileLib
{
    /// <summary>
    /// Helpers for KRC Error Item operations
    /// </summary>
    public sealed class CodeError
    {
        /// <summary>
        /// Returns whatever KRCSyncCodeErrorCommands.List gives for this name. No check is made
        /// here.
        /// </summary>
        public static ErrorItem[] GetList(string fullName)
        {
            return KRCSyncCodeErrorCommands.List(fullName);
        }
    }
}
