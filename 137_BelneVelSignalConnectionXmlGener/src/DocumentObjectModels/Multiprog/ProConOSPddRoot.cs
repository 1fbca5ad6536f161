namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Multiprog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;

    using Syritia.Components;
    using Syritia.SignalConnection;

    using BelneVel.SignalConnection.Common;

    using IConnection = Syritia.SignalConnection.IConnection;

    /// <summary>
    /// Class representing the top level PDD document object model.
    /// </summary>
    public class ProConOSPddRoot :
        IConfigurationDom,
        IXmlSerializable
    {
        #region Fields

        /// <summary>
        /// The connected krc-to-mp IO pairs.
        /// </summary>
        private List<VariablesPair> currentKrcToMpPairs;

        /// <summary>
        /// The connected mp-to-krc IO pairs.
        /// </summary>
        private List<VariablesPair> currentMpToKrcPairs;

        #endregion

        #region Methods

        /// <summary>
        /// Reads the PDD document's variables names.
        /// </summary>
        /// <param name="context">The XML generation context.</param>
        /// <returns>A list of variables.</returns>
        public static IList<string> GetPddRequiredVariablesNames(IXmlGenerationContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (context.SignalConnectionService == null)
            {
                throw new ServiceNotFoundException(typeof(ISignalConnectionService).Name);
            }

            List<VariablesPair> krcToMpPairs;
            List<VariablesPair> mpToKrcPairs;
            // Reads and validates the same connections as Initialize. A caller that uses both sees
            // the same throw on an invalid pair.
            ReadCurrentPairs(context.SignalConnectionService, context, out krcToMpPairs, out mpToKrcPairs);

            // Flattens both directions into one list of MP full names, KRC-to-MP first. An invalid
            // connection makes ReadCurrentPairs throw, so this method either returns every
            // connected name or none.
            return new List<List<VariablesPair>> { krcToMpPairs, mpToKrcPairs }
                    .Where(pairList => pairList != null)
                    .SelectMany(pairList => pairList)
                    .Select(variablesPair => variablesPair.MpVariable.FullName)
                    .ToList();
        }

        /// <summary>
        /// Reads the current SCS configuration(s) needed for this PDD.
        /// </summary>
        /// <param name="context">
        /// The XML generation context.
        /// </param>
        /// <param name="target">
        /// The CAE object which is target of XML generation.
        /// </param>
        public void Initialize(IXmlGenerationContext context, object target)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (context.SignalConnectionService == null)
            {
                throw new ServiceNotFoundException(typeof(ISignalConnectionService).Name);
            }

            List<VariablesPair> krcToMpPairs;
            List<VariablesPair> mpToKrcPairs;
            // When any connection is invalid, ReadCurrentPairs logs each one and then throws. This
            // instance is then left without new pairs, because the fields are assigned only after
            // the read succeeds.
            ReadCurrentPairs(context.SignalConnectionService, context, out krcToMpPairs, out mpToKrcPairs);

            if (krcToMpPairs != null)
            {
                // Outgoing pairs are ordered by KRC variable name and incoming pairs by MP
                // variable name. The PDD list therefore does not depend on the order of the
                // connection store. The comparison is culture-sensitive string.CompareTo.
                krcToMpPairs.Sort((p1, p2) => p1.KrcVariable.Name.CompareTo(p2.KrcVariable.Name));
            }

            if (mpToKrcPairs != null)
            {
                mpToKrcPairs.Sort((p1, p2) => p1.MpVariable.Name.CompareTo(p2.MpVariable.Name));
            }

            // Both lists are assigned together, so WriteXml never sees one direction refreshed and
            // the other stale.
            this.currentKrcToMpPairs = krcToMpPairs;
            this.currentMpToKrcPairs = mpToKrcPairs;
        }

        /// <summary>
        /// Generates the PDD document.
        /// </summary>
        /// <param name="writer">The target XmlWriter.</param>
        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            // Root element and xmlns declaration
            writer.WriteStartElement("Application");
            // The prefixed overload declares the xsi namespace on the root element. The schema
            // path is given as an absolute path on the controller.
            writer.WriteAttributeString(
                "xsi",
                "noNamespaceSchemaLocation",
                "http://www.w3.org/2001/XMLSchema-instance",
                @"/Roboter/Config/System/Common/Schemes/ProConOS_PDD.xsd");

            WriteVersion(writer);
            // WriteList expects the pairs that Initialize prepared. Before Initialize both fields
            // are null and an empty PDDList is written.
            WriteList(writer, this.currentKrcToMpPairs, this.currentMpToKrcPairs);

            // PDD end tag
            writer.WriteEndElement();
        }

        /// <summary>
        /// Should read ProConOSPddRoot file from xml.
        /// </summary>
        /// <param name="reader">The XmlReader instance to read from.</param>
        /// <exception cref="NotSupportedException" />
        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the XML schema needed for this DOM.
        /// </summary>
        /// <returns>
        /// The XML schema as XmlSchema instance or null if no schema is needed.
        /// </returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Generates the version nodes.
        /// </summary>
        /// <param name="writer">The XmlWriter instance to write to.</param>
        private static void WriteVersion(XmlWriter writer)
        {
            // Version element
            writer.WriteStartElement("Version");
            writer.WriteAttributeString("Label", string.Empty);

            // Info element
            writer.WriteStartElement("Info");
            // The controller version and schema version are fixed literals and do not come from
            // the context.
            writer.WriteAttributeString("Version", "KRC V8.3");
            writer.WriteEndElement();

            // Schema element
            writer.WriteStartElement("Schema");
            writer.WriteAttributeString("Version", "100");
            writer.WriteEndElement();

            // End of Version element
            writer.WriteEndElement();
        }

        /// <summary>
        /// Generates the PDD document's main elements.
        /// </summary>
        /// <param name="writer">The XmlWriter instance to write to.</param>
        /// <param name="krcToMp">The list of outgoing KRC-variables-pairs.</param>
        /// <param name="mpToKrc">The list of incoming KRC-variables-pairs.</param>
        private static void WriteList(
            XmlWriter writer,
            ICollection<VariablesPair> krcToMp,
            ICollection<VariablesPair> mpToKrc)
        {
            // PDDList tag
            writer.WriteStartElement("PDDList");

            // KRC to ProConOS
            if (krcToMp != null && krcToMp.Count > 0)
            {
                writer.WriteComment(" =============== KRC to ProConOS =============== ");
                foreach (VariablesPair varsPair in krcToMp)
                {
                    // The MP name goes into pcosPddVarName and the KRC name into krcVarName for
                    // both directions. Only the WriteDirection literal tells the two directions
                    // apart.
                    WritePddElement(
                        writer,
                        GetXmlVariablesName(varsPair.MpVariable),
                        GetXmlVariablesName(varsPair.KrcVariable),
                        "Krc_To_ProConOS");
                }
            }

            // ProConOS to KRC
            if (mpToKrc != null && mpToKrc.Count > 0)
            {
                writer.WriteComment(" =============== ProConOS to KRC =============== ");
                foreach (VariablesPair varsPair in mpToKrc)
                {
                    WritePddElement(
                        writer,
                        GetXmlVariablesName(varsPair.MpVariable),
                        GetXmlVariablesName(varsPair.KrcVariable),
                        "ProConOS_To_Krc");
                }
            }

            // End of PDDList
            writer.WriteEndElement();
        }

        /// <summary>
        /// Gets the name as required by this PDD.
        /// </summary>
        /// <param name="krcVariable">The krcVariable to get the name for.</param>
        /// <returns>The name as string.</returns>
        private static string GetXmlVariablesName(IKrcVariable krcVariable)
        {
            // A KRC array variable is written with a trailing "[]". For example, an array named
            // "A" is written as "A[]".
            if (krcVariable.IsArray)
            {
                // Array variable!
                return krcVariable.Name + "[]";
            }

            return krcVariable.Name;
        }

        /// <summary>
        /// Gets the name as required by this PDD.
        /// </summary>
        /// <param name="mpVariable">The mpVariable to get the name for.</param>
        /// <returns>The name as string.</returns>
        private static string GetXmlVariablesName(IMpVariable mpVariable)
        {
            // The PDD uses the ProConOS name here, while GetPddRequiredVariablesNames returns
            // FullName.
            return mpVariable.ProConOSName;
        }

        /// <summary>
        /// Generates a single PDDElement node.
        /// </summary>
        /// <param name="writer">The XmlWriter instance to write to.</param>
        /// <param name="pcosPddVarName">The ProConOS PDD variables name.</param>
        /// <param name="krcVarName">The KRC variables name.</param>
        /// <param name="writeDirection">The direction of reading and writing.</param>
        private static void WritePddElement(
            XmlWriter writer,
            string pcosPddVarName,
            string krcVarName,
            string writeDirection)
        {
            // PDDElement element
            writer.WriteStartElement("PDDElement");
            writer.WriteAttributeString("pcosPddVarName", pcosPddVarName);
            writer.WriteAttributeString("krcVarName", krcVarName);
            writer.WriteAttributeString("WriteDirection", writeDirection);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the current connected pairs
        /// </summary>
        /// <param name="connectionService">The SCS to check.</param>
        /// <param name="context">The XML generation context.</param>
        /// <param name="krcToMpPairs">The connected krc-to-mp IO pairs.</param>
        /// <param name="mpToKrcPairs">The connected mp-to-krc IO pairs.</param>
        private static void ReadCurrentPairs(
            ISignalConnection connectionService,
            IXmlGenerationContext context,
            out List<VariablesPair> krcToMpPairs,
            out List<VariablesPair> mpToKrcPairs)
        {
            try
            {
                // Lists are created inside the try, so the catch can reset both out parameters
                // before rethrowing.
                krcToMpPairs = new List<VariablesPair>();
                mpToKrcPairs = new List<VariablesPair>();

                var invalid = false;

                var invalidSignals = new System.Collections.Specialized.StringCollection();

                // Go through connections
                foreach (IConnection connection in connectionService.Connections.AllConnections)
                {
                    // Connections already flagged with Error are skipped silently. They are
                    // neither paired nor logged.
                    if (connection.Error)
                    {
                        continue;
                    }

                    var connectableTo = connectionService.GetConnectableSignal(connection.To);
                    var connectableFrom = connectionService.GetConnectableSignal(connection.From);

                    // Find current pair
                    VariablesPair variablesPair = null;
                    // The pair is built whichever end holds the KRC variable. Connections that do
                    // not join a KRC variable signal to a ProConOS signal are ignored.
                    if (ConnectionHelper.IsKrcVariablesSignal(connectableFrom) &&
                        ConnectionHelper.IsProconosSignal(connectableTo))
                    {
                        variablesPair = new VariablesPair(
                            (IKrcVariable)connectableFrom.OriginalSignal,
                            (IMpVariable)connectableTo.OriginalSignal);
                    }
                    else if (ConnectionHelper.IsKrcVariablesSignal(connectableTo) &&
                        ConnectionHelper.IsProconosSignal(connectableFrom))
                    {
                        variablesPair = new VariablesPair(
                            (IKrcVariable)connectableTo.OriginalSignal,
                            (IMpVariable)connectableFrom.OriginalSignal);
                    }

                    if (variablesPair != null)
                    {
                        // Validation runs only for KRC/ProConOS pairs. Every invalid pair is
                        // logged before the single throw, so the user sees all of them at once.
                        if (!connectionService.IsConnectionValid(
                            connectableTo,
                            connectableFrom,
                            invalidSignals))
                        {
                            invalid = true;

                            context.Log(
                                "XmlGeneration.InvalidConnectionPair",
                                MessageSeverity.Error,
                                new object[] { connection.To.DisplayName, connection.From.DisplayName });
                        }
                        else if (variablesPair.KrcToMp)
                        {
                            krcToMpPairs.Add(variablesPair);
                        }
                        else
                        {
                            mpToKrcPairs.Add(variablesPair);
                        }
                    }
                }

                // Throwing after the loop, not on the first failure, is what lets every invalid
                // connection reach the log.
                if (invalid)
                {
                    throw new Exception("Invalid connections!");
                }
            }
            catch (Exception)
            {
                // Out parameters must be assigned before leaving. They are nulled so a caught
                // exception never leaves partial lists behind.
                krcToMpPairs = null;
                mpToKrcPairs = null;

                throw;
            }
        }

        #endregion

        /// <summary>
        /// Represents a pair of Mp and KRC variable.
        /// </summary>
        private class VariablesPair
        {
            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the VariablesPair class.
            /// </summary>
            /// <param name="krcVariable">The krcVariable to use.</param>
            /// <param name="mpVariable">The mpVariable to use.</param>
            public VariablesPair(IKrcVariable krcVariable, IMpVariable mpVariable)
            {
                // Direction comes only from the KRC variable's IOType. Any value other than Input
                // counts as KRC-to-MP.
                if (krcVariable.IOType == IOType.Input)
                {
                    this.KrcToMp = false;
                }
                else
                {
                    this.KrcToMp = true;
                }

                this.KrcVariable = krcVariable;
                this.MpVariable = mpVariable;
            }

            #endregion

            #region Public Properties

            /// <summary>
            /// Gets a value indicating whether this variable pair is an output.
            /// </summary>
            public bool KrcToMp { get; private set; }

            /// <summary>
            /// Gets the krcVariable.
            /// </summary>
            public IKrcVariable KrcVariable { get; private set; }

            /// <summary>
            /// Gets the mpVariable.
            /// </summary>
            public IMpVariable MpVariable { get; private set; }

            #endregion
        }
    }
}
