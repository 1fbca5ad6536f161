/*
 * Pinning action for a project; PreservePinnedState and Unpin share values with None and
 * RemovePin.
 */
#region Using directives

using System.Runtime.Serialization;

#endregion

namespace BelneVel.Contracts
{
    [DataContract(Namespace = "BelneVel.Contracts")]
    public enum ProjectPinningAction
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        SetPin = 1,
        [EnumMember]
        RemovePin = 2,
        /// <summary>
        /// Aliases carry no EnumMember attribute.
        /// </summary>
        PreservePinnedState = None,
        Unpin = RemovePin,
    }
}
