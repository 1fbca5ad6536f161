using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.CodeGeneration
{
	using System;

	/// <summary>
	/// Schnittstelle zur Fortschrittsanzeige
	/// </summary>
	public interface ITraceInfo
	{
		/// <summary>
		/// Granularerer Beschreibungstext des Fortschritts
		/// <para>
		/// *Achtung*: Verzichten Sie auf die Nutzung von0 String/Resources, da in der Instanz der lokalisierenden 黚erhang nicht verf黦bar ist.
		/// </para>
		/// </summary>
		[CanBeNull]
		string ProgressText { get; }
	}
}
