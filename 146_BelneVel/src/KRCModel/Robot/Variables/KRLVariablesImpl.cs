namespace BelneVel.KRCModel.Robot.Variables
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;

	using BelneVel.KRLDom;
	using BelneVel.KRLDom.Parser;

	/// <summary>
	/// The KRL variables of a robot: read, written and watched on its controller.
	/// </summary>
	public class KRLVariablesImpl : ModelElementImpl, IKRLVariables
	{
		private readonly Dictionary<string, VariableInfo> variables = new Dictionary<string, VariableInfo>(StringComparer.OrdinalIgnoreCase);

		public KRLVariablesImpl(RobotImpl robot) : base(robot)
		{
		}

		public VariableInfo this[string name]
		{
			get
			{
				lock (this.variables)
				{
					VariableInfo info;
					if (!this.variables.TryGetValue(name, out info))
					{
						info = new KRLVariableInfo(null, name);
						this.variables.Add(name, info);
					}
					return info;
				}
			}
		}

		public string ShowExpression(string expression)
		{
			return KRCVariableProxy.Instance.ShowVar(expression);
		}

		public void EditVar(string variableName, object value)
		{
			KRCVariableProxy.Instance.EditVar(variableName, ToKrl(value));
		}

		public VarState GetVarState(string varName)
		{
			return this.GetVarState(null, varName);
		}

		/// <summary>
		/// Initialized when the controller shows a value, Unknown when it refuses the name.
		/// </summary>
		public VarState GetVarState(string moduleName, string variableName)
		{
			try
			{
				KRCVariableProxy.Instance.ShowVar(moduleName, variableName);
				return VarState.Initialized;
			}
			catch (KRCException)
			{
				return VarState.Unknown;
			}
		}

		public T ShowVar<T>(string moduleName, string variableName)
		{
			return (T)Convert(KRCVariableProxy.Instance.ShowVar(moduleName, variableName), typeof(T));
		}

		public string[] ShowMultiVar(string[] variableNames)
		{
			return KRCVariableProxy.Instance.ShowMultiVar(variableNames);
		}

		public void SetVar(string moduleName, string variableName, object value)
		{
			KRCVariableProxy.Instance.SetVar(moduleName, variableName, ToKrl(value));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				lock (this.variables)
				{
					foreach (VariableInfo info in this.variables.Values)
					{
						info.Dispose();
					}
					this.variables.Clear();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// A value as KRL text: TRUE/FALSE, numbers with a decimal point, other values as they write themselves.
		/// </summary>
		internal static string ToKrl(object value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			if (value is bool)
			{
				return (bool)value ? "TRUE" : "FALSE";
			}
			IFormattable formattable = value as IFormattable;
			return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
		}

		/// <summary>
		/// A value shown by the controller (KRL text) as <paramref name="type"/>: the text itself, its KRL DOM value
		/// or the value converted to a .NET type.
		/// </summary>
		internal static object Convert(string text, Type type)
		{
			if (type == typeof(string) || type == typeof(object))
			{
				return text;
			}
			ADSValue value = ADSParser.Parse(text);
			if (type.IsInstanceOfType(value))
			{
				return value;
			}
			object plain = value != null ? value.Value : text.Trim();
			if (plain is string && type == typeof(bool))
			{
				return string.Equals((string)plain, "TRUE", StringComparison.OrdinalIgnoreCase);
			}
			return System.Convert.ChangeType(plain, type, CultureInfo.InvariantCulture);
		}
	}
}
