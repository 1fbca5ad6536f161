using System.Collections.Generic;
using System.ComponentModel;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Path;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServicesInterfaces;
using Syritia.Components;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Provides a path wrapper for a property grid.
    /// </summary>
    public class PathWrapper : NamedDomainModuleWrapper<IPath>
    {
        /// <summary>
        /// Base is separated because of the conversion with the converter in the rest of the logic it is stored as a FrameReference
        /// </summary>
        private string baseName;

        /// <summary>
        /// Tool is separated because of the conversion with the converter in the rest of the logic it is stored as a FrameReference
        /// </summary>
        private string toolName;

        private Dictionary<string, ITcpReference> tools; 

        /// <summary>
        /// Resource service used for the names of undefined bases and tools
        /// </summary>
        private readonly ICommonResourceService2 commonResources;

        /// <summary>
        /// Object store used to execute the change commands
        /// </summary>
        private IObjectStore objectStore;

        private Dictionary<string, IFrameReference> bases = new Dictionary<string, IFrameReference>();

        /// <summary>
        /// Provides a constructor for a path wrapper.
        /// </summary>
        /// <param name="originalObject">Defines the object that shall be wrapped.
        /// </param>
        public PathWrapper(IPath originalObject) : base(originalObject)
        {
            // The resource service must be fetched before GetBaseName and GetToolName are used,
            // since both read it for the undefined entries.
            this.commonResources = originalObject.GetService<ICommonResourceService2>();
            var service = originalObject.GetService<IAtomsServices>();
            this.objectStore = originalObject.GetService<IObjectStore>();
            this.bases = new Dictionary<string, IFrameReference>();
            // The first entry maps the undefined base name to null, so the user can clear the
            // base.
            this.bases.Add(GetBaseName(null), null);

            foreach (var b in service.TheCell.GetAllPossibleBases())
            {
                // A base reachable in more than one way is listed only once.
                if (this.bases.ContainsValue(b))
                {
                    continue;
                }

                // Bases whose display text collides get a numeric suffix, for example a second
                // "Base1 (Robot)" becomes "Base1 (Robot)_1".
                this.bases.Add(this.GetUniqueBase(this.GetBaseName(b)), b);
            }

            // The path's current base is added even when the cell does not offer it, so the
            // current selection always has an entry; this add uses no suffix.
            if (!this.bases.ContainsValue(OriginalObject.FrameReference))
            {
                this.bases.Add(this.GetBaseName(this.OriginalObject.FrameReference), this.OriginalObject.FrameReference);
            }

            this.baseName = this.GetBaseName(this.OriginalObject.FrameReference);

            this.tools = new Dictionary<string, ITcpReference>();
            // As with bases, the first entry maps the undefined tool name to null.
            this.tools.Add(this.GetToolName(null), null);
            foreach (var tool in service.TheCell.GetAllTcpReferences())
            {
                if (this.tools.ContainsValue(tool))
                {
                    continue;
                }

                this.tools.Add(this.GetUniqueTool(this.GetToolName(tool)), tool);
            }

            if (!this.tools.ContainsValue(this.OriginalObject.TcpReference))
            {
                // The current tool is added even if the cell does not list it, again without a
                // unique suffix.
                this.tools.Add(this.GetToolName(this.OriginalObject.TcpReference), this.OriginalObject.TcpReference);
            }

            this.toolName = this.GetToolName(this.OriginalObject.TcpReference);
        }

        /// <summary>
        /// A base which is use in this path.
        /// </summary>
        [TypeConverter(typeof(BaseConverter))]
        [Category("Tool and Base")]
        public string Base
        {
            get
            {
                return this.baseName;
            }

            set
            {
                // The name is stored even when it is not a known key; only known names run the
                // command that changes the path's base.
                this.baseName = value;
                if (this.bases.ContainsKey(this.baseName))
                {
                    var command = new ChangeBaseOfProcessCommand(this.objectStore)
                                  {
                                      Process = OriginalObject,
                                      NewFrameReference = this.bases[this.baseName]
                                  };

                    command.Execute();
                }
            }
        }

        /// <summary>
        /// Gets or sets the bases.
        /// </summary>
        /// <value>
        /// The bases.
        /// </value>
        [Browsable(false)]
        public Dictionary<string, IFrameReference> Bases
        {
            get
            {
                return this.bases;
            }

            set
            {
                this.bases = value;
            }
        }

        /// <summary>
        /// A tool which is use in this path.
        /// </summary>
        [TypeConverter(typeof(ToolConverter))]
        [Category("Tool and Base")]
        public string Tool
        {
            get
            {
                return this.toolName;
            }

            set
            {
                // Like Base, an unknown tool name is kept as shown text but changes nothing on the
                // path.
                this.toolName = value;
                if (this.tools.ContainsKey(this.toolName))
                {
                    var command = new ChangeTcpOfProcessCommand(this.objectStore)
                                  {
                                      Process = OriginalObject,
                                      NewTcpReference = this.tools[this.toolName]
                                  };

                    command.Execute();
                }
            }
        }

        /// <summary>
        /// Gets or sets the tools.
        /// </summary>
        /// <value>
        /// The tools.
        /// </value>
        [Browsable(false)]
        public Dictionary<string, ITcpReference> Tools
        {
            get
            {
                return this.tools;
            }

            set
            {
                this.tools = value;
            }
        }

        /// <summary>
        /// The type of this path (Normal, Spline).
        /// </summary>
        [Description("The type of this path (Normal, Spline).")]
        [Category("Details")]
        public PathType PathType
        {
            get
            {
                return OriginalObject.PathType;
            }
        }

        private string GetBaseName(IFrameReference frameReference)
        {
            if (frameReference != null)
            {
                // The key shows the frame and its owning physical object, for example "Base1
                // (Robot)".
                return string.Format(
                    "{0} ({1})",
                    frameReference.GeometricFrame.DisplayName,
                    frameReference.PhysicalObject.DisplayName);
            }

            return this.commonResources.GetString("undefinedBase");
        }

        private string GetToolName(ITcpReference tcpReference)
        {
            if (tcpReference != null)
            {
                return string.Format("{0} ({1})", tcpReference.Tcp.DisplayName, tcpReference.PhysicalObject.DisplayName);
            }

            return this.commonResources.GetString("undefinedTCP");
        }

        /// <summary>
        /// Suffixes count up from 1 until a free key is found; a name that is not yet taken is
        /// returned unchanged.
        /// </summary>
        private string GetUniqueBase(string checkId)
        {
            if (this.bases.ContainsKey(checkId))
            {
                int id = 1;
                string tmpId = checkId;
                while (this.bases.ContainsKey(tmpId))
                {
                    tmpId = checkId + "_" + id;
                    id++;
                }

                checkId = tmpId;
            }

            return checkId;
        }

        private string GetUniqueTool(string checkId)
        {
            if (this.tools.ContainsKey(checkId))
            {
                int id = 1;
                string tmpId = checkId;
                while (this.tools.ContainsKey(tmpId))
                {
                    tmpId = checkId + "_" + id;
                    id++;
                }

                checkId = tmpId;
            }

            return checkId;
        }
    }
}
