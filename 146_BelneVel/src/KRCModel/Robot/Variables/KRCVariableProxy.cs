namespace BelneVel.KRCModel.Robot.Variables
{
	using System;
	using System.Collections.Generic;

	using BelneVel.KRCModel.CrossKrc;

	/// <summary>
	/// The one way to the controller's variables: reads and writes through <see cref="KrcVariableCommands"/>
	/// and keeps one change watch (SetInfo) per variable, shared by all its observers.
	/// </summary>
	internal sealed class KRCVariableProxy
	{
		private static readonly KRCVariableProxy instance = new KRCVariableProxy();

		private readonly Dictionary<string, SetInfoObject> setInfos = new Dictionary<string, SetInfoObject>(StringComparer.OrdinalIgnoreCase);

		private KRCVariableProxy()
		{
		}

		public static KRCVariableProxy Instance
		{
			get { return instance; }
		}

		public string ShowVar(string variableName)
		{
			return KrcVariableCommands.ShowVar(variableName);
		}

		/// <summary>
		/// Reads a variable of a module's data list; without a module name a global one.
		/// </summary>
		public string ShowVar(string moduleName, string variableName)
		{
			return string.IsNullOrEmpty(moduleName) ? KrcVariableCommands.ShowVar(variableName) : KrcVariableCommands.ShowVar(moduleName, variableName);
		}

		public string[] ShowMultiVar(string[] variableNames)
		{
			return KrcVariableCommands.ShowMultiVar(variableNames);
		}

		public void SetVar(string moduleName, string variableName, string value)
		{
			if (string.IsNullOrEmpty(moduleName))
			{
				KrcVariableCommands.SetVar(variableName, value);
			}
			else
			{
				KrcVariableCommands.SetVar(moduleName, variableName, value);
			}
		}

		public void EditVar(string variableName, string value)
		{
			KrcVariableCommands.EditVar(variableName, value);
		}

		/// <summary>
		/// Calls <paramref name="handler"/> with each new value of the variable; the first observer starts the
		/// controller's watch.
		/// </summary>
		public void StartSetInfo(string variableName, SetInfoAnswerEventHandler handler, object owner)
		{
			SetInfoObject setInfo;
			bool start = false;
			lock (this.setInfos)
			{
				if (!this.setInfos.TryGetValue(variableName, out setInfo))
				{
					setInfo = new SetInfoObject(owner, variableName);
					this.setInfos.Add(variableName, setInfo);
					start = true;
				}
				setInfo.SetInfoAnswer += handler;
				setInfo.SetInfoError += handler;
			}
			if (start)
			{
				try
				{
					setInfo.SetInfoResult = KrcVariableCommands.StartSetInfo(variableName, 0, this.OnSetInfo, setInfo);
				}
				catch
				{
					lock (this.setInfos)
					{
						this.setInfos.Remove(variableName);
					}
					throw;
				}
			}
		}

		/// <summary>
		/// Stops calling <paramref name="handler"/>; the last observer stops the controller's watch.
		/// </summary>
		public void CancelSetInfo(string variableName, SetInfoAnswerEventHandler handler)
		{
			SetInfoObject setInfo;
			lock (this.setInfos)
			{
				if (!this.setInfos.TryGetValue(variableName, out setInfo))
				{
					return;
				}
				setInfo.SetInfoAnswer -= handler;
				setInfo.SetInfoError -= handler;
				if (setInfo.Observed)
				{
					return;
				}
				this.setInfos.Remove(variableName);
			}
			if (setInfo.SetInfoResult != null)
			{
				KrcVariableCommands.CancelSetInfo(setInfo.SetInfoResult);
			}
		}

		private void OnSetInfo(IAsyncResult result)
		{
			SetInfoObject setInfo = (SetInfoObject)result.AsyncState;
			try
			{
				setInfo.RaiseSetInfoAnswer(KrcVariableCommands.GetSetInfoResult(result));
			}
			catch (KRCException ex)
			{
				setInfo.RaiseSetInfoAnswer(ex);
			}
		}
	}
}
