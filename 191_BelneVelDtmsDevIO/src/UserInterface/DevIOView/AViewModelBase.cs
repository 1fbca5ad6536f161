/*
 * Base for the DevIO view models. It keeps the DTM it was created for and finds the DevIOClient on
 * first use: either the one passed to the internal constructor, or the one on the first
 * communication channel of the parent DTM. It also creates a ResourceAccessor on first use and
 * raises PropertyChanged for the properties that subclasses change.
 */
using BelneVel.Dtms.Base.Base;
using System.ComponentModel;
using BelneVel.Dtms.DevIO;

namespace BelneVel.Dtms.DevIO.UserInterface.DevIOView
{
    public abstract class AViewModelBase : INotifyPropertyChanged
    {
        #region Fields
        protected readonly IDtmBase Dtm;
        DevIOClient devIOClient;
        ResourceAccessor resources;
        #endregion

        #region Constructors
        protected AViewModelBase(IDtmBase dtm)
        {
            Dtm = dtm;
        }
        internal AViewModelBase(IDtmBase dtm, DevIOClient devIoClient) : this(dtm)
        {
            devIOClient = devIoClient;
        }
        #endregion

        #region Properties
        public bool IsEnabled
        {
            // Reads the client's connection state live on every get, so this property raises no
            // change notification of its own.
            get { return DevIOClient.IsConnected; }
        }
        internal DevIOClient DevIOClient
        {
            get
            {
                if (devIOClient == null)
                {
                    // Both casts throw if the parent DTM or its first channel is of another type.
                    // Indexing throws if the parent has no channels. The client found here is
                    // cached for every later access.
                    devIOClient = ((DevIOCommunicationChannel)((DevIOCommunicationDtm)Dtm.ParentDtm).CommunicationChannels[0]).DevIOClient;
                }
                return devIOClient;
            }
        }
        public ResourceAccessor Resources
        {
            get
            {
                if (resources == null)
                {
                    resources = new ResourceAccessor(Dtm);
                }
                return resources;
            }
        }
        #endregion

        #region Methods
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local so that an unsubscribe between the null test and
            // the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}
