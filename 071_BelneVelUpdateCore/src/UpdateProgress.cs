/*
 * Holds a fixed completion percentage, and ToString prints it with at most one decimal: 42.0 gives
 * "42 %" and 12.34 gives "12.3 %".
 */
namespace BelneVel.Update.Core
{
    public class UpdateProgress : IUpdateProgress
    {
        public UpdateProgress(double percentDone)
        {
            PercentDone = percentDone;
        }

        public double PercentDone { get; }

        public override string ToString()
        {
            return $"{PercentDone:0.#} %";
        }
    }
}
