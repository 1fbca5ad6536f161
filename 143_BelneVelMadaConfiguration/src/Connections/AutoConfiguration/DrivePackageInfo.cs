/*
 * Groups one supply component with its servo components and derives totals from them: summed
 * currents, a flattened list of currents, and several kinds of summed pack counts. Each total and
 * both component lists are computed on first read and cached in a field, so later changes to the
 * servos list are not seen once a value has been read. AllComponents puts the supply first and
 * then the servos in their given order, and every total is taken over it, so the supply's figures
 * count too. ComponentsInConnectionOrder instead sorts the servos by current sum and places the
 * supply before or after them depending on its component type.
 */
using System.Linq;
using BelneVel.Atoms;
using System.Collections.Generic;
using System.Text;
using BelneVel.MadaConfiguration.Connections.AutoConfiguration;
using Atoms = BelneVel.Atoms;
using BelneVel.MadaConfiguration;
using Landalia.MachineConfig.Model;
namespace BelneVel.MadaConfiguration.Connections.AutoConfiguration
{
	internal class DrivePackageInfo
	{
		private int? servoCurrentsSum;

		private List<ComponentInfo> allComponents;

		private List<ComponentInfo> componentsInConnectionOrder;

		private int? servoPackCount;

		private int? smallServoPackCount;

		private int? powerPackCount;

		private int? smallPowerPackCount;

		private int? smallPowerPack400Count;

		private IEnumerable<int> driveCurrents;

		public IList<ComponentInfo> AllComponents
		{
			get
			{
				if (allComponents == null)
				{
					// Capacity is one slot per servo plus one for the supply.
					allComponents = new List<ComponentInfo>(Servos.Count + 1);
					allComponents.Add(Supply);
					foreach (ComponentInfo servo in Servos)
					{
						allComponents.Add(servo);
					}
				}
				return allComponents;
			}
		}

		public IList<ComponentInfo> ComponentsInConnectionOrder
		{
			get
			{
				if (componentsInConnectionOrder == null)
				{
					componentsInConnectionOrder = new List<ComponentInfo>(3);
					// A "KPP3-20" supply goes ahead of the servos, and any other supply type goes
					// after them. Example: servos with sums 30 and 10 give supply, 10, 30 in the
					// first case and 10, 30, supply otherwise.
					if (Supply.Component.ComponentType == "KPP3-20")
					{
						componentsInConnectionOrder.Add(Supply);
						componentsInConnectionOrder.AddRange(from s in Servos
							orderby s.CurrentsSum
							select s);
						// Returning here keeps the supply from being appended a second time at the
						// end.
						return componentsInConnectionOrder;
					}
					componentsInConnectionOrder.AddRange(from s in Servos
						orderby s.CurrentsSum
						select s);
					componentsInConnectionOrder.Add(Supply);
				}
				return componentsInConnectionOrder;
			}
		}

		public bool IsDriveBoxCompatible => Supply.IsDriveBoxCompatibleSupply;

		public int ServoCurrentsSum
		{
			get
			{
				if (!servoCurrentsSum.HasValue)
				{
					// Despite the name, the supply is included because the loop runs over
					// AllComponents. Example: supply 5 with servos 10 and 20 gives 35.
					servoCurrentsSum = 0;
					foreach (ComponentInfo allComponent in AllComponents)
					{
						servoCurrentsSum = servoCurrentsSum + allComponent.CurrentsSum;
					}
				}
				return servoCurrentsSum.Value;
			}
		}

		public IEnumerable<int> DriveCurrents
		{
			get
			{
				// Only the query is cached. SelectMany is deferred, so each component's Currents
				// is read again every time the sequence is enumerated.
				return driveCurrents ?? (driveCurrents = AllComponents.SelectMany((ComponentInfo x) => x.Currents));
			}
		}

		public IList<ComponentInfo> Servos { get; }

		public ComponentInfo Supply { get; }

		public string[] SupportedControllerGenerations => Supply.SupportedControllerGenerations;

		public int ServoPackCount
		{
			get
			{
				if (!servoPackCount.HasValue)
				{
					// The supply's pack count is added along with the servos' counts, as in the
					// other pack totals below.
					servoPackCount = AllComponents.Select((ComponentInfo c) => c.ServoPackCount).Sum();
				}
				return servoPackCount.Value;
			}
		}

		public int SmallServoPackCount
		{
			get
			{
				if (!smallServoPackCount.HasValue)
				{
					smallServoPackCount = AllComponents.Select((ComponentInfo c) => c.SmallServoPackCount).Sum();
				}
				return smallServoPackCount.Value;
			}
		}

		public int PowerPackCount
		{
			get
			{
				if (!powerPackCount.HasValue)
				{
					powerPackCount = AllComponents.Select((ComponentInfo c) => c.PowerPackCount).Sum();
				}
				return powerPackCount.Value;
			}
		}

		public int SmallPowerPackCount
		{
			get
			{
				if (!smallPowerPackCount.HasValue)
				{
					smallPowerPackCount = AllComponents.Select((ComponentInfo c) => c.SmallPowerPackCount).Sum();
				}
				return smallPowerPackCount.Value;
			}
		}

		public int SmallPowerPack400Count
		{
			get
			{
				if (!smallPowerPack400Count.HasValue)
				{
					smallPowerPack400Count = AllComponents.Select((ComponentInfo c) => c.SmallPowerPack400Count).Sum();
				}
				return smallPowerPack400Count.Value;
			}
		}

		/// <summary>
		/// The servos list is stored by reference, and nothing is derived from it until a property
		/// is first read.
		/// </summary>
		public DrivePackageInfo(ComponentInfo supply, IList<ComponentInfo> servos)
		{
			Supply = supply;
			Servos = servos;
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			// Produces the supply's display name followed by each servo's name, separated by ", ",
			// for example "S, A, B".
			stringBuilder.AppendFormat("{0}", Supply.Component.DisplayName);
			foreach (ComponentInfo servo in Servos)
			{
				stringBuilder.Append(", ");
				stringBuilder.Append(servo.Component.DisplayName);
			}
			return stringBuilder.ToString();
		}
	}
}
