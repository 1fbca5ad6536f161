/*
 * Models a robot pose's configuration as two optional bytes: a status byte whose three low bits
 * are flags, and a turn byte whose six low bits each mark an axis as negative. Each byte carries a
 * defined flag, so Undefined (the default value) differs from an explicit 0 in equality and
 * hashing. StatusByte converts between its value, the simulator's configuration strings such as
 * "110", and the position of such a string in a controller's list. TurnByte is derived from joint
 * signs, and it is also used to wrap joint angles into the half-range its bits select.
 * StatusAndTurn pairs the two bytes, builds them from controllers, positions or motion targets,
 * and formats them as "S x T y".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.DataModel;
using BelneVel.KrlInterpreter.MotionExecution;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion
{
	/// <summary>
	/// Represents the pair of integers constituting the status axes.
	/// </summary>
	public struct StatusAndTurn : IEquatable<StatusAndTurn>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StatusAndTurn"/> struct.
		/// </summary>
		/// <param name="status">The status part of the instance.</param>
		/// <param name="turn">The turn part of the instance.</param>
		public StatusAndTurn(byte status, byte turn)
			: this()
		{
			// The byte overload always produces two defined parts; use the StatusByte/TurnByte
			// overload to keep either part undefined.
			Status = new StatusByte(status);
			Turn = new TurnByte(turn);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusAndTurn"/> struct.
		/// </summary>
		/// <param name="status">The status part of the instance.</param>
		/// <param name="turn">The turn part of the instance.</param>
		public StatusAndTurn(StatusByte status, TurnByte turn)
			: this()
		{
			Status = status;
			Turn = turn;
		}

		/// <summary>
		/// The default struct has both parts with defined false, so IsUndefined is true.
		/// </summary>
		public static StatusAndTurn Undefined { get; } = default(StatusAndTurn);

		public StatusByte Status { get; }

		public TurnByte Turn { get; }

		/// <summary>
		/// True only when both parts are undefined; a pair with just one part set still counts as
		/// defined.
		/// </summary>
		public bool IsUndefined => Status.IsUndefined && Turn.IsUndefined;

		/// <summary>
		/// Builds text such as "S 6 T 35". A part is left out when it is undefined, the separating
		/// space appears only when both parts are present, and a fully undefined pair gives an
		/// empty string.
		/// </summary>
		public string LandaliaRrsConfiguration
		{
			get
			{
				if (IsUndefined)
				{
					return string.Empty;
				}

				var builder = new StringBuilder(20);
				if (!Status.IsUndefined)
				{
					// Invariant formatting keeps the digits independent of the current culture.
					builder.Append(FormattableString.Invariant($"S {Status.Value}"));
				}

				if (!Turn.IsUndefined)
				{
					if (builder.Length > 0)
					{
						builder.Append(" ");
					}

					builder.Append(FormattableString.Invariant($"T {Turn.Value}"));
				}

				return builder.ToString();
			}
		}

		public static StatusAndTurn FromController(IRobotController robotController)
		{
			StatusByte status = StatusByte.FromController(robotController);
			// The turn bits come from the sign of the controller's first six joints.
			TurnByte turn = TurnByte.FromJoints(robotController.Joints);
			return new StatusAndTurn(status, turn);
		}

		public static StatusAndTurn FromPosition(IPos position)
		{
			// A missing S or T becomes Undefined instead of 0, so the later checks on each part
			// can skip it.
			StatusByte status = position.S.HasValue ? new StatusByte((byte)position.S.Value) : StatusByte.Undefined;
			TurnByte turn = position.T.HasValue ? new TurnByte((byte)position.T.Value) : TurnByte.Undefined;
			return new StatusAndTurn(status, turn);
		}

		public static StatusAndTurn FromPosition(IKrlPos position)
		{
			StatusByte status = position.S.HasValue ? new StatusByte((byte)position.S.Value) : StatusByte.Undefined;
			TurnByte turn = position.T.HasValue ? new TurnByte((byte)position.T.Value) : TurnByte.Undefined;
			return new StatusAndTurn(status, turn);
		}

		public static StatusAndTurn FromPosition(IPositionFrame position)
		{
			// The position's own controller supplies the configuration list and the palletizing
			// check.
			StatusByte status = StatusByte.FromSimConfigurationIndex(position.Configuration, position.Controller);
			TurnByte turn = TurnByte.FromJoints(position.InternalJointValues);
			return new StatusAndTurn(status, turn);
		}

		public static StatusAndTurn FromTarget(IMotionTarget target)
		{
			// The target's configuration index is resolved against its own robot controller.
			StatusByte status = StatusByte.FromSimConfigurationIndex(target.CurrentConfiguration, target.RobotController);
			TurnByte turn = TurnByte.FromJoints(target.GetAllJointValues());
			return new StatusAndTurn(status, turn);
		}

		public bool Equals(StatusAndTurn other)
		{
			return Status.Equals(other.Status) && Turn.Equals(other.Turn);
		}

		public static bool operator ==(StatusAndTurn left, StatusAndTurn right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(StatusAndTurn left, StatusAndTurn right)
		{
			return !left.Equals(right);
		}

		public override bool Equals(object obj)
		{
			return obj is StatusAndTurn statusAndTurn && Equals(statusAndTurn);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Both halves include their defined flag, so Undefined and an explicit 0 usually
				// hash differently.
				return Status.GetHashCode() * 397 ^ Turn.GetHashCode();
			}
		}

		public override string ToString()
		{
			return IsUndefined
				? "Undefined"
				: LandaliaRrsConfiguration;
		}
	}

	/// <summary>
	/// The status byte.
	/// </summary>
	public struct StatusByte : IEquatable<StatusByte>
	{
		/// <summary>
		/// default gives defined false and Value 0.
		/// </summary>
		private static readonly StatusByte UndefinedValue = default(StatusByte);

		/// <summary>
		/// Built through the implicit int conversion, so it is a defined 2;
		/// FromSimConfigurationIndex returns it for every palletizing controller, whatever the
		/// index.
		/// </summary>
		public static StatusByte PalletizerConstantStatus { get; } = 2;

		/// <summary>
		/// False only for default instances; every constructor and conversion path sets it true.
		/// </summary>
		private readonly bool defined;

		public StatusByte(byte value)
			: this()
		{
			Value = value;
			defined = true;
		}

		public static StatusByte Undefined => UndefinedValue;

		public byte Value { get; }

		/// <summary>
		/// Gets the <see cref="Value"/> in Base2. 3 bits.
		/// </summary>
		public string BinaryRepresentation => Convert.ToString(Value, 2).PadLeft(3, '0');

		public bool IsUndefined => !defined;

		/// <summary>
		/// Bit 0. For example, Value 6 (110) gives this flag false, and the two flags below true.
		/// </summary>
		public bool WristAxesIntersectionFlag => (Value & 1) == 1;

		public bool PositionA3Flag => (Value & 2) == 2;

		public bool PositionA5Flag => (Value & 4) == 4;

		public static StatusByte FromSimConfigurationIndex(int configurationIndex, IRobotController robotController)
		{
			// The palletizing check runs before any configuration lookup, so the index is ignored
			// for such controllers.
			if (robotController.IsPalletizing())
			{
				return PalletizerConstantStatus;
			}

			// When the controller or its Configurations is null, the built-in list is used
			// instead; index 1 there selects "110", which parses as base 2 to 6.
			List<string> configurations = robotController?.Configurations?.ToList();
			if (configurations is null)
			{
				configurations = new List<string> { "010", "110", "000", "100", "011", "111", "001", "101" };
			}

			// An index outside the list throws ArgumentOutOfRangeException from the List indexer.
			string configuration = configurations[configurationIndex];
			if (string.IsNullOrWhiteSpace(configuration))
			{
				// A blank configuration entry maps to Undefined instead of a value.
				return Undefined;
			}

			return Convert.ToByte(configuration, 2);
		}

		public static StatusByte FromSimConfigurationProperty(IProperty configurationProperty)
		{
			if (configurationProperty == null)
			{
				throw new ArgumentNullException(nameof(configurationProperty));
			}

			// Each known string maps to its base-2 value ("110" to 6); an empty string gives
			// Undefined, and any other value throws.
			switch (configurationProperty.Value)
			{
				case "":
					return Undefined;
				case "010":
					return 2;
				case "110":
					return 6;
				case "000":
					return 0;
				case "100":
					return 4;
				case "011":
					return 3;
				case "111":
					return 7;
				case "001":
					return 1;
				case "101":
					return 5;
				default:
					throw new InvalidOperationException($"Unknown configuration value {configurationProperty.Value}.");
			}
		}

		public static StatusByte FromController(IRobotController robotController)
		{
			// Reads the controller's current configuration index, with the same palletizing and
			// fallback rules.
			return FromSimConfigurationIndex(robotController.CurrentConfiguration, robotController);
		}

		public static StatusByte Parse(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}

			if (value is string strValue)
			{
				// Strips quotes and backslashes from both ends, so "'B110'" becomes "B110".
				strValue = strValue.Trim('\'', '\"', '\\');
				if (strValue.StartsWith("B", StringComparison.InvariantCultureIgnoreCase))
				{
					// Trim drops B or b at both ends, then parses base 2: "B110" gives 6. Other
					// strings and non-string values fall through to decimal parsing of ToString(),
					// e.g. "6" or the int 6.
					return Convert.ToByte(strValue.Trim('B', 'b'), 2);
				}
			}

			return byte.Parse(value.ToString());
		}

		public static bool TryParse(object value, out StatusByte status)
		{
			// Starts as Undefined, so every false return leaves the output undefined.
			status = Undefined;
			if (value == null)
			{
				return false;
			}

			if (value is string strValue)
			{
				strValue = strValue.Trim('\'', '\"', '\\');
				if (strValue.StartsWith("B", StringComparison.InvariantCultureIgnoreCase))
				{
					strValue = strValue.Trim('B', 'b');
					// Rejects empty or non-binary digits before conversion, so "B12" returns false
					// instead of throwing.
					if (string.IsNullOrEmpty(strValue) || strValue.Any(c => c != '0' && c != '1'))
					{
						return false;
					}

					status = Convert.ToByte(strValue, 2);
					return true;
				}
			}

			// Decimal fallback; out-of-range text such as "300" or non-numeric text returns false.
			if (byte.TryParse(value.ToString(), out byte result))
			{
				status = result;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Undefined converts to 0, the same number as a defined 0, so the defined flag is lost.
		/// </summary>
		public static implicit operator int(StatusByte v)
		{
			return v.Value;
		}

		/// <summary>
		/// Any value converted this way is defined.
		/// </summary>
		public static implicit operator StatusByte(int v)
		{
			return new StatusByte((byte)v);
		}

		public static implicit operator byte(StatusByte v)
		{
			return v.Value;
		}

		public static implicit operator StatusByte(byte v)
		{
			return new StatusByte(v);
		}

		public static bool operator ==(StatusByte left, StatusByte right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(StatusByte left, StatusByte right)
		{
			return !left.Equals(right);
		}

		public bool Equals(StatusByte other)
		{
			// Compares both the flag and the value, so Undefined != new StatusByte(0).
			return defined == other.defined && Value == other.Value;
		}

		public override bool Equals(object obj)
		{
			return obj is StatusByte statusByte && Equals(statusByte);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return defined.GetHashCode() * 397 ^ Value.GetHashCode();
			}
		}

		public int ToSimConfigurationIndex(IRobotController robotController)
		{
			// Returns index 0 for palletizing controllers, because Undefined's Value converts to
			// 0.
			if (robotController.IsPalletizing())
			{
				return Undefined;
			}

			// Linear search for the first exact match of the three-digit string; Value 6 looks for
			// "110".
			string val = ToSimConfigurationPropertyValue();
			int i = 0;
			foreach (string v in robotController.Configurations)
			{
				if (val == v)
				{
					return i;
				}

				i++;
			}

			// If nothing matched, a single-entry list still resolves to index 0.
			if (robotController.Configurations.Count() == 1)
			{
				// Palletizers and such controllers have one value they cannot change.
				return 0;
			}

			// Multi-entry lists with no match throw.
			throw new InvalidOperationException($"Unknown configuration index for value {Value} \"{val}\".");
		}

		/// <summary>
		/// Converts Status to SIM configuration node.
		/// </summary>
		/// <returns>Returns the SIM configuration node value of this <see cref="StatusByte"/> instance.</returns>
		public string ToSimConfigurationPropertyValue()
		{
			// Values 0 to 7 map to their three-digit binary form.
			switch (Value)
			{
				case 2:
					return "010";
				case 6:
					return "110";
				case 0:
					return "000";
				case 4:
					return "100";
				case 3:
					return "011";
				case 7:
					return "111";
				case 1:
					return "001";
				case 5:
					return "101";
				default:
					// Values of 8 or more keep only the last three binary digits: 10 is "1010",
					// which gives "010".
					string bits = Convert.ToString(Math.Abs(Value), 2);
					return bits.Substring(bits.Length - 3);
			}
		}

		public override string ToString()
		{
			// For example, 6 gives "6 (B110) (WristAxesIntersectionFlag: False, PositionA3Flag:
			// True, PositionA5Flag: True)".
			return IsUndefined
				? "Undefined"
				: $"{Value} (B{BinaryRepresentation}) (WristAxesIntersectionFlag: {WristAxesIntersectionFlag}, PositionA3Flag: {PositionA3Flag}, PositionA5Flag: {PositionA5Flag})";
		}
	}

	/// <summary>
	/// The turn byte.
	/// </summary>
	public struct TurnByte : IEquatable<TurnByte>
	{
		/// <summary>
		/// In degrees; it is applied only when fixNearZeroTurns is set.
		/// </summary>
		private const double RobotZeroTolerance = 1.5;

		private readonly bool defined;

		public TurnByte(byte value)
			: this()
		{
			Value = value;
			defined = true;
		}

		/// <summary>
		/// No initializer, so it is default with defined false.
		/// </summary>
		public static TurnByte Undefined { get; }

		public byte Value { get; }

		/// <summary>
		/// Gets the <see cref="Value"/> in Base2. 6 bits.
		/// </summary>
		public string BinaryRepresentation => Convert.ToString(Value, 2).PadLeft(6, '0');

		public bool IsUndefined => !defined;

		/// <summary>
		/// Bit n-1 belongs to axis n; for example, 18 (010010) marks A2 and A5 as negative.
		/// </summary>
		public bool A1Negative => (Value & 1) == 1;

		public bool A2Negative => (Value & 2) == 2;

		public bool A3Negative => (Value & 4) == 4;

		public bool A4Negative => (Value & 8) == 8;

		public bool A5Negative => (Value & 16) == 16;

		public bool A6Negative => (Value & 32) == 32;

		/// <summary>
		/// Follows the same quote-stripping, "B" binary and decimal rules as StatusByte.Parse.
		/// </summary>
		public static TurnByte Parse(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}

			if (value is string strValue)
			{
				strValue = strValue.Trim('\'', '\"', '\\');
				if (strValue.StartsWith("B", StringComparison.InvariantCultureIgnoreCase))
				{
					return Convert.ToByte(strValue.Trim('B', 'b'), 2);
				}
			}

			return byte.Parse(value.ToString());
		}

		public static bool TryParse(object value, out TurnByte turn)
		{
			// Same validation as StatusByte.TryParse; every false return leaves Undefined.
			turn = Undefined;
			if (value == null)
			{
				return false;
			}

			if (value is string strValue)
			{
				strValue = strValue.Trim('\'', '\"', '\\');
				if (strValue.StartsWith("B", StringComparison.InvariantCultureIgnoreCase))
				{
					strValue = strValue.Trim('B', 'b');
					if (string.IsNullOrEmpty(strValue) || strValue.Any(c => c != '0' && c != '1'))
					{
						return false;
					}

					turn = Convert.ToByte(strValue, 2);
					return true;
				}
			}

			if (byte.TryParse(value.ToString(), out byte result))
			{
				turn = result;
				return true;
			}

			return false;
		}

		public static implicit operator int(TurnByte v)
		{
			return v.Value;
		}

		public static implicit operator TurnByte(int v)
		{
			return new TurnByte((byte)v);
		}

		public static implicit operator byte(TurnByte v)
		{
			return v.Value;
		}

		public static implicit operator TurnByte(byte v)
		{
			return new TurnByte(v);
		}

		public static bool operator ==(TurnByte left, TurnByte right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(TurnByte left, TurnByte right)
		{
			return !left.Equals(right);
		}

		public static TurnByte FromJoints(IEnumerable<IJoint> joints)
		{
			// The mask has one bit per joint position, bit 0 for the first joint.
			uint turnAxes = 0;
			uint valueToCheck = 1;
			int i = 0;
			foreach (IJoint axis in joints)
			{
				i++;

				// Only six joints needed.
				if (i > 6)
				{
					break;
				}

				// Only rotational joints with a strictly negative value set their bit; 0 counts as
				// positive.
				if (axis.Type == JointType.Rotational && axis.Value < 0d)
				{
					turnAxes |= valueToCheck;
				}

				// The bit doubles for every joint, including non-rotational ones, so bits follow
				// the axis position rather than the count of rotational joints.
				valueToCheck *= 2;
			}

			// For example, rotational values 10, -20, 30, 0, -5, 90 set bits 1 and 4, which gives
			// 18.
			return (TurnByte)turnAxes;
		}

		public static TurnByte FromJoints(IEnumerable<double> joints)
		{
			uint turnAxes = 0;
			uint valueToCheck = 1;
			int i = 0;
			foreach (double axis in joints)
			{
				i++;

				// Only six joints needed.
				if (i > 6)
				{
					break;
				}

				// Unlike the IJoint overload, there is no joint-type check: any negative entry
				// sets its bit.
				if (axis < 0)
				{
					turnAxes |= valueToCheck;
				}

				valueToCheck *= 2;
			}

			return (TurnByte)turnAxes;
		}

		public bool Equals(TurnByte other)
		{
			return defined == other.defined && Value == other.Value;
		}

		public override bool Equals(object obj)
		{
			return obj is TurnByte turnByte && Equals(turnByte);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return defined.GetHashCode() * 397 ^ Value.GetHashCode();
			}
		}

		public override string ToString()
		{
			return IsUndefined
				? "Undefined"
				: $"{Value} (B{BinaryRepresentation})";
		}

		/// <summary>
		/// Wraps each of the first six joints into the range its bit selects; the result has at
		/// most six entries.
		/// </summary>
		public IList<double> GetAdjustedJointValues(IEnumerable<IJoint> joints)
		{
			int i = 0;
			uint rotationalJointInNegativeCheck = 1;
			var result = new List<double>(6);
			foreach (IJoint joint in joints)
			{
				i++;

				// Only six joints needed.
				if (i > 6)
				{
					break;
				}

				double currentValue = joint.Value;
				if (joint.Type == JointType.Rotational)
				{
					// When the bit is set, the value is wrapped into [-360, 0): 30 becomes -330,
					// and -720 stops at -360.
					if ((rotationalJointInNegativeCheck & Value) == rotationalJointInNegativeCheck)
					{
						// Negative joint.
						// Sim value are from  -360 to 360. Taken directly from UI value.
						// It does not read target joint properties value, but direct value from SIM. I think anyway.
						// Negative value.
						// Warning: limits are not valid.
						while (currentValue < -360)
						{
							currentValue += 360;
						}

						while (currentValue >= 0)
						{
							currentValue -= 360;
						}
					}
					else
					{
						// Positive joint.
						while (currentValue >= 360)
						{
							// When the bit is clear, the value is wrapped into [0, 360): -90
							// becomes 270, and 360 becomes 0.
							currentValue -= 360;
						}

						while (currentValue < 0)
						{
							currentValue += 360;
						}
					}
				}

				// Non-rotational joints pass through unchanged but still use up a bit.
				result.Add(currentValue);
				rotationalJointInNegativeCheck *= 2;
			}

			return result;
		}

		public IList<double> GetAdjustedJointValues(double[] joints, IRobotController robotController)
		{
			// Delegates without the near-zero correction.
			return GetAdjustedJointValues(joints, robotController, false);
		}

		public IList<double> GetAdjustedJointValues(double[] joints, IRobotController robotController, bool fixNearZeroTurns)
		{
			uint rotationalJointInNegativeCheck = 1;
			// The result starts as a full copy, so entries beyond the controller's joint count
			// pass through unchanged; joints must have at least Joints.Count entries.
			var result = joints.ToList();
			// Walks every controller joint rather than stopping at six, and the bit keeps doubling
			// for each one.
			for (int index = 0; index < robotController.Joints.Count; index++)
			{
				IJoint joint = robotController.Joints[index];

				double currentValue = joints[index];
				if (joint.Type == JointType.Rotational)
				{
					if ((rotationalJointInNegativeCheck & Value) == rotationalJointInNegativeCheck)
					{
						// Negative joint.
						// Sim value are from  -360 to 360. Taken directly from UI value.
						// It does not read target joint properties value, but direct value from SIM. I think anyway.
						// Negative value.
						// Warning: limits are not valid.
						while (currentValue < -360)
						{
							currentValue += 360;
						}

						while (currentValue >= 0)
						{
							currentValue -= 360;
						}

						// Moves a value back across zero when wrapping pushed it below the joint
						// minimum and the result stays within 1.5: -359 with a minimum of -350
						// becomes 1.
						if (fixNearZeroTurns && currentValue < joint.MinValue && currentValue + 360 <= RobotZeroTolerance)
						{
							currentValue += 360;
						}
					}
					else
					{
						// Positive joint.
						while (currentValue >= 360)
						{
							currentValue -= 360;
						}

						while (currentValue < 0)
						{
							currentValue += 360;
						}

						// The mirror case: 359.5 with a maximum of 350 becomes -0.5, because -0.5
						// is within -1.5.
						if (fixNearZeroTurns && currentValue > joint.MaxValue && currentValue - 360 >= -RobotZeroTolerance)
						{
							currentValue -= 360;
						}
					}
				}

				result[index] = currentValue;
				rotationalJointInNegativeCheck *= 2;
			}

			return result;
		}
	}
}
