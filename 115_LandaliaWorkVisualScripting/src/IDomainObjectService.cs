/*
 * Declares operations on the domain model: activating, adding and removing device controllers,
 * components, kinematic machines and options, and grouping controllers into teams and networks. It
 * also covers catalogs, external files from an archive, I/O size and the time master of a network.
 */
using Syritia.Archive;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;

namespace Landalia.WorkVisual.Scripting
{
  public interface IDomainObjectService
  {
    void Activate(IDeviceController deviceController);

    void Add(IRobotsNetwork network, IDeviceController controller);

    void Add(IRoboTeam team, IDeviceController controller);

    void AddCatalog(string catalogName);

    IDeviceController AddController(string name);

    IDeviceController AddController(string name, string catalogName);

    IControllerComponent AddControllerComponent(IDeviceController deviceController, string name, string catalogName);

    /// <summary>
    /// Identifies the component by numeric vendor id and product code instead of by name.
    /// </summary>
    IControllerComponent AddControllerComponent(IDeviceController deviceController, int vendorId, int productCode, string catalogName);

    IKinematicMachine AddKinematicMachine(IDeviceController deviceController, string name);

    IKinematicMachine AddKinematicMachine(IDeviceController deviceController, string name, string catalogName);

    /// <summary>
    /// Takes an existing machine object instead of a name.
    /// </summary>
    IKinematicMachine AddKinematicMachine(IDeviceController deviceController, IKinematicMachine kinematicMachine);

    IOptionDescription AddOption(IDeviceController deviceController, string identifier);

    void CreateExternalFile(IArchiveFile archiveFile, IDeviceController controller, IDomainObjectList<IExternalFile> externalFilesList);

    /// <summary>
    /// The params array accepts any number of controllers, including none. The next overload also
    /// takes a network.
    /// </summary>
    IRoboTeam CreateRoboTeam(string name, params IDeviceController[] controllers);

    IRoboTeam CreateRoboTeam(IRobotsNetwork network, string name, params IDeviceController[] controllers);

    IRobotsNetwork CreateRobotsNetwork(string name, params IDeviceController[] controllers);

    void Deactivate(IDeviceController deviceController);

    ICell GetCell();

    bool IsActive(IDeviceController deviceController);

    void Remove(IDeviceController deviceController);

    void Remove(IKinematicMachine machine);

    /// <summary>
    /// Unlike the other Remove overloads, this one returns a bool.
    /// </summary>
    bool Remove(IControllerComponent controllerComponent);

    void Remove(IOptionDescription optionDescription);

    void Remove(IRobotsNetwork network);

    void Remove(IRoboTeam team);

    void RemoveFromTeam(IDeviceController controller);

    void RemoveOption(IDeviceController deviceController, string identifier);

    /// <summary>
    /// The I/O size is given as a DigitalInputOutputNumbersEnum value, not a raw number.
    /// </summary>
    void SetIoSize(IDeviceController deviceController, DigitalInputOutputNumbersEnum value);

    void SetTimeMaster(IRobotsNetwork network, IDeviceController controller);
  }
}
