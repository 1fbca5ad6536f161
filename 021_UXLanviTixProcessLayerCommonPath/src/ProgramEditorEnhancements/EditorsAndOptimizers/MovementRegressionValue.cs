/*
 * Maps an integer slider position from 0 to 500 onto a regression tolerance and back again. Two
 * linear pieces make the left half of the slider span 0.01 to 0.1 and the right half span 0.1 to
 * 5.0, and the two methods invert each other on those ranges.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers {

    public static class MovementRegressionValue {

        public static readonly double DEFAULT_REGRESSION_TOLERANCE_VALUE = 0.1;

        public static readonly int REGRESSION_TOLERANCE_MAX_SLIDER_VALUE = 500;

        // define min/ middle and max right value of the slider
        private static readonly double maxRight = 5.0;
        /// <summary>
        /// The tolerance at slider position 250; using the default here puts the default exactly at
        /// the slider's midpoint.
        /// </summary>
        private static readonly double middle = DEFAULT_REGRESSION_TOLERANCE_VALUE;
        private static readonly double minleft = 0.01;

        public static double GetRegressionToleranceValue(int sliderValue) {
            if (sliderValue < 0 || sliderValue > REGRESSION_TOLERANCE_MAX_SLIDER_VALUE) {
                throw new System.ArgumentOutOfRangeException();
            }

            var k = ((double) sliderValue) / REGRESSION_TOLERANCE_MAX_SLIDER_VALUE; // k = [0,1]

            // Right half: k is rescaled to 0..1 and blends from middle to maxRight. For example,
            // slider 375 gives k 0.75, then 0.5, and 0.5*5.0 + 0.5*0.1 = 2.55.
            if (k >= 0.5){
                k = (k - 0.5) * 2.0;
                return k * maxRight + (1.0 - k) * middle;
            }

            k = k * 2.0;
            return k * middle + (1.0 - k) * minleft;
        }

        public static double GetSliderValueFromRegressionToleranceValue(double regressionTolearnceValue) {
            if (regressionTolearnceValue < minleft || regressionTolearnceValue > maxRight) {
                throw new System.ArgumentOutOfRangeException();
            }
            
            double k;
            // Undoes the right-half blend: 2.55 gives (0.1-2.55)/(0.1-5.0) = 0.5, then 0.75, so
            // 375. The result is not rounded to an integer, and exactly 0.1 goes to the else
            // branch and yields 250.
            if (regressionTolearnceValue > middle) {
                k = (middle - regressionTolearnceValue) / (middle - maxRight); // k = [0,1]
                k = (k + 1.0) / 2.0;
            }
            else {
                k = (minleft - regressionTolearnceValue) / (minleft - middle); // k = [0,1]
                k = k / 2.0;
            }
            
            return REGRESSION_TOLERANCE_MAX_SLIDER_VALUE * k;
        }
    }
}
