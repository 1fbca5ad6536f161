/*
 * Writes property-access info and warning messages to the "AllMessages" log, looking up the
 * message text by key in the MADA configuration resources.
 */
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.FileGenerators
{
	public class MessageWindowHandler : IPropertyAccessMessageHandler
	{
		string resourceName = "BelneVel.MadaConfiguration.Resources";

		public void Info(string key, params object[] parameters)
		{
			MessageLogger.WriteInfo("AllMessages", key, this.resourceName, parameters);
		}
		
		public void Warning(string key, params object[] parameters)
		{
			MessageLogger.WriteWarning("AllMessages", key, this.resourceName, parameters);
		}
	}
}
