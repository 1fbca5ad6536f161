/*
 * Read-only data source that reads variables from an IVariableProvider; a path may end in a
 * comparison value after '>'. Paths lose their first segment before lookup, and a comparison turns
 * the variable's text into a bool. Transactions do nothing, permission checks allow everything,
 * and writing or subscribing throws NotSupportedException.
 */
using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;
using System;

namespace BelneVel.Common.Technology.TechHandler2
{
	internal class DataSourceVariables : IDataAccessProvider
	{
		private readonly IVariableProvider variables;

		public DataSourceVariables(IVariableProvider variables)
		{
			this.variables = variables;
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
			// For "/Src/Name>ON" the variable "/Name" is read and its ToString result is compared
			// with "ON", giving true or false.
			string[] parts = path.Split('>');
			path = parts[0];
			path = NormalizeAndCheckPath(path);
			T result;
			if (parts.Length > 1)
			{
				string variableValue = variables.GetVariable<object>(null, path).ToString();
				// A comparison only works when T is bool or object; any other T throws
				// InvalidOperationException.
				if (typeof(T) == typeof(bool) || typeof(T) == typeof(object))
				{
					result = (T)(object)(variableValue == parts[1]);
				}
				else
				{
					throw new InvalidOperationException("The given type has to be bool for the given value.");
				}
			}
			else
			{
				// Without '>' the value is read directly as T.
				result = variables.GetVariable<T>(null, path);
			}
			return result;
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
			// The same normalization is used and any comparison part is dropped, so "/Src/Name>ON"
			// checks whether "/Name" is declared.
			path = NormalizeAndCheckPath(path.Split('>')[0]);
			return variables.IsVariableDeclared(null, path);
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
			path = path.Trim(' ');
			path = path.Trim('/');
			string[] segments = path.Split('/');
			if (segments.Length < 1)
			{
				throw new InvalidOperationException("Not enought elements in path.");
			}
			// After trimming, everything before the first slash is removed but the slash is kept:
			// "Src/Name" becomes "/Name", while "Name" with no slash stays unchanged.
			int separatorIndex = path.IndexOf('/');
			if (separatorIndex > -1)
			{
				return path.Substring(separatorIndex);
			}
			return path;
		}
	}
}
