/*
 * Contract for reducing PointList into reduced_list within MaxError, returning the index of the
 * last kept point.
 */
namespace UX.LanviTix.ProcessLayer.SplineRegression.Spline
{
    public interface ISplineApproximation
    {
        #region  Interface

        int CalcApproximatingList(Point[] reduced_list, Point[] PointList, ref int LastPoint, double MaxError);

        #endregion
    }
}
