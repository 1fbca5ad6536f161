/*
 * Category of a log entry, passed as the first argument of ILogBookService.Write.
 */
namespace BelneVel.Common.ApplicationServices.Messaging {
  public enum LogSource {
    General = 0,
    Installation = 1,
    Boot = 2,
    System = 3,
    UserAction = 4,
    Process = 5,
    Operating = 6,
    CodeGeneration = 7,
    Online = 8,
    Technology = 9,
    User = 10
  }
}
