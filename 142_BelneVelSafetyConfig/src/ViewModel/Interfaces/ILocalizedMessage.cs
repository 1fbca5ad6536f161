/*
 * A message given as a resource key plus its string parameters.
 */
namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ILocalizedMessage
    {
        string[] MessageParams { get; }
        string MessageResourceKey { get;}
    }
}
