/*
 * Read-only view of one stack frame: its source file, instance path, and start and end line and
 * column.
 */
namespace Syritia.Online.Services
{
    public interface ICallStackFrame2
    {
        string SourceFile { get; }

        string IecInstancePath { get; }

        int StartLine { get; }

        int StartColumn { get; }

        int EndLine { get; }

        int EndColumn { get; }
    }
}
