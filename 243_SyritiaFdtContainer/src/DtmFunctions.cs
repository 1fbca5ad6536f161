/*
 * Builds a tree of DTM function entries from the functions XML document that the DTM returns for
 * "offline". The outer instance holds only the DTM, and it fetches and parses the document again
 * each time Group is read; nested instances hold one Functions element of that document.
 * FunctionEntries maps child elements to nested groups and standard-function groups, and through
 * ToEntry to functions and documents, dropping kinds it does not know. GetStandardFunction reads
 * the same document through generated schema types instead, mapping ApplicationID values to the
 * document's applicationId names.
 */
using Syritia.Fdt.Container.XmlWrapper;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BelneVel.Dtms.Common.Xml.DTMFunctionsSchema;
using BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema;
using Jigfdt.Fdt100;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The functions of a DTM, read from the functions document it gives for the offline operation phase.
    /// </summary>
    public class DtmFunctions : IDtmFunctions
    {
        /// <summary>
        /// Shared by every nested group built from this one, so all of them read from the same DTM.
        /// </summary>
        private readonly IDtm dtm;
        /// <summary>
        /// Null on the outer instance, which makes Group fetch the document; on a nested instance
        /// it is set to the Functions element that instance stands for.
        /// </summary>
        private readonly XElement group;

        public DtmFunctions(IDtm dtm)
        {
            this.dtm = dtm;
        }

        private DtmFunctions(IDtm dtm, XElement group)
        {
            this.dtm = dtm;
            this.group = group;
        }

        /// <summary>
        /// The label of the group (for the DTM's outer group, its "Functions" element).
        /// </summary>
        public string Label
        {
            // Each read of the outer label fetches and parses the document again. The result is
            // null when the document is empty or the element has no label attribute.
            get { return (string)this.Group?.Attribute("label"); }
        }

        /// <summary>
        /// The entries of the group read from the DTM's functions document for the offline operation phase.
        /// </summary>
        public IList<IAbstractBaseElement> FunctionEntries
        {
            get
            {
                var entries = new List<IAbstractBaseElement>();
                // An empty document, or one without a Functions element, gives an empty list
                // rather than null.
                if (this.Group == null)
                {
                    return entries;
                }

                // Group is read a second time here, so on the outer instance the document is
                // fetched and parsed again before the loop walks it.
                foreach (XElement element in this.Group.Elements())
                {
                    switch (element.Name.LocalName)
                    {
                        case "Functions":
                            // A nested Functions element becomes a sub-group that keeps the same
                            // DTM and reads its entries lazily from this element.
                            entries.Add(new DtmFunctions(this.dtm, element));
                            break;
                        case "StandardFunctions":
                            // A StandardFunctions element becomes one group named through
                            // ReadName. Its direct children are converted by ToEntry, and kinds
                            // that ToEntry does not know, such as Status, are dropped.
                            entries.Add(new DtmStandardFunctions(ReadName(element), element.Elements().Select(e => ToEntry(e)).Where(e => e != null).ToList()));
                            break;
                        default:
                            // Any other element, for example the group's own Status element, gives
                            // null from ToEntry and is skipped.
                            IAbstractBaseElement entry = ToEntry(element);
                            if (entry != null)
                            {
                                entries.Add(entry);
                            }

                            break;
                    }
                }

                return entries;
            }
        }

        private XElement Group
        {
            get
            {
                if (this.group != null)
                {
                    return this.group;
                }

                // The phase is passed as the string "offline"; a null or empty answer means there
                // are no functions.
                string document = this.dtm.GetFunctions("offline");
                // Takes the first element named Functions in document order, matched by local name
                // so any namespace fits; this may be the root itself. A malformed document makes
                // XDocument.Parse throw.
                return string.IsNullOrEmpty(document) ? null : XDocument.Parse(document).Descendants().FirstOrDefault(e => e.Name.LocalName == "Functions");
            }
        }

        /// <summary>
        /// The DTM's standard function for the application, or null when the DTM offers none.
        /// </summary>
        public IDtmStandardFunction GetStandardFunction(ApplicationID applicationId)
        {
            // Parses the document itself with the generated schema types instead of going through
            // Group.
            string document = this.dtm.GetFunctions("offline");
            if (string.IsNullOrEmpty(document))
            {
                return null;
            }

            Functions functions = DTMFunctionsRoot.Parse(document).Functions;
            // The first standard function whose ApplicationId matches wins, and entries without an
            // ApplicationId are skipped. A document with no Functions or no StandardFunction list
            // yields null through the null-conditional chain.
            StandardFunction standardFunction = functions?.StandardFunction?.FirstOrDefault(
                f => f.appId_ApplicationId != null && f.appId_ApplicationId.applicationId == ToApplicationId(applicationId));
            // The result carries the requested ID, not one read back from the document. For
            // example, asking for SettingsApp returns a function tagged SettingsApp, even though
            // it matched fdtOfflineParameterize.
            return standardFunction == null ? null : new DtmFunction(standardFunction.fdt_name, standardFunction.functionId, applicationId);
        }

        /// <summary>
        /// Several values share one name here: SettingsApp and OfflineParameter both give
        /// fdtOfflineParameterize, while DlgFull, Configuration and any unlisted value fall to
        /// applicationId.Configuration.
        /// </summary>
        private static applicationId ToApplicationId(ApplicationID id)
        {
            // DlgFull is the DTM's full configuration dialog, SettingsApp its offline parameterization.
            switch (id)
            {
                case ApplicationID.SettingsApp:
                case ApplicationID.OfflineParameter:
                    return applicationId.fdtOfflineParameterize;
                case ApplicationID.OnlineParameter:
                    return applicationId.fdtOnlineParameterize;
                case ApplicationID.OfflineCompare:
                    return applicationId.fdtOfflineCompare;
                case ApplicationID.OnlineCompare:
                    return applicationId.fdtOnlineCompare;
                case ApplicationID.Observe:
                    return applicationId.fdtObserve;
                case ApplicationID.Diagnosis:
                    return applicationId.fdtDiagnosis;
                case ApplicationID.Info:
                    return applicationId.fdtIdentify;
                default:
                    return applicationId.Configuration;
            }
        }

        /// <summary>
        /// Reverses ToApplicationId by comparing enum names as strings; for example, "fdtObserve"
        /// gives Observe. SettingsApp and DlgFull are skipped, so fdtOfflineParameterize maps back
        /// to OfflineParameter only. The first match in enum order wins.
        /// </summary>
        private static ApplicationID? FromApplicationId(string name)
        {
            foreach (ApplicationID id in System.Enum.GetValues(typeof(ApplicationID)))
            {
                if (id != ApplicationID.SettingsApp && id != ApplicationID.DlgFull && ToApplicationId(id).ToString() == name)
                {
                    return id;
                }
            }

            // Reached when no listed value matched. The name fdtConfiguration, which
            // ToApplicationId never produces, is accepted here as Configuration, and a null or
            // unknown name gives null.
            return name == applicationId.Configuration.ToString() || name == applicationId.fdtConfiguration.ToString() ? ApplicationID.Configuration : null;
        }

        private static string ReadName(XElement element)
        {
            // Matches the attribute by local name, so a namespaced name attribute counts too; the
            // result is null when the attribute is absent.
            return (string)element.Attributes().FirstOrDefault(a => a.Name.LocalName == "name");
        }

        private static IAbstractBaseElement ToEntry(XElement element)
        {
            // Stays null when the element has no Status child, which differs from a status whose
            // values are all defaults.
            DtmFunctionStatus status = null;
            XElement statusElement = element.Elements().FirstOrDefault(e => e.Name.LocalName == "Status");
            if (statusElement != null)
            {
                // Missing attributes default to visible, enabled, unchecked and no separator.
                status = new DtmFunctionStatus
                {
                    Hidden = (bool?)statusElement.Attribute("hidden") ?? false,
                    Enabled = (bool?)statusElement.Attribute("enabled") ?? true,
                    Checked = (bool?)statusElement.Attribute("checked") ?? false,
                    Separator = (bool?)statusElement.Attribute("separator") ?? false
                };
            }

            // A missing functionId reads as 0; a value that is not an integer makes the cast throw
            // a FormatException.
            int functionId = (int?)element.Attribute("functionId") ?? 0;
            switch (element.Name.LocalName)
            {
                case "Function":
                    return new DtmFunction(ReadName(element), functionId) { Label = (string)element.Attribute("label"), DtmFunctionStatus = status };
                case "StandardFunction":
                    // Uses the first ApplicationId element anywhere below the standard function.
                    // When there is none, appId is null and FromApplicationId gives null.
                    string appId = element.Descendants().Where(e => e.Name.LocalName == "ApplicationId").Select(e => (string)e.Attribute("applicationId")).FirstOrDefault();
                    ApplicationID? id = FromApplicationId(appId);
                    // Without a known application ID the entry becomes a plain function. Unlike
                    // Function entries, no label is read here.
                    return id == null ? new DtmFunction(ReadName(element), functionId) { DtmFunctionStatus = status }
                        : new DtmFunction(ReadName(element), functionId, id.Value) { DtmFunctionStatus = status };
                case "Document":
                    // Each OpenWith entry takes its path attribute or, when that is missing, the
                    // element's text.
                    return new DtmDocument((string)element.Attribute("label"), (string)element.Attribute("path"),
                        element.Elements().Where(e => e.Name.LocalName == "OpenWith").Select(e => (string)e.Attribute("path") ?? e.Value).ToArray());
                default:
                    // Unknown kinds return null, which both callers filter out.
                    return null;
            }
        }
    }
}
