/*
 * Decides whether a controller counts as a matching primary controller, based on its FSoE node and
 * firmware version. The communication interface is created on first use, unless code in this
 * assembly assigns one beforehand.
 */
namespace BelneVel.SafetyConfig.Common.BusConfiguration
{
  using System;

  using BelneVel.Atoms.Device;


  public class Krc4PrimaryControllerMatch : IKrc4PrimaryControllerMatch
  {
    #region fields (compound objects)

    private ICommunicationInterface comInterface;
    #endregion

    #region properties (compound objects)

    public ICommunicationInterface CommunicationInterface
    {
      get { return this.comInterface ?? (this.comInterface = new CommunicationInterface()); }
      internal set { this.comInterface = value; }
    }
    #endregion

    #region public methods

    public bool Krc4PrimaryMatchesController(IDeviceController controller, out IFieldBusNode fsoeNode)
    {
      if (controller == null)
      {
        throw new ArgumentNullException("controller");
      }

      // The found node is handed back through fsoeNode even when the result is false, and it is
      // null when the controller has no FSoE node.
      fsoeNode = BusDescriptionMediator.GetFieldBusNodeByDeviceId(controller.FieldBusNodes, SafetyConfigConstants.FsoeDeviceGuid);

      if (fsoeNode == null)
      {
        // A controller without an FSoE node always matches.
        return true;
      }

      if (!this.CommunicationInterface.IsFsoEActivated(fsoeNode))
      {
        // Version throws when the firmware string is not a version with at least two parts, for
        // example a bare "8".
        var version = new Version(controller.FirmwareVersion);
        // With FSoE not activated, firmware 8.4, 8.1 and 8.0 are rejected, while 8.2, 8.3, 8.5 and
        // any other major version, such as 9.0, match.
        if (version.Major == 8 && (version.Minor == 4 || version.Minor < 2))
        {
          return false;
        }

        return true;
      }

      // With FSoE activated, the answer depends only on whether the communication interface
      // reports FSoE support for this controller.
      return this.CommunicationInterface.IsFsoESupported(controller);
    }
    #endregion
  }
}
