/*
 * Progress reporter that can be shown, closed and disposed, and exposes a cancellation token.
 */
using System;
using System.Threading;

namespace LanviTix.Progress
{
    public interface IProgressDialog : IProgressReporter, IDisposable
    {
        CancellationToken CancellationToken { get; }

        void Close();

        void Show();

        void ShowDialog();
    }
}
