/*
 * Abstract base for nodes in a tree of file and directory modifications. It validates names and
 * keeps the current name, the original name and path, a parent link and a modification type. It
 * raises events only when the out-of-sync flag or the type really changes, and exposes
 * RaiseRemoved for the Removed event. CurrentPath is recomputed on each read by walking parent
 * links, with special formatting for known mirror names near the root.
 */
using System;
using System.IO;
using System.Linq;

using JetBrains.Annotations;

namespace BelneVel.WorkOnline.Contracts
{
    public abstract class Modification
    {
        private bool outOfSync;
        
        private ModificationType type;

        protected Modification([NotNull] string currentName, [NotNull] string originalPath)
        {
            if (currentName == null)
                throw new ArgumentNullException("currentName");

            // Names may end in colons, which IsValidName strips before the invalid-character
            // check.
            if (!this.IsValidName(currentName))
                throw new ArgumentException("Invalid character in currentName");

            if (originalPath == null)
                throw new ArgumentNullException("originalPath");

            this.CurrentName = currentName;
            this.OriginalPath = originalPath;
        }

        public event EventHandler OutOfSyncChanged;

        public event EventHandler Removed;

        public event EventHandler<ModificationTypeChangedEventArgs> TypeChanged;

        [NotNull]
        public string CurrentName { get; set; }

        [NotNull]
        public string CurrentPath
        {
            get
            { return this.GetPath(this.CurrentName); }
        }

        [CanBeNull]
        public string OriginalName { get; set; }

        [NotNull]
        public string OriginalPath { get; set; }

        public bool OutOfSync
        {
            get
            {
                return this.outOfSync;
            }
            set
            {
                // Assigning an equal value raises no event.
                if (this.outOfSync == value)
                    return;

                this.outOfSync = value;
                this.RaiseOutOfSyncChanged();
            }
        }

        [CanBeNull]
        public DirectoryModification Parent { get; set; }

        public ModificationType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                if (value == this.type)
                    return;

                // Type is a flag combination, but only the values IsValid lists are accepted; for
                // example, Added | Changed throws while Changed | Renamed passes. On a throw the
                // field keeps its old value and no event fires.
                if (!IsValid(value))
                    throw new ArgumentException(string.Format("The value(s) {0} can not be combined", value));

                ModificationType oldValue = this.type;
                this.type = value;
                this.RaiseTypeChanged(oldValue, value);
            }
        }

        public override string ToString()
        {
            return string.Format("CurrentPath: {0}, OriginalPath: {1}, Type: {2}", this.CurrentPath, this.OriginalPath, this.Type);
        }

        /// <summary>
        /// Accepts None, the five single kinds listed, and Changed combined with either Renamed or
        /// Moved.
        /// </summary>
        internal static bool IsValid(ModificationType value)
        {
            if (value == ModificationType.None)
                return true;
            if (value == ModificationType.Added)
                return true;
            if (value == ModificationType.Changed)
                return true;
            if (value == ModificationType.Deleted)
                return true;
            if (value == ModificationType.Renamed)
                return true;
            if (value == ModificationType.Moved)
                return true;
            if (value == (ModificationType.Changed | ModificationType.Renamed))
                return true;
            if (value == (ModificationType.Changed | ModificationType.Moved))
                return true;

            return false;
        }

        /// <summary>
        /// A known mirror name gives the name plus a backslash, and a root gives the bare name. A
        /// direct child of the root whose name plus ':' is a known mirror gives name + ":\".
        /// Otherwise the parent's CurrentPath is joined with CurrentName. For example, root R,
        /// directory A and file f, none of them mirrors, give "R\A\f".
        /// </summary>
        internal string GetPath([NotNull] string name)
        {
            if (KnownMirrors.IsKnownMirror(name))
                return string.Format("{0}\\", name);

            if (this.Parent == null)
                return name;

            if (this.Parent.Parent == null && KnownMirrors.IsKnownMirror(name + ":"))
                return name + ":\\";

            return Path.Combine(this.Parent.CurrentPath, this.CurrentName);
        }

        internal bool IsValidName([NotNull] string candidate)
        {
            //To allow switches in OAM Connection Targets
            string withOutControllerSwitch = candidate.TrimEnd(':');

            // On Windows ':' is among these characters, so "C:" passes only because of the trim,
            // while "a:b" fails.
            char[] invalidCharacters = Path.GetInvalidFileNameChars();
            return invalidCharacters.All(c => !withOutControllerSwitch.Contains(c));
        }

        internal virtual void RaiseRemoved()
        {
            // The delegate is copied to a local so that a handler unsubscribing between the check
            // and the call cannot cause a null invocation.
            EventHandler eventCopy = this.Removed;
            if (eventCopy != null)
                eventCopy(this, EventArgs.Empty);
        }

        protected virtual void RaiseOutOfSyncChanged()
        {
            EventHandler eventCopy = this.OutOfSyncChanged;
            if (eventCopy != null)
                eventCopy(this, EventArgs.Empty);
        }

        private void RaiseTypeChanged(ModificationType oldValue, ModificationType newValue)
        {
            EventHandler<ModificationTypeChangedEventArgs> eventCopy = this.TypeChanged;
            if (eventCopy != null)
                eventCopy(this, new ModificationTypeChangedEventArgs(oldValue, newValue));
        }
    }
}
