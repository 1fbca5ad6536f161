/*
 * Hosts a read-eval-print console in an AvalonEdit editor: text before scriptStartOffset is
 * protected output, and text after it is the current submission. Enter either runs an entry of the
 * commands table or, once the engine reports a complete submission, records it in the history and
 * schedules ExecuteCode. ExecuteCode locks the document, shows console, log and result output as
 * colored free text, and opens a new prompt. Each free-text append moves the read-only boundary to
 * the document end and tags its lines in the margin and line patcher, which are keyed by line
 * number. Up, Down and Escape recall or clear the submission.
 */
namespace Landalia.WorkVisual.Scripting.Interactive.Control;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Rendering;
using Landalia.Logging;
using Microsoft.CodeAnalysis;

/// <summary>
/// Text editor displaying and executing scripts in read-eval-print loop style.
/// </summary>
public class InteractiveEditor : TextEditor
{
    #region Private Fields

    /// <summary>
    /// History of all evaluated code lines.
    /// </summary>
    private readonly CodeHistory codeHistory;

    /// <summary>
    /// Controls write protection.
    /// </summary>
    private readonly ScriptReadOnlyProvider readOnlyProvider;

    /// <summary>
    /// Applies color to free text lines.
    /// </summary>
    private readonly DocumentLinePatcher documentLinePatcher;

    /// <summary>
    /// Displays command characters.
    /// </summary>
    private readonly CommandMargin commandMargin;

    /// <summary>
    /// List of implemented special commands.
    /// </summary>
    private readonly Dictionary<string, Delegate> commands;

    /// <summary>
    /// Handles code execution.
    /// </summary>
    private IScriptExecutionService executionService;

    /// <summary>
    /// Offset in editor's document from which scripting starts.
    /// </summary>
    private int scriptStartOffset;

    /// <summary>
    /// Currently used engine.
    /// </summary>
    private IScriptEngine currentEngine;

    #endregion Private Fields

    #region Public Constructors

    /// <summary>
    /// Builds the line patcher, margin and read-only provider before ClearEditor runs, because
    /// ClearEditor writes through all three.
    /// </summary>
    public InteractiveEditor()
    {
        // Create objects, event handlers, static content.

        this.codeHistory = new CodeHistory();
        this.documentLinePatcher = new DocumentLinePatcher();
        this.readOnlyProvider = new ScriptReadOnlyProvider();
        this.commandMargin = new CommandMargin();

#pragma warning disable SA1010 // We just can't do without casting to delegates here
        // Command names match without regard to case, so "CLS" and "cls" both clear the editor.
        // Each entry is either a parameterless Action or an Action<string> that receives the text
        // after the first space, and TryGetSpecialCommand rejects any other delegate type.
        this.commands = new Dictionary<string, Delegate>(StringComparer.InvariantCultureIgnoreCase)
        {
            { "cls", (Action)this.ClearEditor },
            { "clear", (Action)this.ClearEditor },
            { "reset", (Action)this.Reset },
            { "load", (Action<string>)this.LoadScript },
            { "execute", (Action<string>)this.ExecuteScript },
        };
#pragma warning restore SA1010

        this.TextArea.TextView.LineTransformers.Add(this.documentLinePatcher);
        this.TextArea.ReadOnlySectionProvider = this.readOnlyProvider;
        this.TextArea.LeftMargins.Add(this.commandMargin);
        this.FontFamily = new FontFamily("Consolas");
        this.FontSize = 12;
        this.SyntaxHighlighting = LoadCsharpHighlighting();

        // Writes the heading and opens the first prompt, so scriptStartOffset is valid before any
        // key is handled.
        this.ClearEditor();

        // HACK: Hook into Select All command so it doesn't select all content when executing script. 
        this.TextArea.DefaultInputHandler.CaretNavigation.CommandBindings.First(c => c.Command == ApplicationCommands.SelectAll)
                     .PreviewExecuted += this.HookSelectAll;
    }

    #endregion Public Constructors

    #region Public Properties

    /// <summary>
    /// Setting null disables the whole control and a non-null service enables it; the engine itself
    /// is created later and lazily by GetEngine.
    /// </summary>
    public IScriptExecutionService ExecutionService
    {
        get => this.executionService;

        set
        {
            this.executionService = value;
            this.IsEnabled = this.executionService != null;
        }
    }

    #endregion Public Properties

    #region Protected Methods

    /// <inheritdoc />
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        // Lock down all editor operations when scripts are being evaluated.
        if (this.readOnlyProvider.AllReadOnly)
        {
            // No key is intercepted while a submission runs; AllReadOnly also makes the read-only
            // provider refuse every insert and deletion.
            return;
        }

        // Only Up, Down, Escape and Enter are intercepted. A handler returning false leaves the
        // key to the editor's normal behavior, such as moving the caret or inserting a line break.
        switch (e.Key)
        {
            case Key.Up:
                e.Handled = this.HandleUp();
                break;
            case Key.Down:
                e.Handled = this.HandleDown();
                break;
            case Key.Escape:
                e.Handled = this.HandleEscape();
                break;
            case Key.Return:
                e.Handled = this.HandleEnter();
                break;
        }
    }

    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// Formats free text line as a heading.
    /// </summary>
    private static void FormatHeading(VisualLineElement lineElement)
    {
        // Used as the patch for the heading written by ClearEditor; it enlarges and colors every
        // run on that line.
        lineElement.TextRunProperties.SetForegroundBrush(Brushes.CornflowerBlue);
        lineElement.TextRunProperties.SetFontRenderingEmSize(13.0);
    }

    private static IHighlightingDefinition LoadCsharpHighlighting()
    {
        // The resource is looked up relative to this type's namespace, and a missing resource
        // makes the constructor throw InvalidOperationException.
        using var stream = typeof(InteractiveEditor).Assembly.GetManifestResourceStream(typeof(InteractiveEditor), "MyCSharp.xshd") ??
                           throw new InvalidOperationException();
        using var xmlReader = new System.Xml.XmlTextReader(stream);

        return ICSharpCode.AvalonEdit.Highlighting.Xshd.HighlightingLoader.Load(xmlReader, HighlightingManager.Instance);
    }

    /// <summary> Clears all content in the editor. </summary>
    private void ClearEditor()
    {
        // The document and both per-line maps are cleared together so no stale line tags carry
        // over to the new lines.
        this.Clear();
        this.documentLinePatcher.Clear();
        this.commandMargin.Clear();

        this.EnsureNextLine();
        this.AppendFreeTextLine(Properties.Resources.InteractiveScripting, FormatHeading);
        this.StartScriptPart();
    }

    /// <summary>
    /// Resets the engine and clears the editor.
    /// </summary>
    private void Reset()
    {
        // Dropping the engine makes the next GetEngine call create a fresh one, discarding all
        // state from earlier submissions; the history is cleared as well.
        this.currentEngine = null;
        this.codeHistory.Clear();
        this.ClearEditor();
    }

    /// <summary>
    /// Handles key press that should move selection to previous history entry.
    /// </summary>
    private bool HandleUp()
    {
        // Up in the output area above the prompt keeps its normal behavior.
        if (this.CaretOffset < this.scriptStartOffset)
        {
            return false;
        }

        if (Keyboard.Modifiers != ModifierKeys.None)
        {
            return false;
        }

        var currentCode = this.GetCurrentCode();

        // History is walked only when the prompt is empty or its whole text is selected. After a
        // step the entire recalled script is selected, so repeated Up presses keep walking back.
        // true is returned even when the history cannot move, which keeps the caret in place.
        if (string.IsNullOrEmpty(currentCode) || this.SelectedText == currentCode)
        {
            if (this.codeHistory.CanMoveUp(currentCode))
            {
                var nextCode = this.codeHistory.MoveUp(currentCode);
                this.ReplaceScript(nextCode);

                this.CaretOffset = this.Document.TextLength;
                this.Select(this.scriptStartOffset, this.Document.TextLength - this.scriptStartOffset);
            }

            return true;
        }

        // While editing multi-line code, Up is swallowed on the first script line so the caret
        // cannot climb into the output; on lower lines it is left to the editor.
        var startLine = this.Document.GetLineByOffset(this.scriptStartOffset).LineNumber;

        return this.Document.GetLineByOffset(this.CaretOffset).LineNumber <= startLine;
    }

    /// <summary>
    /// Handles key press that should move selection to next history entry.
    /// </summary>
    private bool HandleDown()
    {
        if (this.CaretOffset < this.scriptStartOffset)
        {
            return false;
        }

        if (Keyboard.Modifiers != ModifierKeys.None)
        {
            return false;
        }

        var currentCode = this.GetCurrentCode();

        // Uses the same condition as HandleUp, but the recalled script is not selected afterwards.
        // With the caret at the end and nothing selected, the next Down only walks further if the
        // text is empty; otherwise it falls through as a normal caret move.
        if (string.IsNullOrEmpty(currentCode) || this.SelectedText == currentCode)
        {
            if (this.codeHistory.CanMoveDown())
            {
                var nextCode = this.codeHistory.MoveDown();
                this.ReplaceScript(nextCode);
                this.CaretOffset = this.Document.TextLength;
            }

            return true;
        }

        return false;
    }

    private bool HandleEscape()
    {
        if (Keyboard.Modifiers != ModifierKeys.None)
        {
            return false;
        }

        // Escape removes the whole submission, but only when the caret is inside it; in the output
        // area the key is left alone.
        if (this.CaretOffset >= this.scriptStartOffset)
        {
            this.Document.Remove(this.scriptStartOffset, this.Document.TextLength - this.scriptStartOffset);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Handles enter key press.
    /// If caret is at the end of last line expression will be executed.
    /// Otherwise new line break inserted at caret offset.
    /// </summary>
    private bool HandleEnter()
    {
        if (Keyboard.Modifiers != ModifierKeys.None)
        {
            return false;
        }

        // The engine is created here on demand. Without an execution service it stays null and
        // Enter acts as a plain line break.
        var engine = this.GetEngine(); // create engine if needed

        if (engine == null)
        {
            return false;
        }

        // if there is any text after the insertion point, new line is added
        if (this.CaretOffset < this.Document.TextLength &&
            !string.IsNullOrWhiteSpace(this.Document.GetText(this.CaretOffset, this.Document.TextLength - this.CaretOffset)))
        {
            // Non-whitespace text after the caret means the user is editing inside the code, so
            // Enter inserts a line break instead of submitting.
            return false;
        }

        var codeToEvaluate = this.GetCurrentCode();

        // Special commands are tried before the engine sees the code, and they are recorded in the
        // history like normal submissions.
        if (this.TryGetSpecialCommand(codeToEvaluate, out var action))
        {
            this.codeHistory.Add(codeToEvaluate);
            action();
            return true;
        }

        if (!engine.IsCompleteSubmission(codeToEvaluate))
        {
            // allows multi-line editing, leaves feed intact - line is added automatically
            return false;
        }

        // Complete code enters the history before execution starts, so it can be recalled even if
        // evaluation fails.
        this.codeHistory.Add(codeToEvaluate);
        this.StartCodeExecution(codeToEvaluate);

        return true;
    }

    /// <summary>
    /// Checks if evaluate string is a special command.
    /// </summary>
    private bool TryGetSpecialCommand(string codeToEvaluate, out Action action)
    {
        action = null;

        // Splits into at most two tokens, so "load C:\a b.csx" gives the name "load" and the
        // argument "C:\a b.csx", keeping spaces inside the argument. A command typed without an
        // argument, such as "load", passes an empty string.
        var tokens = codeToEvaluate.Split(new[] { ' ' }, 2);

        if (!this.commands.TryGetValue(tokens[0], out var evaluteCommandProvider))
        {
            return false;
        }

        switch (evaluteCommandProvider)
        {
            case Action commandAsAction:
                action = commandAsAction;
                break;

            case Action<string> commandAsAction2:
                var arg = tokens.Length == 2 ? tokens[1] : string.Empty;
                action = () => commandAsAction2(arg);
                break;

            default:
                throw new InvalidOperationException("Invalid command.");
        }

        return true;
    }

    /// <summary>
    /// See constructor.
    /// </summary>
    private void HookSelectAll(object sender, ExecutedRoutedEventArgs e)
    {
        // The first Ctrl+A in a non-empty prompt selects just the submission. A second press, with
        // the submission already selected, selects the whole document. From the output area the
        // whole document is selected at once.
        var selectAll = false;

        if (this.CaretOffset < this.scriptStartOffset)
        {
            // caret was in read-only region
            selectAll = true;
        }
        else
        {
            var code = this.GetCurrentCode();

            // selection is empty or entire script already selected
            if (code == string.Empty ||
                code == this.SelectedText)
            {
                selectAll = true;
            }
        }

        e.Handled = true; // forgo standard behavior

        if (selectAll)
        {
            this.Select(0, this.Document.TextLength);
        }
        else
        {
            this.Select(this.scriptStartOffset, this.Document.TextLength - this.scriptStartOffset);
        }
    }

    /// <summary>
    /// Replaces all content after script start offset with specified code.
    /// </summary>
    private void ReplaceScript(string code)
    {
        // count is zero when the prompt is empty, and in that case the code is simply inserted at
        // the end.
        var count = this.Document.TextLength - this.scriptStartOffset;

        if (count <= 0)
        {
            this.Document.Insert(this.Document.TextLength, code);
        }
        else
        {
            this.Document.Replace(this.scriptStartOffset, count, code);
        }

        // Multi-line code may extend past the viewport, so the view is scrolled to the bottom.
        if (code.Contains(Environment.NewLine))
        {
            this.ScrollToEnd();
        }
    }

    /// <summary>
    /// Gets text written after script start offset.
    /// </summary>
    private string GetCurrentCode()
    {
        return this.Document.GetText(this.scriptStartOffset, this.Document.TextLength - this.scriptStartOffset);
    }

    /// <summary>
    /// Gets or creates new execution engine.
    /// </summary>
    private IScriptEngine GetEngine()
    {
        // create a completely new submission execution environment
        this.currentEngine ??= this.executionService?.CreateEngine();
        return this.currentEngine;
    }

    /// <summary>
    /// Ensures caret is placed at the last editor's line.
    /// </summary>
    /// <remarks>
    /// Inserts new line if the last line is not empty.
    /// </remarks>
    private void EnsureNextLine()
    {
        // An already empty last line is reused, so repeated calls do not stack blank lines.
        var lastLine = this.Document.GetLineByOffset(this.Document.TextLength);

        if (!string.IsNullOrEmpty(this.Document.GetText(lastLine)))
        {
            this.Document.BeginUpdate();
            this.Document.Insert(this.Document.TextLength, Environment.NewLine);

            // The new line is tagged as free text, and the read-only boundary moves to the
            // document end, protecting everything written so far.
            this.commandMargin.CommandMarginLines[this.Document.GetLineByOffset(this.Document.TextLength).LineNumber] = CommandMarginType.FreeText;
            this.readOnlyProvider.LastReadOnlyOffset = this.Document.TextLength;
            this.Document.EndUpdate();
        }

        this.CaretOffset = this.Document.TextLength;

        this.ScrollToEnd();
    }

    private void AppendFreeTextLine(string text, Brush foreground)
    {
        this.AppendFreeTextLine(text, e => e.TextRunProperties.SetForegroundBrush(foreground));
    }

    private void AppendFreeTextLine(string text, Action<VisualLineElement> patch)
    {
        this.AppendFreeText(text, patch);
        this.EnsureNextLine();
    }

    private void AppendFreeText(string text, Brush foreground)
    {
        this.AppendFreeText(text, e => e.TextRunProperties.SetForegroundBrush(foreground));
    }

    /// <summary>
    /// Appends text as free text.
    /// </summary>
    private void AppendFreeText(string text, Action<VisualLineElement> patch)
    {
        // All trailing line breaks and whitespace are dropped, because EnsureNextLine, called by
        // AppendFreeTextLine, supplies the single line break itself.
        while (text.EndsWith(Environment.NewLine))
        {
            text = text.Substring(0, text.Length - Environment.NewLine.Length);
        }

        text = text.TrimEnd('\n', '\r', ' ', '\t');

        var startLine = this.Document.LineCount;

        this.Document.BeginUpdate();
        this.Document.Insert(this.Document.TextLength, text);

        // Output becomes write-protected as soon as it is written.
        this.readOnlyProvider.LastReadOnlyOffset =
            this.Document.TextLength;

        for (var i = startLine; i <= this.Document.LineCount; i++)
        {
            this.commandMargin.CommandMarginLines[i] = CommandMarginType.FreeText;

            if (patch != null)
            {
                this.documentLinePatcher.PatchedLines[i] = patch;
            }
        }

        this.CaretOffset = this.Document.TextLength;

        this.ScrollToEnd();
        this.Document.EndUpdate();
    }

    /// <summary>
    /// Writes start mark and sets scriptStartOffset to current caret offset.
    /// </summary>
    private void StartScriptPart()
    {
        this.EnsureNextLine();

        // The empty last line is marked as the prompt line, and scriptStartOffset points at the
        // document end where typing begins.
        this.commandMargin.CommandMarginLines[this.Document.LineCount] = CommandMarginType.ScriptStart;
        this.scriptStartOffset = this.Document.TextLength;
    }

    /// <summary>
    /// Setups execution control attributes and schedules background execution.
    /// </summary>
    /// <remarks>
    /// Doesn't wait for completion. After delay expires, method schedules actual script evaluation on UI thread.
    /// </remarks>
    private void StartCodeExecution(string codeToEvaluate)
    {
        // The selection collapses to the end and the submitted text becomes read-only. AllReadOnly
        // blocks every edit and key handling until the finally block of ExecuteCode clears it.
        this.Select(this.Document.TextLength, 0);
        this.readOnlyProvider.LastReadOnlyOffset = this.Document.TextLength;
        this.readOnlyProvider.AllReadOnly = true;

        // The margin marks every line of the submission, from the prompt line to the last line, as
        // executing.
        this.commandMargin.SetExecutingLines(this.Document.GetLineByOffset(this.scriptStartOffset).LineNumber, this.Document.LineCount);

        this.EnsureNextLine();

        // Evaluation is not run inline. After 40 ms it is queued back onto the dispatcher, so this
        // call returns first and the UI can process the locked state before the code runs on the
        // UI thread.
        Task.Delay(40).ContinueWith(t => this.Dispatcher.BeginInvoke((Action)(() => this.ExecuteCode(codeToEvaluate))));
    }

    /// <summary>
    /// Evaluates code, writes execution and logging output and restores editor.
    /// </summary>
    private void ExecuteCode(string code)
    {
        // Console output written by the script is captured as gray free text; the first callback
        // appends without a line break and the second with one.
        var consoleStdOut = Console.Out;
        var redirected = new ConsoleRedirect(
            m => this.AppendFreeText(m, Brushes.DimGray),
            m => this.AppendFreeTextLine(m, Brushes.DimGray));

        Console.SetOut(redirected);

        // For the duration of this submission, the temporary provider forwards to AppendLogMessage
        // only levels whose numeric value is at most that of Information.
        var tempLoggerProvider = new TemporaryLoggerProvider(l => (int)l <= (int)LogLevel.Information, this.AppendLogMessage);
        LoggerFactory.Default.AddProvider(tempLoggerProvider);

        var engine = this.GetEngine();

        try
        {
            var execution = engine.ExecuteSubmission(code);
            // Diagnostics are shown before the Executed check, so compile errors appear even when
            // nothing ran.
            this.DisplayDiagnostics(execution.Errors);

            if (!execution.Executed)
            {
                return;
            }

            if (execution.Exception != null)
            {
                this.AppendFreeTextLine(execution.FormattedException, Brushes.Red);
            }
            else if (execution.HasReturnValue)
            {
                this.AppendFreeTextLine(execution.FormattedReturnValue, Brushes.DarkGray);
            }
        }
        finally
        {
            // Runs on every path, including the early return and exceptions: it restores the
            // console, detaches the logger, unlocks the editor and opens the next prompt.
            Console.SetOut(consoleStdOut);
            LoggerFactory.Default.RemoveProvider(tempLoggerProvider);

            this.commandMargin.ClearExecuting();
            this.readOnlyProvider.AllReadOnly = false;
            this.StartScriptPart();
        }
    }

    private void AppendLogMessage(LogLevel level, string message, string category)
    {
        // The category argument is not used; only the level picks the color.
        var color = level switch
        {
            LogLevel.Critical => Brushes.DarkRed,
            LogLevel.Error => Brushes.Red,
            LogLevel.Warning => Brushes.DarkOrange,
            LogLevel.Information => Brushes.Black,
            LogLevel.Debug => Brushes.Gray,
            LogLevel.Trace => Brushes.DarkGray,
            _ => Brushes.Black,
        };

        this.AppendFreeTextLine(message, color);
    }

    private void DisplayDiagnostics(ICollection<Diagnostic> diagnostics)
    {
        // At most five diagnostics are listed. With eight, five are printed followed by "+
        // additional 3 errors", a count that includes warnings.
        foreach (var diagnostic in diagnostics.Take(5))
        {
            var brush = diagnostic.Severity == DiagnosticSeverity.Error
                ? Brushes.Red
                : Brushes.DarkOrange;

            this.AppendFreeTextLine(diagnostic.ToString(), brush);
        }

        if (diagnostics.Count > 5)
        {
            var remains = diagnostics.Count - 5;
            this.AppendFreeTextLine($"+ additional {remains} errors", Brushes.DarkRed);
        }
    }

    private void LoadScript(string arguments)
    {
        try
        {
            if (string.IsNullOrEmpty(arguments))
            {
                throw new ArgumentException("Path argument is missing.");
            }

            // Spaces, tabs and quotes are trimmed from both ends of the path, so "load 'C:\x.csx'"
            // works.
            var code = File.ReadAllText(arguments.Trim(' ', '\t', '\'', '\"'));

            // The command line becomes read-only output, and a new prompt is opened holding the
            // file's text for editing; nothing is executed.
            this.EnsureNextLine();
            this.StartScriptPart();
            this.ReplaceScript(code);
        }
        catch (Exception exception)
        {
            // Any failure, including a missing argument, is reported in red and followed by a
            // fresh prompt.
            this.EnsureNextLine();
            this.AppendFreeTextLine(exception.Message, Brushes.Red);
            this.StartScriptPart();
        }
    }

    private void ExecuteScript(string arguments)
    {
        try
        {
            if (string.IsNullOrEmpty(arguments))
            {
                throw new ArgumentException("Path argument is missing.");
            }

            var code = File.ReadAllText(arguments.Trim(' ', '\t', '\'', '\"'));

            // The file's text goes straight to execution without being shown, and the typed
            // command line is what gets marked as executing.
            this.StartCodeExecution(code);
        }
        catch (Exception exception)
        {
            this.EnsureNextLine();
            this.AppendFreeTextLine(exception.Message, Brushes.Red);
            this.StartScriptPart();
        }
    }

    #endregion Private Methods
}
