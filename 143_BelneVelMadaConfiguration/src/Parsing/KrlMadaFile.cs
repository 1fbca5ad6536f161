using System.IO;
using BelneVel.Krl;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.Messenger;
using BelneVel.Krl.Parsing;
using BelneVel.MadaConfiguration.Interfaces;
using Module = BelneVel.Krl.Module;

namespace BelneVel.MadaConfiguration.Parsing
{
	/// <summary>
	/// Represents a Mada file (krl file).
	/// </summary>
	public class KrlMadaFile : MadaFile
	{
		/// <summary>
		/// Actions like writing, reading zipping or unzipping a file produces messages.
		/// </summary>
		private readonly MessageHandler messageHandler;

		/// <summary>
		/// The critical data of the file.
		/// </summary>
		private readonly KrlModuleModelWrapper data;

		/// <summary>
		/// The module of the file.
		/// </summary>
		private readonly Module module;

		/// <summary>
		/// Initializes a new instance of the <see cref="KrlMadaFile"/> class.
		/// </summary>
		/// <param name="path">
		/// The path.
		/// </param>
		/// <param name="loader">
		/// The loader.
		/// </param>
		public KrlMadaFile(string path, IMadaFileLoader loader)
			: base(path, loader)
		{
			// Each file gets its own message handler, which ThrowOnErrors checks later.
			messageHandler = new MessageHandler();
			var model = new KrlModel(messageHandler);
			// Reads the whole file from disk; the loader's stream is not used by this constructor.
			var fileContent = File.ReadAllText(path);
			model.AddModulePart(fileContent, path);
			// The module is looked up by the same path it was added under.
			module = model.GetModule(path);

			// The wrapper is filled from the parsed module before the config values are taken from
			// its syntax.
			data = new KrlModuleModelWrapper(true) { ContainedKrlModule = Module };
			data.TransformConfigFromSyntax();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="KrlMadaFile"/> class.
		/// </summary>
		/// <param name="path">
		/// The path.
		/// </param>
		/// <param name="stream">
		/// The stream.
		/// </param>
		/// <param name="loader">
		/// The loader.
		/// </param>
		public KrlMadaFile(string path, Stream stream, IMadaFileLoader loader)
			: base(path, loader)
		{
			messageHandler = new MessageHandler();
			var model = new KrlModel(messageHandler);
			// Disposing the reader also closes the stream passed in.
			using (var reader = new StreamReader(stream))
			{
				var fileContent = reader.ReadToEnd();
				model.AddModulePart(fileContent, path);
			}

			// The module is taken after the reader is done, using the path it was added with.
			module = model.GetModule(path);

			data = new KrlModuleModelWrapper(true) { ContainedKrlModule = Module };
			data.TransformConfigFromSyntax();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="KrlMadaFile"/> class.
		/// </summary>
		/// <param name="content">
		/// The content.
		/// </param>
		/// <param name="originalPath">
		/// The original path.
		/// </param>
		public KrlMadaFile(string content, string originalPath)
		{
			messageHandler = new MessageHandler();
			var model = new KrlModel(messageHandler);
			// No loader or path is set; originalPath only keys the module inside the model.
			model.AddModulePart(content, originalPath);
			module = model.GetModule(originalPath);

			// Same setup as the other constructors so Data behaves the same whatever the source.
			data = new KrlModuleModelWrapper(true) { ContainedKrlModule = Module };
			data.TransformConfigFromSyntax();
		}

		/// <summary>
		/// Gets the important content of the file.
		/// </summary>
		public IKrlDatModel Data => data;

		/// <summary>
		/// Gets the module of the file.
		/// </summary>
		public Module Module => module;

		/// <summary>
		/// Writing a krl file to a stream is not supported.
		/// </summary>
		/// <param name="stream">
		/// The stream in which the content should be written.
		/// </param>
		public override void Save(Stream stream)
		{
			// Save(string) calls this too, so saving a KRL file to a path also throws.
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Throws an exception if there is an error.
		/// </summary>
		public override void ThrowOnErrors()
		{
			// Parse problems collected during construction surface only when this is called.
			messageHandler.ThrowIfErrors();
		}
	}
}
