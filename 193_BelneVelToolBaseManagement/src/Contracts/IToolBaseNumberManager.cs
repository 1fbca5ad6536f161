using BelneVel.Atoms.Device;

namespace BelneVel.ToolBaseManagement.Contracts
{
  /// <summary>
  /// For managing tool and base numbers.
  /// </summary>
  public interface IToolBaseNumberManager
  {
    /// <summary>
    /// Computes the tool and base numbers for the specified controller.
    /// </summary>
    /// <param name="deviceController">The device controller.</param>
    void ComputeToolAndBaseNumbers(IDeviceController deviceController);
  }
}
