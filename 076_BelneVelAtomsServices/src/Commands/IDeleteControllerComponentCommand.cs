using Syritia.ObjectStore;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Delete controller component.
    /// </summary>
    public interface IDeleteControllerComponentCommand : ICommand
    {
        /// <summary>
        /// The <see cref="IControllerComponent"/> which should be deleted 
        /// </summary>
        IControllerComponent ControllerComponent { get; set; }
        
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="component">
        /// The component which should be deleted 
        /// </param>
        void Execute(IControllerComponent component);
    }
}
