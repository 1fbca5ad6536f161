using System;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A property was asked for by a name the object holds no property of.
	/// </summary>
	[Serializable]
	public class PropertyNotFoundException : Exception
	{
		public PropertyNotFoundException(string message)
			: base(message)
		{
		}
	}
}
