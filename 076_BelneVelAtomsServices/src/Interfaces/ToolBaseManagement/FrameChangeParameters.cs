namespace BelneVel.AtomsServices.Interfaces.ToolBaseManagement
{
    public class FrameChangeParameters
    {
        public bool UpdateDependantFiles { get; set; }

        public bool Silent { get; set; }

        /// <summary>
        /// Although the name says silent, Silent is false here; both flags are false.
        /// </summary>
        public static FrameChangeParameters SilentWithoutUpdate = new FrameChangeParameters
        {
            Silent = false, 
            UpdateDependantFiles = false
        };
    }
}
