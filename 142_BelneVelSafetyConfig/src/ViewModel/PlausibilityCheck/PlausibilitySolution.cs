/*
 * Pairs a correction delegate with the object it is meant to act on. The delegate returns true
 * when the correction was applied.
 */
namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    using System;

    public class PlausibilitySolution
    {
        /// <summary>
        /// Both arguments must be non-null at construction.
        /// </summary>
        public PlausibilitySolution(Func<object, bool> solveResult, object tag)
        {
            if (solveResult == null)
            {
                throw new ArgumentNullException(nameof(solveResult));
            }

            if (tag == null)
            {
                throw new ArgumentNullException(nameof(tag));
            }

            this.Solve = solveResult;
            this.Tag = tag;
        }

        /// <summary>
        /// Receives an object and reports success. The peripheral contactor corrections, for
        /// example, expect an enum value such as the one held in Tag.
        /// </summary>
        public Func<object, bool> Solve { get; set; }

        public object Tag { get; set; }
    }
}
