/*
 * Classifies MadaConfig exceptions, with zero as Unknown and one as InvalidManchineVersion.
 */
namespace BelneVel.MadaConfig.Common
{
  public enum MadaConfigExceptionType
  {
    Unknown = 0,
    InvalidManchineVersion = 1
  }
}
