namespace Syritia.Atom
{
	/// <summary>
	/// Direction of a signal; the spellings used by the different signal sources name the same values.
	/// </summary>
	public enum IOType
	{
		In = 0,
		Input = In,
		Out = 1,
		Output = Out,
		InOut = 2,
		Both = InOut,
	}
}
