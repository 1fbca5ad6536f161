using BelneVel.Krl2.Contracts;
using System;

namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl;

/// <summary>
/// Interface that describes the behavior of a code builder for KRL code.
/// </summary>
public interface ICodeBuilder : IDisposable
{
    /// <summary>
    /// Occurs when this instance is closed.
    /// </summary>
    event EventHandler Closed;

    /// <summary>
    /// Gets a value indicating whether this instance is closed.
    /// </summary>
    bool IsClosed { get; }

    /// <summary>
    /// Gets the line count.
    /// </summary>
    int LineCount { get; }

    /// <summary>
    /// Gets the name of this code builder.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Appends the given code.
    /// </summary>
    ICodeBuilder Append(string code);

    /// <summary>
    /// Appends a new line.
    /// </summary>
    ICodeBuilder AppendLine();

    /// <summary>
    /// Appends the given code and adds a new line.
    /// </summary>
    ICodeBuilder AppendLine(string? code);

    /// <summary>
    /// Closes this code builder so that no further code can be added.
    /// </summary>
    void Close();

    /// <summary>
    /// Creates a child code builder.
    /// </summary>
    ICodeBuilder CreateChildBuilder(string name);

    /// <summary>
    /// Gets the <see cref="LineSpan"/> of this instance.
    /// </summary>
    LineSpan GetLineSpan();
}
