/*
 * RefreshFilter applies a filter string, and IsFiltered reports the outcome.
 */
namespace BelneVel.MadaConfiguration.ViewModel
{
  public interface ICanFilter
  {
    bool IsFiltered { get; }

    void RefreshFilter(string filter);
  }
}
