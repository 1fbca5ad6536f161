/*
 * Declares a command that runs against a robots network and one device controller; its Execute
 * method returns nothing.
 */
namespace BelneVel.AtomsServices.Commands
{
    using Syritia.ObjectStore;
    using BelneVel.Atoms.Device;

    public interface ISetTimeMasterCommand : ICommand
    {
        #region Methods

        void Execute(
            IRobotsNetwork network,
            IDeviceController controller);
        
        #endregion
    }
}
