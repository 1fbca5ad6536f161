/*
 * Maps a slider value in 0..100 to a divergence and a control point tolerance by linear
 * interpolation within four equal quarters. Each quarter runs between two of the constants below,
 * and adjacent quarters share an endpoint, so both outputs change continuously as the slider
 * moves.
 */
using System;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    public class FourRangesLinearDetectionValues : IDetectionValues
    {
        #region Constructors

        public FourRangesLinearDetectionValues()
        {
        }

        #endregion

        #region Methods

        #region IDetectionValues

        public void GetDetectionValues(out double divergence, out double cpTolerance, double sliderValue)
        {
            // Values outside 0..100 throw; exactly 0 and 100 are accepted.
            if (sliderValue < 0 || sliderValue > LINEAR_DETECTION_MAX_SLIDER_VALUE)
            {
                throw new ArgumentOutOfRangeException();
            }

            // For example slider 60 gives 0.6, which falls in the third quarter: (0.6 - 0.5) * 4 =
            // 0.4, cpTolerance = 0.4*30 + 0.6*23 = 25.8, divergence = 0.4*1 + 0.6*0.5 = 0.7.
            double percValue = sliderValue / LINEAR_DETECTION_MAX_SLIDER_VALUE;

            // Quarters are tested from the top down, so a value on a boundary uses the upper
            // quarter; slider 100 yields cpTolerance 100 and divergence 10.
            if (percValue >= 0.75)
            {
                percValue = (percValue - 0.75) * 4;
                cpTolerance = percValue * end_cp + (1 - percValue) * start_cp4;
                divergence = percValue * end_div + (1 - percValue) * start_div4;
                return;
            }

            if (percValue >= 0.50)
            {
                percValue = (percValue - 0.50) * 4;
                cpTolerance = percValue * start_cp4 + (1 - percValue) * start_cp3;
                divergence = percValue * start_div4 + (1 - percValue) * start_div3;
                return;
            }

            if (percValue >= 0.25)
            {
                percValue = (percValue - 0.25) * 4;
                cpTolerance = percValue * start_cp3 + (1 - percValue) * start_cp2;
                divergence = percValue * start_div3 + (1 - percValue) * start_div2;
                return;
            }

            // Lowest quarter, starting from 0 for both outputs at slider 0.
            percValue = percValue * 4;
            cpTolerance = percValue * start_cp2 + (1 - percValue) * start_cp1;
            divergence = percValue * start_div2 + (1 - percValue) * start_div1;
        }

        #endregion

        #endregion

        #region Nested Types

        #endregion

        #region Data

        /// <summary>
        /// Public so callers can scale their slider to the accepted range.
        /// </summary>
        public static readonly double LINEAR_DETECTION_MAX_SLIDER_VALUE = 100.0;
        private const double end_cp = 100.0;
        private const double end_div = 10.0;
        private const double start_cp1 = 0.0;
        private const double start_cp2 = 1.0;
        private const double start_cp3 = 23.0;
        private const double start_cp4 = 30.0;
        private const double start_div1 = 0.0;
        private const double start_div2 = 10 / 1000.0;
        private const double start_div3 = 0.5;
        private const double start_div4 = 1.0;

        #endregion
    }
}
