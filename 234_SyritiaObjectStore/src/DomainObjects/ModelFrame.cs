using System;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// A frame stored with a domain object: position X, Y, Z and orientation A, B, C.
	/// </summary>
	[Serializable]
	public class ModelFrame
	{
		public double X { get; set; }
		public double Y { get; set; }
		public double Z { get; set; }
		public double A { get; set; }
		public double B { get; set; }
		public double C { get; set; }
	}
}
