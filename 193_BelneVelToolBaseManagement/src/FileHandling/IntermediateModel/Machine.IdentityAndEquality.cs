/*
 * Describes one machine in the model, either a whole kinematic machine or, for multi-trafo
 * kinematics, one end node, together with its controller, index, type and measured root. Equality
 * ignores index and controller. It needs the same EndNode reference, then compares Identifier, and
 * falls back to Name only when both Identifiers are null or empty.
 */
using System;
using System.Diagnostics;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Helpers;

namespace BelneVel.ToolBaseManagement.FileHandling.IntermediateModel
{
	[DebuggerDisplay("Name={Name}, Identifier={Identifier}")]
	public class Machine
	{
		#region Fields


		private static readonly Machine empty = new Machine();

		#endregion

		#region Constructors and Destructors

		public Machine()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// One shared instance with all properties unset.
		/// </summary>
		public static Machine Empty => empty;

		/// <summary>
		/// Pointer to the controller to that this machine belongs to
		/// </summary>
		public Controller Controller { get; internal set; }

		public string Identifier { get; set; }
		public int Index { get; internal set; }
		public bool IsRobot { get; internal set; }
		public IKinematicMachine KinematicMachine { get; set; }
		public IKinematicNode EndNode { get; set; }
		public int KoopKrcIndex { get; internal set; }
		public MechType MechType { get; set; }
		public string Name { get; set; }
		public Frame Root { get; internal set; }

		/// <summary>
		/// Key for the measurement data lookups in the factory. The end node wins over the machine,
		/// and the result is null when neither is set.
		/// </summary>
		public MachineTransformationIdentifier TransformationIdentifier
		{
			get
			{
				if (this.EndNode != null)
				{
					return MachineTransformationIdentifier.For(this.EndNode);
				}

				if (this.KinematicMachine != null)
				{
					return MachineTransformationIdentifier.For(this.KinematicMachine);
				}

				return null;
			}
		}

		#endregion

		#region Operators

		public static bool operator ==(Machine left, Machine right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(Machine left, Machine right)
		{
			return !Equals(left, right);
		}

		#endregion

		#region Public Methods and Operators

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			if (obj.GetType() != this.GetType())
			{
				return false;
			}

			return this.Equals((Machine)obj);
		}

		/// <summary>
		/// Hashes Identifier, or Name when Identifier is empty. Equal machines always take the same
		/// branch, so hashing agrees with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return string.IsNullOrEmpty(Identifier)
				? this.Name?.GetHashCode() ?? 0
				: this.Identifier.GetHashCode();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Example: with both EndNodes null, an Identifier of null and one of "" with equal Names
		/// are equal, but "M1" and null are not, since only one side lacks an Identifier.
		/// </summary>
		protected bool Equals(Machine other)
		{
			if (!ReferenceEquals(EndNode, other.EndNode))
			{
				return false;
			}

			return string.IsNullOrEmpty(Identifier) && string.IsNullOrEmpty(other.Identifier)
				? string.Equals(Name, other.Name)
				: string.Equals(Identifier, other.Identifier);
		}

		#endregion
	}
}
