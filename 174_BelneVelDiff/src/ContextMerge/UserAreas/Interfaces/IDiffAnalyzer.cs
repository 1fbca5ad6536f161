namespace BelneVel.Diff.ContextMerge.UserAreas.Interfaces
{
    using System.Collections.Generic;
    using Atoms;
    using Atoms.Device;
    using CoreUtil.FileComparing;

    /// <summary>
    /// Builds a user-area diff container from a source and a target file. It is limited to the
    /// given fold names, such as the constants in Folds.
    /// </summary>
    public interface IDiffAnalyzer
    {
        /// <summary>
        /// Compares the specified left file with the specified other file.
        /// </summary>
        /// <param name="sourceFile">The source file content.</param>
        /// <param name="targetFile">The target file content.</param>
        /// <param name="folds">The folds.</param>
        /// <param name="krlDiffOptions">The krl diff options.</param>
        /// <returns>The resulting diff container.</returns>
        UserAreasDiffContainer CreateDiffContainer(
            IExternalFile sourceFile, IExternalFile targetFile, IEnumerable<string> folds,
            KrlDatOptions krlDiffOptions);
    }
}
