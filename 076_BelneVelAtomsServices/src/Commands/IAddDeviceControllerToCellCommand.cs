using Syritia.ObjectStore;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Adds the specified controller to the cell.
    /// </summary>
    public interface IAddDeviceControllerToCellCommand : ICommand
    {
        /// <summary>
        /// Status of the number controller compare.
        /// </summary>
        bool CheckNumberOfControllers { get; set; }

        /// <summary>
        /// Saved device controller, could set from the editor SetFatherPage.
        /// </summary>
        IDeviceController OriginalDeviceController { get; set; }

        /// <summary>
        /// The new device controller, after the command is executet.
        /// </summary>
        IDeviceController DeviceController { get; }

        /// <summary>
        /// Sets the name of the new controller displayed in Syritia via the objects ToString method.
        /// If left empty the ToString method can not complete successfully
        /// </summary>
        string DisplayName { get; set; }
        
        /// <summary>
        /// Index of the controller.
        /// </summary>
        int Index { get; set; }            
        
        /// <summary>
        /// Status of update or not.
        /// </summary>
        bool IsOutofDate { get; set; }

        /// <summary>
        /// gets the Cell the controller is added to
        /// </summary>
        ICell ParentCell { get; }
        
        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="deviceController">
        /// The <see cref="IDeviceController"/>
        /// </param>
        /// <param name="desiredDisplayName">
        /// The desired Display name.
        /// </param>
        void Execute(IDeviceController deviceController, string desiredDisplayName);

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="deviceController">
        /// The <see cref="IDeviceController"/>
        /// </param>
        /// <param name="desiredDisplayName">
        /// The desired Display name.
        /// </param>
        /// <param name="index">
        /// The <see cref="int"/>.
        /// </param>
        void Execute(IDeviceController deviceController, string desiredDisplayName, int index);

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="deviceController">
        /// The <see cref="IDeviceController"/>
        /// </param>
        /// <param name="desiredDisplayName">
        /// The desired Display name.
        /// </param>
        /// <param name="isOutOfDate">
        /// The <see cref="bool"/>
        /// </param>
        void Execute(IDeviceController deviceController, string desiredDisplayName, bool isOutOfDate);

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="deviceController">
        /// The <see cref="IDeviceController"/>
        /// </param>
        void Execute(IDeviceController deviceController);

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="deviceController">
        /// The <see cref="IDeviceController"/>
        /// </param>
        /// <param name="isOutOfDate">
        /// The <see cref="bool"/>
        /// </param>
        void Execute(IDeviceController deviceController, bool isOutOfDate);
    }
}
