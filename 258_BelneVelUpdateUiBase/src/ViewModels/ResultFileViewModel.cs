using System;
using BelneVel.Update.Core.ResultFiles;

namespace BelneVel.Update.UiBase.ViewModels
{
    /// <summary>
    /// One result file an update job offers once it has finished.
    /// </summary>
    public class ResultFileViewModel
    {
        public ResultFileViewModel(IResultFile resultFile)
        {
            ResultFile = resultFile ?? throw new ArgumentNullException(nameof(resultFile));
        }

        public IResultFile ResultFile { get; }

        public string Name => ResultFile.Name;
    }
}
