/*
 * Holds one process-wide lock state as a map from reason text to a locked flag, created lazily on
 * the first read of Instance. Callers edit the map and then call RaiseRequerySuggested so that
 * subscribers re-read IsLocked, which is true when any entry is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.Utils.LockConditions;

namespace LanviTix.StoppingDistance.ViewModels
{
    public sealed class LandaliaStopPanelLockCondition : ILockCondition
    {
        private static LandaliaStopPanelLockCondition _instance;
        private Dictionary<string, bool> _lockInfo = new Dictionary<string, bool>();

        private LandaliaStopPanelLockCondition()
        {
        }

        public event EventHandler RequerySuggested;

        public static LandaliaStopPanelLockCondition Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LandaliaStopPanelLockCondition();
                }

                return _instance;
            }
        }

        public void Dispose()
        {
            // Do nothing
        }

        /// <summary>
        /// Returns the live map itself, so callers' edits change the lock directly; an empty map
        /// first gets one unlocked placeholder entry. Example: after Clear and Add(reason, true),
        /// IsLocked reports true.
        /// </summary>
        public Dictionary<string, bool> GetLockInfo()
        {
            if (_lockInfo == null)
            {
                _lockInfo = new Dictionary<string, bool>();
            }

            if (_lockInfo.Count == 0)
            {
                _lockInfo.Add(string.Empty, false);
            }

            return _lockInfo;
        }

        public bool IsLocked => GetLockInfo().Values.Contains(true);

        public void RaiseRequerySuggested()
        {
            RequerySuggested?.Invoke(this, new EventArgs());
        }
    }
}
