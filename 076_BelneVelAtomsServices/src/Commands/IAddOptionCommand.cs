using System;

using Syritia.ObjectStore;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Add option command
    /// </summary>
    public interface IAddOptionCommand : ICommand
    {
        /// <summary>
        /// Option is added to this <see cref="IDeviceController"/>
        /// </summary>
        IDeviceController DeviceController { get; set; }

        /// <summary>
        /// <see cref="IProjectMonitoring"/> monitors file status.
        /// </summary>
        IProjectMonitoring ProjectMonitoring { get; set; }
        
        /// <summary>
        /// Identifier of <see cref="IOptionDescription"/>
        /// </summary>
        string Identifier { get; set; }
        
        /// <summary>
        /// Infimum version of Option
        /// </summary>
        Version MinVersion { get; set; }

        /// <summary>
        /// Supremum version of Option
        /// </summary>
        Version MaxVersion { get; set; }

        /// <summary>
        /// Flag if external files was modified
        /// </summary>
        bool ExternalFilesModified { get; }

        /// <summary>
        /// This is the <see cref="IOptionDescription"/> that has been used to create the <see cref="IDeviceController.Option"/> instance.
        /// </summary>
        IOptionDescription Option { get; set; }

        /// <summary>
        /// Logger interface
        /// </summary>
        ILogger Logger { get; set; }

        /// <summary>
        /// Flag if command executed
        /// </summary>
        bool Successful { get; }

        /// <summary>
        /// Access rights manager
        /// </summary>
        IAccessRightsManager AccessRightsManager { get; set; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="controller">
        /// The <see cref="IDeviceController"/>
        /// </param>
        /// <param name="identifier">
        /// The identifier.
        /// </param>
        /// <param name="minVersion">
        /// The minimum Version of the Option implied by the <see cref="IDeviceController.ToolType"/> and <see cref="IDeviceController.Version"/>.
        /// </param>
        /// <param name="displayName">
        /// The display Name.
        /// </param>
        void Execute(IDeviceController controller, string identifier, Version minVersion, string displayName);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="controller">
        /// The <see cref="IDeviceController"/>
        /// </param>
        /// <param name="optionDescription">
        /// The <see cref="IOptionDescription"/>.
        /// </param>
        /// <param name="commandBehavior">
        /// The command behavior.
        /// </param>
        void Execute(IDeviceController controller, IOptionDescription optionDescription, IAddOptionCommandBehavior commandBehavior);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="controller">
        /// The <see cref="IDeviceController"/>
        /// </param>
        /// <param name="optionDescription">
        /// The <see cref="IOptionDescription"/>.
        /// </param>
        /// <param name="optionFileManipulationService">
        /// The option <see cref="IFileManipulation"/> Service.
        /// </param>
        /// <param name="optionFileUpdateService">
        /// The option <see cref="IFileUpdate"/> Service.
        /// </param>
        /// <param name="commandBehavior">
        /// The command behavior.
        /// </param>
        void Execute(IDeviceController controller, IOptionDescription optionDescription, IOptionFileManipulationService optionFileManipulationService, IOptionFileUpdateService optionFileUpdateService, IAddOptionCommandBehavior commandBehavior);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="controller">
        /// The <see cref="IDeviceController"/>.
        /// </param>
        /// <param name="optionDescription">
        /// The <see cref="IOptionDescription"/>.
        /// </param>
        /// <param name="optionFileManipulationService">
        /// The option <see cref="IFileManipulation"/> Service.
        /// </param>
        /// <param name="optionFileUpdateService">
        /// The option <see cref="IFileUpdate"/> Service.
        /// </param>
        /// <param name="commandBehavior">
        /// The command behavior.
        /// </param>
        /// <param name="defaultFileProvider">
        /// Provider for Default files.
        /// </param>
        /// <param name="accessRightsManager">
        /// Access rights manager
        /// </param>
        void Execute(IDeviceController controller, IOptionDescription optionDescription, IOptionFileManipulationService optionFileManipulationService, IOptionFileUpdateService optionFileUpdateService, IAddOptionCommandBehavior commandBehavior, IDefaultFileProvider defaultFileProvider, IAccessRightsManager accessRightsManager);
    }
}
