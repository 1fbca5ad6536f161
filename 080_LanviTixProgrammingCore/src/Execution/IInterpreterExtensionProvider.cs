/*
 * For a given simulation component, returns sequences of KRL interpreter extensions and KRL
 * controller extensions.
 */
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Execution
{
    public interface IInterpreterExtensionProvider
    {
        IEnumerable<BelneVel.KrlController.IKrlInterpreterExtension> GetInterpreterExtensions(ISimComponent component);
        IEnumerable<BelneVel.KrlController.IKrlControllerExtension> GetControllerExtensions(ISimComponent component);
    }
}
