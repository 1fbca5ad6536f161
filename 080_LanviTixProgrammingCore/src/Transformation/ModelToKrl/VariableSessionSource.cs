namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
	using System;
	using System.IO;
	using LanviTix.ProgrammingCore.Programs;
	using BelneVel.Krl2.Contracts;
	using BelneVel.Krl2.Io;

	/// <summary>Specifies a sterile KRL source for the specified program.</summary>
	internal class VariableSessionSource : IKrlSource
	{
		/// <summary>The program.</summary>
		private readonly IManagedProgram program;

		/// <summary>The text.</summary>
		private string text;

		/// <summary>
		/// Occurs when the underlying file has changed.
		/// </summary>
		public event EventHandler<KrlSourceChangedEventArgs> Changed;

		/// <summary>Gets a value indicating whether the file exists.</summary>
		public bool Exists { get; } = true;

		/// <summary>Initializes a new instance of the <see cref="VariableSessionSource" /> class.</summary>
		/// <param name="program">The program.</param>
		/// <exception cref="ArgumentNullException">program.</exception>
		public VariableSessionSource(IManagedProgram program)
		{
			this.program = program ?? throw new ArgumentNullException(nameof(program));

			// If there is no .dat file, the path is derived from the source file with a .dat
			// extension. For example, "Foo.src" gives "Foo.dat".
			this.FilePath = program.KrlDatFile?.GetModelManagerPath() ??
				Path.ChangeExtension(program.KrlSourceFile.GetModelManagerPath(), ".dat");

			this.IsReadOnly = false;
			// The initial text is assigned to the field directly, so it does not count as a
			// change.
			this.SetInitialText();
			// A .dat is required when one exists already or the program carries its own data.
			// Otherwise only a change makes the text worth reporting.
			this.FileRequired = program.KrlDatFile != null ||
				!string.IsNullOrWhiteSpace(program.OriginalProgram.GetProgramData());
		}

		/// <summary>
		/// Notification method when the model update process has completed.
		/// </summary>
		/// <param name="model">The KRL model where the source belongs to.</param>
		public void UpdateComplete(BelneVel.Krl2.KrlModel model)
		{
		}

		/// <summary>
		/// Gets the full path to the file on disk.
		/// </summary>
		public string FilePath { get; }

		/// <summary>
		/// Gets a value indicating whether the file is read-only.
		/// </summary>
		public bool IsReadOnly { get; }

		/// <summary>
		/// Gets the name of a KRL source.
		/// </summary>
		public string Name => this.GetType().Name;

		/// <summary>
		/// Gets the content of the file in plain text.
		/// </summary>
		public string Text
		{
			get => this.text;

			set
			{
				// Assigning identical text leaves HasChanged false. Once set, HasChanged is never
				// reset here.
				if (this.text == value)
				{
					return;
				}

				this.text = value;
				this.HasChanged = true;
			}
		}

		/// <summary>
		/// Indicates whether the underlying source has been changed.
		/// </summary>
		public bool HasChanged { get; private set; }

		/// <summary>
		/// Indicates whether a .dat file is required.
		/// </summary>
		public bool FileRequired { get; private set; }

		/// <summary>
		/// Raises the <see cref="Changed" /> event.
		/// </summary>
		public void RaiseChanged()
		{
			this.Changed?.Invoke(
				this,
				new KrlSourceChangedEventArgs(
					this.FilePath,
					this,
					ModelUpdateMode.OnlyUpdateThisSubset));
		}

		/// <summary>Gets the initial content of the file.</summary>
		/// <returns>The initial content as text.</returns>
		private string GetProgramData()
		{
			string programData = this.program.OriginalProgram.GetProgramData();
			if (!string.IsNullOrWhiteSpace(programData))
			{
				return programData;
			}

			var defaultDat =
				"DEFDAT " + this.program.Name.ToUpperInvariant() + Environment.NewLine +
				"ENDDAT";

			return defaultDat;
		}

		/// <summary>Sets the initial text of the file.</summary>
		private void SetInitialText()
		{
			// When the program side is current or equal, the text comes from the program's data.
			// When the controller code is newer, it is read from the .dat instead.
			if (this.program.SynchronizationState == SynchronizationState.ProgramIsNewer ||
				this.program.SynchronizationState == SynchronizationState.Equal)
			{
				this.text = this.GetProgramData();
				return;
			}

			if (this.program.SynchronizationState == SynchronizationState.KrlIsNewer)
			{
				// An already loaded source is preferred over the file, so text another session has
				// modified is picked up.
				IKrlSource source = this.program.GetKrlModule().DatFile.GetSource();
				if (source == null)
				{
					// Read from .dat file.
					using (Stream stream = this.program.KrlDatFile.OpenRead())
					using (StreamReader reader = new StreamReader(stream))
					{
						this.text = reader.ReadToEnd();
						return;
					}
				}
				else
				{
					// Read from existing source (e.g., variable session source)
					this.text = source.Text;
					return;
				}
			}

			// Any other synchronization state cannot supply initial text, so construction fails.
			throw new InvalidOperationException($"The program state is {this.program.SynchronizationState}");
		}
	}
}
