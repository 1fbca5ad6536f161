/*
 * Provides one shared event aggregator, created on first access, plus a static shortcut for
 * fetching events from it.
 */
namespace BelneVel.Editors.Events
{
    public class EditorEvents
    {
        #region Static Fields
        private static readonly object SyncRoot = new object();
        #endregion

        #region Static Properties

        private static IEventAggregator instance;

        public static IEventAggregator Aggregator
        {
            get
            {
                // The outer check skips the lock once the aggregator exists. The inner check stops
                // two threads that both saw null from each creating one.
                if (instance == null)
                {
                    lock (SyncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new EventAggregator();
                        }
                    }
                }

                return instance;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Repeated calls for the same event type return the single instance the shared aggregator
        /// keeps for that type.
        /// </summary>
        public static TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            return Aggregator.GetEvent<TEventType>();
        }

        #endregion
    }
}
