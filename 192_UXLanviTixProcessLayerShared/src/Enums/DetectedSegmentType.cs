namespace UX.LanviTix.ProcessLayer.Shared.Enums
{
	/// <summary>
	/// Maps the valid SegmentTypes to drive along a path go along.
	/// Spline is not yet implemented.
	/// </summary>
	public enum DetectedSegmentType
	{
		/// <summary>Represents a linear motion along a path.</summary>
		Lin,
		/// <summary>Represents a circular motion along a path.</summary>
		Circ,
		/// <summary>Represents a spline (not yet supported) motion along a path.</summary>
		Spline,
		/// <summary>No segment type detected (yet).</summary>
		None,
		/// <summary>The name another version gives a circular motion.</summary>
		Circle = Circ,
		/// <summary>The name another version gives a linear motion.</summary>
		Line = Lin,
		/// <summary>The name 005's version gives a circular motion.</summary>
		Circular = Circ,
		/// <summary>The name 005's version gives a linear motion.</summary>
		Linear = Lin,
		/// <summary>The name 005's version gives "no segment type detected".</summary>
		Unknown = None,
		/// <summary>The names 021's version gives: no type, linear, circular, spline.</summary>
		NONE = None,
		UNDEF = None,
		NotDetected = None,
		LIN = Lin,
		CIRC = Circ,
		ArcDetected = Circ,
		Spl = Spline,
		Spline_Segment = Spline,
		/// <summary>021's version: positions kept together as a group (the spline regression treats it like a line).</summary>
		Group = 20
	}
}
