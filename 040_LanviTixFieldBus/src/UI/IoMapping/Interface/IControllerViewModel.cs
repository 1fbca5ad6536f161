using System;
using TelveVo.Create3D;

namespace LanviTix.FieldBus.UI.IoMapping.Interface
{
	/// <summary>
	/// Interface for the Io-Mapping controller view model
	/// </summary>
	/// <seealso cref="System.IEquatable{LanviTix.FieldBus.UI.IoMapping.Interface.IControllerViewModel}" />
	public interface IControllerViewModel : IEquatable<IControllerViewModel>
	{
		#region Public Properties

		/// <summary>
		/// Gets the display value.
		/// </summary>
		/// <value>
		/// The display value.
		/// </value>
		string DisplayValue { get; }

		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <value>
		/// The key.
		/// </value>
		string Key { get; }

		/// <summary>
		/// Gets a value indicating whether simulated component is robot.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is robot; otherwise, <c>false</c>.
		/// </value>
		bool IsRobot { get; }

		/// <summary>
		/// Gets the simComponent.
		/// </summary>
		/// <value>
		/// The SimComponent
		/// </value>
		ISimComponent SimComponent { get; }

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Checks wheter this <see cref="IControllerViewModel"/> has device or field bus option.
		/// </summary>
		/// <param name="displayName">Display name of device or field bus option.</param>
		/// <returns>
		///   <c>true</c> if this <see cref="IControllerViewModel"/> has device or
		///   field bus option; otherwise, <c>false</c>.
		/// </returns>
		bool HasDeviceOrOption(string displayName);

		#endregion Public Methods
	}
}
