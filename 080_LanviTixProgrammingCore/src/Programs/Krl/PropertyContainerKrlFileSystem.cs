/*
 * Keeps a KRL file tree in memory as an XmlKrlFileSystem and persists it as XML text in the
 * container's internal "KrlFiles" string property. The constructor loads the tree from that
 * property and subscribes to the tree's change events. Each change is re-raised with this object
 * as sender. While a layout save is under way, the change is written at once; otherwise it is only
 * flagged in UpdateRequired. LayoutSaving flushes a flagged change before the save. Without an
 * application nothing flushes on its own, so callers must call Update themselves.
 */
using System;
using System.Xml.Linq;
using LanviTix.ProgrammingCore.Statements;
using BelneVel.Krl2.Io;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Krl
{
    public class PropertyContainerKrlFileSystem : IKrlFileSystem, IDisposable
    {
        private readonly XmlKrlFileSystem xmlFileSystem;
        private readonly IApplication application;

        private readonly IPropertyContainer propertyContainer;
        /// <summary>
        /// True between the application's LayoutSaving and LayoutSaved events. While it is set,
        /// every change is written to the property immediately.
        /// </summary>
        private bool savingLayout;

        public PropertyContainerKrlFileSystem(IPropertyContainer propertyContainer)
            : this(null, propertyContainer)
        {
        }

        public PropertyContainerKrlFileSystem(IApplication application, IPropertyContainer propertyContainer)
        {
            this.application = application;
            this.propertyContainer = propertyContainer ?? throw new ArgumentNullException(nameof(propertyContainer));
            this.xmlFileSystem = InitFromProperty(propertyContainer);
            this.xmlFileSystem.DirectoryCreated += this.OnDirectoryCreated;
            this.xmlFileSystem.DirectoryDeleted += this.OnDirectoryDeleted;
            this.xmlFileSystem.FileCreated += this.OnFileCreated;
            this.xmlFileSystem.FileDeleted += this.OnFileDeleted;
            this.xmlFileSystem.FileChanged += this.OnFileChanged;
            this.xmlFileSystem.FileMoved += this.OnFileMoved;
            if (this.application != null)
            {
                this.application.LayoutSaving += this.OnSaving;
                this.application.LayoutSaved += this.OnSaved;
            }

            // The tree was just loaded from the property, so there is nothing yet to write back.
            this.UpdateRequired = false;
            this.savingLayout = false;
        }

        public event EventHandler<KrlFileEventArgs> FileCreated;
        public event EventHandler<KrlFileEventArgs> FileDeleted;
        public event EventHandler<KrlFileMovedEventArgs> FileMoved;
        public event EventHandler<KrlFileEventArgs> FileChanged;
        public event EventHandler<KrlDirectoryEventArgs> DirectoryCreated;
        public event EventHandler<KrlDirectoryEventArgs> DirectoryDeleted;

        /// <summary>
        /// Detaches from both the tree and the application before disposing the tree. Changes
        /// flagged in UpdateRequired are not written here.
        /// </summary>
        public void Dispose()
        {
            this.xmlFileSystem.DirectoryCreated -= this.OnDirectoryCreated;
            this.xmlFileSystem.DirectoryDeleted -= this.OnDirectoryDeleted;
            this.xmlFileSystem.FileCreated -= this.OnFileCreated;
            this.xmlFileSystem.FileDeleted -= this.OnFileDeleted;
            this.xmlFileSystem.FileChanged -= this.OnFileChanged;
            this.xmlFileSystem.FileMoved -= this.OnFileMoved;
            if (this.application != null)
            {
                this.application.LayoutSaving -= this.OnSaving;
                this.application.LayoutSaved -= this.OnSaved;
            }

            xmlFileSystem.Dispose();
        }

        public string Id => this.xmlFileSystem.Id;

        public IKrlDirectory Root => this.xmlFileSystem.Root;

        public bool UpdateRequired { get; private set; }

        public void Update()
        {
            // A wrapper that is no longer valid is skipped without writing, and UpdateRequired
            // keeps its value.
            if (propertyContainer is IWrapper wrapper && !wrapper.IsValid)
            {
                return;
            }

            // The property is created on the first write as an internal string. After that, the
            // whole tree is serialised without formatting on every write and replaces the previous
            // value.
            var prop = propertyContainer.GetProperty("KrlFiles") ??
                       propertyContainer.CreateProperty(typeof(string), PropertyConstraintType.Internal, "KrlFiles");
            prop.Value = xmlFileSystem.RootNode.ToString(SaveOptions.DisableFormatting);
            UpdateRequired = false;
        }

        public void Delete()
        {
            // The property is removed after the tree is deleted. If the delete raises change
            // events during a save, a value they write is therefore removed as well. The flag is
            // cleared last for the same reason.
            xmlFileSystem.Root.Delete();
            if (propertyContainer.GetProperty("KrlFiles") != null)
            {
                propertyContainer.RemoveProperty("KrlFiles");
            }

            UpdateRequired = false;
        }

        private static XmlKrlFileSystem InitFromProperty(IPropertyContainer container)
        {
            // A missing property, a non-string value or blank text all give an empty tree. Any
            // other text must be well-formed XML, or XElement.Parse throws and construction fails.
            if (!(container.GetProperty("KrlFiles")?.Value is string xml) || string.IsNullOrWhiteSpace(xml))
            {
                return new XmlKrlFileSystem();
            }

            return new XmlKrlFileSystem(XElement.Parse(xml));
        }

        private void OnSaved(object sender, LayoutSavedEventArgs e)
        {
            this.savingLayout = false;
        }

        private void OnSaving(object sender, LayoutSavingEventArgs e)
        {
            // The flag is set before flushing, so changes that arrive before LayoutSaved are
            // written immediately rather than only flagged.
            this.savingLayout = true;
            if (this.UpdateRequired)
            {
                this.Update();
            }
        }

        private void OnFileMoved(object sender, KrlFileMovedEventArgs e)
        {
            this.RequestUpdate();
            // New event args are built so subscribers see this object as sender. The other
            // forwarding handlers below work the same way.
            this.FileMoved?.Invoke(this, new KrlFileMovedEventArgs(e.File, e.OldPath));
        }

        private void OnFileChanged(object sender, KrlFileEventArgs e)
        {
            this.RequestUpdate();
            this.FileChanged?.Invoke(this, new KrlFileEventArgs(e.File));
        }

        private void OnFileDeleted(object sender, KrlFileEventArgs e)
        {
            this.RequestUpdate();
            this.FileDeleted?.Invoke(this, new KrlFileEventArgs(e.File));
        }

        private void OnFileCreated(object sender, KrlFileEventArgs e)
        {
            this.RequestUpdate();
            this.FileCreated?.Invoke(this, new KrlFileEventArgs(e.File));
        }

        private void OnDirectoryDeleted(object sender, KrlDirectoryEventArgs e)
        {
            this.RequestUpdate();
            this.DirectoryDeleted?.Invoke(this, new KrlDirectoryEventArgs(e.Directory));
        }

        private void OnDirectoryCreated(object sender, KrlDirectoryEventArgs e)
        {
            this.RequestUpdate();
            this.DirectoryCreated?.Invoke(this, new KrlDirectoryEventArgs(e.Directory));
        }

        /// <summary>
        /// Runs before each forwarded event, so handlers already see either the flag set or, during
        /// a save, the property written.
        /// </summary>
        private void RequestUpdate()
        {
            if (this.savingLayout)
            {
                this.Update();
            }
            else
            {
                this.UpdateRequired = true;
            }
        }
    }
}
