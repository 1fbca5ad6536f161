// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>A property of the EMI (master information) file.</summary>
    public partial class EcEmiProperty
    {
        /// <summary>Which value of the property is read.</summary>
        public enum EObject
        {
            /// <summary>The value the EMI file gives by default.</summary>
            Default,

            /// <summary>The value set by the user.</summary>
            Value,
        }
    }
}
