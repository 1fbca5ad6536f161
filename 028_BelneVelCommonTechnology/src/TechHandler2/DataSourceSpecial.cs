/*
 * Read-only data source that knows a single path, ControllerDisplayName, and builds it from three
 * controller values read through another data access provider. Transactions do nothing, permission
 * checks allow everything, and writing or subscribing throws NotSupportedException.
 */
using System;

namespace BelneVel.Common.Technology.TechHandler2
{
	internal class DataSourceSpecial : IDataAccessProvider
	{
		private readonly IDataAccessProvider accessProvider;

		public DataSourceSpecial(IDataAccessProvider accessProvider)
		{
			this.accessProvider = accessProvider;
		}

		public void EndTransaction()
		{
		}

		public object GetValue(string path)
		{
			return GetValue<object>(path);
		}

		public T GetValue<T>(string path)
		{
			// Surrounding spaces and slashes are trimmed, so " /ControllerDisplayName/ " matches.
			path = NormalizeAndCheckPath(path);
			if (path == "ControllerDisplayName")
			{
				string id = accessProvider.GetValue<string>("/CurrentRoboter/Controller/Id");
				string version = accessProvider.GetValue<string>("/CurrentRoboter/Controller/Version");
				string build = accessProvider.GetValue<string>("/CurrentRoboter/Controller/Build");
				// Id, version and build are joined with single spaces; T must be string or object,
				// otherwise the cast throws InvalidCastException.
				return (T)(object)string.Format("{0} {1} {2}", id, version, build);
			}
			// Any other path throws here, and IsValueExisting reports false for the same paths.
			throw new InvalidOperationException("Path not found in DataAccessProvider Special: " + path);
		}

		public bool IsCurrentUserAllowedToRead(string path)
		{
			return true;
		}

		public bool IsCurrentUserAllowedToWrite(string path)
		{
			return true;
		}

		public bool IsValueExisting(string path)
		{
			path = NormalizeAndCheckPath(path);
			if (path == "ControllerDisplayName")
			{
				return true;
			}
			return false;
		}

		public void RollbackTransaction()
		{
		}

		public void SetValue(string path, object value)
		{
			throw new NotSupportedException();
		}

		public void StartTransaction()
		{
		}

		public void SubscribeForValueChange(string path, Action<object, object> onChangedDelegate)
		{
			throw new NotSupportedException();
		}

		public void UnSubscribeForValueChange(string path)
		{
			throw new NotSupportedException();
		}

		private string NormalizeAndCheckPath(string path)
		{
			// Spaces are trimmed before slashes, so slashes enclosed by outer spaces are removed
			// too; a null path throws.
			path = path.Trim(' ');
			path = path.Trim('/');
			return path;
		}
	}
}
