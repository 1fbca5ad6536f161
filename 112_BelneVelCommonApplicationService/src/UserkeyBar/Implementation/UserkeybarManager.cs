using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Syritia.Components;
using BelneVel.Common.Tracing;

namespace BelneVel.Common.ApplicationServices.UserkeyBar.Implementation
{
    /// <summary>
    /// A component that acts as a means to open user keybars from IUserkeyBarProvider.
    /// Use this class always with a single IUserkeyBarProvider in a component config!
    /// </summary>
    public class UserkeybarManager : SyritiaComponent
    {
        private IUserkeyBarProvider userkeyBarProvider;
        private PrettyTraceSource trace =
            TraceSourceFactory.GetSource(PredefinedTraceSource.CommonApplicationServices);

        /// <summary>
        /// Creates an instance of UserkeybarManager.
        /// </summary>
        public UserkeybarManager()
        {
        }

        /// <summary>
        /// First it tries to create a userkey bar via the given repository, if this is successful
        /// then current shown user key bar will be exchanged.
        /// </summary>
        /// <param name="repository">An interface to a user key bar which can be identified by an ID.
        /// If the opening bar is successful then this bar is set as the current bar in the
        /// responsible UserkeyBarProvider.</param>
        /// <param name="userkeyBarID">The id of the userkey bar to open.</param>
        public bool TryOpenUserkeyBar(IUserkeyBarRepository repository, string userkeyBarID)
        {
            if (repository == null)
            {
                throw new ArgumentException("IUserkeyBarRepository must not be null", "repository");
            }
            if (string.IsNullOrEmpty(userkeyBarID))
            {
                throw new ArgumentException("String must not be null", "userkeyBarID");
            }

            IUserkeyBar requestedBar;

            // On failure the current bar stays as it is and false is returned.
            if (!repository.TryGetUserkeyBar(userkeyBarID, out requestedBar))
            {
                trace.WriteLine(TraceEventType.Error, "Unable to get userkeybar [{0}] from repository [{1}]",
                       userkeyBarID, repository.ToString());
                return false;
            }

            UserkeyBarProvider.CurrentUserkeyBar = requestedBar;
            return true;
        }

        /// <summary>
        /// Gets the commands of the UserkeyBarManager.
        /// </summary>
        public override IEnumerable Commands
        {
            // A new command instance is built on every read. The remembered bar therefore lives
            // per instance, while the registry value is shared.
            get
            {
                return new Command[] {new OpenUserkeyBarCommand(this)};
            }
        }
        /// <summary>
        /// Gets the UserkeyBarProvider, so clients may request which UserkeyBar is
        /// currently active.
        /// </summary>
        public IUserkeyBarProvider UserkeyBarProvider
        {
            get
            {
                // The provider is cached after the first successful lookup. Until then, every
                // access throws if the service is missing.
                if (userkeyBarProvider == null)
                {
                    userkeyBarProvider = GetService(typeof (IUserkeyBarProvider)) as IUserkeyBarProvider;
                    if (userkeyBarProvider == null)
                    {
                        throw new ServiceNotFoundException("IUserkeyBarProvider");
                    }
                }
                return userkeyBarProvider;
            }
        }

        /// <summary>
        /// This factory function creates an instance of an IUserkey.
        /// </summary>
        /// <param name="id">The id of the Userkey.</param>
        /// <param name="isDoubleKey">True if item at \<view\> is a double key.</param>
        /// <param name="position">Position on userkeyBar counted in order left to right.</param>
        /// <param name="view">The view model for the Userkey.</param>
        /// <param name="owner">IUserkeyBar that holds the new IUserkey.</param>
        /// <returns>An instance of IUserkey</returns>
        public static IUserkey CreateKey(string id, bool isDoubleKey, int position, ILayoutedArea view, IUserkeyBar owner)
        {
            // Creates a non-critical key without auto repeat.
            return CreateKey(id, isDoubleKey, false, false, position, view,owner);
        }

        /// <summary>
        /// This factory function creates an instance of an IUserkey.
        /// </summary>
        /// <param name="id">The id of the Userkey.</param>
        /// <param name="isDoubleKey">True if item at \<view\> is a double key.</param>
        /// <param name="position">Position on userkeyBar counted in order left to right.</param>
        /// <param name="view">The view model for the Userkey.</param>
        /// <param name="owner">IUserkeyBar that holds the new IUserkey.</param>
        /// <returns>An instance of IUserkey</returns>
        public static IUserkey CreateKey(string id, bool isDoubleKey, bool isCritical, bool autoRepeat, int position, ILayoutedArea view,IUserkeyBar owner)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("String must not be null", "id");
            }
            // Zero is a valid position; only negative positions are rejected.
            if (position < 0)
            {
                throw new ArgumentException("Int must not be null", "position");
            }
            if (view == null)
            {
                throw new ArgumentException("ILayoutedArea must not be null", "view");
            }
            if (owner == null)
            {
                throw new ArgumentException("IUserkeyBar must not be null", "owner");
            }

            // Checked before construction because the UserkeyImpl constructor adds the new key to
            // owner.Userkeys.
            if (owner.Userkeys.Any(uk => uk.ID == id))
            {
                throw new ArgumentException("ID needs to be unique!", "id");
            }
            return new UserkeyImpl(owner)
                       {
                           ID = id,
                           IsDoubleKey = isDoubleKey,
                           AutoRepeat = autoRepeat,
                           Position = position,
                           View = view,
                           IsCritical = isCritical
                       };
        }

        /// <summary>
        /// This function creates an instance of an IUserkeyBar.
        /// </summary>
        /// <param name="ownerId">Component Id of the Owner of the new IUserkeyBar.</param>
        /// <param name="barId">The unique id of the new IUserkeyBar.</param>
        /// <param name="keyEvent">The delegate method to execute a client method on key events.</param>
        public static IUserkeyBar CreateBar(string ownerId, string barId, Action<KeyEventArgs> keyEvent, Func<KeyEventArgs, string> criticalKeyInformationCallback)
        {
            // Both ids are required. Callbacks may be null.
            if (string.IsNullOrEmpty(ownerId))
            {
                throw new ArgumentException("String must not be null", "ownerId");
            }

            if (string.IsNullOrEmpty(barId))
            {
                throw new ArgumentException("String must not be null", "barId");
            }

            return new UserkeyBarImpl(barId, ownerId, keyEvent, criticalKeyInformationCallback);
        }
    }
}
