/*
 * Clears the language text of signals on the device controller whose name equals the key given at
 * construction. Both overloads look the controller up again on each call and do nothing when no
 * controller has that name.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using Syritia.SignalConnection;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Sim.Interfaces;
using LanviTix.FieldBus.Wov.Implementation.SignalLogic;
using LanviTix.FieldBus.Wov.Interfaces;
using BelneVel.Atoms.Device;

namespace LanviTix.FieldBus.Wov.Implementation
{
  internal class LangTextManipulation
  {
    private readonly string controllerKey;
    private readonly ITopologyMediator topologyMediator;

    public LangTextManipulation(ITopologyMediator topologyMediator, string controllerKey)
    {
      this.topologyMediator = topologyMediator;
      this.controllerKey = controllerKey;
    }

    public void ClearLangText(IProjectConnectionSignal projectConnectionSignal)
    {
      // The controller is looked up on every call, so one added after construction is still found;
      // the first name match wins.
      var controller = topologyMediator.GetDeviceControllers().FirstOrDefault(x => x.Name == controllerKey);

      controller?.SetLangText(new List<ConnectableSignal> { projectConnectionSignal.OriginalSignal },
        projectConnectionSignal.NodeType, null);
    }

    public void ClearLangText(int signalIndex, NodeType nodeType)
    {
      var controller = topologyMediator.GetDeviceControllers().FirstOrDefault(x => x.Name == controllerKey);

      // Here the signal is given by index and node type, not by a wrapped connectable signal, and
      // the text passed is null.
      controller?.SetLangText(new List<int> { signalIndex }, nodeType, null);
    }
  }
}
