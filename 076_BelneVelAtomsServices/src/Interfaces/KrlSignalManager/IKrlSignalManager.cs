using System.Collections.Generic;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.KrlSignalManager
{
  /// <summary>
  /// Manages I/O signal regions per option; each option has at most one region.
  /// </summary>
  public interface IKrlSignalManager
  {
    /// <summary>
    /// Gets an instance of IRegions, the instance is cached
    /// </summary>
    /// <param name="controller">the device controller whose IRegions instance is wanted</param>
    /// <returns></returns>
    IRegions GetSignalManagerFor(IDeviceController controller);

    /// <summary>
    /// test if the wished region can be added to signal management
    /// </summary>
    string CanAddRegion(IOptionDescription option, int inputStart, int inputLenght, int outputStart, int outputLength);

    /// <summary>
    /// Adds or edits a new region to the signalmanager belonging to the specified option. There can be only one region per option.
    /// </summary>
    /// <param name="option">the option whose region is to be added or edited</param>
    /// <param name="inputStart">the lowest input signal number</param>
    /// <param name="inputLength">the amount of input signals</param>
    /// <param name="outputStart">the lowest output signal number</param>
    /// <param name="outputLength">the amount of output signals</param>
    /// <param name="signalsMayOverlapInRegion">Allows overwriting of signal in sensor and module tech packages. Is only allowed for option "First Sensor Setup" and "Sensor Setup"</param>
    /// <returns>the region added</returns>
    IRegion2 AddOrEditRegion(IOptionDescription option, bool signalsMayOverlapInRegion, int inputStart, int inputLength, int outputStart, int outputLength);

    /// <summary>
    /// Removes the single region that belongs to the option.
    /// </summary>
    void RemoveRegion(IOptionDescription option);

    /// <summary>
    /// Returns the option's only region.
    /// </summary>
    IRegion2 GetRegion(IOptionDescription option);

    /// <summary>
    /// Returns all regions of the controller, across every option.
    /// </summary>
    IEnumerable<IRegion2> GetAllRegions(IDeviceController controller);

    /// <summary>
    /// The from and to values give the signal number range; isInput chooses the input side or the
    /// output side.
    /// </summary>
    ISignal2 AddOrEditSignal(IOptionDescription option, string name, int from, int to, bool isInput);

    /// <summary>
    /// get list of all signals of the specified option
    /// </summary>
    /// <param name="option">the option to get the signals for</param>
    /// <returns></returns>
    IEnumerable<ISignal2> GetSignals(IOptionDescription option);
  }
}
