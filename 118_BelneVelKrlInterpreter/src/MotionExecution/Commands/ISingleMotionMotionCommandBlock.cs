namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// A motion block holding exactly one motion command.
    /// </summary>
    public interface ISingleMotionMotionCommandBlock : IMotionCommandBlock
    {
    }
}
