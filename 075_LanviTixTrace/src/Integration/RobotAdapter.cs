/*
 * Samples one robot's motion into a flat array of doubles whose layout is fixed by a channel
 * table, and writes recorded joint positions back onto the robot for playback. Building the table
 * sets the index offsets that sampling, derivative and playback code all share; Reset rebuilds the
 * table and clears the stored previous sample. Each RecordValues call reads raw positions, TCP
 * coordinates and optional controller data, then fills velocities, accelerations and accumulated
 * energy by differencing against the previous sample. Tool, base and interpolation mode names are
 * remembered between calls to detect switches.
 */
using LanviTix.ProgrammingCore.Execution;
using Landalia.Trace.Core.Model;
using static Landalia.Trace.Core.Model.ChannelVisualization;
using BelneVel.KrlInterpreter.MotionExecution;
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;
using Color = Landalia.Trace.Core.Model.ChannelVisualization.Color;

namespace LanviTix.Trace.Integration
{
	internal class RobotAdapter
	{
		/// <summary>
		/// A fresh identifier per adapter instance, not derived from the robot.
		/// </summary>
		public Guid RobotId { get; } = Guid.NewGuid();
		public IRobot Robot { get; }
		public string RobotName => Robot.Name;
		private string baseName = string.Empty;
		private string toolName = string.Empty;
		private string ipoMode = string.Empty;
		/// <summary>
		/// Names seen on the previous sample, compared with the current ones to decide whether TCP
		/// speed is recomputed or carried over. They start empty, so the first sample with
		/// non-empty names counts as a change.
		/// </summary>
		private string lastBaseName = string.Empty;
		private string lastToolName = string.Empty;
		private string lastIpoMode = string.Empty;

		public ChannelConfiguration[] Channels { get; private set; }

		/// <summary>
		/// Channel layout set by InitializeChannels: three blocks of JointCount entries for
		/// positions, velocities and accelerations, then six TCP coordinates, TCP speed, TCP
		/// acceleration and the optional channels.
		/// </summary>
		private int robotJointCount;
		private int externalJointCount;
		private int posOffset;
		private int velOffset;
		private int accOffset;

		private int tcpPosOffset;
		public int TcpPositionOffset => tcpPosOffset;

		private int tcpVelIndex;
		private int tcpAccIndex;
		/// <summary>
		/// Null when the matching optional channel was not created; the energy index holds power,
		/// and the index after it holds accumulated energy.
		/// </summary>
		private int? bbraIndex;
		private int? energyConsumptionIndex;
		private int channelCount;

		public bool Is3DVisualizationVisible { get; set; } = true;

		public Landalia.Trace.Core.Model.Serialization.Robot SerializedConfiguration { get; set; }

		public Color ColorOf3DVisualization { get; set; } = new Color(105, 105, 105);

		private int JointCount => robotJointCount + externalJointCount;

		public RobotAdapter(IRobot robot, Landalia.Trace.Core.Model.Serialization.Robot serializedConfiguration)
		{
			Robot = robot;
			SerializedConfiguration = serializedConfiguration;

			// The table is built as if the controller were not initialized, so only joint and TCP
			// channels exist until Reset(true).
			Channels = InitializeChannels(false);
		}

		public bool IsWrapperOf(IRobot robot) => robot == Robot;
		/// <summary>
		/// Matches a component only when it resolves to a robot and that robot is the wrapped
		/// instance.
		/// </summary>
		public bool IsWrapperOf(ISimComponent component) => Helpers.AsRobot(component) is { } robot && IsWrapperOf(robot);

		public void Reset(bool isRcsInitialized)
		{
			// Dropping the buffer makes the next RecordValues use its own sample as the previous
			// one, so derivatives restart instead of differencing against a sample taken under an
			// older layout.
			buffer = null;
			Channels = InitializeChannels(isRcsInitialized);
		}

		public double[] RecordValues(double samplingInterval)
		{
			// Velocities must be computed before the accelerations that use them, and the previous
			// sample must stay in buffer while all four calculations run.
			var currentValues = CollectChannelValues(samplingInterval);

			if (buffer == null)
			{
				// On the first sample the previous values are a copy of the current ones, so
				// position deltas are zero and joint and TCP velocities and accelerations start at
				// zero.
				buffer = currentValues.ToArray();
			}

			CalculateRobotJointVelocities(currentValues, buffer, samplingInterval);
			CalculateExternalJointVelocities(currentValues, buffer, samplingInterval);
			CalculateTcpVelocities(currentValues, buffer, samplingInterval);
			CalculateAggregateEnergyConsumption(currentValues, buffer, samplingInterval);

			// The returned array also becomes the next call's previous sample, so mutating it
			// changes the baseline for the next derivatives.
			buffer = currentValues;

			return currentValues;
		}

		public void RotateRobot(double[] recordedValues)
		{
			// Plays a recorded sample back from the position block only: indices below
			// robotJointCount drive the robot's own joints, and the rest drive external joints.
			for (var i = 0; i < JointCount; i++)
			{
				var posIndex = posOffset + i;
				if (i < robotJointCount)
				{
					Robot.RobotController.Joints[i].Value = recordedValues[posIndex];
				}
				else
				{
					Robot.RobotController.ExternalJoints[i - robotJointCount].Value = recordedValues[posIndex];
				}
			}
		}

		private ChannelConfiguration[] InitializeChannels(bool isRcsInitialized)
		{
			// The counts are re-read here, so the offsets reflect the controller's joints at the
			// time of the call.
			robotJointCount = Robot.RobotController.Joints.Count;
			externalJointCount = Robot.RobotController.ExternalJoints.Count;

			// Example with 6 robot joints and 1 external joint: velOffset 7, accOffset 14,
			// tcpPosOffset 21, tcpVelIndex 27, tcpAccIndex 28, OV_ACT at 29, then power at 30 and
			// energy at 31, for 32 channels.
			posOffset = 0;
			velOffset = posOffset + JointCount;
			accOffset = velOffset + JointCount;

			tcpPosOffset = accOffset + JointCount;
			tcpVelIndex = tcpPosOffset + 6;
			tcpAccIndex = tcpVelIndex + 1;

			channelCount = tcpAccIndex + 1;
			bbraIndex = null;
			energyConsumptionIndex = null;

			// Optional channels are appended after TCP acceleration only when the caller reports
			// the controller initialized, and the OV_ACT channel also needs a motion controller.
			if (isRcsInitialized && Helpers.GetMotionController(Robot) != null)
			{
				bbraIndex = channelCount;
				channelCount += 1;
			}

			// Starting the energy calculation is a side effect of building the table; two slots
			// are reserved, power first and then accumulated energy.
			if (isRcsInitialized && StartEnergyCalculation())
			{
				energyConsumptionIndex = channelCount;
				channelCount += 2;
			}

			var channels = new ChannelConfiguration[channelCount];

			for (int i = 0; i < robotJointCount; i++)
			{
				var joint = Robot.RobotController.Joints[i];
				var unit = GetJointPositionUnit(joint);
				var groupName = Robot.Component.Name;
				var name = joint.Name;

				var index = posOffset + i;
				channels[index] =
					new ChannelConfiguration(index, "channel_group_axis_position", groupName, name, unit ?? "");
				index = velOffset + i;
				channels[index] =
					new ChannelConfiguration(index, "channel_group_axis_velocity", groupName, name, $"{unit}/s");
				index = accOffset + i;
				channels[index] =
					new ChannelConfiguration(index, "channel_group_axis_acceleration", groupName, name,
						$"{unit}/s²");
			}

			for (int i = 0; i < externalJointCount; i++)
			{
				var joint = Robot.RobotController.ExternalJoints[i];
				var unit = GetJointPositionUnit(joint);
				// External joints are grouped under the component that owns their degree of
				// freedom rather than under the robot.
				var groupName = joint.Dof.Component.Name;
				var name = joint.Name;

				var index = posOffset + robotJointCount + i;
				channels[index] = new ChannelConfiguration(index, "channel_group_axis_position", groupName, name,
					unit ?? "");
				index = velOffset + robotJointCount + i;
				channels[index] =
					new ChannelConfiguration(index, "channel_group_axis_velocity", groupName, name, $"{unit}/s");
				index = accOffset + robotJointCount + i;
				channels[index] =
					new ChannelConfiguration(index, "channel_group_axis_acceleration", groupName, name,
						$"{unit}/s²");
			}

			// The first three TCP channels are world coordinates and show a measure line; the next
			// three are the same axes taken from the controller's debug position.
			channels[tcpPosOffset] = new ChannelConfiguration(tcpPosOffset, "channel_group_tcp_position_world",
				Robot.Component.Name, "X", "mm",
				isShowMeasureLine: true);
			channels[tcpPosOffset + 1] = new ChannelConfiguration(tcpPosOffset + 1,
				"channel_group_tcp_position_world", Robot.Component.Name, "Y", "mm",
				isShowMeasureLine: true);
			channels[tcpPosOffset + 2] = new ChannelConfiguration(tcpPosOffset + 2,
				"channel_group_tcp_position_world", Robot.Component.Name, "Z", "mm",
				isShowMeasureLine: true);

			channels[tcpPosOffset + 3] = new ChannelConfiguration(tcpPosOffset + 3, "channel_group_tcp_position",
				Robot.Component.Name, "X",
				"mm");
			channels[tcpPosOffset + 4] = new ChannelConfiguration(tcpPosOffset + 4, "channel_group_tcp_position",
				Robot.Component.Name, "Y",
				"mm");
			channels[tcpPosOffset + 5] = new ChannelConfiguration(tcpPosOffset + 5, "channel_group_tcp_position",
				Robot.Component.Name, "Z",
				"mm");

			channels[tcpVelIndex] = new ChannelConfiguration(tcpVelIndex, "channel_group_tcp_velocity",
				Robot.Component.Name, "channel_tcp_velocity", "mm/s");
			channels[tcpAccIndex] = new ChannelConfiguration(tcpAccIndex, "channel_group_tcp_acceleration",
				Robot.Component.Name, "channel_tcp_acceleration", "mm/s²");

			if (bbraIndex is { } bbraIdx)
			{
				channels[bbraIdx] = new ChannelConfiguration(bbraIdx, "channel_group_bbra",
					Robot.Component.Name, "OV_ACT", "%");
			}
			if (energyConsumptionIndex is { } ecIdx)
			{
				channels[ecIdx] = new ChannelConfiguration(ecIdx, "channel_group_power_consumption",
					Robot.Component.Name, "channel_power_consumption", "W");
				ecIdx += 1;
				channels[ecIdx] = new ChannelConfiguration(ecIdx, "channel_group_energy_consumption",
					Robot.Component.Name, "channel_energy_consumption", "Wh");
			}

			return channels;
		}

		private bool StartEnergyCalculation()
		{
			// ec starts at -1, so the method reports failure when there is no motion controller.
			// Success requires both the init call and the start call to leave the code at 0.
			const int ecSuccess = 0;
			var ec = -1;
			if (Helpers.GetMotionController(Robot) is { } motionController)
			{
				int any = default;
				motionController.InitEnergyCalculation(ref ec, ref any);
				if (ec == ecSuccess)
				{
					motionController.StartEnergyCalculation(1, ref ec);
				}
			}

			return ec == ecSuccess;
		}

		private static string GetJointPositionUnit(IJoint joint)
		{
			// Translational axes report millimetres and rotational ones degrees. Anything else
			// gets a question mark, which then also prefixes the velocity and acceleration units.
			return joint.Dof.JogDegreeOfFreedom switch
			{
				DegreeOfFreedom.TransX => "mm",
				DegreeOfFreedom.TransY => "mm",
				DegreeOfFreedom.TransZ => "mm",
				DegreeOfFreedom.RotX => "°",
				DegreeOfFreedom.RotY => "°",
				DegreeOfFreedom.RotZ => "°",
				_ => "?"
			};
		}

		private double[] CollectChannelValues(double samplingInterval)
		{
			int ec = default;
			int statusIndicatorNumber = default;
			EnergyConsumption ec3 = default;


			// Velocity, acceleration and accumulated energy slots are left at zero here;
			// RecordValues fills them from the previous sample.
			var values = new double[channelCount];

			for (var i = 0; i < JointCount; i++)
			{
				var posIndex = posOffset + i;
				var velIndex = velOffset + i;
				var accIndex = accOffset + i;

				var value = i < robotJointCount ? Robot.RobotController.Joints[i].Value : Robot.RobotController.ExternalJoints[i - robotJointCount].Value;
				values[posIndex] = value;
				values[velIndex] = 0;
				values[accIndex] = 0;
			}

			var executor = Robot.Component.GetKrlExecutor();

			var robotDebugData = executor.RobotDebugScope.RobotData;
			// These names feed the change detection in CalculateTcpVelocities.
			toolName = robotDebugData.SimToolName;
			baseName = robotDebugData.SimBaseName;
			ipoMode = robotDebugData.IpoMode;

			// World TCP comes from the tool whose name matches the debug data's tool name. If no
			// tool matches, the current base frame multiplied by the TCP frame is used.
			var bcp = Robot.RobotController.Tools.FirstOrDefault(t => t.Name == toolName)?.TransformationInWorld ??
					   Robot.RobotController.CurrentBaseInWorld * Robot.RobotController.ToolCenterPoint;
			values[tcpPosOffset] = bcp.Px;
			values[tcpPosOffset + 1] = bcp.Py;
			values[tcpPosOffset + 2] = bcp.Pz;

			// The debug position is used only when all three coordinates are present; otherwise
			// the world coordinates fill in, so the speed channel always has values to difference.
			if ((robotDebugData.Position.X, robotDebugData.Position.Y, robotDebugData.Position.Z) is ({ } x, { } y, { } z))
			{
				values[tcpPosOffset + 3] = x;
				values[tcpPosOffset + 4] = y;
				values[tcpPosOffset + 5] = z;
			}
			else
			{
				values[tcpPosOffset + 3] = bcp.Px;
				values[tcpPosOffset + 4] = bcp.Py;
				values[tcpPosOffset + 5] = bcp.Pz;
			}

			// Velocity and acceleration is calculated later
			values[tcpVelIndex] = 0;
			values[tcpAccIndex] = 0;

			if (Helpers.GetMotionController(Robot) is { } motionController)
			{
				if (bbraIndex is { } bbraIdx)
				{
					IList<double> result = new List<double>();
					// Only the first element of the returned list is stored.
					motionController.GetMotionData("OV_ACT", out ec, out statusIndicatorNumber, out result);
					values[bbraIdx] = result[0];
				}

				if (energyConsumptionIndex is { } ecIdx)
				{
					motionController.GetEnergyConsumption(0, ref ec,
						ref ec3);
					// The reported energy divided by the sampling interval gives the power
					// channel; the accumulated energy slot is filled later by
					// CalculateAggregateEnergyConsumption.
					values[ecIdx] = ec3.TotalConsumedEnergy / samplingInterval;
				}
			}

			return values;
		}

		/// <summary>
		/// Previous sample, null until the first RecordValues after construction or Reset.
		/// </summary>
		private double[] buffer;

		private void CalculateRobotJointVelocities(double[] currentValues, double[] previousValues,
			double samplingInterval)
		{
			CalculateJointVelocities(currentValues, previousValues, robotJointCount, 0, samplingInterval);
		}

		private void CalculateExternalJointVelocities(double[] currentValues, double[] previousValues,
			double samplingInterval)
		{
			CalculateJointVelocities(currentValues, previousValues, externalJointCount, robotJointCount, samplingInterval);
		}

		/// <summary>
		/// Uses backward differences. Example: position 10 then 10.5 over 0.1 s gives velocity 5,
		/// and if the previous velocity was 3, acceleration is (5 - 3) / 0.1 = 20.
		/// </summary>
		private void CalculateJointVelocities(double[] currentValues, double[] previousValues, int numberOfJoints,
			int indexOffset, double samplingInterval)
		{
			for (var i = 0; i < numberOfJoints; i++)
			{
				var posIndex = posOffset + indexOffset + i;
				var velIndex = velOffset + indexOffset + i;
				var accIndex = accOffset + indexOffset + i;

				var velocity = (currentValues[posIndex] - previousValues[posIndex]) / samplingInterval;
				currentValues[velIndex] = velocity;
				var acceleration = (velocity - previousValues[velIndex]) / samplingInterval;
				currentValues[accIndex] = acceleration;
			}
		}

		private void CalculateTcpVelocities(double[] currentValues, double[] previousValues, double samplingInterval)
		{
			// If we have a compound move and the tool or base has changed,
			// this lead to zero speed. Therefore take the old speed, when the tool or base has changed.
			if (toolName == lastToolName && baseName == lastBaseName && ipoMode == lastIpoMode)
			{
				// Speed is the length of the debug-position displacement divided by the interval;
				// for example, a move of 3, 4, 0 mm in 0.01 s gives 500 mm/s.
				var deltaX = currentValues[tcpPosOffset + 3] - previousValues[tcpPosOffset + 3];
				var deltaY = currentValues[tcpPosOffset + 4] - previousValues[tcpPosOffset + 4];
				var deltaZ = currentValues[tcpPosOffset + 5] - previousValues[tcpPosOffset + 5];
				var velocity = Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ) / samplingInterval;
				currentValues[tcpVelIndex] = velocity;
				var acceleration =
					(velocity - previousValues[tcpVelIndex]) /
					samplingInterval;
				currentValues[tcpAccIndex] = acceleration;
			}
			else
			{
				// take the last values
				currentValues[tcpVelIndex] = previousValues[tcpVelIndex];
				currentValues[tcpAccIndex] = previousValues[tcpAccIndex];
			}

			// Stored after either branch, so a switch causes a carry-over only on the one sample
			// where it occurs.
			lastToolName = toolName;
			lastBaseName = baseName;
			lastIpoMode = ipoMode;
		}

		private void CalculateAggregateEnergyConsumption(double[] currentValues, double[] previousValues,
			double samplingInterval)
		{
			const double secondsPerHour = 3600;
			if (energyConsumptionIndex is { } idx)
			{
				var powerConsumption = idx;
				var energyConsumption = idx + 1;
				// Power times interval gives watt-seconds, and dividing by 3600 yields watt-hours;
				// for example, 360 W over 0.1 s adds 0.01 Wh to the previous total.
				var hours = (currentValues[powerConsumption] * samplingInterval) / secondsPerHour;
				var totalEnergyConsumption = previousValues[energyConsumption] + hours;
				currentValues[energyConsumption] = totalEnergyConsumption;
			}
		}
	}
}
