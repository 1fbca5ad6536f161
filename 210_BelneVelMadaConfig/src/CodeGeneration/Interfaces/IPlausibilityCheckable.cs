/*
 * Marks objects that can check their own plausibility and report an IPlausibilityCheckResult.
 */
namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
  public interface IPlausibilityCheckable
  {
    IPlausibilityCheckResult CheckPlausibility();
  }
}
