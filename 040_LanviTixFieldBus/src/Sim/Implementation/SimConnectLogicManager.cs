namespace LanviTix.FieldBus.Sim.Implementation
{
    using System.Collections.Generic;
    using System.Linq;

    using LanviTix.FieldBus.Extensions;
    using LanviTix.FieldBus.Interfaces;
    using LanviTix.FieldBus.Sim.Implementation.Extension;
    using LanviTix.FieldBus.Sim.Implementation.Sim.Signal;
    using LanviTix.FieldBus.Sim.Interfaces;

    using TelveVo.Create3D;

    using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

    /// <summary>
    /// The sim connect logic manager.
    /// </summary>
    internal class SimConnectLogicManager : ISimConnectLogicManager
    {
        /// <summary>
        /// The can connect robot with not robot signal.
        /// </summary>
        /// <param name="signalLeft">
        /// The signal left.
        /// </param>
        /// <param name="signalRight">
        /// The signal right.
        /// </param>
        /// <param name="simComponentLeft">
        /// The SimComponentLeft.
        /// </param>
        /// <param name="simComponentRight">
        /// The SimComponentRight.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool CanConnectRobotWithNotRobotSignal(ISignal signalLeft, ISignal signalRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            // A signal is never linked to itself; two signals with the same selection
            // identification are treated as the same signal.
            if (string.Equals(signalLeft.SelectionIdentification, signalRight.SelectionIdentification))
            {
                return false;
            }

            // Either side may be the robot: the check is tried with the left signal as the robot
            // side first, then with the roles swapped, and one passing side is enough to allow the
            // link.
            if (this.CanConnectRobotWithNotRobotSignal(simComponentLeft, signalLeft, signalRight))
            {
                return true;
            }

            if (this.CanConnectRobotWithNotRobotSignal(simComponentRight, signalRight, signalLeft))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The can connect robot with not robot signal.
        /// </summary>
        /// <param name="simComponentA">
        /// The sim component A.
        /// </param>
        /// <param name="signalA">
        /// The signal A.
        /// </param>
        /// <param name="signalB">
        /// The signal B.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool CanConnectRobotWithNotRobotSignal(ISimComponent simComponentA, ISignal signalA, ISignal signalB)
        {
            // Only a component that carries a signal map named after signalA can act as the robot
            // side; without one the answer is false.
            ISignalMap signalMap = this.GetSignalMap(simComponentA, signalA);
            // Refuses a duplicate: the link already exists when the map holds an entry at
            // signalA's index whose external signal name equals signalB's original name.
            return signalMap != null
                   && !signalMap.ConnectedExternalSignals.Any(x => x.Item1 == signalA.GetKrcIndex() && x.Item2.Name == signalB.OriginalName);
        }

        /// <summary>
        /// The can connect two krc signals.
        /// </summary>
        /// <param name="signalLeft">
        /// The signal left.
        /// </param>
        /// <param name="signalRight">
        /// The signal right.
        /// </param>
        /// <param name="simComponentLeft">
        /// The simulation component left.
        /// </param>
        /// <param name="simComponentRight">
        /// The simulation component right.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool CanConnectTwoKrcSignals(
            ISignal signalLeft, 
            ISignal signalRight, 
            ISimComponent simComponentLeft, 
            ISimComponent simComponentRight)
        {
            // Two robot signals on the same component cannot be linked. When both components are
            // null their names compare equal, so the link is refused too.
            if (string.Equals(signalLeft.SelectionIdentification, signalRight.SelectionIdentification) || string.Equals(simComponentLeft?.Name, simComponentRight?.Name))
            {
                return false;
            }

            // Signals that resolve to the same signal map belong to the same controller side and
            // are not linked to each other.
            if (signalLeft.GetSignalMapName() == signalRight.GetSignalMapName())
            {
                return false;
            }

            // Only the right-hand map is searched for an existing port link, so a link recorded
            // solely on the left map is not found here.
            ISignalMap signalMap = this.GetSignalMap(simComponentRight, signalRight);
            // An existing port entry matches on all three parts: right index, left map name and
            // left index.
            if (signalMap != null && signalMap
                               .ConnectedExternalPorts.Any(
                                   x => x.Item1 == signalRight.GetKrcIndex() && x.Item2.Name == signalLeft.GetSignalMapName()
                                                                             && x.Item3 == signalLeft.GetKrcIndex()))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The connect two not robot signals.
        /// </summary>
        /// <param name="helper">
        /// The plug and play helper.
        /// </param>
        /// <param name="signalA">
        /// The signal A.
        /// </param>
        /// <param name="signalB">
        /// The signal B.
        /// </param>
        public void ConnectTwoNotRobotSignals(IPlugAndPlayHelper helper, ISimComponentSignal signalA, ISimComponentSignal signalB)
        {
            // Linking uses the underlying Create3D signals, not the wrappers.
            helper.ConnectSignals(signalA.OriginalSignal, signalB.OriginalSignal);
        }

        /// <summary>
        /// The disconnect robot with not robot signal.
        /// </summary>
        /// <param name="simComponent">
        /// The sim component.
        /// </param>
        /// <param name="connection">
        /// The connection.
        /// </param>
        public void DisconnectRobotWithNotRobotSignal(ISimComponent simComponent, IConnection connection)
        {
            // The map is found through SignalA, and the link is removed by SignalA's index, so
            // SignalA must be the robot side of the connection.
            ISignalMap signalMap = this.GetSignalMap(simComponent, connection.SignalA);
            if (signalMap != null && connection.SignalA.IsKrcSignal)
            {
                signalMap.Disconnect(connection.SignalA.GetKrcIndex());
            }
        }

        /// <summary>
        /// The connect krc robot signals.
        /// </summary>
        /// <param name="signalLeft">
        /// The left signal.
        /// </param>
        /// <param name="signalRight">
        /// The right signal.
        /// </param>
        /// <param name="simComponentLeft">
        /// The left sim component.
        /// </param>
        /// <param name="simComponentRight">
        /// The right sim component.
        /// </param>
        public void ConnectTwoKrcSignals(ISignal signalLeft, ISignal signalRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            // The link is written only into the left map, pointing at the right map's port; the
            // right map receives no reverse entry.
            ISignalMap signalMap = this.GetSignalMap(simComponentLeft, signalLeft);
            if (signalMap != null && signalRight.IsKrcSignal)
            {
                ISignalMap signalMapRight;
                // The right map is taken from the signal itself when it carries one, which avoids
                // a lookup by name on the right component.
                SimComponentKrcSignal signalRightSimComponentKrc = signalRight as SimComponentKrcSignal;
                if (signalRightSimComponentKrc != null && signalRightSimComponentKrc.SignalMap != null)
                {
                    signalMapRight = signalRightSimComponentKrc.SignalMap;
                }
                else
                {
                    signalMapRight = this.GetSignalMap(simComponentRight, signalRight);
                }

                // With both maps present, this links the left index to the right map at the right
                // index.
                signalMap.Connect(signalLeft.GetKrcIndex(), signalMapRight, signalRight.GetKrcIndex());
            }
        }

        /// <summary>
        /// The connect robot with not robot signal.
        /// </summary>
        /// <param name="signalLeft">
        /// The signal left.
        /// </param>
        /// <param name="signalRight">
        /// The signal right.
        /// </param>
        /// <param name="simComponentLeft">
        /// The sim component left.
        /// </param>
        /// <param name="simComponentRight">
        /// The sim component right.
        /// </param>
        public void ConnectRobotWithNotRobotSignal(ISignal signalLeft, ISignal signalRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            // Both directions are attempted; only the direction whose first signal is a robot
            // signal with a map and whose second wraps a Create3D signal makes a link.
            this.ConnectRobotWithNotRobotSignal(simComponentLeft, signalLeft, signalRight);
            this.ConnectRobotWithNotRobotSignal(simComponentRight, signalRight, signalLeft);
        }

        /// <summary>
        /// The connect robot with not robot signal.
        /// </summary>
        /// <param name="simComponent">
        /// The sim component.
        /// </param>
        /// <param name="signalA">
        /// The signal A.
        /// </param>
        /// <param name="signalB">
        /// The signal B.
        /// </param>
        private void ConnectRobotWithNotRobotSignal(ISimComponent simComponent, ISignal signalA, ISignal signalB)
        {
            ISignalMap signalMap = this.GetSignalMap(simComponent, signalA);
            if (signalMap != null && signalA.IsKrcSignal && signalB is ISimComponentSignal simSignal)
            {
                TelveVo.Create3D.ISignal signalOriginal = simSignal.OriginalSignal;
                // A wrapper without an underlying signal is skipped silently rather than linked to
                // null.
                if (signalOriginal != null)
                {
                    signalMap.Connect(signalA.GetKrcIndex(), signalOriginal);
                }
            }
        }

        /// <summary>
        /// The can connect two not robot signals.
        /// </summary>
        /// <param name="helper">
        /// The plug and play helper.
        /// </param>
        /// <param name="signalLeft">
        /// The signal left.
        /// </param>
        /// <param name="signalRight">
        /// The signal right.
        /// </param>
        /// <param name="simComponentLeft">
        /// The SimComponent left.
        /// </param>
        /// <param name="simComponentRight">
        /// The sim component right.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool CanConnectTwoNotRobotSignals(IPlugAndPlayHelper helper, ISignal signalLeft, ISignal signalRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            // Identical identification alone is not enough here; the signals must also be on the
            // same component before the link is refused.
            if (string.Equals(signalLeft.SelectionIdentification, signalRight.SelectionIdentification) && simComponentLeft.IsSameComponent(simComponentRight))
            {
                return false;
            }

            // Both signals must wrap Create3D signals and both components must be known; otherwise
            // the link is refused.
            if (signalLeft is ISimComponentSignal simSignalA
                && signalRight is ISimComponentSignal simSignalB
                && simComponentLeft != null
                && simComponentRight != null)
            {
                IList<ISimInterface> simInterfaces = new List<ISimInterface>();
                IList<TelveVo.Create3D.ISignal> signals = new List<TelveVo.Create3D.ISignal>();
                IList<ISimInterface> signalInterfaces = new List<ISimInterface>();
                // The three lists are filled by the helper; only the collected signals are used to
                // look for an existing link.
                bool conVali = helper.GetSignalConnectionInterface(simSignalA.OriginalSignal, simInterfaces, signals, signalInterfaces);
                // When the helper reports no connection interface, the link is allowed without
                // checking for duplicates.
                return !conVali || signals.All(x => x.Name != simSignalB.OriginalName);
            }

            return false;
        }

        /// <summary>
        /// The disconnect two krc signals.
        /// </summary>
        /// <param name="simComponent">
        /// The sim component.
        /// </param>
        /// <param name="connection">
        /// The connection.
        /// </param>
        public void DisconnectTwoKrcSignals(ISimComponent simComponent, IConnection connection)
        {
            // The map and the index both come from SignalA, so this removes the entry stored on
            // the A-side map at the A port.
            ISignalMap signalMap = this.GetSignalMap(simComponent, connection.SignalA);
            if (signalMap != null && connection.SignalB.IsKrcSignal)
            {
                signalMap.Disconnect(connection.SignalA.GetKrcIndex());
            }
        }

        /// <summary>
        /// The disconnect two not robot signals.
        /// </summary>
        /// <param name="helper">
        /// The plug and play helper.
        /// </param>
        /// <param name="signalA">
        /// The signal A.
        /// </param>
        /// <param name="signalB">
        /// The signal B.
        /// </param>
        public void DisconnectTwoNotRobotSignals(IPlugAndPlayHelper helper, ISimComponentSignal signalA, ISimComponentSignal signalB)
        {
            helper.DisconnectSignals(signalA.OriginalSignal, signalB.OriginalSignal);
        }

        /// <summary>
        /// The get signal map.
        /// </summary>
        /// <param name="component">
        /// The component.
        /// </param>
        /// <param name="signal">
        /// The signal.
        /// </param>
        /// <returns>
        /// The <see cref="ISignalMap"/>.
        /// </returns>
        public ISignalMap GetSignalMap(ISimComponent component, ISignal signal)
        {
            // A quick check for any signal map comes first; a component with none, or a null
            // component, yields null without reading the signal's map name.
            if (component?.Behaviors.Any(x => x is ISignalMap) == true)
            {
                string signalName = signal.GetSignalMapName();
                // Among several maps the one whose name equals the signal's map name is chosen;
                // with no match the result is null.
                return component.Behaviors.FirstOrDefault(x => x is ISignalMap signalMap && signalMap.Name == signalName) as ISignalMap;
            }

            return null;
        }
    }
}
