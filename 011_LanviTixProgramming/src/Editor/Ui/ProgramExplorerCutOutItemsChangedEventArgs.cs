using System;
using System.Collections.Generic;

namespace LanviTix.Programming.Editor.Ui
{
    /// <summary>
    /// A class to communicate information provided with a cut out items changed event.
    /// </summary>
    public class ProgramExplorerCutOutItemsChangedEventArgs : EventArgs, IEquatable<ProgramExplorerCutOutItemsChangedEventArgs>
    {
        /// <summary>
        /// An instance of <see cref="ProgramExplorerCutOutItemsChangedEventArgs"/>
        /// which represents that nothing was cut off
        /// </summary>
        public static readonly ProgramExplorerCutOutItemsChangedEventArgs NoCutOutItems
            = new ProgramExplorerCutOutItemsChangedEventArgs(Array.Empty<LanviTix.ProgrammingCore.Programs.IManagedDirectory>(), Array.Empty<LanviTix.ProgrammingCore.Programs.IManagedProgram>());

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramExplorerCutOutItemsChangedEventArgs"/> class.
        /// </summary>
        /// <param name="cutOutDirectories">cut out directories</param>
        /// <param name="cutOutPrograms">cut out programs</param>
        public ProgramExplorerCutOutItemsChangedEventArgs(IList<LanviTix.ProgrammingCore.Programs.IManagedDirectory> cutOutDirectories,
            IList<LanviTix.ProgrammingCore.Programs.IManagedProgram> cutOutPrograms)
        {
            // A null list becomes an empty array, so the two collections are never null and Equals
            // can read Count without a null check.
            this.CutOutDirectories = cutOutDirectories ?? Array.Empty<LanviTix.ProgrammingCore.Programs.IManagedDirectory>();
            this.CutOutPrograms = cutOutPrograms ?? Array.Empty<LanviTix.ProgrammingCore.Programs.IManagedProgram>();
        }

        /// <summary>
        /// A collection of cut out directories
        /// </summary>
        public IList<LanviTix.ProgrammingCore.Programs.IManagedDirectory> CutOutDirectories { get; }

        /// <summary>
        /// A collection if cut out programs
        /// </summary>
        public IList<LanviTix.ProgrammingCore.Programs.IManagedProgram> CutOutPrograms { get; }

        /// <summary>
        /// Checks for equality in the directories and programs
        /// </summary>
        /// <param name="other">other object of type ProgramExplorerCutOutItemsChangedEventArgs</param>
        /// <returns>True if equals, false otherwise</returns>
        public bool Equals(ProgramExplorerCutOutItemsChangedEventArgs other)
        {
            // Only the typed overload is defined here; Equals(object) and GetHashCode keep their
            // inherited reference behaviour.
            if (other is null)
            {
                return false;
            }

            // Comparing counts first lets the loops below index both lists without going out of
            // range.
            if (CutOutDirectories.Count != other.CutOutDirectories.Count)
            {
                return false;
            }

            if (CutOutPrograms.Count != other.CutOutPrograms.Count)
            {
                return false;
            }

            // Items are matched by reference and by position, so the same directories in a
            // different order are not equal.
            for (int i = 0; i < CutOutDirectories.Count; i++)
            {
                if (!Object.ReferenceEquals(CutOutDirectories[i], other.CutOutDirectories[i]))
                    return false;
            }

            for (int i = 0; i < CutOutPrograms.Count; i++)
            {
                if (!Object.ReferenceEquals(CutOutPrograms[i], other.CutOutPrograms[i]))
                    return false;
            }

            // Two empty instances are equal, so an empty pair compares equal to NoCutOutItems.
            return true;
        }
    }
}
