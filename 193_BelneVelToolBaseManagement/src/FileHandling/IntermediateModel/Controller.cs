/*
 * Holds the intermediate model of one robot controller: its device controller, robot, machines,
 * tools, bases and undefined tools and bases, filled in by the factory. Equality and hashing
 * depend only on Identifier.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BelneVel.Atoms.Device;

namespace BelneVel.ToolBaseManagement.FileHandling.IntermediateModel
{
	[DebuggerDisplay("Controller, Identifier={Identifier}")]
	public class Controller
	{
		#region Fields

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// All lists start empty so the factory can Add to them without null checks.
		/// </summary>
		public Controller()
		{
			Bases = new List<Base>();
			Tools = new List<Tool>();
			ToolZombies = new List<FrameObject>();
			BaseZombies = new List<FrameObject>();
			Machines = new List<Machine>();
		}

		#endregion

		#region Public Properties

		public IList<Base> Bases { get; internal set; }
		public IDeviceController DeviceController { get; internal set; }
		public string Identifier { get; internal set; }
		public IList<Machine> Machines { get; set; }
		public Machine Robot { get; internal set; }
		public IList<Tool> Tools { get; internal set; }

		/// <summary>
		/// Set to 1 for the controller a model is built for; other controllers get theirs from the
		/// cooperation manager, and GetOrBuildUpMachine copies it onto the machines they own.
		/// </summary>
		public int CoopKrcIndex { get; internal set; }

		public IList<FrameObject> ToolZombies { get; internal set; }
		public IList<FrameObject> BaseZombies { get; internal set; }

		#endregion

		#region Operators

		public static bool operator ==(Controller left, Controller right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(Controller left, Controller right)
		{
			return !Equals(left, right);
		}

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// Requires the exact same runtime type, so an instance of a subclass never equals a plain
		/// Controller.
		/// </summary>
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

			return this.Equals((Controller)obj);
		}

		public override int GetHashCode()
		{
			return this.Identifier?.GetHashCode() ?? 0;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Two controllers whose Identifier is null compare equal, and GetHashCode returns 0 for
		/// both, so hashing agrees with this.
		/// </summary>
		protected bool Equals(Controller other)
		{
			return string.Equals(this.Identifier, other.Identifier);
		}

		#endregion
	}
}
