/*
 * Supplies a program's .dat content to the KRL model as a writable in-memory source. The
 * constructor picks the file path and loads the text once from the managed program's original
 * program. After a caller edits Text, RaiseChanged sends subscribers a file-mode change
 * notification.
 */
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Io;
using System;
using System.IO;
using LanviTix.ProgrammingCore.Programs;

namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
    public class InMemoryKrlSource : IKrlSource
    {
        private readonly IManagedProgram program;

        public InMemoryKrlSource(IManagedProgram program)
        {
            this.program = program ?? throw new ArgumentNullException(nameof(program));

            var krlDatFile = program.KrlDatFile;
            // With no .dat file, the path is the source file's model-manager path with its
            // extension changed, so a path ending in Main.src becomes one ending in Main.dat.
            FilePath = krlDatFile?.GetModelManagerPath() ?? Path.ChangeExtension(program.KrlSourceFile.GetModelManagerPath(), ".dat");
            IsReadOnly = false;
            Text = GetProgramData();
        }

        /// <inheritdoc />
        public event EventHandler<KrlSourceChangedEventArgs> Changed;

        public void UpdateComplete(KrlModel model)
        {
        }

        /// <inheritdoc />
        public string FilePath { get; }

        /// <inheritdoc />
        public bool IsReadOnly { get; }

        /// <inheritdoc />
        public string Name => GetType().Name;

        /// <inheritdoc />
        public string Text { get; set; }

        public bool Exists { get; } = true;

        public void RaiseChanged()
        {
            Changed?.Invoke(this, new KrlSourceChangedEventArgs(FilePath, this, ModelUpdateMode.File));
        }

        public bool FileExisted { get; private set; }

        private string GetProgramData()
        {
            var data = program.OriginalProgram.GetProgramData();
            if (string.IsNullOrWhiteSpace(data))
            {
                // Blank or whitespace data becomes a minimal data list named after the program in
                // upper case, so a program named weld gives DEFDAT WELD and ENDDAT on two lines,
                // and FileExisted stays false.
                data = @"DEFDAT " + program.Name.ToUpperInvariant() + Environment.NewLine + "ENDDAT";
            }
            else
            {
                FileExisted = true;
            }

            return data;
        }
    }
}
