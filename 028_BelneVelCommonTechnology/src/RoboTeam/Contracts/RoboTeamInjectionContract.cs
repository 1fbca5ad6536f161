/*
 * String names for RoboTeam injection calls. RoboTeamInjectionDataContract holds the category and
 * data item names, and RoboTeamInjectionMethodsContract holds the method names. Raise on
 * IInjectionManager takes these as strings, so the values are what gets passed, not the constant
 * names.
 */
namespace BelneVel.Common.Technology.RoboTeam.Contracts
{
    public static class RoboTeamInjectionDataContract
    {
        public const string Movement = "Movement";
        public const string MovementSynchronizationCategory = "MovementSynchronization";
        public const string SplineBlock = "SplineBlock";
        public const string SyncMark = "SyncMark";
        public const string SyncSetting = "SyncSetting";
        public const string SyncBitMask = "SyncBitMask";
    }

    /// <summary>
    /// Several values differ from their constant names. For example,
    /// GetSyncMarkOverrideForCodeGeneration holds GetSyncMarkCodeGeneration, and
    /// BroadcastSyncSetting holds OnBroadcastSyncSetting.
    /// </summary>
    public static class RoboTeamInjectionMethodsContract
    {
        public const string BroadcastSyncSetting = "OnBroadcastSyncSetting";
        public const string GetDenySyncChange = "GetDenySyncChange";
        public const string GetDenySynchronization = "GetDenySynchronization";
        public const string GetSoftkeyBarName = "GetSoftKeyBarName";
        public const string GetSyncMarkOverrideForCodeGeneration = "GetSyncMarkCodeGeneration";
        public const string GetSyncMarkOverrideForIlfGeneration = "GetSyncMarkIlfGeneration";
        public const string SynchronizedMovement = "OnSynchronizedMovement";
        public const string SynchronizedSplineBlock = "OnSynchronizedSplineBlock";
        public const string UnsynchronizedMovement = "OnUnsynchronizedMovement";
        public const string UnsynchronizedSplineBlock = "OnUnsynchronizedSplineBlock";
    }
}
