using System;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Describes an object put on the clipboard.
	/// </summary>
	[Serializable]
	public class ObjectDescriptor
	{
		public const string DataFormatName = "Syritia.ObjectStore.ObjectDescriptor";

		public ObjectDescriptor(Type objectType, string path)
		{
			this.ObjectType = objectType;
			this.Path = path;
		}

		public Type ObjectType { get; }
		public string Path { get; }
	}
}
