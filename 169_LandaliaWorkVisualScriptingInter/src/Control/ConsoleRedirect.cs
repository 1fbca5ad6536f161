namespace Landalia.WorkVisual.Scripting.Interactive.Control;

using System;
using System.IO;
using System.Text;

/// <summary>
/// Console writer that hands what a script writes to the editor: text without a line end to the
/// first callback, each completed line to the second.
/// </summary>
internal class ConsoleRedirect : TextWriter
{
    private readonly Action<string> write;
    private readonly Action<string> writeLine;
    private readonly StringBuilder pending = new StringBuilder();

    public ConsoleRedirect(Action<string> write, Action<string> writeLine)
    {
        this.write = write ?? throw new ArgumentNullException(nameof(write));
        this.writeLine = writeLine ?? throw new ArgumentNullException(nameof(writeLine));
    }

    /// <inheritdoc />
    public override Encoding Encoding => Encoding.Unicode;

    /// <inheritdoc />
    public override void Write(char value)
    {
        if (value == '\n')
        {
            this.FlushLine();
        }
        else if (value != '\r')
        {
            this.pending.Append(value);
        }
    }

    /// <inheritdoc />
    public override void Write(string value)
    {
        if (value == null)
        {
            return;
        }

        foreach (var c in value)
        {
            this.Write(c);
        }

        // Text without a line end is shown at once, so prompts written with Write appear.
        if (this.pending.Length > 0)
        {
            this.write(this.pending.ToString());
            this.pending.Clear();
        }
    }

    /// <inheritdoc />
    public override void WriteLine(string value)
    {
        this.Write(value);
        this.FlushLine();
    }

    /// <inheritdoc />
    public override void WriteLine()
    {
        this.FlushLine();
    }

    private void FlushLine()
    {
        this.writeLine(this.pending.ToString());
        this.pending.Clear();
    }
}
