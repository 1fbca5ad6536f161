using System.ComponentModel;

namespace BelneVel.AtomsServices.Interfaces.KinematicMachineServices
{
  /// <summary>
  /// Property Object to hold the parameters that descibe the motion options (eg POS, CIRC IR_Def. In palletizing JOINT, CIRLC etc)
  /// </summary>
  public interface IMotionSpecifierProperty : INotifyPropertyChanged
  {
    /// <summary>
    /// Gets or sets the value of the property
    /// </summary>
    object Value { get; set; }

    /// <summary>
    /// Gets or sets the type of the value
    /// </summary>
    System.Type Type { get; set; }

    /// <summary>
    /// Gets or sets the name shown to the user
    /// </summary>
    string DisplayName { get; set; }
  }
}
