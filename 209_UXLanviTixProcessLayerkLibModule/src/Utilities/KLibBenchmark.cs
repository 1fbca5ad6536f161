/*
 * Benchmarks the kLib distance calculator against a named VC collision detector by sweeping one
 * robot joint across its range. At each joint position, both run the same query, timed one after
 * the other. The query is a minimum distance, or only a collision state when onlyCollisionChecking
 * is set. Both results and both times go to the message service. If askForContinue is set, each
 * step waits for the user, who can stop the sweep.
 */
using Caliburn.Micro;
using LANDALIA.klib.kdist;
using LANDALIA.klib.kkin;
using LANDALIA.klib.kqhull;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.Manager;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using TelveVo.UX.Shared.MenuCommands.CollisionDetection;

namespace UX.LanviTix.ProcessLayer.kLibModules.Utilities
{
    [ExcludeFromCodeCoverage] //This class justs serves for benchmarking and should not be used in the program
    public static class KLibBenchmark
    {
        public static void BenchmarkKLibVsVcCollisionDetectors(string collisionDetectorName, string robotName, int axisIndex, int steps, bool onlyCollisionChecking, double tolerance, bool askForContinue, int vcMaxDistance)
        {
            // Get kLib Distance Calculator
            var calculator = IoC.Get<IKLibDistanceCalculatorManager>().CalculatorForAll;
            // Get VC Collision Detector
            var vcComparisonDetector = IoC.Get<IDetectorManager>().AllDetectors.First(x => x.Name == collisionDetectorName);
            // The tolerance is set only on the VC detector, not on the kLib calculator.
            vcComparisonDetector.Tolerance = tolerance;
            // Get robot joints
            var robotJoints = IoC.Get<IApplication>().World.Components.First(x => x.Name == robotName).GetRobot().Controller.Joints;

            // axisIndex is zero-based, so it must be below the joint count.
            if (axisIndex >= robotJoints.Count)
            {
                IoC.Get<IMessageService>().AppendMessage($"Axis index ({axisIndex}) exceeds the number of robot axis.", MessageLevel.Debug);
                return;
            }
            // The step size is (Max − Min) / steps. For example, Min −180, Max 180 and steps 36
            // give 10° steps: −180, −170, …, 170. Max itself is never tested because the condition
            // is strict.
            for (var x = robotJoints[axisIndex].MinValue; x < robotJoints[axisIndex].MaxValue; x += (robotJoints[axisIndex].MaxValue - robotJoints[axisIndex].MinValue) / steps)
            {
                // Moving the joint changes the pose that both queries read.
                robotJoints[axisIndex].Value = x;

                double distance = 0;
                bool collisionState = false;
                double kLibTime = 0;
                double vcTime = 0;
                bool hasCollision = false;
                double vcDistance = 0;
                var sw = new Stopwatch();
                string message = "";
                sw.Start();
                if (!onlyCollisionChecking)
                {
                    distance = calculator.calcDistance();
                }
                else
                {
                    collisionState = calculator.determineCollisionState();
                }
                sw.Stop();
                // Stopwatch.Frequency / 1,000,000 is the number of ticks per microsecond, so the
                // result is in microseconds. For example, 10,000,000 Hz gives 10 ticks per µs, so
                // 2500 ticks is 250 µs.
                kLibTime = (1.0 * sw.ElapsedTicks / (Stopwatch.Frequency / (1000L * 1000L)));
                sw.Restart();
                var _collisionResults = new List<ICollisionRecord>();
                if (!onlyCollisionChecking)
                {
                    // Records are sorted by ascending distance, so the first record is the closest
                    // pair within vcMaxDistance.
                    _collisionResults = vcComparisonDetector.TestMinimumDistance(vcMaxDistance).OrderBy(record => record.Distance).ToList();
                }
                else
                {
                    _collisionResults = vcComparisonDetector.TestOneCollision().ToList();
                }

                sw.Stop();
                vcTime = (1.0 * sw.ElapsedTicks / (Stopwatch.Frequency / (1000L * 1000L)));
                if (!onlyCollisionChecking)
                {
                    // This assumes the VC query returned at least one record.
                    var collisionRecord = _collisionResults[0];
                    // A negative VC distance is shown as 0.
                    vcDistance = collisionRecord.Distance < 0 ? 0 : collisionRecord.Distance;
                    message = $"kLib: {Math.Round(distance, 3)} mm VC: {Math.Round(vcDistance, 3)} mm kLib: {Math.Round((kLibTime / 1000), 2)} ms VC: {Math.Round((vcTime / 1000), 2)} ms";
                }
                else
                {
                    // Any returned record counts as a collision.
                    hasCollision = _collisionResults.Count > 0;
                    message = $"kLib: {collisionState} VC: {hasCollision} kLib: {Math.Round((kLibTime / 1000), 2)} ms VC: {Math.Round((vcTime / 1000), 2)} ms";
                }
                // Axes are shown one-based, so axisIndex 0 prints as A1.
                IoC.Get<IMessageService>().AppendMessage(message + $" A{axisIndex + 1} {Math.Round(x, 2)}°", MessageLevel.Debug, true);
                // The dialog appears only when askForContinue is true. Cancel ends the sweep and
                // OK moves to the next step.
                if (askForContinue && VcMessageBox.Show(message + $"\nA{axisIndex + 1} {Math.Round(x, 2)}°", "continue?", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    break;
                }
            }
        }
    }
}
