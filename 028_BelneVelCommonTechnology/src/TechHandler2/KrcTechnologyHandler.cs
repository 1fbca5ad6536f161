/*
 * Connects the editor's edit operations on robot program folds (copy, paste, block paste, delete,
 * comment and explicit touch up) to the inline form provider named in each fold's parameters. Each
 * operation reads the parameters either from a fold string or from an editor line. It picks the
 * provider by the IlfProvider, IlfCommand and IlfVariant entries, asks or tells that provider, and
 * most operations release it again in a finally block. CanCopy and CanDelete share SrcHasChanged,
 * blockCount and canCopyDeleteBlockCounter. After a change they recount the provider blocks in the
 * selection and count their own calls, then raise SrcHasChanged again once the count is reached,
 * so the next round recounts. CanCopy fills PasteBuffer, which CanPaste, Paste and BlockPaste hand
 * to the provider. Most operations trace exceptions and return a neutral value instead of
 * throwing.
 */
using JetBrains.Annotations;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;
using BelneVel.Common.Tracing;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

namespace BelneVel.Common.Technology.TechHandler2
{
	/// <summary>
	/// Sends its four trace hooks to one named trace source and adds the KRC edit entry points that
	/// the communication component calls.
	/// </summary>
	internal class KrcTechnologyHandler : TechnologyHandler
	{
		#region Fields

		// Eigner Buffer zum Speichern des kopierten Codes
		internal PasteBuffer PasteBuffer;

		/// <summary>
		/// Number of provider blocks in the current selection, as counted by DiscoverBlockCount. It
		/// is 1 when nothing is selected.
		/// </summary>
		private int blockCount;

		/// <summary>
		/// Counts CanCopy and CanDelete calls since the last DiscoverBlockCount. When it reaches
		/// blockCount, SrcHasChanged is set again so that the next call recounts.
		/// </summary>
		private int canCopyDeleteBlockCounter;

		/// <summary>
		/// Shared by TraceError, TraceException, TraceInfo and TraceWarning, which differ only in
		/// event type.
		/// </summary>
		private readonly PrettyTraceSource trace =
			TraceSourceFactory.GetSource("TechnologyHandler");

		/// <summary>
		/// Matches a fold header of the form ";FOLD name;%{attrib}%M&lt;module&gt;…" through four
		/// alternatives. They run from the fullest form, with %P parameters and a
		/// POINTDATABEGIN…POINTDATAEND section holding one or two E6POS points plus a
		/// VW_MPARA/VW_SPARA entry, down to a header that carries only the module. Because
		/// IgnorePatternWhitespace is set, every literal # must stay escaped as \#, or the rest of
		/// the pattern would be read as a comment. Only DiscoverBlockCount uses it, and only when
		/// CustomerIsVW.
		/// </summary>
		private static readonly Regex FoldRegEx = new Regex(
			@"^(\s*;\s*;?\s*FOLD\s+(?<fold>[^;]*);\s*%\s*\{(?<attrib>\w+)\}\s*%M(?<module>\w+)\s*,{0,1}\s*%C(?<command>\w+)\s*,{0,1}\s*%V(?<variant>\w+)\s*,{0,1}\s*%P(?<params>.+)((\#\*\#\*-POINTDATABEGIN-\*\#\*\#)(DECL\s*E6POS\s*P\d+\s*=\s*(?<point1>.+)\s*)(\#\*\#DECL\s*VW_(M|S)PARA_TYP\s*P\d+_(S|B)*D\s*=\s*(?<mpara>.+)\s*)(\#\*\#DECL\s*E6POS\s*P\d+\s*=\s*(?<point2>.+)\s*)(\#\*\#\*-POINTDATAEND-\*\#\*\#)|(\#\*\#\*-POINTDATABEGIN-\*\#\*\#)(DECL\s*E6POS\s*P\d+\s*=\s*(?<point1>.+)\s*)(\#\*\#DECL\s*VW_(M|S)PARA_TYP\s*P\d+_(S|B)*D\s*=\s*(?<mpara>.+)\s*)(\#\*\#\*-POINTDATAEND-\*\#\*\#)))|^(\s*;\s*;?\s*FOLD\s+(?<fold>[^;]*);\s*%\s*\{(?<attrib>\w+)\}\s*%M(?<module>\w+)\s*,{0,1}\s*%C(?<command>\w+)\s*,{0,1}\s*%V(?<variant>\w+)\s*,{0,1}\s*%P(?<params>.+))|^(\s*;\s*;?\s*FOLD\s+(?<fold>[^;]*);\s*%\s*\{(?<attrib>\w+)\}\s*%M(?<module>\w+)\,,{0,1}\s*%*C(?<command>\w+)\,,{0,1}\s*%*V(?<variant>\w+)\s*)|^(\s*;\s*;?\s*FOLD\s+(?<fold>[^;]*);\s*%\s*\{(?<attrib>\w+)\}\s*%M(?<module>\w+)\s*,{0,1}\s*%*C*(?<command>\s*)\s*,{0,1}\s*%*V*(?<variant>\s*)\s*)",
			RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the KrcTechnologyHandler class.
		/// </summary>
		public KrcTechnologyHandler([NotNull] IVariableProvider variableProvider,
		                            [NotNull] IFileEdit fileEdit, [NotNull] ICodeEditor codeEditor,
		                            [NotNull] IDataAccessProvider dataAccessProvider,
		                            [NotNull] SoftKeyBarManager softKeyBarManager,
		                            [NotNull] Messages messages,
		                            [NotNull] IInlineFormProviderManager providersManager,
		                            [NotNull] InjectionManager injectionManager,
		                            [NotNull] IServiceProvider serviceProvider)
			: base(variableProvider, fileEdit, codeEditor, dataAccessProvider, softKeyBarManager,
			       messages, providersManager, injectionManager, serviceProvider)
		{
			// The buffer lives as long as the handler. Only CanCopy refreshes it; the paste paths
			// just read it.
			PasteBuffer = new PasteBuffer();
		}

		#endregion

		#region Methods

		#region TechnologyHandler

		/// <summary>
		/// Schreibt einen Fehler in den Trace.
		/// </summary>
		protected override void TraceError(string message)
		{
			this.trace.WriteLine(TraceEventType.Error, message);
		}

		/// <summary>
		/// Schreibt eine Ausnahme in den Trace.
		/// </summary>
		/// <param name="ex">Die auszugebende Exception.</param>
		public override void TraceException(Exception ex)
		{
			this.trace.WriteException(ex, true);
		}

		/// <summary>
		/// Füllt die Trace Historie mit Einträgen.
		/// </summary>
		protected override void TraceInfo(string message)
		{
			this.trace.WriteLine(TraceEventType.Information, message);
		}

		/// <summary>
		/// Füllt die Trace Historie mit Warn-Hinweisen.
		/// </summary>
		/// <param name="message">Message Text der ausgegeben wird.</param>
		protected override void TraceWarning(string message)
		{
			this.trace.WriteLine(TraceEventType.Warning, message);
		}

		#endregion

		private int GetLineWithParamInfo(string fold, LineSpan selectionSpan, int startLineNr)
		{
			// The span is inclusive: FirstLine 10 and LastLine 14 give 5 lines.
			int totalLines = selectionSpan.LastLine - selectionSpan.FirstLine + 1;
			List<string> selectedLines =
				CodeEditor.GetLines(selectionSpan.FirstLine, totalLines).SplitLines().ToList();
			string[] foldItems = fold.SplitLines().ToArray();
			for (int i = 0; i < selectedLines.Count; i++)
			{
				// Only the fold's header line is compared, by substring, so the earliest matching
				// selected line wins.
				if (selectedLines[i].Contains(foldItems[0]))
				{
					startLineNr = selectionSpan.FirstLine + i;
					break;
				}
			}

			return startLineNr;
		}

		#region Explicit Touch Up

		/// <summary>
		/// Runs an explicit touch up on the fold at the cursor. It returns true only when a
		/// provider was found, declared itself capable and handled OnExternalTouchUp. It returns
		/// false when no parser reports IlfProvider, when the provider declines, or when anything
		/// throws.
		/// </summary>
		internal bool TouchUp()
		{
			try
			{
				// The write access stays open, and is disposed by the using block, for the whole
				// operation, including while the provider works.
				using (ICodeWrite src = FileEdit.GetWriteAccess(CodeEditor.FileName))
				{
					IParamsParser paramsParser = null;
					// Each registered parser parses the cursor line in turn. The loop stops at the
					// first parser that reports IlfProvider; otherwise the last parser tried stays
					// in paramsParser.
					foreach (var item in ProvidersManager.FoldParamsParsers) // parameter detection
					{
						paramsParser = item.Value;
						paramsParser.Parse(src, CodeEditor.LineCursorIsOn);
						if (paramsParser.ContainsKey("IlfProvider"))
						{
							break;
						}
					}

					if (paramsParser != null && paramsParser.ContainsKey("IlfProvider"))
					{
						// The provider name is lower-cased before lookup.
						string providerName = paramsParser["IlfProvider"].ToLower();
						string command = paramsParser.ContainsKey("IlfCommand")
							? paramsParser["IlfCommand"]
							: string.Empty;
						string variant = paramsParser.ContainsKey("IlfVariant")
							? paramsParser["IlfVariant"]
							: string.Empty;

						InlineFormProviderBase provider = null;
						// The finally block releases the provider even on the early false return
						// or when OnExternalTouchUp throws. In that case the outer catch traces
						// the exception and the method returns false.
						try
						{
							// fetching inlineForm
							provider = InitializeProviderForWork(providerName, command, variant,
							                                     new InlineFormOpenReasons(OpenActions.ExternalTouchUp, false, false,
							                                                          paramsParser as InlineFormParameters));
							// provider is capable of touch up
							if (!provider.CanDoExplicitTouchUp())
							{
								return false;
							}

							provider.OnExternalTouchUp(paramsParser as InlineFormParameters);
						}
						finally
						{
							if (provider != null)
							{
								CleanUpProviderAfterWork(provider);
							}
						}

						return true;
					}
				}
			}
			catch (Exception ex)
			{
				TraceException(ex);
			}

			return false;
		}

		/// <summary>
		/// Checks, if the selected fold item has a provider. Needed for highlighting/unhiglighting editbuttons.
		/// </summary>
		/// <returns>True, if the fold has a provider</returns>
		internal bool IsProviderExistingForFold(string fold)
		{
			// this method should be called only if a fold item is selected
			if (string.IsNullOrEmpty(fold.Trim()))
			{
				// A fold made only of whitespace never has a provider.
				return false;
			}

			// The fold text itself is tried first. The editor line is consulted only if the text
			// carries no IlfProvider.
			InlineFormParameters parameters = GetParameters(new StringCodeReader(fold));
			if (parameters != null && parameters.ContainsKey("IlfProvider"))
			{
				return true;
			}

			// With no selection, the cursor line is the line to inspect.
			int startLineNr = CodeEditor.LineCursorIsOn;

			LineSpan selectionSpan = CodeEditor.SelectionSpan;
			if (selectionSpan.HasContent)
			{
				// if more than one line is selected, there is a need to find out which line contains the cursor, not the first selected line
				startLineNr = GetLineWithParamInfo(fold, selectionSpan, startLineNr);
			}

			// line may contain a provider
			if (CodeEditor.GetLine(startLineNr).Contains(fold))
			{
				// The editor line is re-parsed only when it contains the whole fold text. Any
				// other line cannot confirm a provider.
				parameters = GetParameters(CodeEditor, startLineNr);
				if (parameters != null && parameters.ContainsKey("IlfProvider"))
				{
					return true;
				}
			}

			return false;
		}

		#endregion

		/// <summary>
		/// Parses the pasted text and lets its provider build the code to insert from those
		/// parameters and PasteBuffer. It notifies parent inline forms if the provider asks for
		/// that, and returns the code. Any exception is traced and yields an empty string.
		/// </summary>
		public string BlockPaste(string pastedString)
		{
			try
			{
				// Set before any work, so the next CanCopy or CanDelete recounts the blocks even
				// if this paste fails.
				SrcHasChanged = true;

				InlineFormParameters pastedFormParams;
				using (new MiniProfiler("GetParametersPaste"))
				{
					pastedFormParams = GetParameters(new StringCodeReader(pastedString));
				}

				if (pastedFormParams == null)
				{
					// should not happen, because Paste() is only called, if CanPaste says "yes",
					// which makes potential InlineForm duplicates already invalid
					throw new InvalidOperationException(
						"InlineFormProvider could not be identified, even if CanPaste returned yes.");
				}

				string command = pastedFormParams.ContainsKey("IlfCommand")
					? pastedFormParams["IlfCommand"]
					: string.Empty;
				string variant = pastedFormParams.ContainsKey("IlfVariant")
					? pastedFormParams["IlfVariant"]
					: string.Empty;

				InlineFormProviderBase provider;
				using (new MiniProfiler("GetWantedProviderPaste"))
				{
					provider = GetWantedProvider(pastedFormParams["IlfProvider"],
					                             command, variant,
					                             new InlineFormOpenReasons(OpenActions.Paste, false, false,
					                                                  pastedFormParams));
				}

				try
				{
					string pastedCodeString;
					using (new MiniProfiler("providerOnPaste"))
					{
						// OnBlockPaste returns text instead of a line number, unlike OnPaste in
						// Paste.
						pastedCodeString = provider.OnBlockPaste(pastedFormParams, PasteBuffer);
					}

					using (new MiniProfiler("NotifyParentOnPaste"))
					{
						if (provider.NotfiyParentOnChange)
						{
							CallOnChildChangedOfParentInlineforms(provider);
						}
					}

					// Carriage returns are removed, so "\r\n" becomes "\n" and a lone "\r"
					// disappears.
					pastedCodeString = pastedCodeString.Replace("\r", "");

					return pastedCodeString;
				}
				finally
				{
					CleanUpProviderAfterWork(provider);
				}
			}
			catch (Exception ex)
			{
				TraceException(ex);
				return string.Empty;
			}
		}

		/// <summary>
		/// Called by the communication-component to find out, if Inlineforms may be deleted
		/// </summary>
		/// <returns>The answer of the provider, or DefaultHandling if no provider is concerned.</returns>
		public EditAnswers CanDelete(string fold)
		{
			try
			{
				using (new MiniProfiler("CanDelete"))
				{
					// The first call after an edit recounts the provider blocks in the selection
					// and resets the call counter to 0.
					if (SrcHasChanged)
					{
						using (new MiniProfiler("CanDeleteDiscoverBlockCount"))
						{
							DiscoverBlockCount();
						}
					}
					// The counter grows even when the resolved line has no provider.
					canCopyDeleteBlockCounter++;

					int startLineNr = CodeEditor.LineCursorIsOn;
					LineSpan selectionSpan = CodeEditor.SelectionSpan;
					if (selectionSpan.HasContent)
					{
						startLineNr = GetLineWithParamInfo(fold, selectionSpan, startLineNr);
					}

					InlineFormParameters parameters;
					using (new MiniProfiler("getParametersCanDelete"))
					{
						// Parameters come from the editor at the line resolved above, not from the
						// fold string.
						parameters = GetParameters(CodeEditor, startLineNr);
					}

					if (parameters != null && parameters.ContainsKey("IlfProvider"))
					{
						string providerName = parameters["IlfProvider"].ToLower();
						string command = parameters.ContainsKey("IlfCommand")
							? parameters["IlfCommand"]
							: string.Empty;
						string variant = parameters.ContainsKey("IlfVariant")
							? parameters["IlfVariant"]
							: string.Empty;
						InlineFormOpenReasons reasons = new InlineFormOpenReasons(OpenActions.Delete, false, true, parameters);
						InlineFormProviderBase provider;
						using (new MiniProfiler("getWantedProvider"))
						{
							provider = GetWantedProvider(providerName, command, variant, reasons);
						}

						try
						{
							EditAnswers answer;
							using (new MiniProfiler("providerCanDelete"))
							{
								// This overload always asks about EditOperations.Delete.
								answer = provider.CanDelete(parameters, EditOperations.Delete, startLineNr);
							}

							// A DefaultHandling answer clears the flag, so later calls for the
							// remaining blocks of the same selection skip the recount.
							if (answer == EditAnswers.DefaultHandling && SrcHasChanged)
							{
								SrcHasChanged = false;
							}

							return answer;
						}
						finally
						{
							CleanUpProviderAfterWork(provider);
							// Example with two provider blocks selected: the first call recounts
							// (blockCount 2, counter 1) and DefaultHandling clears the flag; the
							// second call reaches counter 2 ≥ 2, sets the flag and so arms a fresh
							// recount for the next selection.
							if (canCopyDeleteBlockCounter >= blockCount) // the number of deleting has reached the block number of the source code
							{
								SrcHasChanged = true;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				TraceException(ex);
			}

			// if an exception occurs, the provider isn't concerned
			return EditAnswers.DefaultHandling;
		}

		/// <summary>
		/// Called by the communication-component to find out, if Inlineforms may be deleted
		/// </summary>
		/// <returns>The answer of the provider, or DefaultHandling if no provider is concerned.</returns>
		public EditAnswers CanDelete(string fold, EditOperations operation)
		{
			try
			{
				// Same flow as CanDelete(string), except that the caller's operation is passed
				// through and migrated folds are left alone.
				using (new MiniProfiler("CanDelete"))
				{
					if (SrcHasChanged)
					{
						using (new MiniProfiler("CanDeleteDiscoverBlockCount"))
						{
							DiscoverBlockCount();
						}
					}
					canCopyDeleteBlockCounter++;

					int startLineNr = CodeEditor.LineCursorIsOn;
					LineSpan selectionSpan = CodeEditor.SelectionSpan;
					if (selectionSpan.HasContent)
					{
						startLineNr = GetLineWithParamInfo(fold, selectionSpan, startLineNr);
					}

					InlineFormParameters parameters;
					using (new MiniProfiler("getParametersCanDelete"))
					{
						parameters = GetParameters(CodeEditor, startLineNr);
					}

					// Folds whose parameters contain WereMigrated are not handed to a provider and
					// get DefaultHandling.
					if (parameters != null && !parameters.ContainsKey("WereMigrated")
					    && parameters.ContainsKey("IlfProvider"))
					{
						string providerName = parameters["IlfProvider"].ToLower();
						string command = parameters.ContainsKey("IlfCommand")
							? parameters["IlfCommand"]
							: string.Empty;
						string variant = parameters.ContainsKey("IlfVariant")
							? parameters["IlfVariant"]
							: string.Empty;
						InlineFormOpenReasons reasons = new InlineFormOpenReasons(OpenActions.Delete, false, true, parameters);
						InlineFormProviderBase provider;
						using (new MiniProfiler("getWantedProvider"))
						{
							provider = GetWantedProvider(providerName, command, variant, reasons);
						}

						try
						{
							EditAnswers answer;
							using (new MiniProfiler("providerCanDelete"))
							{
								answer = provider.CanDelete(parameters, operation, startLineNr);
							}

							if (answer == EditAnswers.DefaultHandling && SrcHasChanged)
							{
								SrcHasChanged = false;
							}

							return answer;
						}
						finally
						{
							CleanUpProviderAfterWork(provider);
							if (canCopyDeleteBlockCounter >= blockCount) // the number of deleting has reached the block number of the source code
							{
								SrcHasChanged = true;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				TraceException(ex);
			}

			// if an exception occurs, the provider isn't concerned
			return EditAnswers.DefaultHandling;
		}

		/// <summary>
		/// Asks the provider of the fold at lineNumber whether it may be commented in or out.
		/// lineNumber is 1-based; it becomes the 0-based line used for parsing and for the fold
		/// lookup.
		/// </summary>
		public EditAnswers CanComment(bool commentFlag, bool isStart, bool isEnde, int lineNumber)
		{
			try
			{
				int line = lineNumber - 1;
				ICodeRead src = FileEdit.GetReadAccess(CodeEditor.FileName);
				InlineFormParameters parameters = GetParameters(src, line);

				if (parameters != null && parameters.ContainsKey("IlfProvider"))
				{
					string providerName = parameters["IlfProvider"].ToLower();
					string command = parameters.ContainsKey("IlfCommand")
						? parameters["IlfCommand"]
						: string.Empty;
					string variant = parameters.ContainsKey("IlfVariant")
						? parameters["IlfVariant"]
						: string.Empty;
					InlineFormOpenReasons reasons = new InlineFormOpenReasons(OpenActions.Change, false, true, parameters);
					InlineFormProviderBase provider;
					using (new MiniProfiler("getWantedProvider"))
					{
						provider = GetWantedProvider(providerName, command, variant, reasons);
					}

					try
					{
						EditAnswers answer;
						using (new MiniProfiler("providerCanComment"))
						{
							// The fold object is taken from the provider module's fold model at
							// the same 0-based line.
							answer = provider.CanComment(commentFlag, parameters,
							                             provider.Module.FoldModel.GetFoldByLineNumber(line));
						}

						if (answer == EditAnswers.DefaultHandling && SrcHasChanged)
						{
							SrcHasChanged = false;
						}

						return answer;
					}
					finally
					{
						CleanUpProviderAfterWork(provider);
						// CanComment never increments the counter itself. It only sets
						// SrcHasChanged again when earlier CanCopy or CanDelete calls already
						// reached blockCount.
						if (canCopyDeleteBlockCounter >= blockCount) // the number of deleting has reached the block number of the source code
						{
							SrcHasChanged = true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				TraceException(ex);
			}

			return EditAnswers.DefaultHandling;
		}

		/// <summary>
		/// Called by the communication-component to find out, if Inlineforms may be pasted
		/// </summary>
		/// <returns>The answer of the provider, or NotAllowed if no provider is concerned.</returns>
		public EditAnswers CanPaste(string fold)
		{
			// Any answer other than the provider's own, including when an exception is thrown, is
			// NotAllowed.
			try
			{
				InlineFormParameters parameters = GetParameters(new StringCodeReader(fold));
				if (parameters != null && parameters.ContainsKey("IlfProvider"))
				{
					string providerName = parameters["IlfProvider"];
					string command = parameters.ContainsKey("IlfCommand")
						? parameters["IlfCommand"]
						: string.Empty;
					string variant = parameters.ContainsKey("IlfVariant")
						? parameters["IlfVariant"]
						: string.Empty;
					InlineFormOpenReasons reasons = new InlineFormOpenReasons(OpenActions.Paste, false, true, parameters);
					InlineFormProviderBase provider = GetWantedProvider(providerName, command, variant, reasons);
					// The provider's CanPaste is invoked by name through CallMethodOnProvider,
					// with the parsed parameters and PasteBuffer.
					EditAnswers canPasteAnswer = CallMethodOnProvider<EditAnswers>(provider, "CanPaste", parameters,
					                                                               PasteBuffer);
					if (canPasteAnswer != EditAnswers.NotAllowed)
					{
						// A permissive answer is still turned into NotAllowed when
						// CanExternalInlineFormInsertCode rejects this provider.
						return CanExternalInlineFormInsertCode(providerName, provider)
							       ? canPasteAnswer
							       : EditAnswers.NotAllowed;
					}
				}
			}
			catch (Exception ex)
			{
				TraceException(ex);
			}

			return EditAnswers.NotAllowed;
		}

		public void Cut()
		{
			// Cutting inline forms is not offered here; every call throws NotSupportedException.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Applies commenting to the fold at the 1-based lineNumber through its provider. Only
		/// exceptions from the provider call and the notification are traced. Failures while
		/// reading parameters or finding the provider reach the caller.
		/// </summary>
		public void Comment(bool commentFlag, bool isStart, bool isEnde, int lineNumber)
		{
			int line = lineNumber - 1;
			ICodeRead src = FileEdit.GetReadAccess(CodeEditor.FileName);
			InlineFormParameters parameters = GetParameters(src, line);
			if (parameters != null && parameters.ContainsKey("IlfProvider"))
			{
				string providerName = parameters["IlfProvider"].ToLower();
				string command = parameters.ContainsKey("IlfCommand")
					? parameters["IlfCommand"]
					: string.Empty;
				string variant = parameters.ContainsKey("IlfVariant")
					? parameters["IlfVariant"]
					: string.Empty;
				InlineFormOpenReasons reasons = new InlineFormOpenReasons(OpenActions.Change, false, true, parameters);
				InlineFormProviderBase provider;
				using (new MiniProfiler("getWantedProvider"))
				{
					provider = GetWantedProvider(providerName, command, variant, reasons);
				}

				try
				{
					using (new MiniProfiler("providerOnComment"))
					{
						provider.OnComment(commentFlag, parameters,
						                   provider.Module.FoldModel.GetFoldByLineNumber(line), isStart, isEnde);
						// The source counts as changed as soon as OnComment returns, whether or
						// not parents are notified.
						SrcHasChanged = true;

						// With CustomerIsVW, parent inline forms are notified only on the call
						// that ends the commented range (isEnde). Otherwise they are notified on
						// every call whose provider asks for it.
						if (CustomerIsVW)
						{
							if (isEnde)
							{
								if (provider.NotfiyParentOnChange)
								{
									SrcHasChanged = true;
									CallOnChildChangedOfParentInlineforms(provider);
								}
							}
						}
						else if (provider.NotfiyParentOnChange)
						{
							SrcHasChanged = true;
							CallOnChildChangedOfParentInlineforms(provider);
						}
					}
				}
				catch (Exception ex)
				{
					TraceException(ex);
				}
				finally
				{
					CleanUpProviderAfterWork(provider);
				}
			}
		}

		/// <summary>
		/// Deletes the fold at the cursor, or at the selected line holding it, through its
		/// provider. Every exception, including missing parameters, is traced and not rethrown.
		/// </summary>
		public void Delete(string fold)
		{
			try
			{
				// check if there is a InlineFormProvider for deleting
				int startLineNr = CodeEditor.LineCursorIsOn;
				LineSpan selectionSpan = CodeEditor.SelectionSpan;
				if (selectionSpan.HasContent)
				{
					// if more than one line is selected, there is a need to find out which line contains the cursor, not the first selected line
					startLineNr = GetLineWithParamInfo(fold, selectionSpan, startLineNr);
				}

				// Read from the editor at the resolved line, the same way as in CanDelete, so both
				// see the same fold.
				InlineFormParameters parameters = GetParameters(CodeEditor, startLineNr);

				if (parameters == null)
				{
					// should not happen, because Delete() is only called, if CanDelete says "yes",
					// which makes potential InlineForm duplicates already invalid
					throw new InvalidOperationException(
						"InlineFormProvider could not be identified, even if CanDelete returned yes.");
				}

				InlineFormOpenReasons reasons = new InlineFormOpenReasons(OpenActions.Delete, false, false, parameters);
				string command = parameters.ContainsKey("IlfCommand")
					? parameters["IlfCommand"]
					: string.Empty;
				string variant = parameters.ContainsKey("IlfVariant")
					? parameters["IlfVariant"]
					: string.Empty;

				InlineFormProviderBase provider = GetWantedProvider(parameters["IlfProvider"],
				                                                    command, variant, reasons);
				try
				{
					// The provider receives the resolved line number, so it acts on the fold
					// header and not on the first selected line.
					provider.OnDelete(parameters, startLineNr);

					if (provider.NotfiyParentOnChange)
					{
						SrcHasChanged = true;
						CallOnChildChangedOfParentInlineforms(provider);
					}
				}
				finally
				{
					CleanUpProviderAfterWork(provider);
				}
			}
			catch (Exception ex)
			{
				TraceException(ex);
			}
		}

		/// <summary>
		/// Returns the last shown soft key bar id and re-shows that bar on the current provider. It
		/// returns "SKB_NO" when no bar was shown.
		/// </summary>
		public string GetCurrentSoftKeyBarId()
		{
			//if there is a last shown SK- open it again
			//not ideal, but gives the provider no chance to get back the right SKB
			if (!string.IsNullOrEmpty(SoftKeyBarProvider.LastShownSoftKeyBarId))
			{
				// With no current provider nothing is shown, but the id is still returned.
				CurrentProvider?.SoftKeyBars[SoftKeyBarProvider.LastShownSoftKeyBarId].Show();

				return SoftKeyBarProvider.LastShownSoftKeyBarId;
			}

			return "SKB_NO";
		}

		public bool IsBlockPasteSupportedForProvider(string fold)
		{
			InlineFormParameters parameters = GetParameters(new StringCodeReader(fold));
			if (parameters != null && parameters.ContainsKey("IlfProvider"))
			{
				string providerName = parameters["IlfProvider"];
				// The answer is the provider's SupportsBlockPasteMode flag, looked up by the
				// unmodified name. A fold without IlfProvider yields false.
				return ProvidersManager.GetProvider(providerName).SupportsBlockPasteMode;
			}

			return false;
		}

		/// <summary>
		/// Lets the provider insert the pasted inline form after lineToPasteAfter and returns the
		/// line number the provider reports. It returns -1 after a traced exception.
		/// </summary>
		public int Paste(string pastedString, int lineToPasteAfter)
		{
			try
			{
				// Set first so the next CanCopy or CanDelete recounts, even if the paste fails.
				SrcHasChanged = true;

				InlineFormParameters pastedFormParams;
				using (new MiniProfiler("GetParametersPaste"))
				{
					pastedFormParams = GetParameters(new StringCodeReader(pastedString));
				}

				if (pastedFormParams == null)
				{
					// should not happen, because Paste() is only called, if CanPaste says "yes",
					// which makes potential InlineForm duplicates already invalid
					throw new InvalidOperationException(
						"InlineFormProvider could not be identified, even if CanPaste returned yes.");
				}

				string command = pastedFormParams.ContainsKey("IlfCommand")
					? pastedFormParams["IlfCommand"]
					: string.Empty;
				string variant = pastedFormParams.ContainsKey("IlfVariant")
					? pastedFormParams["IlfVariant"]
					: string.Empty;

				InlineFormProviderBase provider;
				using (new MiniProfiler("GetWantedProviderPaste"))
				{
					provider = GetWantedProvider(pastedFormParams["IlfProvider"],
					                             command, variant,
					                             new InlineFormOpenReasons(OpenActions.Paste, false, false,
					                                                  pastedFormParams));
				}

				try
				{
					int linePasted;
					using (new MiniProfiler("providerOnPaste"))
					{
						linePasted = provider.OnPaste(pastedFormParams, PasteBuffer, lineToPasteAfter);
					}

					using (new MiniProfiler("NotifyParentOnPaste"))
					{
						if (provider.NotfiyParentOnChange)
						{
							CallOnChildChangedOfParentInlineforms(provider);
						}
					}

					// select the pasted fold header
					if (LineSelectEnabled && provider.Module.IsProgramSelected)
					{
						// Selects the line after the reported one, which holds the pasted fold
						// header; for example, 20 selects 21. This happens only when line
						// selection is enabled and the program is selected.
						provider.Module.SelectLine(linePasted + 1);
					}

					return linePasted;
				}
				finally
				{
					CleanUpProviderAfterWork(provider);
				}
			}
			catch (Exception ex)
			{
				TraceException(ex);
				return -1;
			}
		}

		/// <summary>
		/// Called by Framework when something on Copy (Strg+C) is selected.
		/// </summary>
		/// <returns>The answer of the provider, or DefaultHandling if no provider is concerned.</returns>
		internal EditAnswers CanCopy(int lineNumber)
		{
			try
			{
				using (new MiniProfiler("CanCopy"))
				{
					if (SrcHasChanged)
					{
						using (new MiniProfiler("CanCopyDiscoverBlockCount"))
						{
							DiscoverBlockCount();
						}
					}

					// Counted on every call, provider or not, exactly as in CanDelete.
					canCopyDeleteBlockCounter++;

					InlineFormParameters parameters;
					using (new MiniProfiler("GetParammeters"))
					{
						// lineNumber is used as-is on the file's read access, not on the editor.
						parameters = GetParameters(FileEdit.GetReadAccess(CodeEditor.FileName), lineNumber);
					}

					if (parameters != null && parameters.ContainsKey("IlfProvider"))
					{
						// get provider component
						string providerName = parameters["IlfProvider"];
						string command = parameters.ContainsKey("IlfCommand")
							? parameters["IlfCommand"]
							: string.Empty;
						string variant = parameters.ContainsKey("IlfVariant")
							? parameters["IlfVariant"]
							: string.Empty;
						InlineFormOpenReasons reasons = new InlineFormOpenReasons(OpenActions.Copy, false, true, parameters);
						InlineFormProviderBase provider;
						using (new MiniProfiler("InitializeProviderForWork"))
						{
							// Copy uses InitializeProviderForWork, whereas the delete and paste
							// paths use GetWantedProvider.
							provider = InitializeProviderForWork(providerName, command, variant, reasons);
						}

						try
						{
							EditAnswers answer;
							using (new MiniProfiler("providerCanCopy"))
							{
								answer = provider.CanCopy(parameters);
							}

							// The buffer is refreshed only on DefaultHandling right after a
							// recount. For a multi-block selection, the first call stores the
							// selection and its data file content once, and clearing the flag
							// keeps the later calls from overwriting it.
							if (answer == EditAnswers.DefaultHandling && SrcHasChanged)
							{
								// store dat file content to paste buffer
								using (new MiniProfiler("RefreshPasteBuffer"))
								{
									PasteBuffer.Refresh(CodeEditor, provider.Module.DatToCodeRead(), CodeEditor.SelectionSpan);
								}

								SrcHasChanged = false;
							}

							return answer;
						}
						finally
						{
							CleanUpProviderAfterWork(provider);
							// Same re-arming rule as in CanDelete, so the buffer is refreshed
							// again for the next copy.
							if (canCopyDeleteBlockCounter >= blockCount) // the number of copying has reached the block number of the source code
							{
								SrcHasChanged = true;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				TraceException(ex);
			}

			return EditAnswers.DefaultHandling;
		}

		protected override UserAccessProvider CreateUserAccess(InlineFormProviderBase inlineFormProvider)
		{
			// The provider argument is not used; access rules come only from AuthorizationService.
			return new UserAccessProvider(new UserAccessProviderImpl(AuthorizationService));
		}

		protected override ResourceProvider CreateResourceProvider(InlineFormProviderBase inlineFormProvider)
		{
			// Resources are looked up in the provider's default resource module within this
			// component.
			return new ResourceProviderImpl(inlineFormProvider.DefaultResourceModuleName,
			                                TechHandler2Component.Component);
		}

		/// <summary>
		/// Recounts blockCount over the selected lines and resets canCopyDeleteBlockCounter to 0.
		/// foldNr tracks fold nesting, and ilfProviderNumber counts provider lines found inside
		/// folds.
		/// </summary>
		private void DiscoverBlockCount()
		{
			LineSpan selectionSpan = CodeEditor.SelectionSpan;
			blockCount = 0;
			int ilfProviderNumber = 0;
			canCopyDeleteBlockCounter = 0;
			int foldNr = 0;
			bool customerIsVW = CustomerIsVW;

			if (!selectionSpan.HasContent)
			{
				// Without a selection there is exactly one block, so the first counted call
				// already reaches it.
				blockCount = 1;
				return;
			}

			int totalLines = selectionSpan.LastLine - selectionSpan.FirstLine + 1;
			List<string> completeBlock =
				CodeEditor.GetLines(selectionSpan.FirstLine, totalLines).SplitLines().ToList();

			foreach (string line in completeBlock)
			{
				// Only spaces are stripped and the text is upper-cased, so "; fold" and ";Fold"
				// both count as fold markers.
				string tempLine = line.Replace(" ", "").ToUpper();
				if (tempLine.StartsWith(";FOLD"))
				{
					foldNr++;
				}
				else if (tempLine.StartsWith(";ENDFOLD"))
				{
					foldNr--;
				}

				if (foldNr > 0)
				{
					if (customerIsVW)
					{
						// For VW, a provider line must match FoldRegEx in full. Otherwise any line
						// inside a fold that contains "IlfProvider" counts. Because foldNr is
						// raised before this check, the ;FOLD header line itself is inspected.
						if (FoldRegEx.IsMatch(line))
						{
							ilfProviderNumber++;
						}
					}
					else if (line.Contains("IlfProvider"))
					{
						// block contains at least one inline form provider
						ilfProviderNumber++;
					}
				}
				else
				{
					// ilfProviderNumber is never reset, so once any provider line has been seen,
					// every line at depth zero adds one. Two adjacent provider folds give 2
					// through their closing ;ENDFOLD lines, and each plain line between them adds
					// one more.
					if (ilfProviderNumber > 0)
					{
						blockCount++;
					}
				}
			}
		}

		#endregion
	}
}
