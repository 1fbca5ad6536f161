using System;
using Caliburn.Micro;
using LanviTix.ProgrammingCore.Statements;
using UX.LanviTix.ProcessLayer.Common.General.Utilities;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.Extensions
{
    /// <summary>
    ///     This extensions class contains extensions methods for
    ///     <see cref="IPositionStatement"/> objects and related objects.
    /// </summary>
    public static class PositionStatementExtensions
    {
        #region ConvertSurfaceNormalsToNewBase

        /// <summary>
        ///     Converts the surface normals of the <see cref="IPositionFrame">position frames</see>
        ///     in the position statement to the new base.
        /// </summary>
        /// <param name="positionStatement">The position statement.</param>
        /// <param name="oldBase">The old base.</param>
        public static void ConvertSurfaceNormalsToNewBase(this IPositionStatement positionStatement, IVisualObject oldBase)
        {
            // Converts the normals stored relative to oldBase so that they are relative to the
            // statement's current Base. It does nothing when the property is missing or the base
            // has not changed.
            if (positionStatement == null)
                throw new ArgumentNullException(nameof(positionStatement));

            var baseProperty = positionStatement.GetProperty("Base");

            // The comparison is by reference, so the same base object means there is nothing to
            // convert.
            if (baseProperty == null || baseProperty.Value == oldBase)
                return;

            // A null base stands for the controller's null base, taken in world coordinates.
            var newBaseMatrix = baseProperty.Value == null
                ? RobotHelper.Instance.GetNullBaseInWorld(positionStatement.GetRobotController())
                : ((IRobotFrame)baseProperty.Value).TransformationInWorld;

            var oldBaseMatrix = oldBase == null
                ? RobotHelper.Instance.GetNullBaseInWorld(positionStatement.GetRobotController())
                : oldBase.TransformationInWorld;

            // inverse(newBase) × oldBase maps old-base coordinates to world coordinates and then
            // into the new base. If both bases are equal, this gives the identity.
            var matrixConversion = Matrix.Multiply(newBaseMatrix.Inverse(), oldBaseMatrix);

            foreach (var position in positionStatement.Positions)
            {
                var sNormalLProperty = position.GetProperty(SnapperPropertyNames.SurfaceNormalLPropertyName);
                if (sNormalLProperty != null)
                    sNormalLProperty.Value = Vector3.TransformDirection((Vector3)sNormalLProperty.Value, 
                        matrixConversion);

                var sNormalRProperty = position.GetProperty(SnapperPropertyNames.SurfaceNormalRPropertyName);
                if (sNormalRProperty != null)
                    sNormalRProperty.Value = Vector3.TransformDirection((Vector3)sNormalRProperty.Value,
                        matrixConversion);
            }
        }
        #endregion

        #region Transformation was changed

        /// <summary>
        ///     Gets the object that exposes events for changes (from inside the Create 3D view)
        ///     to the transformations of the position frames of this <see cref="IPositionStatement"/>.
        /// </summary>
        /// <param name="positionStatement">The position statement.</param>
        /// <returns></returns>
        public static EventSetAccessor<IPositionStatement> TransformationHasChanged(
            this IPositionStatement positionStatement)
        {
            if (positionStatement == null)
                throw new ArgumentNullException(nameof(positionStatement));

            // The accessor is scoped to this statement and covers changes to the transformations
            // of all its frames.
            return IoC.Get<IEventAggregator3DTransformationChanging>()?
                      .StatementTransformationHasChanged?.GetAccessor(positionStatement);
        }

        #endregion
    }
}
