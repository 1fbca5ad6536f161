/*
 * Options for a frame change transaction, namely whether to work silently and whether to update
 * dependent files, plus a shared preset for silent changes without updates.
 */
namespace BelneVel.AtomsServices.Interfaces.ToolBaseManagement
{
    public class FrameChangeParameters
    {
        /// <summary>
        /// A new instance has both flags false, so it differs from the preset only in Silent.
        /// </summary>
        public bool UpdateDependantFiles { get; set; }

        public bool Silent { get; set; }

        /// <summary>
        /// Silent, and without updating the dependant files.
        /// </summary>
        public static FrameChangeParameters SilentWithoutUpdate = new FrameChangeParameters
        {
            Silent = true, 
            UpdateDependantFiles = false
        };
    }
}
