/*
 * Keeps a depart move's motion statements and its pattern segments in step, in plain forward
 * order: segment i fills and is checked against statement i. Each statement carries its own
 * segment's velocity in PathVelocity. FillWithPattern writes geometry and velocity into the
 * statements, while Verify and StatementSpeedChanged copy edited velocities back into the
 * segments. Handlers are detached around each write so that an update on one side does not bounce
 * back to the other.
 */
using System.Collections.Generic;
using System.Linq;
using System;

using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.Utils.Utilities;
using Landalia.TechnologyCore;

using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement;
using UX.LanviTix.ProcessLayer.Shared.Utilities;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements
{
    public class DepartStatement : ApproachDepartStatementBase
    {
        public override string IconName => PathHelper.GetIconPathAbsolute(GetType(), @"General/sDepart.svg");

        public override string PatternPropertyName => ProcessScopeStatement<IProcessApplicationStatement>.DEPART_PATTERN;
        public override string StatementText => "Depart";

        public override bool Verify()
        {
            if (VerifyInitAndPreChecks(out var existingStatements, out var pattern, out var referencePosition, out var countExistingStatements,
                    out var intermediaryResult)) return intermediaryResult.Value;

            var lastTransformationReferencePosition = referencePosition.TransformationInReference;
            var count = 0;
            foreach (var segment in pattern)
            {
                // Pairing runs forward: segment 0 with statement 0, segment 1 with statement 1,
                // and so on.
                var existingLinStatement = existingStatements.ElementAt(count);

                if (!CommonPartOfVerify(existingLinStatement, segment, lastTransformationReferencePosition, referencePosition,
                        out var newMotionStatement, out var newTransformationReferencePosition)) return false;

                // Unlike the approach move, each segment's speed is read from its own statement.
                VerifySpeed(newMotionStatement, segment);
                lastTransformationReferencePosition = newTransformationReferencePosition;
                count++;
            }

            return true;
        }

        protected override void FillWithPattern(ApproachDepartPattern pattern, IList<InlineFormMotionStatement> positionStatements, IPositionFrame refrerencePosition)
        {
            if (pattern == null || positionStatements == null || refrerencePosition == null) return;
            var lastTransformationReferencePosition = refrerencePosition.TransformationInReference;
            var count = 0;
            foreach (var segment in pattern)
            {
                segment.LengthOrVelocityValuesChanged -= FillOnEvent;

                var motionStatement = positionStatements[count];
                FillMotionStatementWithBasicInformation(segment, ref lastTransformationReferencePosition, refrerencePosition, motionStatement);
                // The PathVelocity property is created as a double when the statement lacks one,
                // so each filled statement carries its segment's velocity.
                var pathVelocityProperty = motionStatement.GetProperty("PathVelocity") ?? motionStatement.CreateProperty<double>("PathVelocity");
                if (pathVelocityProperty != null)
                {
                    // StatementSpeedChanged is detached during the write so the value is not
                    // copied back into the segment.
                    pathVelocityProperty.PropertyChanged -= StatementSpeedChanged;
                    pathVelocityProperty.Value = segment.Velocity;
                    pathVelocityProperty.PropertyChanged += StatementSpeedChanged;
                }

                count++;

                segment.LengthOrVelocityValuesChanged += FillOnEvent;
            }
        }

        /// <summary>
        /// A departure has no point-to-point start: firstPosition is ignored, giving Circ for Circ
        /// and Lin for every other kind.
        /// </summary>
        protected override Motion GetMotion(MotionKind motionKind, bool firstPosition)
        {
            switch (motionKind)
            {
                case MotionKind.Circ:
                    return Motion.Circ;
                case MotionKind.Classic:
                    return Motion.Lin;
            }

            return Motion.Lin;
        }

        protected override void StatementSpeedChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var prop = sender as IProperty;
            if (prop == null) return;
            var statement = prop.Container as IStatement;
            if (statement == null) return;
            var indexOfStatementThatWasChanged = Statements.IndexOf(statement);
            // Statements that are past the last segment, or not in Statements at all, have no
            // segment to update.
            if (Pattern.Count == 0 || indexOfStatementThatWasChanged < 0 || indexOfStatementThatWasChanged >= Pattern.Count) return;
            VerifySpeed(prop.Container, Pattern[indexOfStatementThatWasChanged]);
        }

        private void VerifySpeed(IPropertyContainer existingLinStatement, ApproachDepartPatternSegment patternSegment)
        {
            // Returns early unless IsNotNullAndIsValid passes for the statement together with the
            // segment, or when the statement has no PathVelocity.
            if (!existingLinStatement.IsNotNullAndIsValid(patternSegment)) return;
            var velocityProp = existingLinStatement.GetProperty("PathVelocity");
            if (velocityProp == null) return;
            var speed = (double) velocityProp.Value;

            // Differences within verificationTolerance are ignored; FillOnEvent is detached around
            // the assignment so the segment update does not refill the statements.
            if (Math.Abs(speed - patternSegment.Velocity) <= verificationTolerance) return;
            patternSegment.LengthOrVelocityValuesChanged -= FillOnEvent;
            patternSegment.Velocity = speed;
            patternSegment.LengthOrVelocityValuesChanged += FillOnEvent;
        }
    }
}
