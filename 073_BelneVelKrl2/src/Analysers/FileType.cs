namespace BelneVel.Krl2.Analysers
{
    using System;

    /// <summary>
    /// Type of Krl files by extension.
    /// </summary>
    [Flags]
    public enum FileType
    {
        /// <summary>
        /// A *.src file extension.
        /// </summary>
        Src = 0x0001,

        /// <summary>
        /// A *.dat file extension.
        /// </summary>
        Dat = 0x0002,

        /// <summary>
        /// A *.sub file extenstion.
        /// </summary>
        Sub = 0x0004,

        /// <summary>
        /// An unknown file extension.
        /// </summary>
        Unknown = 0x0008,

        /// <summary>
        /// src, dat and sub
        /// </summary>
        All = Src | Dat | Sub,

        /// <summary>
        /// Name of the editors adapter's analysers for the data part of a module (its *.dat file).
        /// </summary>
        DataSection = Dat
    }
}
