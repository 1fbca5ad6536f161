using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// An item holding a constant.
    /// </summary>
    public interface IConstantHolding
    {
        /// <summary>
        /// Identifier is read-only while the constant can be replaced.
        /// </summary>
        IKrlConstant Constant { get; set; }

        string Identifier { get; }
    }
}
