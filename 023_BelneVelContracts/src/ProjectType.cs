/*
 * Project kinds as a data contract enum. Members after NotActivatedPackage are numbered on: Active
 * 6, Base 7, Initial 8, Deployed 9, WorkVisual 10, UserProject 11.
 */
using System.Runtime.Serialization;

namespace BelneVel.Contracts
{
    [DataContract(Namespace = "BelneVel.Contracts")]
    public enum ProjectType
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Project = 1,
        [EnumMember]
        ActiveProject = 2,
        [EnumMember]
        BaseProject = 3,
        [EnumMember]
        InitialProject = 4,
        [EnumMember]
        NotActivatedPackage = 5,
        /// <summary>
        /// Implicit values shift if a member is inserted above.
        /// </summary>
        [EnumMember]
        Active,
        [EnumMember]
        Base,
        [EnumMember]
        Initial,
        [EnumMember]
        Deployed,
        [EnumMember]
        WorkVisual,
        [EnumMember]
        UserProject,
    }
}
