/*
 * Contract for building and refreshing full channel headers from trace data files.
 */
namespace BelneVel.WorkVisual.Trace.Analysis.util.Contracts
{
	using System.Collections.Generic;
	using System.Globalization;

	using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;

	public interface IFullChannelHeaderRefresher
	{	
		/// <summary>
		/// Refresh calls this with the changed data file paths, the selected channels and the
		/// available trace results, then passes the result to the view model's refresh command if
		/// that command accepts it.
		/// </summary>
		FullChannelHeaderRefreshResult RefreshChannels(IEnumerable<string> files, IEnumerable<FullChannelHeader> fullChannelHeadersToRefresh, IEnumerable<string> availableTraceResults);

		FullChannelHeaderRefreshResult ReplaceChannelHeadersWithChannelHeaderFromFile(IList<FullChannelHeader> channelHeadersToReplace, IList<FullChannelHeader> channelHeadersFromFile);

		IList<FullChannelHeader> BuildFullChannelHeadersFromFile(IList<string> files, IList<string> availableTraceResults, NumberFormatInfo numberFormatInfo);

	}
}
