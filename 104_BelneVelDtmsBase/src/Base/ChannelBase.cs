/*
 * Base for a channel owned by a DTM. Initialize binds the owner, id and display name and then runs
 * OnInitialized. The IFdtChannel members are explicit implementations that route each call through
 * the Invoke extension to a private method. The channel path is built lazily from the owner's
 * SystemTag and the Id. Reading parameters serializes the derived class's ChannelParameters.
 */
using System;

using Jigfdt.Fdt100;

using BelneVel.Dtms.Base.Invokation;
using BelneVel.Dtms.Common;
using FDTDataTypesSchema = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Base.Base
{
    [CLSCompliant(false)]
    public abstract class ChannelBase : IChannelBase, IFdtChannel
    {
        private string systemPath;

        #region IChannelBase Members

        public IDtmBase Owner { get; private set; }

        public abstract bool Visible
        {
            get;
        }

        public string Id { get; private set; }

        public abstract FDTDataTypesSchema.ChannelInformation Information { get; }

        /// <summary>
        /// Must run before SystemPath or the channel calls, because they read Owner. An empty
        /// displayName also throws ArgumentNullException, while id is not checked and may be null.
        /// OnInitialized runs last, after all three values are set.
        /// </summary>
        public virtual void Initialize(IDtmBase owner, string id, string displayName)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            if (string.IsNullOrEmpty(displayName))
            {
                throw new ArgumentNullException("displayName");
            }

            Owner = owner;
            DisplayName = displayName;
            Id = id;
            this.Invoke(OnInitialized);
        }

        #endregion

        #region IFdtChannel Members

        string IFdtChannel.GetChannelParameters(string parameterPath, string protocolId)
        {
            return this.Invoke(GetChannelParameters, parameterPath, protocolId);
        }

        string IFdtChannel.GetChannelPath()
        {
            return this.Invoke(GetChannelPath);
        }

        bool IFdtChannel.SetChannelParameters(string parameterPath, string protocolId, string xmlDocument)
        {
            return this.Invoke(SetChannelParameters, parameterPath, protocolId, xmlDocument);
        }

        #endregion

        #region IDisposable Members

        public virtual void Dispose()
        {
            Owner = null;
        }

        #endregion

        public string DisplayName { get; private set; }

        public string SystemPath
        {
            get
            {
                // Only a non-null path is cached. While SystemTag is null or empty, the getter
                // returns null and tries again on the next read. Tag "Dtm1" with Id "Ch0" gives
                // "Dtm1/Ch0", which is then kept even if the tag changes later.
                if (systemPath == null)
                {
                    string parentPath = Owner.SystemTag;

                    if (string.IsNullOrEmpty(parentPath))
                    {
                        return null;
                    }

                    systemPath = string.Format("{0}/{1}", parentPath, Id);
                }

                return systemPath;
            }
        }

        public string TextDescription { get; set; }

        protected abstract System.Xml.Serialization.IXmlSerializable ChannelParameters { get; set; }

        public virtual void OnInitialized()
        {
        }

        /// <summary>
        /// parameterPath and protocolId are ignored, so the result depends only on
        /// ChannelParameters.
        /// </summary>
        private string GetChannelParameters(string parameterPath, string protocolId)
        {
            return SerializerHelper.ToString(ChannelParameters);
        }

        private string GetChannelPath()
        {
            return SystemPath;
        }

        private bool SetChannelParameters(string parameterPath, string protocolId, string xmlDocument)
        {
            throw new NotSupportedException();
        }
    }
}
