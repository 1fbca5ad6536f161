/*
 * Kinds of wire between view-model elements. Every value is set explicitly, and Temporary stands
 * apart at 100.
 */
using BelneVel.CellConfiguration.Properties;
namespace BelneVel.CellConfiguration.ViewModel
{
  public enum WireType
  {
    ControllerToMachine = 0,
    AttachedToFlange    = 1,

    CoupledMathematically = 2,
    SemaphoreToController = 3,
    SmartPadToController = 4,
    Temporary = 100
  }
}
