using System;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
	/// <summary>
	/// Describes where a frame is defined when it belongs to a linked kinematic. It is stored in
	/// Frame.Supplement, which is why it must implement ICloneable.
	/// </summary>
	public class LinkedKinematicFrameSupplement : ILinkedKinematicFrameSupplement, ICloneable
	{
		public Frame KinematicOffset { get; set; }

		IFrame ILinkedKinematicFrameSupplement.KinematicOffset
		{
			get { return KinematicOffset; }
		}

		public string IpAddress { get; set; }

		string ILinkedKinematicFrameSupplement.IpAddress
		{
			get { return IpAddress; }
		}

		public string Type { get; set; }

		string ILinkedKinematicFrameSupplement.Type
		{
			get { return Type; }
		}

		public int CooperationIndex { get; set; }

		int ILinkedKinematicFrameSupplement.CooperationIndex
		{
			get { return CooperationIndex; }
		}

		/// <summary>
		/// The explicit interface method forwards to the typed Clone, so a Frame clone gets a deep
		/// copy of its supplement.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public LinkedKinematicFrameSupplement Clone()
		{
			// KinematicOffset is cloned deeply, so changing the copy's offset leaves the source
			// unchanged. A null offset stays null.
			return new LinkedKinematicFrameSupplement
			{
				KinematicOffset = (Frame)KinematicOffset?.Clone(),
				IpAddress = (string)IpAddress?.Clone(),
				Type = (string)Type?.Clone(),
				CooperationIndex = CooperationIndex
			};
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			// CooperationIndex is left out of this text, so two supplements can print the same and
			// still differ.
			return $@"IpAddress: {IpAddress}, KinematicOffset: {KinematicOffset}, Type: {Type}";
		}
	}
}
