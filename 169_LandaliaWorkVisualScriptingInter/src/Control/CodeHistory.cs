namespace Landalia.WorkVisual.Scripting.Interactive.Control;

using System.Collections.Generic;

/// <summary>
/// History of evaluated code, walked with the Up and Down keys like a console's history.
/// </summary>
public class CodeHistory
{
    /// <summary> Evaluated code, oldest first. </summary>
    private readonly List<string> entries = new List<string>();

    /// <summary> Index of the entry shown; equal to the entry count when none is shown. </summary>
    private int position;

    /// <summary> Input that was typed before walking up, given back when walking down past the newest entry. </summary>
    private string draft = string.Empty;

    /// <summary> Adds evaluated code and moves back to the end of the history. </summary>
    public void Add(string code)
    {
        // Blank input and a repeat of the newest entry are not recorded twice.
        if (!string.IsNullOrWhiteSpace(code) &&
            (this.entries.Count == 0 || this.entries[this.entries.Count - 1] != code))
        {
            this.entries.Add(code);
        }

        this.position = this.entries.Count;
        this.draft = string.Empty;
    }

    /// <summary> Removes all entries. </summary>
    public void Clear()
    {
        this.entries.Clear();
        this.position = 0;
        this.draft = string.Empty;
    }

    /// <summary> Gets whether an older entry exists. </summary>
    public bool CanMoveUp(string currentCode)
    {
        return this.position > 0;
    }

    /// <summary> Moves to the next older entry and returns it. </summary>
    public string MoveUp(string currentCode)
    {
        if (this.position == this.entries.Count)
        {
            // Leaving the input line: what was typed comes back after the newest entry.
            this.draft = currentCode ?? string.Empty;
        }

        if (this.position > 0)
        {
            this.position--;
        }

        return this.entries.Count == 0 ? this.draft : this.entries[this.position];
    }

    /// <summary> Gets whether a newer entry (or the typed input) lies below the one shown. </summary>
    public bool CanMoveDown()
    {
        return this.position < this.entries.Count;
    }

    /// <summary> Moves to the next newer entry and returns it; past the newest the typed input. </summary>
    public string MoveDown()
    {
        if (this.position < this.entries.Count)
        {
            this.position++;
        }

        return this.position == this.entries.Count ? this.draft : this.entries[this.position];
    }
}
