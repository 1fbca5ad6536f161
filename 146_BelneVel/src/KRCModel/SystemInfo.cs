/*
 * Resolves installation and mirror paths from registry values under the local machine, falling
 * back to fixed default paths when the values are empty or missing. ExpandMetaPath replaces a
 * %Name% placeholder with the registry value of that name and joins paths without a placeholder to
 * the installation directory.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Text.RegularExpressions;

namespace BelneVel.KRCModel
{
	/// <summary>
	/// Access to various system infos
	/// </summary>
	public sealed class SystemInfo
	{
		/// <summary>
		/// Meta is a run of non-whitespace between percent signs, followed by one slash or
		/// backslash. For example, "%Foo%\bar\x.src" gives Meta "Foo" and Path "bar\x.src".
		/// </summary>
		static private readonly Regex regex = new Regex(@"%(?<Meta>\S+)%[\\/](?<Path>.+)", RegexOptions.Compiled);

		private SystemInfo()
		{		
		}

		public static string InstallationPath 
		{
			get 
			{
				string installationPath = GetMetaString("InstallationDir");

				if (installationPath.Length == 0)
				{
					installationPath = @"C:\KRC";
				}

				return installationPath;
			}
		}

		public static string KRCMirrorPath 
		{
			get 
			{
				string mirrorPath = string.Empty;

				using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BelneVel GmbH\Cross3\Manager\File")) 
				{
					if (regKey != null) 
					{
						mirrorPath = Convert.ToString(regKey.GetValue("MirrorPath", string.Empty));
					}
				}

				// A configured mirror path is itself expanded, so it may use a placeholder or be
				// relative to the installation path.
				mirrorPath = (mirrorPath == string.Empty) ? @"C:\KRC\ROBOTER" : ExpandMetaPath(mirrorPath);
				return Path.Combine(mirrorPath, "KRC");
			}
		}

		public static string ExpandMetaPath(string pathName)
		{
			Match m = regex.Match(pathName);
			string path = pathName;

			if (m.Success)
			{
				string key = m.Groups["Meta"].Value;
				string partialPath = m.Groups["Path"].Value;
				string metaString = GetMetaString(key);

				// If the placeholder has no registry value, the input is returned as given,
				// placeholder included.
				if (metaString.Length != 0) 
				{
					path = Path.Combine(metaString, partialPath);
				}
			}
			else
			{
				// A rooted pathName is returned as is, because Path.Combine keeps a rooted second
				// argument.
				path = Path.Combine(InstallationPath, pathName);
			}

			return path;
		}

		public static string GetMetaString(string name)
		{
			string value = string.Empty;

			using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BelneVel GmbH\Version")) 
			{
				if (regKey != null) 
				{
					value = Convert.ToString(regKey.GetValue(name, string.Empty));
				}
			}

			return value;
		}
	}
}
