/*
 * Exception for installer failures that carries a localizable message and, optionally, the
 * manifest of the element that failed. The ElementManifest property is set only by the constructor
 * that takes a manifest. It is not part of the serialized data, so it is null on a deserialized
 * instance.
 */
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExceptionHandling;
using System;
using System.Runtime.Serialization;

namespace BelneVel.DeploymentPackage.Installer {

    public class InstallerException : LocalizableException {

        public InstallerException() {
        }

        public InstallerException(MessageInfo messageInfo)
                                : this(messageInfo, null) {
        }

        public InstallerException(MessageInfo messageInfo, ExternalFileManifest elementManifest)
                                : this(messageInfo, elementManifest, null) {
        }

        public InstallerException(MessageInfo messageInfo, ExternalFileManifest elementManifest, Exception inner)
                                : base(messageInfo, inner) {
            this.ElementManifest = elementManifest;
        }

        protected InstallerException(SerializationInfo info, StreamingContext context)
                                : base(info, context) {
        }

        public ExternalFileManifest ElementManifest { get; private set; }
    }
}
