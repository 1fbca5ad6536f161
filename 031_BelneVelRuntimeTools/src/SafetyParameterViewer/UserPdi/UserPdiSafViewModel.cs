/*
 * Backs the view of a SAF file holding UserPdi data. Initialize only stores the viewer component
 * and the external file. Root deserializes the archived file on first use, and Header, SubHeader
 * and Busses each wrap part of that single root once and cache the result. Initialize must run
 * before any of these properties is read.
 */
using System.Collections.Generic;
using System.IO;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.SafetyConfig.Common.Descriptions.Model;
using BelneVel.SafetyConfig.Common.SafFileSerializer.UserPdi;
using Bus = global::BelneVel.SafetyConfig.Common.SafFileSerializer.UserPdi.Bus;
using Tmp = global::BelneVel.SafetyConfig.Common.BinarySerializerHelper;
namespace BelneVel.RuntimeTools.SafetyParameterViewer.UserPdi
{
    public class UserPdiSafViewModel : SafetyParameterViewModelBase
    {
        #region fields

        private List<BusViewModel> busses;
        private IExternalFile externalSafFile;
        private CommonHeaderViewModel header;
        private UserPdiRoot root;
        private CommonSubHeaderViewModel subHeader;
        private SafetyParameterViewerComponent viewerComponent;

        #endregion

        #region properties

        public List<BusViewModel> Busses
        {
            get
            {
                if (this.busses == null)
                {
                    this.busses = new List<BusViewModel>();

                    // One view model per bus record, in file order.
                    foreach (Bus bus in this.Root.Busses)
                    {
                        this.busses.Add(new BusViewModel(bus));
                    }
                }

                return this.busses;
            }
        }

        public CommonHeaderViewModel Header
        {
            get
            {
                if (this.header == null)
                {
                    this.header = new CommonHeaderViewModel(this.Root.Header);
                }

                return this.header;
            }
        }

        public CommonSubHeaderViewModel SubHeader
        {
            get
            {
                if (this.subHeader == null)
                {
                    this.subHeader = new CommonSubHeaderViewModel(this.Root.SubHeader);
                }

                return this.subHeader;
            }
        }

        private UserPdiRoot Root
        {
            get
            {
                // Busses, Header and SubHeader all go through Root, so the file is opened and
                // deserialized only once however many of them are read.
                if (this.root == null)
                {
                    using (Stream stream = ExternalFilesUtilities.GetArchiveFile(this.externalSafFile, this.viewerComponent.ObjectStore).OpenRead())
                    {
                        this.root = Tmp.Deserialize<UserPdiRoot>(stream);
                    }
                }

                return this.root;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Loads nothing; reading happens later and lazily through Root.
        /// </summary>
        public override void Initialize(SafetyParameterViewerComponent parent, IExternalFile externalFile)
        {
            this.viewerComponent = parent;
            this.externalSafFile = externalFile;
        }

        #endregion
    }
}
