namespace BelneVel.AtomsServices.ExtensionMethods
{
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.PhysicalObject;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides a set of extension methods for <see cref="ICell"/>.
    /// </summary>
    public static class CellExtensions
    {
        #region Methods

        /// <summary>
        /// Gets the all user visibile frame references.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <returns>list of user visible frame references</returns>
        public static IList<IFrameReference> GetAllUserVisibileFrameReferences(this ICell cell)
        {
            var frames = new List<IFrameReference>();
            // Frames are gathered per physical object in the cell's order. The result is a new
            // list that may hold duplicates if objects share references.
            foreach (var physicalObject in cell.PhysicalObjects)
            {
                var subFrames = physicalObject.GetUserVisibleFrameReferences();
                frames.AddRange(subFrames);
            }

            return frames;
        }

        /// <summary>
        /// Gets all possible frame references that can be used with given <see cref="IPhysicalObject"/> as base.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <returns>Possible bases</returns>
        public static IList<IFrameReference> GetAllPossibleBases(this ICell cell)
        {
            // Only the top-level physical objects of the cell are visited. Each object decides
            // which of its frames can serve as a base.
            var frames = new List<IFrameReference>();
            foreach (var physicalObject in cell.PhysicalObjects)
            {
                var subFrames = physicalObject.GetPossibleBases();
                frames.AddRange(subFrames);
            }

            return frames;
        }

        /// <summary>
        /// Gets list of all TCP references in given <see cref="ICell"/>.
        /// Method includes TCPs of Tools, TCPs of KinematicNode on Robots, TCPs of KinematicNodes on devices
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <returns>all tcps</returns>
        public static IList<ITcpReference> GetAllTcpReferences(this ICell cell)
        {
            var result = new List<ITcpReference>();
            foreach (var physicalObject in cell.PhysicalObjects)
            {
                // TCPs owned directly by the object, such as those of tools, are added first.
                result.AddRange(physicalObject.GetAllTcps());

                // Robots and other kinematic machines also carry TCPs on their kinematic nodes,
                // which the object's own TCP list does not include here. They are added after the
                // object's own TCPs.
                var kinematicMachine = physicalObject as IKinematicMachine;
                if (kinematicMachine != null)
                {
                    result.AddRange(kinematicMachine.KinematicNodes.SelectMany(kn => kn.GetAllTcps()));
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the is renamed by user flag.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <param name="value">if set to <c>true</c> this value will be saved.</param>
        /// <exception cref="System.ArgumentNullException">cell is null</exception>
        public static void SetIsRenamedByUserFlag(this ICell cell, bool value)
        {
            // The write happens inside an object-store transaction. EndUpdate commits it, and it
            // is skipped if SetValue throws.
            using (var trans = new OsTrans(cell))
            {
                cell.PropertiesRoot.SetValue("IsRenamedByUserFlag", value);
                trans.EndUpdate();
            }
        }

        /// <summary>
        /// Gets the is renamed by user flag.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <returns>value of flag, default false</returns>
        /// <exception cref="System.ArgumentNullException">cell is null</exception>
        public static bool GetIsRenamedByUserFlag(this ICell cell)
        {
            // Cells that never stored the flag read as false.
            return cell.PropertiesRoot.GetValue<bool>("IsRenamedByUserFlag", false);
        }

        #endregion
    }
}
