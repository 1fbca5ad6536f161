/*
 * Lets code written against the BelneVel.CoreUtil.Logging ILogger interface log into a Landalia
 * ILogger. Error, info and warning messages are forwarded one to one.
 */
namespace WorkVisual.ScriptRunner
{
	public class LoggerAdapter : BelneVel.CoreUtil.Logging.ILogger
	{
		private readonly Landalia.Logging.ILogger logger;

		public LoggerAdapter(Landalia.Logging.ILogger logger)
		{
			this.logger = logger;
		}

		public void WriteError(string message)
		{
			logger.Error(message);
		}

		public void WriteInfo(string message)
		{
			logger.Info(message);
		}

		public void WriteWarning(string message)
		{
			logger.Warn(message);
		}
	}
}
