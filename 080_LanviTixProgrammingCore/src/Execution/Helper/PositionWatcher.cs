/*
 * Keeps a cached joint and Cartesian snapshot of a robot controller and refreshes it only when
 * someone reads it after the controller has changed. The controller's state-change event marks the
 * snapshot stale and tells the owner through the onPositionChanged callback. The Pos and Joints
 * getters rebuild both snapshots from the joint lists on the first read after a change. Start
 * creates and subscribes the watcher, and Dispose unsubscribes it.
 */
using System;
using System.Collections.Generic;
using LanviTix.ProgrammingCore.Conversion;
using BelneVel.KrlInterpreter.MotionExecution;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Execution.Helper
{
    internal class PositionWatcher : IDisposable
    {
        private readonly IRobotController controller;
        private readonly Action onPositionChanged;
        private readonly IList<IJoint> joints;
        /// <summary>
        /// The joint counts are read once here, so joints added to the controller later are not
        /// included in snapshots.
        /// </summary>
        private readonly int jointsCount;
        private readonly IList<IJoint> externalJoints;
        private readonly int externalJointsCount;
        private bool refreshRequired;

        private bool disposed;

        private IE6Pos e6Pos;
        private IE6Axis e6Axis;

        private PositionWatcher(IRobotController controller, Action onPositionChanged)
        {
            this.controller = controller ?? throw new ArgumentNullException(nameof(controller));
            this.onPositionChanged = onPositionChanged ?? throw new ArgumentNullException(nameof(onPositionChanged));

            this.joints = controller.Joints;
            this.jointsCount = this.joints.Count;

            this.externalJoints = this.controller.ExternalJoints;
            this.externalJointsCount = this.externalJoints.Count;

            // Takes the first snapshot right away, so Pos and Joints are valid before any state
            // change occurs.
            SetPosition();

            this.refreshRequired = false;

            this.controller.CurrentStateChange += this.OnCurrentStateChanged;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IE6Pos Pos
        {
            get
            {
                Refresh();
                return this.e6Pos;
            }
        }

        public IE6Axis Joints
        {
            get
            {
                Refresh();
                return this.e6Axis;
            }
        }

        public static PositionWatcher Start(IRobotController controller, Action onPositionChanged)
        {
            return new PositionWatcher(controller, onPositionChanged);
        }

        /// <summary>
        /// Unsubscribes only on the first call. After that, state changes no longer mark the
        /// snapshot stale or call back.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.controller.CurrentStateChange -= this.OnCurrentStateChanged;
            }

            this.disposed = true;
        }

        /// <summary>
        /// Only marks the snapshot stale; the joint values are read later by Refresh. The callback
        /// runs on whatever thread raises the event.
        /// </summary>
        private void OnCurrentStateChanged(object sender, EventArgs e)
        {
            this.refreshRequired = true;
            this.onPositionChanged.Invoke();
        }

        /// <summary>
        /// Rebuilds at most once per burst of changes: three state events followed by two reads of
        /// Pos cause one SetPosition call.
        /// </summary>
        private void Refresh()
        {
            if (!this.refreshRequired)
            {
                return;
            }

            SetPosition();

            this.refreshRequired = false;
        }

        /// <summary>
        /// Copies each joint value into new arrays, so a snapshot does not change when the
        /// controller moves later. Both position objects share these two arrays. The Cartesian
        /// conversion itself waits until a component of Pos is first read.
        /// </summary>
        private void SetPosition()
        {
            double[] robotJoints = new double[this.jointsCount];
            for (int i = 0; i < this.jointsCount; i++)
            {
                robotJoints[i] = this.joints[i].Value;
            }

            double[] externalRobotJoints = new double[this.externalJointsCount];
            for (int i = 0; i < this.externalJointsCount; i++)
            {
                externalRobotJoints[i] = this.externalJoints[i].Value;
            }

            this.e6Axis = new SimJointPosition(robotJoints, externalRobotJoints);

            this.e6Pos = new SimCartesianPosition(robotJoints, externalRobotJoints, this.controller);
        }
    }
}
