using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Decoupled resolving rule for virtual KRL variables or data types.
    /// </summary>
    public interface IResolvingRule
    {
        /// <summary>
        /// Resolves the KRL variable to a custom type.
        /// </summary>
        /// <param name="krlName">Name of the KRL variable to resolve.</param>
        /// <param name="dataType">KRL data type </param>
        IKrlType Resolve(string krlName, IKrlDataType dataType);
    }
}
