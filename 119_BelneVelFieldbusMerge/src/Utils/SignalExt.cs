/*
 * Extension helpers for signals: the text shown in the merge view, and whether a signal counts as
 * an application signal.
 */
using System;
using BelneVel.PartialProjectHandler.Shared;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.Utils
{
    public static class SignalExt
    {
        public static String MergeDisplayedText(this ISignal signal)
        {
            // Signals from a provider whose system name contains this text show their SystemName;
            // all others show their DisplayName.
            if (signal.SignalProviderSystemName.Contains("SignalConnection.Adapter.SunriseIOAdapter"))
            {
                return signal.SystemName;
            }

            return signal.DisplayName;
        }

        public static Boolean IsApplicationSignal(this ISignal signal)
        {
            return signal.IsKrcSignal == false && signal.IsFdtSignal == false && KnownAdapters.IsApplication(KnownAdapters.GetAdapter(signal.SignalProviderSystemName));
        }
    }
}
