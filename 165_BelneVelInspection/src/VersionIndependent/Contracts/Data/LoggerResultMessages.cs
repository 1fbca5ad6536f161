/*
 * Holds one message as localized text and as logger text.
 */
namespace BelneVel.Inspection.VersionIndependent.Contracts.Data
{
  public class LoggerResultMessages
  {
    public string LocalizedMessage { get; set; }

    public string LoggerMessage { get; set; }
  }
}
