using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// Logger of the option handling operations.
    /// </summary>
    public interface IOptionHandlingLogger : ILogger
    {
    }
}
