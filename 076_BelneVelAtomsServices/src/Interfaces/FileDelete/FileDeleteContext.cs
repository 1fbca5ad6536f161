using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.FileDelete
{
	/// <summary>
	/// Contains data that is needed to process file deletes.
	/// </summary>
	public class FileDeleteContext
	{
		/// <summary>
		/// Creates a new instance of <see cref="FileDeleteContext"/>.
		/// </summary>
		/// <param name="objectStore">handle to object store</param>
		/// <param name="deviceController">device controller in which the option is installed</param>
		/// <param name="optionDescription">option description of the option</param>
		/// <param name="workingDirectory">current working directory</param>
		/// <param name="fileDeleteFiles">file deletes as defined by developer</param>
		public FileDeleteContext([NotNull] IObjectStore objectStore, [NotNull] IDeviceController deviceController, [NotNull] IOptionDescription optionDescription, [NotNull]string workingDirectory, [NotNull]IEnumerable<string> fileDeleteFiles)
		{
			// Each argument is checked separately so that the exception names the exact parameter
			// that was null.
			if (objectStore == null)
			{
				throw new ArgumentNullException("objectStore");
			}
			if (deviceController == null)
			{
				throw new ArgumentNullException("deviceController");
			}
			if (optionDescription == null)
			{
				throw new ArgumentNullException("optionDescription");
			}
			if (workingDirectory == null)
			{
				throw new ArgumentNullException("workingDirectory");
			}
			if (fileDeleteFiles == null)
			{
				throw new ArgumentNullException("fileDeleteFiles");
			}
			// All properties have private setters, so the context cannot be changed after it is
			// built.
			ObjectStore = objectStore;
			DeviceController = deviceController;
			OptionDescription = optionDescription;
			WorkingDirectory = workingDirectory;
			// The sequence is kept as it was passed and is not copied, so a lazy sequence is
			// evaluated each time it is enumerated.
			FileDeleteFiles = fileDeleteFiles;
		}
		/// <summary>
		/// device controller in which the option is installed.
		/// </summary>
		public IDeviceController DeviceController { get; private set; }
		/// <summary>
		/// current working directory
		/// </summary>
		public string WorkingDirectory { get; private set; }
		/// <summary>
		/// handle to object store
		/// </summary>
		public IObjectStore ObjectStore { get; private set; }
		/// <summary>
		/// option description of the option
		/// </summary>
		public IOptionDescription OptionDescription { get; private set; }
		/// <summary>
		/// file deletes as defined by developer
		/// </summary>
		public IEnumerable<string> FileDeleteFiles { get; private set; }
	}
}
