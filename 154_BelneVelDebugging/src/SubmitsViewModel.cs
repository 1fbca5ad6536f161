/*
 * Drives the submit panel: it lists the debugger's .sub files, holds one SubmitModel per non-robot
 * interpreter, and keeps both in step with the debugger. The handlers for SelectedProgramChanged
 * and InterpreterStateChanged refresh the header and the matching SubmitModel, and a program
 * change also recomputes which .sub files are still unselected. The handlers are attached in the
 * constructor and removed by Dispose, so an instance must be disposed before it stops receiving
 * debugger events.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using JetBrains.Annotations;


namespace BelneVel.Debugging
{


/// <summary>
/// The model of the submit programs control.
/// </summary>
public class SubmitsViewModel : DebugControlViewModel, IDisposable
{
    private readonly IDebugger debugger;
    private readonly ObservableCollection<SubmitModel> submits;
    private bool disposed;


    public SubmitsViewModel([NotNull] IDebugger debugger,[CanBeNull] ISubmitHost submitHost)
    {
        SubmitHost = submitHost;

        this.debugger = debugger ?? throw new ArgumentNullException(nameof(debugger));
        this.debugger.SelectedProgramChanged += this.OnSelectedProgramChanged;
        this.debugger.InterpreterStateChanged += this.OnInterpreterStateChanged;


        // Computed once: the extension test ignores case, so "a.SUB" counts, and files added to
        // the store later are not listed.
        this.AllSubmitFiles = debugger.FileStore.GetFiles()
            .Where(f => ".sub".Equals(Path.GetExtension(f), StringComparison.InvariantCultureIgnoreCase))
            .ToArray();

        this.submits = new ObservableCollection<SubmitModel>();
        foreach (var interpreter in this.debugger.AllInterpreters)
        {
            // Robot interpreters get no SubmitModel.
            if (interpreter.Type != InterpreterType.Robot)
                this.submits.Add(new SubmitModel(this, interpreter));

           
        }
        RefreshUnselectedSubmits();   
    }


    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }


    public ISubmitHost SubmitHost { get; }


    public string[] AllSubmitFiles { get; }


    public string[] UnselectedSubmitFiles { get; private set; }


    public override HeaderModel Header
    {
        get
        {
            // When expanded, the header shows only the short title; when collapsed, it adds an
            // icon and a one-line summary of the selected submits.
            if (this.IsExpanded)
                return new HeaderModel { ShortText = Properties.Resources.Submits };

            return new HeaderModel
            {
                ShortText = Properties.Resources.Submits,
                Image = Resources.Icons.Submit,
                Text = this.GetSubmitsDescription()
            };
        }
    }


    public IList<SubmitModel> Submits => submits;


    protected virtual void Dispose(bool disposing)
    {
        if (!this.disposed)
        {
            if (disposing)
            {
                this.debugger.SelectedProgramChanged -= this.OnSelectedProgramChanged;
                this.debugger.InterpreterStateChanged -= this.OnInterpreterStateChanged;
            }
        }
        // Only the first call does any work, and the handlers are removed only if that call passes
        // disposing true.
        this.disposed = true;
    }


    private void RefreshUnselectedSubmits()
    {
        // Compares file names only and ignores case, so a selected "A.sub" hides every stored path
        // whose file name is "a.sub".
        var selected = new HashSet<string>(this.Submits.Where(s => !string.IsNullOrEmpty(s.Program)).Select(s => s.Program), StringComparer.InvariantCultureIgnoreCase);
        this.UnselectedSubmitFiles = this.AllSubmitFiles.Where(f => !selected.Contains(Path.GetFileName(f))).ToArray();
        this.FirePropertyChanged(nameof(this.UnselectedSubmitFiles));
    }


    private void OnInterpreterStateChanged(object sender, InterpreterEventArgs e)
    {
        this.FirePropertyChanged("Header");
        // Matched by interpreter type; only the first SubmitModel of that type is refreshed, and
        // none is refreshed when nothing matches, as for a robot interpreter.
        this.submits.FirstOrDefault(s => s.Interpreter.Type == e.Interpreter.Type)?.Refresh();
    }


    private void OnSelectedProgramChanged(object sender, InterpreterEventArgs e)
    {
        this.FirePropertyChanged("Header");
        this.submits.FirstOrDefault(s => s.Interpreter.Type == e.Interpreter.Type)?.Refresh();
        this.RefreshUnselectedSubmits();
    }

    private string GetSubmitsDescription()
    {
        var sb = new StringBuilder();

        foreach (SubmitModel submit in this.submits)
        {
            if (submit.Interpreter.SelectedProgram != null)
            {
                if (sb.Length > 0)
                    sb.Append(", ");

                // Each entry reads like "Type: prog.sub (State)", and entries are joined by ", ".
                sb.AppendFormat("{0}: {1} ({2})", submit.SubmitType, submit.Program, submit.SubmitState);
            }
        }

        // With no selected program in any submit, the resource text for none selected is returned.
        if (sb.Length == 0)
            return Properties.Resources.NoSubmitSelected;

        return sb.ToString();
    }
       

}
}
