#region

using System.Collections.Generic;
using System.Linq;

#endregion

namespace BelneVel.AtomsServices.DeviceControllerServices
{
	/// <summary>
	/// Provides functionality for checking name validity of device controllers.
	/// </summary>
	public class DeviceControllerNameHelper
	{
		/// <summary>
		/// The maximum allowed name length for a device controller.
		/// </summary>
		public static int MaxNameLength
		{
			// The limit is inclusive: 50 characters pass and 51 fail.
			get { return 50; }
		}

		/// <summary>
		/// A list of all valid character codes in ascii.
		/// </summary>
		private static readonly byte[] AllowedCharacters =
		{
			0, 9, 32, 33, 35, 36, 37, 38, 40, 41, 43, 44, 45, 46, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 59, 61,
			64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 88,
			89, 90, 91, 93, 94, 95, 96, 97, 98, 99, 100, 101, 102, 103, 104, 105, 106, 107, 108, 109, 110, 111,
			112, 113, 114, 115, 116, 117, 118, 119, 120, 121, 122, 123, 125, 126
		};

		/// <summary>
		/// Gets all invalid characters in the given controller name.
		/// </summary>
		/// <param name="controllerName">Name</param>
		/// <returns>All invalid characters from the <paramref name="controllerName" />.</returns>
		public static IEnumerable<char> GetInvalidCharacters(string controllerName)
		{
			var invalidCharacters = new List<char>();
			// controllerName must not be null.
			foreach (char character in controllerName)
			{
				// The check below 128 comes before the byte cast, so a wide character cannot wrap
				// onto an allowed code.
				if (character < 128 && AllowedCharacters.Contains((byte) character)) continue;
				invalidCharacters.Add(character);
			}
			// Each invalid character is reported once, however often it occurs.
			return invalidCharacters.Distinct();
		}

		/// <summary>
		/// Checks for valid controller name.
		/// </summary>
		/// <param name="controllerName">The controller name to check.</param>
		/// <returns><c>true</c> if the controller name is valid, otherwise <c>false</c>.</returns>
		public static bool IsValidControllerName(string controllerName)
		{
			// First check the controller name length.
			if (controllerName.Length > MaxNameLength) return false;
			// Now check for invalid characters.
			if (GetInvalidCharacters(controllerName).Any()) return false;
			return true;
		}
	}
}
