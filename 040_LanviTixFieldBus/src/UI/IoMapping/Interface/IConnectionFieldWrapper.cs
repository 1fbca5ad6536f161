using System.Windows.Media.Imaging;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.UI.IoMapping.Interface
{
	/// <summary>
	/// Interface for connection field wrapper (Io-Mapping)
	/// </summary>
	public interface IConnectionFieldWrapper
	{
		/// <summary>
		/// Gets the name of the grouped icon.
		/// </summary>
		/// <value>
		/// The name of the grouped icon.
		/// </value>
		string GroupedIconName { get; }

		/// <summary>
		/// Gets a value indicating whether this instance has DTM image and is <see cref="IConnectionFieldWrapper"/> folder.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance has DTM image and is folder; otherwise, <c>false</c>.
		/// </value>
		bool HasDtmImageAndIsFolder { get; }

		/// <summary>
		/// Gets the image.
		/// </summary>
		/// <value>
		/// The image.
		/// </value>
		BitmapImage Image { get; }

		/// <summary>
		/// Gets a value indicating whether the <see cref="ISignal"/> behind this instance is an input.
		/// </summary>
		/// <value>
		///   <c>true</c> if input; otherwise, <c>false</c>.
		/// </value>
		bool Input { get; }

		/// <summary>
		/// Gets a value indicating whether the <see cref="ISignal"/> behind this instance is connected.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is connected; otherwise, <c>false</c>.
		/// </value>
		bool IsConnected { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is folder.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is folder; otherwise, <c>false</c>.
		/// </value>
		bool IsFolder { get; }

		/// <summary>
		/// Gets the node icon.
		/// </summary>
		/// <value>
		/// The node icon.
		/// </value>
		INodeIcon NodeIcon { get; }

		/// <summary>
		/// Gets a value indicating whether this instance hasn't DTM image but is <see cref="IConnectionFieldWrapper"/> folder.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance has no DTM image and is folder; otherwise, <c>false</c>.
		/// </value>
		bool NotDtmImageAndIsFolder { get; }

		/// <summary>
		/// Gets the name of the split icon.
		/// </summary>
		/// <value>
		/// The name of the split icon.
		/// </value>
		string SplitIconName { get; }
	}
}
