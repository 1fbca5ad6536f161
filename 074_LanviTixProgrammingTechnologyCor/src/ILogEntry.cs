/*
 * Declares appending text, per line or inline, and committing a log entry.
 */
namespace LanviTix.Programming.TechnologyCore
{
	public interface ILogEntry
	{
		void Commit();

		void Append(string message);

		void AppendLine(string message);
	}
}
