/*
 * Turns the manifests of file-type package elements into installer work, deciding on each
 * element's install, compensation, pre and post sequence names. The Create*Actions list methods
 * run the matching per-element Create*Action method on every element info and keep only the
 * non-null results. Each per-element method first checks the manifest's ElementType against "FILE"
 * and throws if it differs. Copy and copyonlyonce sequences become copy actions, delete becomes a
 * delete action, and a copied element's compensation is a delete. Static helpers switch path
 * prefixes between the KrcPath root and symbolic prefixes such as "Krc:\".
 */
namespace BelneVel.DeploymentPackage.Installer {
    using System;
    using System.IO;
    using System.Linq;
    using System.Collections.Generic;

    using BelneVel.Atoms.Device;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.DeploymentPackage.Logging;

    using Path = System.IO.Path;
    
    public class FilePackageElementHandler : PackageElementHandler {
        /// <summary>
        /// Absolute root that stands for the "Krc:\" symbol in ExpandToAbsoluteKRCPath and in the
        /// check made by IsAbsoluteKRCPath.
        /// </summary>
        const string KrcPath = @"c:\krc\roboter\krc\";

        public FilePackageElementHandler() : base() {
            this.ElementType = "FILE";
        }

        public override int Priority => 100;

        /// <summary>
        /// Replaces the absolutPath prefix with symbol; a path without that prefix comes back
        /// unchanged. Example: absolutPath @"c:\krc\roboter\krc\", symbol @"Krc:\", pathName
        /// @"C:\KRC\Roboter\KRC\R1\a.src" gives @"Krc:\R1\a.src".
        /// </summary>
        public static string ExchangeAbsolutePathWithSymbol(string absolutPath, string symbol, string pathName) {
            if(pathName == null) {
                return null;
            }
            else if(pathName == string.Empty) {
                return string.Empty;
            }
            // The prefix test ignores case, so pathName may use different casing from absolutPath;
            // the remainder after the prefix keeps its own casing.
            if(StartsPathWithSymbol(absolutPath, pathName)) {
                pathName = Path.Combine(symbol, pathName.Substring(absolutPath.Length));
            }
            return pathName;
        }

        /// <summary>
        /// Inverse of ExchangeAbsolutePathWithSymbol: @"Krc:\R1\a.src" with root
        /// @"c:\krc\roboter\krc\" becomes @"c:\krc\roboter\krc\R1\a.src". Null and empty input are
        /// returned as they are.
        /// </summary>
        public static string ExpandSymbolToAbsolutePath(string symbol, string absolutRootPath, string pathName) {
            if(pathName == null) {
                return null;
            }
            else if(pathName == string.Empty) {
                return string.Empty;
            }
            if(StartsPathWithSymbol(symbol, pathName)) {
                pathName = Path.Combine(absolutRootPath, pathName.Substring(symbol.Length));
            }
            // Every non-empty path goes through GetFullPath, even one without the symbol. A
            // relative path is therefore resolved against the current directory, and an invalid
            // path throws here.
            var result = Path.GetFullPath(pathName);
            return result;
        }

        /// <summary>
        /// Shortcut for the "Krc:\" symbol and the KrcPath root.
        /// </summary>
        public static string ExpandToAbsoluteKRCPath(string pathName) => FilePackageElementHandler.ExpandSymbolToAbsolutePath("Krc:\\", KrcPath, pathName);

        /// <summary>
        /// True for a path that already spells out the absolute KrcPath root instead of using the
        /// symbol.
        /// </summary>
        public static bool IsAbsoluteKRCPath(string pathName) => StartsPathWithSymbol(KrcPath, pathName);

        public static bool IsConfigPath(string pathName) => StartsPathWithSymbol("Config:\\", pathName);
        
        public static bool IsKRCPath(string pathName) => StartsPathWithSymbol("Krc:\\", pathName);

        public static bool IsProConOsPath(string pathName) => StartsPathWithSymbol("ProConOs:\\", pathName);

        /// <summary>
        /// Compares only the first symbol.Length characters, ordinal and ignoring case. A pathName
        /// shorter than the symbol does not match. symbol must not be null because its Length is
        /// read.
        /// </summary>
        public static bool StartsPathWithSymbol(string symbol, string pathName) => String.Compare(pathName, 0, symbol, 0, symbol.Length, StringComparison.OrdinalIgnoreCase) == 0;

        /// <summary>
        /// Null infos throws. Empty infos yields an empty list. Elements for which
        /// CreateInstallationAction returns null, such as those with no Action or a "none"
        /// sequence, are dropped. The order of infos is kept.
        /// </summary>
        public override IList<InstallAction> CreateInstallationActions(IList<PackageElementInfo> infos, IInstallationSession session) {
            if ( infos == null) {
                throw new ArgumentNullException(nameof(infos), "Infos must not be null!");
            }
            var result = new List<InstallAction>(infos.Count);
            result.AddRange(infos
                                .Select<PackageElementInfo, InstallAction>(elementInfo => this.CreateInstallationAction(elementInfo, session))
                                .Where(action => action != null));
            return result;
        }

        public override IList<PostAction> CreatePostInstallationActions(IList<PackageElementInfo> infos, IInstallationSession session) {
            if(infos == null) {
                throw new ArgumentNullException(nameof(infos));
            }
            var result = new List<PostAction>(infos.Count);
            result.AddRange(infos
                            .Select<PackageElementInfo, PostAction>(elementInfo => this.CreatePostInstallationAction(elementInfo, session))
                            .Where(action => action != null));
            return result;
        }

        public override IList<InstallAction> CreatePreInstallationActions(IList<PackageElementInfo> infos, IInstallationSession session) {
            if(infos == null) {
                throw new ArgumentNullException(nameof(infos));
            }
            var result = new List<InstallAction>(infos.Count);
            result.AddRange(infos.Select<PackageElementInfo, InstallAction>(elementInfo => this.CreatePreInstallationAction(elementInfo, session))
                                .Where(action => action != null));
            return result;
        }

        /// <summary>
        /// ValidateElementType throws for a foreign element type, so the false results here only
        /// cover file elements. Those results are: no Action, or an ArgumentException raised in the
        /// check block.
        /// </summary>
        public override bool IsInstallationAllowed(ExternalFileManifest manifest) {
            ValidateElementType(manifest);
            if(manifest.Action == null) {
                return false;
            }
            string installSequence;
            manifest.GetInstallSequence(out installSequence);
            try {
                // StartsWith also matches "copyonlyonce". For copy and delete, an ActionParameter
                // written with the absolute KrcPath root is rejected with
                // InvalidKrcPathForExternalFile.
                if(installSequence.StartsWith("copy") || installSequence.StartsWith("delete")) {
                    if(IsAbsoluteKRCPath(manifest.ActionParameter)) {
                        throw ErrorHelper.CreateException(ExceptionSource.DeploymentPackage, ErrorCode.InvalidKrcPathForExternalFile, 
                                                                                    manifest, manifest.ActionParameter);
                    }
                }
            }
            catch(System.ArgumentException) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Claims an element only for the exact sequence names copy, copyonlyonce and delete, and
        /// only if its ActionParameter is usable as a path. Exceptions here are logged and end in
        /// false instead of propagating.
        /// </summary>
        public override bool IsResponsibleForElement(PackageElementInfo elementInfo, IInstallationSession session) {
            if(elementInfo == null) {
                throw new ArgumentNullException(nameof(elementInfo));
            }
            if(session == null) {
                throw new ArgumentNullException(nameof(session));
            }
            string installSequence;
            elementInfo.Manifest.GetInstallSequence(out installSequence);
            if(installSequence == "copy" || installSequence == "copyonlyonce" || installSequence == "delete") {
                try {
                    var fileName = elementInfo.Manifest.ActionParameter;
                    // GetFullPath throws for a path it cannot resolve, and that exception is
                    // caught below; the call's only use is that check.
                    if(string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(Path.GetFullPath(fileName))) {
                        return false;
                    }
				    return true;
                }
                catch(System.Exception e) {
                    this.Log(LoggingCategory.Error, $"{nameof(FilePackageElementHandler)} could not process element: {elementInfo.Manifest}", 0);
                    LogError(e);
                }
            }
            return false;
        }

		/// <summary>
		/// A null session or strategy counts as not ignoring external files.
		/// </summary>
		protected override InstallPackageElementAction CreateCompensationAction(PackageElementInfo elementInfo, Implementation.ProjectInstallationSession session) {
            var ignoreExternalFiles = false;
            if(session != null && session.Strategy != null) {
                ignoreExternalFiles = session.Strategy.IgnoreExternalFiles;
            }
            // Tests the ExternalFile flag bit, so an AdditionType that combines it with other
            // flags is skipped too.
            if(ignoreExternalFiles && (elementInfo.Manifest.AdditionType & ExternalFileAdditionType.ExternalFile) == ExternalFileAdditionType.ExternalFile) {
                // ignore external files explicitly
                return null;
			}

			string compSequence;
            // The returned int is the compensation priority and becomes the delete action's
            // sequence. The out string selects the case.
            var compensationSequence = elementInfo.Manifest.GetCompensationPriority(out compSequence);
            switch(compSequence) {
                case "none":
                case "":
                    return null;
                case "copy":
                case "copyonlyonce":
                    // Undoing a copy means deleting the copied file. GetDeleteAction is virtual so
                    // that subclasses can supply their own delete action. Any other sequence name,
                    // delete included, reaches the default case and throws.
                    return this.GetDeleteAction(elementInfo, compensationSequence);
                default:
                    throw ErrorHelper.CreateException(ExceptionSource.Installer, ErrorCode.ActionUnknownForElementType, elementInfo.Manifest, elementInfo.Manifest.Action, elementInfo.Manifest.ElementType);
            }
        }

        /// <summary>
        /// A null Action means the element has no install step and yields no action, unlike an
        /// unknown sequence name, which throws.
        /// </summary>
        protected override InstallPackageElementAction CreateInstallationAction(PackageElementInfo elementInfo, IInstallationSession session) {
            this.ValidateElementType(elementInfo.Manifest);
            if(elementInfo.Manifest.Action == null) {
                return null;
            }
            string dir;
            // The returned int is the action's sequence, and dir is the sequence name switched on
            // below.
            var sequence = elementInfo.Manifest.GetInstallSequence(out dir);
            switch(dir) {
                case "":
                case "none":
                    return null;
                case "copy":
                case "copyonlyonce":
                    return new CopyAction(elementInfo, sequence, false);
                case "delete":
                    return new DeleteAction(elementInfo, sequence);
                default:
                    throw ErrorHelper.CreateException(ExceptionSource.Installer, ErrorCode.ActionUnknownForElementType, elementInfo.Manifest, elementInfo.Manifest.Action, elementInfo.Manifest.ElementType);
            }
        }

        /// <summary>
        /// Post actions never produce an action object here. They are either ignored, logged, or
        /// turned into a reboot request on the session. Any other name throws.
        /// </summary>
        protected override PostAction CreatePostInstallationAction(PackageElementInfo elementInfo, IInstallationSession session) {
            this.ValidateElementType(elementInfo.Manifest);
            if(elementInfo.Manifest.PostAction == null) {
                return null;
            }

            string postSequence;
            elementInfo.Manifest.GetPostSequence(out postSequence);
            switch(postSequence) {
                case "none":
                case "":
                    return null;

                // These three names are accepted but have no effect apart from a warning.
                case "reinit":
                case "reconfig":
                case "reconfigure":
                    Log(LoggingCategory.Warning, $"PostAction RECONFIGURE ignored. Source: {elementInfo.Manifest}", 0);
                    return null;

                case "startprogram":
                    return null;

                // Needs a non-null session. The request is recorded on the session for later
                // handling, and the same message goes to both the debug logger and the
                // installation log.
                case "reboot":
                case "coldstart":
                    session.SetRebootBeforeActivationRequested();
                    DebugLogger.WriteInfo("PackageInstallationLog", $"PostAction of element '{elementInfo.Manifest}': Requests reboot.", 0);
                    Log(LoggingCategory.Info, $"PostAction of element '{elementInfo.Manifest}': Requests reboot.", 0);
                    return null;

                default:
                    throw ErrorHelper.CreateException(ExceptionSource.Installer, ErrorCode.ActionUnknownForElementType, elementInfo.Manifest, elementInfo.Manifest.PostAction, elementInfo.Manifest.ElementType);
            }
        }

        /// <summary>
        /// Only "", "none" and "stopprogram" are accepted as preparation sequences, and none of
        /// them creates an action. Any other name throws ActionUnknownForElementType.
        /// </summary>
        protected override InstallAction CreatePreInstallationAction(PackageElementInfo elementInfo, IInstallationSession session) {
            this.ValidateElementType(elementInfo.Manifest);
            if(elementInfo.Manifest.PreAction == null) {
                return null;
            }

            string preSequence;
            elementInfo.Manifest.GetPreparationSequence(out preSequence);
            switch(preSequence) {
                case "":
                case "none":
                case "stopprogram":
                    return null;

                default:
                    throw ErrorHelper.CreateException(ExceptionSource.Installer, 
                                                    ErrorCode.ActionUnknownForElementType, elementInfo.Manifest, 
                                                    elementInfo.Manifest.PreAction, elementInfo.Manifest.ElementType);
            }
        }

        /// <summary>
        /// The session parameter is unused by this base version.
        /// </summary>
        protected virtual DeleteAction GetDeleteAction(PackageElementInfo elementInfo, int sequence, IInstallationSession session = null) {
            return new DeleteAction(elementInfo, sequence);
        }

        /// <summary>
        /// Compares ignoring case, so a manifest ElementType of "file" matches the "FILE" set in
        /// the constructor. Any mismatch throws ElementTypeUnknown.
        /// </summary>
        protected void ValidateElementType(ExternalFileManifest manifest) {
            if(!string.Equals(manifest.ElementType, this.ElementType, StringComparison.OrdinalIgnoreCase)) {
                throw ErrorHelper.CreateException(ExceptionSource.Installer, ErrorCode.ElementTypeUnknown,
                                                                        manifest, manifest.ElementType);
            }
        }
    }
}
