using System;
using System.Collections;
using BelneVel.Atoms.Device;
using BelneVel.Contracts;

namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// The TransformationProfile class.
	/// </summary>
	public class TransformationProfile : ITransformationProfile
	{
		private string controllerType;
		private string controllerVersion;
		private string strategy;
		private ProjectInfo project;
		private IDeviceController targetDevice;
		private readonly IUpdatableProfileSpecificEnvironment environment;
		/// <summary>
		/// Free-form per-profile values keyed by name; neither keys nor values may be null.
		/// </summary>
		private readonly Hashtable items;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="environment">The profile specific information provider.</param>
		[CLSCompliant(false)]
		public TransformationProfile(IUpdatableProfileSpecificEnvironment environment)
		{
			// The environment is linked back to this profile so its paths can be computed from
			// this profile's settings.
			items = new Hashtable();
			environment.Profile = this;
			this.environment = environment;
		}

		#region IProfileSpecificEnvironment Members

		/// <summary>
		/// Gets the path of the EDC installation.
		/// </summary>
		public string RootApplicationPath
		{
			get { return environment.RootApplicationPath; }
		}

		/// <summary>
		/// Gets the path of the profile specific directory.
		/// </summary>
		public string ProfileSpecificPath
		{
			get { return environment.ProfileSpecificPath; }
		}

		#endregion

		#region ITransformationProfile Members

		/// <summary>
		/// Gets or sets controller type.
		/// </summary>
		public string ControllerType
		{
			get
			{
				return controllerType;
			}
			set
			{
				controllerType = value;
			}
		}


		/// <summary>
		/// Gets or sets controller version.
		/// </summary>
		public string ControllerVersion
		{
			get
			{
				return controllerVersion;
			}
			set
			{
				controllerVersion = value;
			}
		}

		/// <summary>
		/// Gets or sets strategy.
		/// </summary>
		public string Strategy
		{
			get
			{
				return strategy;
			}
			set
			{
				strategy = value;
			}
		}

		/// <summary>
		/// Gets or sets the project.
		/// </summary>
		[CLSCompliant(false)]
		public ProjectInfo Project
		{
			get
			{
				return project;
			}
			set
			{
				// Once set, Project can never be reset to null.
				if (value == null)
				{
					throw new ArgumentNullException();
				}

				project = value;
			}
		}

		/// <summary>
		/// The target device may be <see langword="null"/>, if it has not yet been initialized.
		/// </summary>
		[CLSCompliant(false)]
		public IDeviceController TargetDevice
		{
			get { return targetDevice; }
			set
			{
				// Starts as null, but can never be set back to null.
				if (value == null)
				{
					throw new ArgumentNullException();
				}

				targetDevice = value;
			}
		}

		public object this[string property]
		{
			get
			{
				CheckPropertyArgumentForNull(property);
				// An unknown key yields null rather than throwing, since values are never null.
				return items[property];
			}
			set
			{
				CheckPropertyArgumentForNull(property);
				CheckArgumentForNull(value, "value");
				items[property] = value;
			}
		}

		#endregion

		/// <summary>
		/// Checks if the property declaration or assignment contains null.
		/// </summary>
		/// <param name="argument">Defined property name</param>
		/// <exception cref="ArgumentNullException">Property argument is null</exception>
		private static void CheckPropertyArgumentForNull(object argument)
		{
			CheckArgumentForNull(argument, "property");
		}

		/// <summary>
		/// Throws ArgumentNullException if the parameter is null
		/// </summary>
		/// <param name="parameterName">paramater name</param>
		/// <param name="argument">The argument to test</param>
		/// <exception cref="ArgumentNullException">argument is null</exception>
		private static void CheckArgumentForNull(object argument, string parameterName)
		{
			if (argument == null)
			{
				throw new ArgumentNullException(parameterName);
			}
		}
	}
}
