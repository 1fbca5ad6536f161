using Landalia.Logging;

using UX.LanviTix.ProcessLayer.Shared.Extensions;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
	/// <summary>
	/// Interface for message helper class.
	/// </summary>
	public interface IMessageHelper
	{
		/// <summary>Gets or sets the urgency.</summary>
		public LogLevel Urgency { get; set; }

		/// <summary>
		/// Add an instance of the action name to the content
		/// </summary>
		void AddInstance();

		/// <summary>
		/// Add an instance of <paramref name="nameOfInstance"/> to the content
		/// </summary>
		/// <param name="nameOfInstance">Specific name of the action</param>
		void AddInstance(string nameOfInstance);

		/// <summary>
		/// Publish the message on the event log
		/// </summary>
		void PublishOnLog();

		/// <summary>
		/// Publish the message on the bevhavior log
		/// </summary>
		void PublishOnConsole();

		/// <summary>
		/// Reset the Counter of Instances
		/// </summary>
		void ResetInstances();
	}
}
