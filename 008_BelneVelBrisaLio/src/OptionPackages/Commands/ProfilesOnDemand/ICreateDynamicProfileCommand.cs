using System.Windows.Input;

namespace BelneVel.BrisaLio.OptionPackages.Commands.ProfilesOnDemand
{
    /// <summary>
    /// Command creating an option profile on demand (from the packages the project needs).
    /// </summary>
    public interface ICreateDynamicProfileCommand : ICommand
    {
    }
}
