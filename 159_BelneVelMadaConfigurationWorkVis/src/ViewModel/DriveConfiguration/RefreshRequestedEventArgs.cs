/*
 * Carries a text reason for a refresh request and whether only the nodes need refreshing.
 */
using System;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration
{
    public class RefreshRequestedEventArgs : EventArgs
    {
        public RefreshRequestedEventArgs(string reason, bool refreshOnlyNodes)
        {
            Reason = reason;
            RefreshOnlyNodes = refreshOnlyNodes;
        }

        public string Reason { get; }

        public bool RefreshOnlyNodes { get; }
    }
}
