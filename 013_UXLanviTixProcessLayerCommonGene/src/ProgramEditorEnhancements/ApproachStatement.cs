/*
 * Keeps the motion statements of an approach move and its pattern segments in step, in both
 * directions. FillWithPattern writes the segments into the statements in reverse order, so the
 * last segment lands on the first statement, which moves point-to-point. Verify reads the
 * statements in the same reversed way and copies edited velocities back into the segments. A
 * segment's velocity is stored one statement later, on the statement filled from the previous
 * segment; the first segment's velocity goes to the parent process application's approach point
 * speed. Handlers are detached around each write so that a write does not trigger another fill or
 * check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.Utils.Utilities;
using Landalia.TechnologyCore;

using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement;
using UX.LanviTix.ProcessLayer.Common.General.Utilities;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Utilities;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements
{
    public class ApproachStatement : ApproachDepartStatementBase
    {
        public override string IconName => PathHelper.GetIconPathAbsolute(GetType(), @"General/sApproach.svg");

        public override string PatternPropertyName => ProcessScopeStatement<IProcessApplicationStatement>.APPROACH_PATTERN;
        public override string StatementText => "Approach";

        /// <summary>
        /// Subscription created in SetStatement to PathVelocity changes on the reference position
        /// statement and disposed in OnRemove.
        /// </summary>
        private IDisposable _velocityChangedObservable;

        public override void OnRemove()
        {
            base.OnRemove();
            _velocityChangedObservable?.Dispose();
        }

        public override void SetStatement(IStatement statement)
        {
            base.SetStatement(statement);
            // Without a programs observer the field stays null, and the null-conditional dispose
            // in OnRemove allows for that.
            _velocityChangedObservable = ProgramsObserver?.StatementPropertyChangedObservable
                .Where(x => x.Statement == ReferencePositionStatement && x.Property.Name == "PathVelocity")
                .Subscribe(eventArgs => { VerifyAndCheckForPatternUserDefined(); });
        }

        public override bool Verify()
        {
            // When the pre-checks already decide the outcome, that result is returned without
            // walking the pattern.
            if (VerifyInitAndPreChecks(out var existingStatements, out var pattern, out var referencePosition, out var countExistingStatements,
                    out var intermediaryResult)) return intermediaryResult.Value;

            IPositionStatement lastPositionStatement = null;
            var lastTransformationReferencePosition = referencePosition.TransformationInReference;

            var count = 0;
            foreach (var segment in pattern)
            {
                // Segments are matched from the end: with 3 statements, segment 0 pairs with
                // statement 2 and segment 2 with statement 0.
                var existingLinStatement = existingStatements.ElementAt(countExistingStatements - 1 - count);

                if (!CommonPartOfVerify(existingLinStatement, segment, lastTransformationReferencePosition, referencePosition,
                        out var newMotionStatement, out var newTransformationReferencePosition)) return false;

                // The check uses the statement matched to the previous segment; on the first pass
                // that is null, so VerifySpeed falls back to the approach point speed.
                VerifySpeed(lastPositionStatement, segment);

                lastPositionStatement = newMotionStatement;
                lastTransformationReferencePosition = newTransformationReferencePosition;
                count++;
            }

            return true;
        }

        protected override void FillWithPattern(ApproachDepartPattern pattern, IList<InlineFormMotionStatement> positionStatements,
            IPositionFrame refrerencePosition)
        {
            if (pattern == null || positionStatements == null || refrerencePosition == null) return;
            IPositionStatement lastExistingPositionStatement = null;
            var lastTransformationReferencePosition = refrerencePosition.TransformationInReference;
            double? lastFilledInVelocity = null;

            // Segment i is written to index Count - 1 - i, the same order Verify reads, and the
            // segment that lands on index 0 is flagged as the first position.
            var count = pattern.Count - 1;
            foreach (var segment in pattern)
            {
                // Removing the handler before re-adding it keeps a single subscription across
                // repeated fills and stops the writes below from firing FillOnEvent.
                segment.LengthOrVelocityValuesChanged -= FillOnEvent;

                var positionStatement = positionStatements[count];
                FillMotionStatementWithBasicInformation(segment, ref lastTransformationReferencePosition, refrerencePosition,
                    positionStatement,
                    count == 0);
                // With 3 segments, segment 1's velocity lands on index 2 and segment 2's on index
                // 1. StatementSpeedChanged is detached during the write so the value is not copied
                // straight back.
                if (lastExistingPositionStatement.IsNotNullAndIsValid())
                {
                    var pathVelocityProperty = lastExistingPositionStatement.GetProperty("PathVelocity");
                    if (pathVelocityProperty != null)
                    {
                        pathVelocityProperty.PropertyChanged -= StatementSpeedChanged;
                        pathVelocityProperty.Value = segment.Velocity;
                        pathVelocityProperty.PropertyChanged += StatementSpeedChanged;
                    }
                }
                else
                {
                    // This branch runs on the first segment, where the previous statement is still
                    // null; the velocity becomes the approach point speed after the loop.
                    lastFilledInVelocity = segment.Velocity;
                }
                lastExistingPositionStatement = positionStatement;
                count--;

                segment.LengthOrVelocityValuesChanged += FillOnEvent;
            }

            if (lastFilledInVelocity != null) SetVelocityForApproachPoint(lastFilledInVelocity.Value);
        }

        /// <summary>
        /// The first position always moves point-to-point; later positions use Circ for Circ and
        /// Lin for every other kind.
        /// </summary>
        protected override Motion GetMotion(MotionKind motionKind, bool firstPosition)
        {
            switch (motionKind)
            {
                case MotionKind.Circ:
                    return firstPosition ? Motion.Ptp : Motion.Circ;
                case MotionKind.Classic:
                    return firstPosition ? Motion.Ptp : Motion.Lin;
            }

            return firstPosition ? Motion.Ptp : Motion.Lin;
        }

        protected override void StatementSpeedChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var prop = sender as IProperty;
            if (prop == null) return;
            var statement = prop.Container as IStatement;
            if (statement == null) return;
            var indexOfStatementThatWasChanged = Statements.IndexOf(statement);
            // Index 0 carries no segment velocity and would map to Pattern[Count], which is out of
            // range.
            if (indexOfStatementThatWasChanged == 0) return;
            if (Pattern.Count == 0 || indexOfStatementThatWasChanged < 0 || indexOfStatementThatWasChanged >= Pattern.Count) return;
            // Statement index j holds segment Count - j's velocity, so with 3 segments index 1
            // maps to segment 2.
            VerifySpeed(prop.Container, Pattern[Pattern.Count - indexOfStatementThatWasChanged]);
        }

        private void SetVelocityForApproachPoint(double velocity)
        {
            var parentScope = ParentScope;
            if (parentScope.IsNotNullAndIsValid() &&
                parentScope is IProcessScopeStatement)
                (parentScope as IProcessScopeStatement).ProcessApplicationStatement.SpeedForApproachPoint = velocity;
        }

        private void VerifySpeed(IPropertyContainer previousExistingLinStatement, ApproachDepartPatternSegment patternSegment)
        {
            // Speed stays null, and the segment is left unchanged, when no PathVelocity or process
            // application is available.
            double? speed = null;
            if (previousExistingLinStatement.IsNotNullAndIsValid())
            {
                var velocityProp = previousExistingLinStatement.GetProperty("PathVelocity");
                if (velocityProp != null) speed = (double)velocityProp.Value;
            }
            else
            {
                var parentScope = ParentScope;
                if (parentScope.IsNotNullAndIsValid() &&
                    parentScope is IProcessScopeStatement)
                    speed = (parentScope as IProcessScopeStatement).ProcessApplicationStatement?.SpeedForApproachPoint;
            }

            // Differences within verificationTolerance are ignored; FillOnEvent is detached so the
            // segment update does not refill the statements.
            if (!speed.HasValue || Math.Abs(speed.Value - patternSegment.Velocity) <= verificationTolerance) return;
            patternSegment.LengthOrVelocityValuesChanged -= FillOnEvent;
            patternSegment.Velocity = speed.Value;
            patternSegment.LengthOrVelocityValuesChanged += FillOnEvent;
        }
    }
}
