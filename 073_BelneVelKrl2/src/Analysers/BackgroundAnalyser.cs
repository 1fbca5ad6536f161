using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
	/// <summary>
	/// Runs one analysis at a time on a BackgroundWorker; results are gathered under a lock,
	/// published through AnalysisCompleted and cleared once the handlers return.
	/// </summary>
	[DebuggerDisplay("Id={Id}, IsRunning={IsRunning}")]
	public abstract class BackgroundAnalyser : IDisposable, ICloneable
	{
		private readonly List<AnalyserResult> results;
		private readonly object resultsLock = new object();
		private bool disposed;
		private BackgroundWorker worker;
		private IFileProperties fileProperties;

		/// <summary>
		/// Gets the default result types.
		/// </summary>
		/// <value>The default result types.</value>
		public abstract IDictionary<string, AnalyserResultType> DefaultResultTypes { get; }

		public abstract void Analyse(IKrlModule module, string filePath);

		public abstract FileType GetAnalyserType();

		public abstract object Clone();

		protected BackgroundAnalyser()
		{
			// Initial capacity of 5 only presizes the list; more results are still accepted.
			results = new List<AnalyserResult>(5);
			worker = new BackgroundWorker()
				{
					WorkerSupportsCancellation = true
				};
			// Handlers are detached again in Dispose so the worker holds no reference back to this
			// analyser.
			worker.DoWork += DoWork;
			worker.RunWorkerCompleted += WorkerCompleted;
		}

		/// <summary>
		/// Occurs when the analysis has completed.
		/// </summary>
		public event EventHandler AnalysisCompleted;

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public string CallPath { get; set; }

		public CultureInfo Culture { get; set; }

		public bool HasResults => Results.Count > 0;

		/// <summary>
		/// Gets an identifier for this analyser.
		/// </summary>
		/// <value>A unique identifier for this analyser.</value>
		public virtual string Id => GetType().Name;

		/// <summary>
		/// Gets a value indicating whether the task is busy (running).
		/// </summary>
		/// <value><c>true</c> if this instance is running; otherwise, <c>false</c>.</value>
		public bool IsRunning => worker.IsBusy;

		/// <summary>
		/// Gets or sets an action which catches exceptions and reports them to the user
		/// </summary>
		/// <value>The on error action.</value>
		public Action<Exception> OnError { get; set; }

		/// <summary>
		/// Gets the results.
		/// </summary>
		/// <value>The results.</value>
		public ReadOnlyCollection<AnalyserResult> Results
		{
			// Returns a snapshot copied under the lock, so readers never see the list change while
			// the worker adds to it.
			get
			{
				AnalyserResult[] currentResults;
				lock (resultsLock)
				{
					currentResults = new AnalyserResult[results.Count];
					for (int i = 0; i < results.Count; i++)
					{
						AnalyserResult result = results[i];
						currentResults[i] = result;
						// Each result is pointed at this same snapshot array, so every result in
						// one call sees the same set of siblings.
						result.AllResults = currentResults;
					}
				}
				return new ReadOnlyCollection<AnalyserResult>(currentResults);
			}
		}

		/// <summary>
		/// Gets or sets the settings.
		/// </summary>
		/// <value>The settings.</value>
		public IAnalyserSettings Settings { get; set; }

		/// <summary>
		/// Starts the analysing.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		/// <param name="module">The module.</param>
		public void BeginAnalyse(string filePath, IKrlModule module)
		{
			try
			{
				// A request while a run is busy is dropped, not queued; RunWorkerAsync would throw
				// if called while busy.
				if (worker.IsBusy || filePath == null || module == null)
					return;

				var arguments = new List<object>
									{
										module,
										filePath
									};
				// DoWork only accepts a two-item list in this order: module first, then file path.
				worker.RunWorkerAsync(arguments);
			}
			catch (Exception ex)
			{
				// With no OnError handler the exception reaches the caller instead of being
				// swallowed.
				if (OnError != null )
					OnError(ex);
				else
					throw;
			}
		}

		public bool CanAnalyse(FileType fileType, string filePath)
		{
			if (!CanAnalyseType(fileType))
				return false;

			return CanAnalyseOverride(filePath);
		}

		public bool CanAnalyseType(FileType fileType)
		{
			// Unknown wins over any other flag combined with it, so such a file is never analysed.
			if ((fileType & FileType.Unknown) == FileType.Unknown)
				return false;

			// FileType is a flag set; any overlap with the analyser's supported types is enough.
			if ((GetAnalyserType() & fileType) > 0 )
				return true;

			return false;
		}

		/// <summary>
		/// Cancels the analysing.
		/// </summary>
		public void Cancel()
		{
			// Cancellation is only requested; Analyse does not check for it, so the run still
			// completes, but WorkerCompleted then raises no event.
			if (worker.IsBusy)
				worker.CancelAsync();
		}

		public void ClearResults()
		{
			lock (resultsLock)
			{
				results?.Clear();
			}
		}

		/// <summary>
		/// Gets the localized name.
		/// </summary>
		/// <param name="messageId">The message id.</param>
		/// <returns>The localized name, or the message id if none is found.</returns>
		public virtual string GetLocalizedName(string messageId)
		{
			// Falls back to the raw message id when no resource string exists for the current UI
			// culture.
			var localizedName = MessageIds.ResourceManager.GetString(messageId);
			if (localizedName != null)
				return localizedName;

			return messageId;
		}

		/// <summary>
		/// Determines whether can analyse the overriden using the specified file path.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		/// <returns><c>true</c> if this instance can analyse the specified file path; otherwise, <c>false</c>.</returns>
		protected internal virtual bool CanAnalyseOverride(string filePath)
		{
			return true;
		}

		/// <summary>
		/// Gets the type of the result for the specified <paramref name="messageId"/>.
		/// </summary>
		/// <param name="messageId">The message id.</param>
		/// <returns>AnalyserResultType.</returns>
		protected internal AnalyserResultType GetResultType(string messageId)
		{
			// An id missing from the defaults is reported as an error and never looked up in the
			// user settings.
			if (!DefaultResultTypes.ContainsKey(messageId))
				return AnalyserResultType.Error;

			if (Settings != null)
			{
				// User settings per analyser Id override the default severity of a single message
				// id.
				if (Settings.Contains(Id))
				{
					var analyserSettings = Settings[Id];
					if (analyserSettings != null)
					{
						if (analyserSettings.ContainsKey(messageId))
							return analyserSettings[messageId].ResultType;
					}
				}
			}
			return DefaultResultTypes[messageId];
		}

		/// <summary>
		/// Adds the given <paramref name="result"/> to the list of results unless it is suppressed.
		/// </summary>
		/// <param name="result">The result.</param>
		/// <exception cref="ArgumentNullException">Raised if <paramref name="result"/> is <see langword="null" />.</exception>
		protected void AddResult(AnalyserResult result)
		{
			if (result == null)
				throw new ArgumentNullException(nameof(result));

			// File-level suppression is checked first; comment and function suppression only apply
			// when the result has a node.
			if (IsSuppressed(result.Id) || IsSuppressed(result))
				return;

			lock (resultsLock)
			{
				results.Add(result);
			}
		}

		/// <summary>
		/// Gets the comment of the specified <paramref name="node"/>.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns>System.String.</returns>
		protected string GetComment(IKrlNode node)
		{
			if (node == null)
			{
				return null;
			}
			var commentedNode = node as ICommentedItem;
			if (commentedNode?.Comment != null)
			{
				return commentedNode.Comment;
			}
			// A node on its own line inside a statement block does not inherit a comment from its
			// parent block.
			if ((node.Parent is IStatementHolder) && node.Parent.Line != node.Line)
				return null;

			IKrlNode candidate = node.Parent;
			// Walks up only while ancestors start on the same line, so a trailing comment on that
			// line applies to nested nodes.
			while (candidate != null && candidate.Line.Equals(node.Line))
			{
				var commentedCandidate = candidate as ICommentedItem;
				if (commentedCandidate?.Comment != null)
				{
					return commentedCandidate.Comment;
				}
				candidate = candidate.Parent;
			}
			return null;
		}

		protected IKrlOnErrorProceed GetOnErrorProceed(IKrlStatement statement)
		{
			IKrlStatement previous = statement.Previous;
			// Blank lines and fold markers between the statement and its ON_ERROR_PROCEED are
			// skipped.
			while (previous is IKrlEmptyLine || previous is IKrlFold || previous is IKrlEndFold)
			{
				previous = previous.Previous;
			}
			return previous as IKrlOnErrorProceed;
		}

		protected bool IsMarkedWithOnErrorProceed(IKrlNode node)
		{
			var parentStatement = node.GetParentNode<IKrlStatement>();
			if (parentStatement == null)
				return false;

			return GetOnErrorProceed(parentStatement) != null;
		}

		/// <summary>
		/// Determines whether the given messageId is suppressed by the file properties.
		/// </summary>
		/// <param name="messageId">The message id.</param>
		/// <returns><see langword="true" /> if the specified message id is suppressed; otherwise, <see langword="false" />.</returns>
		protected bool IsSuppressed(string messageId)
		{
			return FileProperties.IsSuppressed(messageId);
		}

		/// <summary>
		/// Determines whether the specified comment is suppressed.
		/// </summary>
		/// <param name="comment">The comment.</param>
		/// <param name="messageId">The message id.</param>
		/// <returns><see langword="true" /> if the specified comment is suppressed; otherwise, <see langword="false" />.</returns>
		protected bool IsSuppressed(string comment, string messageId)
		{
			if (comment == null)
				return false;

			// Both the keyword "Suppress " (case-insensitive) and the id must occur in the
			// comment; the id match is a case-sensitive substring.
			return comment.IndexOf("Suppress ", StringComparison.InvariantCultureIgnoreCase) >= 0 && comment.Contains(messageId);
		}

		/// <summary>
		/// Tests if the given messageId should be supressed by the given function.
		/// </summary>
		/// <param name="function">The function.</param>
		/// <param name="messageId">The message id.</param>
		/// <returns><see langword="true" /> if the specified function is suppressed; otherwise, <see langword="false" />.</returns>
		private bool IsSuppressed(IKrlFunction function, string messageId)
		{
			return FileProperties.IsSuppressed(function, messageId);
		}

		protected bool IsSuppressed(IKrlNode node, string messageId)
		{
			if (node == null)
				return false;

			string comment = GetComment(node);
			if (IsSuppressed(comment, messageId))
				return true;

			var function = node as IKrlFunction;
			if (function != null)
				return IsSuppressed(function, messageId);

			function = node.GetParentNode<IKrlFunction>();
			if (function != null)
				return IsSuppressed(function, messageId);

			return false;
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Repeated Dispose calls are ignored.
				if (disposed)
					return;

				worker.DoWork -= DoWork;
				worker.RunWorkerCompleted -= WorkerCompleted;

				// After Dispose, IsRunning, BeginAnalyse and Cancel throw because the worker is
				// gone.
				worker = null;
				ClearResults();

				disposed = true;
			}
		}

		private void DoWork(object sender, DoWorkEventArgs e)
		{
			// The worker thread takes on the caller's culture so localized messages match the UI.
			if (Culture != null)
			{
				Thread.CurrentThread.CurrentUICulture = Culture;
				Thread.CurrentThread.CurrentCulture = Culture;
			}

			var arguments = e.Argument as List<object>;
			if (arguments != null && arguments.Count == 2)
			{
				lock (resultsLock)
				{
					// Results of the previous run are dropped before the new one starts.
					results.Clear();
				}

				var module = arguments[0] as IKrlModule;
				string filePath = arguments[1] as string;

				// Must run before Analyse, since every IsSuppressed overload reads FileProperties.
				InitializeFileProperties(module, filePath);

				Analyse(module, filePath);
			}
		}

		internal void InitializeFileProperties(IKrlModule module, string filePath)
		{
			FileProperties = module?.GetFile(filePath)?.GetFileProperties();
		}

		/// <summary>
		/// Gets or sets the file properties.
		/// </summary>
		/// <value>
		/// The file properties.
		/// </value>
		protected IFileProperties FileProperties
		{
			// A null value falls back to an empty set, so suppression checks never need a null
			// test.
			get { return fileProperties ?? Krl2.FileProperties.Empty; }
			private set { fileProperties = value; }
		}

		/// <summary>
		/// Determines whether the given result is suppressed.
		/// </summary>
		/// <param name="result">The result.</param>
		private bool IsSuppressed(AnalyserResult result)
		{
			if (result.Node == null)
				return false;

			return IsSuppressed(result.Node, result.Id);
		}

		private void OnAnalyseCompleted()
		{
			try
			{
				AnalysisCompleted?.Invoke(this, EventArgs.Empty);
			}
			finally
			{
				// Results are cleared even if a handler throws, so handlers must read Results
				// during the event.
				ClearResults();
			}
		}

		private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A cancelled run raises neither AnalysisCompleted nor OnError and leaves its results
			// in place.
			if (e.Cancelled)
				return;

			if (e.Error == null)
				OnAnalyseCompleted();
			else
				OnError?.Invoke(e.Error);
		}
	}
}
