using System;
using System.Linq;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Product;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Defines a command to add a command subroutine to a specific cell or device interface.
    /// </summary>
    public class AddSubroutineCommand : CommandBase
    {
        private readonly string body;
        private readonly string language;
        private readonly IDomainObject parent;
        private readonly CodeSnippetStorageType storageType;
        private string displayName;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddSubroutineCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public AddSubroutineCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddSubroutineCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="parent">The parent of the new subroutine command.</param>
        /// <param name="displayName">Defines the display name of the new subroutine command.</param>
        /// <param name="language">Defines the programming language of the command subroutine.</param>
        /// <param name="body">Defines the body content of the new command subroutine.</param>
        /// <param name="storageType">Defines the storage type of the new command subroutine.</param>
        public AddSubroutineCommand(
            IObjectStore objectStore,
            IDomainObject parent,
            string displayName,
            string language,
            string body,
            CodeSnippetStorageType storageType = CodeSnippetStorageType.TextProperty)
            : base(objectStore)
        {
            this.parent = parent;
            this.displayName = displayName;
            this.language = language;
            this.body = body;
            this.storageType = storageType;
        }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>The name of the command.</value>
        public override string CommandName
        {
            get { return "BelneVel.AddSubroutineCommand"; }
        }

        /// <summary>
        /// Gets the created subroutine.
        /// </summary>
        /// <value>The created subroutine.</value>
        public ICommandSubroutineDescription CreatedSubroutine { get; private set; }

        /// <summary>
        /// Gets or sets the display name of the new subroutine.
        /// </summary>
        /// <value>The display name of the new subroutine.</value>
        public string DisplayName
        {
            get
            {
                // The fallback name is computed on each read and not stored, so it can change as
                // siblings are added. Without a list it is the standard text followed by " 1".
                return displayName ??
                       (GetParentList() == null
                            ? string.Format("{0} 1", Resources.TxtSubroutineStandard)
                            : GetParentList().Select(f => f.DisplayName).ToList().GetUniqueName(
                                Resources.TxtSubroutineStandard,
                                false,
                                true,
                                false));
            }
            set { displayName = value; }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Subroutines can only be added to cells or device interfaces.
        /// </exception>
        protected override void DoExecute()
        {
            var parentList = GetParentList();

            // A job parent has no subroutine list, so the subroutine is created unlisted and is
            // linked to the job as its user-defined job.
            if (parentList == null && !(parent is IJob))
            {
                throw new InvalidOperationException("Subroutines can only be added to cells or device interfaces.");
            }

            AddSubroutineToList(parentList);
        }

        /// <summary>
        /// Gets the parent list.
        /// </summary>
        /// <returns>IDomainObjectList{ICommandSubroutineDescription}.</returns>
        private IDomainObjectList<ICommandSubroutineDescription> GetParentList()
        {
            if (parent is ICell)
            {
                return ((ICell)parent).Subroutines;
            }

            if (parent is IDeviceInterface)
            {
                return ((IDeviceInterface)parent).Commands;
            }

            return null;
        }

        /// <summary>
        /// Adds the subroutine to list.
        /// </summary>
        /// <param name="subroutines">The subroutines list, which should get the new subroutine command.</param>
        private void AddSubroutineToList(IDomainObjectList<ICommandSubroutineDescription> subroutines)
        {
            // The subroutine and its single code snippet are created together, and the snippet is
            // attached before the subroutine is added to a list.
            var sub = ObjectStore.DomainObjectManager.CreateDomainObject(typeof(ICommandSubroutineDescription)) as ICommandSubroutineDescription;
            var cs = ObjectStore.DomainObjectManager.CreateDomainObject(typeof(ICodeSnippetDescription)) as ICodeSnippetDescription;

            sub.DisplayName = DisplayName;
            cs.Body = body;
            cs.Language = language;
            cs.StorageType = storageType;

            sub.CodeSnippets.Add(cs);

            // The value returned by Add is stored, not the local object, so callers get whatever
            // instance the list holds.
            CreatedSubroutine = subroutines != null
                             ? subroutines.Add(sub)
                             : sub;

            if (parent is IJob)
            {
                ((IJob)parent).UserDefinedJob = sub;
            }
        }
    }
}
