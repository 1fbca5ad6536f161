/*
 * Declares a single parameterless void operation that reports no result to its caller.
 */
namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
  public interface IOnDemandApplicationRestarter
  {
    void RestartApplicationIfNeeded();
  }
}
