/*
 * Finds safety files that the active device controller already holds as external files, and reads
 * their headers into FileContent objects. There is one lazily created shared instance, and
 * Initialize must give it a service provider before use, because the object store and UI framework
 * are resolved from that provider on first access. GetExternalFile finds an archive file by name
 * under the default safety path. SetFileHeader then reads such a file in one of three layouts,
 * chosen by the file name. Dispose clears the shared instance, so the next access builds a fresh
 * one that needs Initialize again.
 */
using System;
using System.IO;
using System.Linq;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.RawFileSerializer;
using BelneVel.SafetyConfig.Common.SafFileSerializer.SctlPara;
using BelneVel.SafetyConfig.Common.SafeDevSaf;

namespace BelneVel.SafetyConfig.CodeGeneration.CodeGenerationHelper
{
	public class ExternalFileProvider : IExternalArchiveFile, IDisposable
	{
		#region Singleton
		
		private static ExternalFileProvider instance;
		public static ExternalFileProvider Instance
		{
			get
			{
				return instance ?? (instance = new ExternalFileProvider());
			}
		}
		#endregion

		#region Private Members

		/// <summary>
		/// The context is cached once the UI framework returns one; while the lookup returns null,
		/// it repeats on each access.
		/// </summary>
		private IContext ActiveControllerContext
		{
			get { return this.activeControllerContext ?? (activeControllerContext = UiFramework.GetContext("BelneVel.ActiveDeviceController")); }
		}

		private IDeviceController ActiveController
		{
			get 
			{ 
				if(ActiveControllerContext == null)
				    return null; 
				return ActiveControllerContext.Value as IDeviceController;
			}
		}

		private IObjectStore ObjectStore
		{
			get { return objectStore ?? (objectStore = ServiceProvider.GetService(typeof(IObjectStore)) as IObjectStore); }
		}

		private IServiceProvider ServiceProvider { get; set; }


		private IUIFramework2 UiFramework
		{
			get { return uiFramework ?? (uiFramework = ServiceProvider.GetService(typeof(IUIFramework2)) as IUIFramework2); }
		}

		/// <summary>
		/// Stores the provider for later lazy lookups and returns the shared instance so the call
		/// can be chained; a second call replaces the provider but keeps services already cached.
		/// </summary>
		public ExternalFileProvider Initialize(IServiceProvider serviceProvider)
		{
			if (serviceProvider == null)
				throw new ArgumentNullException("serviceProvider");

			ServiceProvider = serviceProvider;

			return Instance;
		}

		private ExternalFileProvider() {}

		#endregion


		#region External Files Handling
		#region Public Methods
		public IArchiveFile GetExternalFile(string safeDevFileName)
		{
			// Example: "SCTLPARA.SAF" becomes "Config:\User\Common\SCTLPARA.SAF", which is
			// compared case-insensitively with each external file's ActionParameter.
			string path = Path.Combine(SafetyTarget.DefaultSafetyPath, safeDevFileName);
			var expectedManifest = new ExternalFileManifest
			                       	{
			                       		ElementType = "Config", 
			                       		ActionParameter = path, 
			                       		AdditionType = ExternalFileAdditionType.AnyController
			                       	};

			string expectedActionParameter = expectedManifest.ActionParameter;
			// Returns null when there is no active controller or file list, and also when no
			// matching entry yields a non-null archive file; otherwise the first matching entry,
			// in list order, that opens wins.
			if (ActiveController == null || ActiveController.ExternalFiles == null)
				return null;
			return ActiveController.ExternalFiles
				.Where(externalFile => (string.Equals(expectedActionParameter,
											  externalFile.Manifest.ActionParameter,
											  StringComparison.OrdinalIgnoreCase)))
				.Select((externalFile) => externalFile.GetArchiveFile(ObjectStore))
				.FirstOrDefault((archiveFile) => archiveFile != null);
		}

		#endregion

		public FileContent SetFileHeader(IArchiveFile externalFile, [NotNull] string safeFileName)
		{
			if (safeFileName == null) 
				throw new ArgumentNullException("safeFileName");

			var fileContent = new FileContent {FileName = safeFileName};

			using (Stream stream = externalFile.OpenRead())
			{
				try
				{
					using (var binaryReader = new BinaryReader(stream))
					{
					    // SCTLPARA.SAF is deserialized whole and its header fields are copied into
					    // the common header. For any other name, the first CommonFileHeaderSize
					    // bytes are the common header, followed by info content for the info file
					    // or a SafeDevRecord3Size-byte sub-header otherwise. The name test is
					    // case-sensitive.
					    if (fileContent.FileName == "SCTLPARA.SAF")
					    {
					        var sctlParaRoot = stream.Deserialize<SctlParaRoot >();
					        var header = new CommonFileHeaderStruct
					        {
					            Crc = sctlParaRoot.Header.Crc, 
                                TotalDatLen = sctlParaRoot.Header.DataLength,
                                Version = sctlParaRoot.Header.Version
					        };

					        fileContent.FileHeader = header;
					    }
					    else
					    {
					        fileContent.FileHeader = SCHelpers.RawDeserialize<CommonFileHeaderStruct>(binaryReader.ReadBytes(CommonFileHeaderSize));
					        if (fileContent.FileName == RuntimeFileManager.SCtlInfoFileName)
					        {
					            // Takes everything after the common header: a 120-byte info file
					            // gives 100 bytes of info content.
					            fileContent.InfoFileContent =
					                SCHelpers.RawDeserialize<InfoFileContentStruct>(binaryReader.ReadBytes((int)binaryReader.BaseStream.Length - CommonFileHeaderSize));
					        }
					        else
					        {
					            fileContent.SubHeader =
					                SCHelpers.RawDeserialize<SafeDevSubHeaderStruct>(binaryReader.ReadBytes(SafeDevSafFileManager.SafeDevRecord3Size));
					        }
					    }
					}
				}
				catch (EndOfStreamException)
				{
					// An EndOfStreamException from any read is reported as an invalid-length error
					// naming the file.
					throw new SafetyConfigException(string.Format("Invalid file length of {0} file.", safeFileName));
				}
			}
			return fileContent;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Only an explicit Dispose clears the shared instance; the finalizer path just marks this
		/// object disposed.
		/// </summary>
		private void Dispose(bool isDisposing)
		{

			if (isDisposed)
				return;

			if (isDisposing)
			{
				instance = null;
			}

			isDisposed = true;
		}
		#endregion

		~ExternalFileProvider()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Byte count read as the common header of every file except SCTLPARA.SAF.
		/// </summary>
		private const int CommonFileHeaderSize = 20;

		private IContext activeControllerContext;
		private bool isDisposed;
		private IObjectStore objectStore;
		private IUIFramework2 uiFramework;
	}
}
