using System;

namespace BelneVel.WorkOnline.Synchronization
{
    /// <summary>
    ///     Enumeration of all types of synchronization conflicts.
    /// </summary>
    [Flags]
    public enum ConflictType
    {
        /// <summary>
        ///     conflict could not be detected <para> .</para>
        /// </summary>
        None = 0,

        /// <summary>
        ///     source and target change to differ, <para> source file was modified</para>
        ///     <para> and either target file was modified</para>
        ///     <para> or a new target file with the same name was created. </para>
        /// </summary>
        TargetChanged = 1,

        ///<summary>
        ///     source and target exist but have a different checksum for unknown reasons,
        ///     <para> </para>
        ///     <para> possibly modified target.</para>
        ///</summary>
        TargetIdentical = 2,

        ///<summary>
        ///     source and target have the same time stamp but a different checksum,
        ///     <para> </para>
        ///     <para>changed source or target.</para>
        ///</summary>
        TargetChangedButIdentical = 3,

        ///<summary>
        ///     target was deleted, <para> </para>
        ///     <para>but source file was modified.</para>
        ///</summary>
        TargetDeleted = 4,

        ///<summary>
        ///     target was added, <para> </para>
        ///     <para>but does not exist on source.</para>
        ///</summary>
        TargetAlreadyExists = 8,

        ///<summary>
        ///     File on the source was deleted, <para> </para>
        ///     <para>but up-to-date on the destination.</para>
        ///</summary>
        TargetAlreadyExistsIdentical = 10,

        ///<summary>
        ///     File on the source was deleted, <para> </para>
        ///     <para>but existing on the destination.</para>
        ///</summary>
        OriginalFileDeletedTargetFileExits = 12,

        /// <summary>
        ///     There is a conflict but it is an unknown conflict
        /// </summary>
        Unknown = ushort.MaxValue,
    }
}
