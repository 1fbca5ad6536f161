using JetBrains.Annotations;
using BelneVel.TransformationService;

namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// Schnittstelle zur Steuerung der Fortschritte bei der Transformation
	/// </summary>
	public interface IBuildRun
	{
		/// <summary>
		/// Parameters of the running transformation; never null.
		/// </summary>
		[NotNull]
		ITransformationParameters Parameters { get; }

		/// <summary>
		/// Bricht die Transformation ab
		/// </summary>
		void Cancel();

		/// <summary>
		/// Sicherer Abbruch durch Exceptionwurf
		/// </summary>
		void SafeCancelPoint();

		/// <summary>
		/// Aktualisiert die Fortschrittsanzeige
		/// </summary>
		/// <param name="percentProgress">Neuer Prozentwert</param>
		void ReportProgress(int percentProgress);

		/// <summary>
		/// 포ffnet einen neuen Eintrag im Fortschrittsanzeiger
		/// </summary>
		/// <param name="stepTitle">EIntragstitel</param>
		/// <param name="message">EIntragstext</param>
		void EnterNextStep(string stepTitle, string message);

		/// <summary>
		/// 포ffnet einen neuen Eintrag im Fortschrittsanzeiger
		/// </summary>
		/// <param name="stepTitle">EIntragstitel</param>
		/// <param name="message">EIntragstext</param>
		/// <param name="weight">Wertigkeit innerhalb der Transformation</param>
		void EnterNextStep(string stepTitle, string message, int weight);

		/// <summary>
		/// Aktualisiert den aktuellen Eintrag
		/// </summary>
		/// <param name="message">Eintragstext</param>
		void Message(string message);

		/// <summary>
		/// Vollendungsgrat
		/// </summary>
		int Percentage { get; }

		/// <summary>
		/// Aktualisiert den aktuellen Eintragstitel
		/// </summary>
		/// <param name="header">Eintragstitel</param>
		void Header(string header);
	}
}
