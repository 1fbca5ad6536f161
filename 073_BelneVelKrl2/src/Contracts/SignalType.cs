/*
 * Signal kinds numbered 0 to 5. Boolean is 1, the same as DigitalInput; Bool16 is 2, as
 * DigitalOutput; Manual is 0, as Constant.
 */
namespace BelneVel.Krl2.Contracts
{
  public enum SignalType
  {
    Constant,
    DigitalInput,
    DigitalOutput,
    AnalogInput,
    AnalogOutput,
    NotValid,
    Boolean = DigitalInput,
    Bool16 = DigitalOutput,
    Manual = Constant
  }
}
