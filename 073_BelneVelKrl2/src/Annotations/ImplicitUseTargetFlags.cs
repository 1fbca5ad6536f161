namespace BelneVel.Krl2.Annotations
{
    using System;

    /// <summary>
    /// Bit flags; WithMembers is 3, combining Itself with Members.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Marked member is used implicitly with the usage of its parent, by default.
        /// (i.e. if class is instantiated or type is accessed, all members of the class are used).
        /// </summary>
        Default = Itself,

        /// <summary>
        /// Marked member is used with the usage of its parent (i.e. if class is instantiated or type is accessed,
        /// marked members are used whereas unmarked members are not used).
        /// </summary>
        Itself = 1 << 0,

        /// <summary>
        /// Members of the marked member are used with the usage of the marked member.
        /// </summary>
        /// <remarks>
        /// i.e. if interface is used implicitly through its parent, all the members of the interface are used.
        /// </remarks>
        Members = 1 << 1,

        /// <summary>
        /// Both the marked member and its members are used implicitly with the usage of its parent.
        /// </summary>
        WithMembers = Itself | Members
    }
}
