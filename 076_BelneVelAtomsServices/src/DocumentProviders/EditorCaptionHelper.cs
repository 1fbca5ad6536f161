/*
 * Builds editor window captions for external files, open documents, URIs and command subroutines.
 * When a device controller owns the item, its display name is put in brackets in front. A
 * read-only suffix from Resources.IsReadonly is appended where access rights or the document say
 * the item cannot be written. The URI overload resolves the external file through IAtomsServices
 * and then uses the external-file overload. The subroutine overload finds the owning controller in
 * GetParent.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Syritia.Documents;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.AtomsServices.DocumentProviders
{
    public class EditorCaptionHelper
    {
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Reviewed."),
         SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
             MessageId = "Landalia.AtomsServices.DocumentProviders.EditorCaptionHelper.GetFrameCaption(System.String)", Justification = "Reviewed.")]
        public static string GetFrameCaption(IExternalFile externalFile)
        {
            if (externalFile == null) throw new ArgumentNullException("externalFile");

            // Only a direct parent counts here. Files not owned by a controller get their bare
            // action parameter with no read-only marker.
            var deviceController = externalFile.Parent as IDeviceController;
            if (deviceController == null)
            {
                return externalFile.Manifest.ActionParameter;
            }

            var accessRightsManager = TheApplication.GetService<IAccessRightsManager>();
            // Write access is checked for the current tool through the access rights manager, and
            // a writable file gets no suffix. Example: controller C and action parameter A give
            // "[C] - A", or that text followed by a space and the read-only text.
            var isReadonly = EditorAccessRightsHelper.IsWritable(externalFile,accessRightsManager, TheApplication.CurrentToolGuid)? string.Empty:" "+ Resources.IsReadonly;
            return string.Format("[{0}] - {1}{2}", deviceController.DisplayName, externalFile.Manifest.ActionParameter, isReadonly);
        }

        /// <summary>
        /// Gets the frame caption.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <exception cref="System.ArgumentException">Document or document.Uri was null !</exception>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
            MessageId = "Landalia.AtomsServices.DocumentProviders.EditorCaptionHelper.GetFrameCaption(System.String)", Justification = "Reviewed.")]
        public static string GetFrameCaption(IDocument2 document)
        {
            if (document == null || document.Uri == null)
            {
                throw new ArgumentException("Document or document.Uri was null !");
            }
            // Read-only state comes from the document itself here, not from the access rights
            // manager.
            var isReadOnly = document.ReadOnly ? " " + Resources.IsReadonly : string.Empty;
            // A LandaliaTextEditorModel's Name takes precedence over the URI. Otherwise an
            // absolute URI shows only its file name.
            var docData = document.Data as LandaliaTextEditorModel;
            if (docData != null)
            {
                return string.Format("{0}{1}", docData.Name, isReadOnly);
            }
            return document.Uri.IsAbsoluteUri
                ? string.Format("{0}{1}", Path.GetFileName(document.Uri.LocalPath), isReadOnly)
                : document.Uri.LocalPath;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed."),
        SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Landalia.AtomsServices.DocumentProviders.EditorCaptionHelper.GetFrameCaption(System.String)", Justification = "Reviewed.")]
        public static string GetFrameCaption(Uri uri)
        {
            // Should no external file be returned for the URI, the external-file overload throws
            // ArgumentNullException.
            return GetFrameCaption(TheApplication.GetEssentialService<IAtomsServices>().GetExternalFile(uri));
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
                        Justification = "Reviewed."),
         SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
                         MessageId =
                             "Landalia.AtomsServices.DocumentProviders.EditorCaptionHelper.GetFrameCaption(System.String)",
                         Justification = "Reviewed.")]
        public static string GetFrameCaption(ICommandSubroutineDescription subroutine)
        {
            var deviceController = GetParent(subroutine);
            if (deviceController == null)
            {
                return subroutine.DisplayName;
            }
            return "[" + deviceController.DisplayName + "] " + subroutine.DisplayName;
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Reviewed.")]
        private static IDeviceController GetParent(ICommandSubroutineDescription csrd)
        {
            // The walk starts at the subroutine itself and stops at the first controller it meets
            // or at a null parent. The cast throws if the subroutine is not a domain object.
            var node = (IDomainObject)csrd;

            while (!(node is IDeviceController))
            {
                node = node.Parent;
                if (node == null)
                {
                    break;
                }
            }

            return node as IDeviceController;
        }
    }
}
