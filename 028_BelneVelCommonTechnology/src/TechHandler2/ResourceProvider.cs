/*
 * Declares the abstract contract behind the Resources property of an inline form provider. It
 * covers formatted string lookup by key, resource file accessors for a default or named module,
 * and reading and writing input and output names by index. Every member is abstract, so lookup
 * rules, index ranges and cleanup in Dispose are all defined by the derived class.
 */
using System;
using System.Windows.Resources;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Technology.TechHandler2.FileWork;

namespace BelneVel.Common.Technology.TechHandler2
{
	/// <summary>Abstract class for all classes that alow access to the parent inline form provider's resource files.</summary>
	public abstract class ResourceProvider
	{
		/// <summary>When implemented in a derived class, gets the default name of the module whose resources are to be accessed.</summary>
		public abstract string DefaultModuleName
		{
			// Read-only with no setter, so each implementation fixes the name; this base provides
			// no fallback value.
			get;
		}
		
		/// <summary>When implemented in a derived class, gets the accessor for the resource files of the inline form provider referenced by the current technology handler.</summary>
		/// <remarks>That is, the resource file accessor for the inline form provider (.ilf) while in a technology handler method, or the resource file accessor for a technology handler (.dll) while in a method of the inline form provider.</remarks>
		public abstract FrameworkResourceAccessor ResourceAccessor
		{
			// Read-only and abstract; whether the accessor is cached or created per read is
			// decided entirely by the derived class.
			get;
		}

		#region Implementation of IDisposable Interface

		/// <summary>Performs tasks defined by <see cref="ResourceProvider" />-derived classes associated with freeing, releasing, or resetting unmanaged resources.</summary>
		public abstract void Dispose();
		
		#endregion
	
		#region Methods with default implementation
		
		/// <summary>
		/// Gets the resource accessor.
		/// </summary>
		/// <param name="module">The module name.</param>
		/// <returns>the resource access object</returns>
		public abstract FrameworkResourceAccessor GetResourceAccessor(string module);
		/// <summary>When implemented in a derived class, gets the name of the specified input or flag.</summary>
		/// <param name="number">The index of the input flag who's name to get.</param>
		/// <returns>The value saved in the input flag name array at the specified index.</returns>
		public abstract string GetNameOfInput(int number);
		
		/// <summary>When implemented in a derived class, gets the name of the specified output or flag.</summary>
		/// <param name="number">The index of the output flag who's name to get.</param>
		/// <returns>The value saved in the output flag name array at the specified index.</returns>
		public abstract string GetNameOfOutput(int number);

		/// <summary>
		/// Gets a resource string. 
		/// </summary>
		/// <remarks>Returns an empty string (no exception) if the key is not found in the inline form provider's resource file.</remarks>
		/// <param name="key">The name of the resource key that was or should be defined in the inline form provider's resource file.</param>
		/// <param name="args">Optional parameters for replacing the placeholders in the format string with the actual parameter values. See the remarks section of the <see cref="string.Format(string, object[])"/> method for details of how the the optional parameters can be specified within the format string and be replaced with actual values.</param>
		/// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
		/// <exception cref="FormatException">The format item in <paramref name="key"/>'s value is invalid.</exception>
		/// <exception cref="ArgumentOutOfRangeException">The index of a format item is less than zero, or greater than or equal to the length of the arg array.</exception>
		public abstract string GetString(string key, params object[] args);
		
		/// <summary>When implemented in a derived class, sets the name of the specified input.</summary>
		/// <param name="number">The index of the input flag.</param>
		/// <param name="name">The name to set.</param>
		/// <remarks>In case of an invalid <paramref name="number"/> the request is ignored.</remarks>
		public abstract void SetNameOfInput(int number, string name);

		/// <summary>When implemented in a derived class, sets the name of the specified output.</summary>
		/// <param name="number">The index of the output flag.</param>
		/// <param name="name">The name to set to.</param>
		/// <remarks>In case of an invalid <paramref name="number"/> the request is ignored.</remarks>
		public abstract void SetNameOfOutput(int number, string name);
		
		#endregion
	}
}
