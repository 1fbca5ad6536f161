using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows;
using BelneVel.MadaConfiguration.CatalogGeneration;
using BelneVel.RuntimeTools.Common;

namespace BelneVel.RuntimeTools.CatalogGenerator
{
	/// <summary>
	/// View model of the catalog generator window: the catalog generation profiles found in the
	/// profile folder beside the program, the chosen one, and a run of the catalog generator console
	/// (<c>CatalogGeneratorConsole.exe Profile=&lt;file&gt;</c>) with its output.
	/// </summary>
	public class CatalogGeneratorViewmodel : NotifyPropertyChanged
	{
		/// <summary>The console program that generates the catalog; the command is offered only when it is there.</summary>
		public const string GeneratorFileName = "CatalogGeneratorConsole.exe";

		private readonly string generatorPath;
		private string outputText = string.Empty;
		private string profileDirectory;
		private bool isRunning;
		private ProfileViewModel selectedProfile;

		public CatalogGeneratorViewmodel()
			: this(AppDomain.CurrentDomain.BaseDirectory)
		{
		}

		/// <param name="programDirectory">The folder of the generator console; its <c>Profiles</c> folder holds the profiles.</param>
		public CatalogGeneratorViewmodel(string programDirectory)
		{
			this.generatorPath = Path.Combine(programDirectory, GeneratorFileName);
			this.profileDirectory = Path.Combine(programDirectory, "Profiles");
			this.LoadProfiles();
			this.GenerateCommand = new RelayCommand(o => this.GenerateAsync(), o => this.CanGenerate);
			this.RefreshCommand = new RelayCommand(o => this.LoadProfiles(), o => !this.IsRunning);
		}

		public ObservableCollection<ProfileViewModel> Profiles { get; } = new ObservableCollection<ProfileViewModel>();

		public ICommand GenerateCommand { get; }

		public ICommand RefreshCommand { get; }

		/// <summary>The folder whose profile files (root element <c>Profile</c>) are listed; setting it reloads the list.</summary>
		public string ProfileDirectory
		{
			get { return this.profileDirectory; }
			set
			{
				if (this.Set(ref this.profileDirectory, value, nameof(this.ProfileDirectory)))
				{
					this.LoadProfiles();
				}
			}
		}

		public ProfileViewModel SelectedProfile
		{
			get { return this.selectedProfile; }
			set { this.Set(ref this.selectedProfile, value, nameof(this.SelectedProfile)); }
		}

		public bool IsRunning
		{
			get { return this.isRunning; }
			private set { this.Set(ref this.isRunning, value, nameof(this.IsRunning)); }
		}

		public string OutputText
		{
			get { return this.outputText; }
			private set { this.Set(ref this.outputText, value, nameof(this.OutputText)); }
		}

		/// <summary>A profile is chosen, the generator console is there and no run is going on.</summary>
		public bool CanGenerate => this.SelectedProfile != null && !this.IsRunning && File.Exists(this.generatorPath);

		/// <summary>
		/// Runs the generator console with the chosen profile and collects its output; the exit code
		/// is the last line.
		/// </summary>
		public Task<int> GenerateAsync()
		{
			ProfileViewModel profile = this.SelectedProfile;
			if (!this.CanGenerate)
			{
				return Task.FromResult(-1);
			}

			this.IsRunning = true;
			this.OutputText = string.Empty;
			var output = new StringBuilder();
			return Task.Run(() =>
			{
				var startInfo = new ProcessStartInfo(this.generatorPath, "\"Profile=" + profile.Path + "\"")
				{
					UseShellExecute = false,
					CreateNoWindow = true,
					RedirectStandardOutput = true,
					RedirectStandardError = true,
					WorkingDirectory = Path.GetDirectoryName(this.generatorPath)
				};
				using (var process = new Process { StartInfo = startInfo })
				{
					DataReceivedEventHandler collect = (s, e) =>
					{
						if (e.Data != null)
						{
							lock (output)
							{
								output.AppendLine(e.Data);
							}
						}
					};
					process.OutputDataReceived += collect;
					process.ErrorDataReceived += collect;
					process.Start();
					process.BeginOutputReadLine();
					process.BeginErrorReadLine();
					process.WaitForExit();
					output.AppendLine("Exit code: " + process.ExitCode);
					return process.ExitCode;
				}
			}).ContinueWith(t =>
			{
				this.OutputText = t.IsFaulted ? output + t.Exception.GetBaseException().Message : output.ToString();
				this.IsRunning = false;
				return t.IsFaulted ? -1 : t.Result;
			});
		}

		private bool Set<T>(ref T field, T value, string propertyName)
		{
			if (Equals(field, value))
			{
				return false;
			}

			field = value;
			this.FirePropertyChanged(propertyName);
			return true;
		}

		private void LoadProfiles()
		{
			this.Profiles.Clear();
			this.SelectedProfile = null;
			if (string.IsNullOrEmpty(this.profileDirectory) || !Directory.Exists(this.profileDirectory))
			{
				return;
			}

			foreach (string file in Directory.GetFiles(this.profileDirectory, "*.xml").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
			{
				try
				{
					this.Profiles.Add(new ProfileViewModel(Profile.Load(file), file));
				}
				catch (Exception e) when (e is InvalidDataException || e is System.Xml.XmlException)
				{
					// Not a profile: not listed.
				}
			}

			this.SelectedProfile = this.Profiles.FirstOrDefault();
		}
	}
}
