namespace BelneVel.SafetyConfig.ViewModel
{
    /// <summary>
    /// Gives the data models access to the kinematic kernel of the controller.
    /// </summary>
    public interface IKernelSystemProvider
    {
    }
}
