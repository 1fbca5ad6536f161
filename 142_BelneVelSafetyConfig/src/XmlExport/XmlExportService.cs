/*
 * Turns the safety configuration exposed by an export model into an XML document, then either
 * returns it or saves it through a helper. CreateXmlDocument builds the tree top down. It writes
 * header comments, then the configuration root with an optional schema location and the schema
 * version. Next come the controller information with its option packages, and a nested parameters
 * element holding range monitoring, tools and global parameters. Most builder methods create nodes
 * from the model's current values and return them to the caller, which decides where they go, so
 * element order follows call order. Only the file export checks the model state first, and nothing
 * is cached between calls.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using JetBrains.Annotations;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel;

namespace BelneVel.SafetyConfig.XmlExport
{
    /// <summary>
    /// Class to export the information of the given view model into a xml file
    /// </summary>
    public class XmlExportService
    {
        /// <summary>
        /// Provides the optional schema reference written into the root element and performs the
        /// actual saving of the finished document.
        /// </summary>
        [NotNull]
        private readonly ISafetyConfigXmlUtil safetyConfigXmlUtil;

        /// <summary>
        /// Source of every exported value: controller type, firmware and options, monitoring
        /// spaces, cell space, axes, tools and common settings.
        /// </summary>
        [NotNull]
        private readonly IXmlExportModel xmlExportModel;

        /// <summary>
        /// Both dependencies are required; a null argument throws before any field is assigned, so
        /// the other methods use them without further checks.
        /// </summary>
        internal XmlExportService(
            [NotNull] IXmlExportModel xmlExportModel,
            [NotNull] ISafetyConfigXmlUtil safetyConfigXmlUtil)
        {
            if (xmlExportModel == null)
            {
                throw new ArgumentNullException(nameof(xmlExportModel));
            }

            if (safetyConfigXmlUtil == null)
            {
                throw new ArgumentNullException(nameof(safetyConfigXmlUtil));
            }

            this.xmlExportModel = xmlExportModel;
            this.safetyConfigXmlUtil = safetyConfigXmlUtil;
        }

        /// <summary>
        /// Written as the text of the SchemaVersion element in every generated document.
        /// </summary>
        private string SchemaVersion
        {
            get
            {
                return "1.0";
            }
        }

        /// <summary>
        /// Create and return a xml document of the safety configuration
        /// </summary>
        /// <returns>generated xml document</returns>
        public XDocument CreateXDocument()
        {
            // Builds the XmlDocument and reads it back through a node reader into LINQ to XML; no
            // model state check is made on this path.
            return XDocument.Load(new XmlNodeReader(this.CreateXmlDocument()));
        }

        /// <summary>
        /// Export the safety configuration to a xml file
        /// </summary>
        /// <param name="fileName">location of the final xml file</param>
        public void ExportToXml(string fileName)
        {
            // The state assertion runs before any XML is built, so the helper is asked to save
            // only after the model has passed its check for state Ok.
            this.xmlExportModel.AssertViewModelState(SafetyConfigState.Ok);
            XmlDocument xmlDoc = this.CreateXmlDocument();
            this.safetyConfigXmlUtil.SaveXmlDocument(xmlDoc, fileName);
        }

        /// <summary>
        /// Add the controller information to the given xml document
        /// </summary>
        /// <param name="doc">document to add the information</param>
        internal void AppendControllerInformation(XmlDocument doc)
        {
            // Children are appended in a fixed order: controller type, firmware version, then the
            // option packages element.
            XmlNode controllerInfo = doc.CreateElement("ControllerInformation");

            XmlNode controllerType = doc.CreateElement("ControllerType");
            controllerType.InnerText = this.xmlExportModel.DeviceController.ControllerType;
            controllerInfo.AppendChild(controllerType);

            XmlNode firmWareVersion = doc.CreateElement("FirmwareVersion");
            firmWareVersion.InnerText = this.xmlExportModel.DeviceController.FirmwareVersion;
            controllerInfo.AppendChild(firmWareVersion);

            this.AppendOptions(doc, controllerInfo);

            // Attached only after all children are built, and it relies on the root already
            // existing; with no document element the conditional call adds nothing. Within
            // CreateXmlDocument this places it after SchemaVersion.
            doc.DocumentElement?.AppendChild(controllerInfo);
        }

        /// <summary>
        /// Add the option information to the given xml document
        /// </summary>
        /// <param name="doc">document to add the information</param>
        /// <param name="controllerInfo">controller information node under which the information should be appended</param>
        internal void AppendOptions(XmlDocument doc, XmlNode controllerInfo)
        {
            // One package element per controller option, in the order the controller enumerates
            // them; an empty option list still yields an empty packages element.
            XmlNode packages = doc.CreateElement("LandaliaOptionPackages");

            foreach (var option in this.xmlExportModel.DeviceController.Options)
            {
                XmlNode landaliaOptionPackage = doc.CreateElement("LandaliaOptionPackage");
                XmlAttribute identifer = doc.CreateAttribute("Identifier");
                identifer.InnerText = option.Identifier;
                landaliaOptionPackage.Attributes?.Append(identifer);
                XmlAttribute minVersion = doc.CreateAttribute("MinVersion");
                // Only the option's MinVersion is exported here, not the installed Version that
                // the safety product service prefers.
                minVersion.InnerText = option.MinVersion.ToString();
                landaliaOptionPackage.Attributes?.Append(minVersion);

                packages.AppendChild(landaliaOptionPackage);
            }

            controllerInfo.AppendChild(packages);
        }

        /// <summary>
        /// Create a cartesian range node for the given document
        /// </summary>
        /// <param name="doc">xml document</param>
        /// <param name="data">cartesian range to export</param>
        /// <returns>the created node</returns>
        internal XmlNode CreateCartesianRange(XmlDocument doc, [NotNull] ISafetyMonitoringSpace data)
        {
            // Origin components X, Y, Z, A, B and C come first. The bounds follow as pairs where
            // Min maps to the element ending in 1 and Max to the one ending in 2, so XMin becomes
            // X1 and XMax becomes X2. Values are copied as their current text with no conversion.
            XmlElement cartRange = doc.CreateElement("CartesianRange");
            {
                XmlNode originX = doc.CreateElement("X");
                originX.InnerText = data.OriginX.CurrentValue;
                cartRange.AppendChild(originX);

                XmlNode originY = doc.CreateElement("Y");
                originY.InnerText = data.OriginY.CurrentValue;
                cartRange.AppendChild(originY);

                XmlNode originZ = doc.CreateElement("Z");
                originZ.InnerText = data.OriginZ.CurrentValue;
                cartRange.AppendChild(originZ);

                XmlNode originA = doc.CreateElement("A");
                originA.InnerText = data.OriginA.CurrentValue;
                cartRange.AppendChild(originA);

                XmlNode originB = doc.CreateElement("B");
                originB.InnerText = data.OriginB.CurrentValue;
                cartRange.AppendChild(originB);

                XmlNode originC = doc.CreateElement("C");
                originC.InnerText = data.OriginC.CurrentValue;
                cartRange.AppendChild(originC);

                //now the bounds
                XmlNode lowerX = doc.CreateElement("X1");
                lowerX.InnerText = data.XMin.CurrentValue;
                cartRange.AppendChild(lowerX);

                XmlNode upperX = doc.CreateElement("X2");
                upperX.InnerText = data.XMax.CurrentValue;
                cartRange.AppendChild(upperX);

                XmlNode lowerY = doc.CreateElement("Y1");
                lowerY.InnerText = data.YMin.CurrentValue;
                cartRange.AppendChild(lowerY);

                XmlNode upperY = doc.CreateElement("Y2");
                upperY.InnerText = data.YMax.CurrentValue;
                cartRange.AppendChild(upperY);

                XmlNode lowerZ = doc.CreateElement("Z1");
                lowerZ.InnerText = data.ZMin.CurrentValue;
                cartRange.AppendChild(lowerZ);

                XmlNode upperZ = doc.CreateElement("Z2");
                upperZ.InnerText = data.ZMax.CurrentValue;
                cartRange.AppendChild(upperZ);
            }

            return cartRange;
        }

        /// <summary>
        /// create cell space node for xml document
        /// </summary>
        /// <param name="doc">xml document</param>
        /// <returns>the created node</returns>
        internal XmlNode CreateCellSpace(XmlDocument doc)
        {
            // Zmin and Zmax precede the polygon nodes, which follow in the order the model
            // enumerates them.
            XmlNode cellSpace = doc.CreateElement("CellSpace");
            XmlNode cellMin = doc.CreateElement("Zmin");
            cellMin.InnerText = this.xmlExportModel.SpaceData.ZMin.CurrentValue;
            cellSpace.AppendChild(cellMin);

            XmlNode cellMax = doc.CreateElement("Zmax");
            cellMax.InnerText = this.xmlExportModel.SpaceData.ZMax.CurrentValue;
            cellSpace.AppendChild(cellMax);

            foreach (ISafetyPolygonNode polyPoint in this.xmlExportModel.SpaceData.CellSpacePolygonNodes)
            {
                XmlNode polygon = doc.CreateElement("Polygon");
                XmlAttribute polyNumber = doc.CreateAttribute("Number");
                // Numbers are the node's zero-based Index plus one, so Index 0 is written as
                // Number 1, formatted with the invariant culture.
                polyNumber.InnerText = (polyPoint.Index + 1).ToString(CultureInfo.InvariantCulture);
                polygon.Attributes?.Append(polyNumber);

                XmlElement x = doc.CreateElement("X");
                x.InnerText = polyPoint.X.CurrentValue;
                polygon.AppendChild(x);

                XmlElement y = doc.CreateElement("Y");
                y.InnerText = polyPoint.Y.CurrentValue;
                polygon.AppendChild(y);

                XmlElement adding = doc.CreateElement("IsPolygonNodeActive");
                // The activation enum value is formatted with the invariant culture so the text
                // does not depend on the machine's regional settings.
                adding.InnerText = polyPoint.Active.CurrentEnumValue.Value.ToString(CultureInfo.InvariantCulture);
                polygon.AppendChild(adding);

                cellSpace.AppendChild(polygon);
            }

            return cellSpace;
        }

        /// <summary>
        /// create a global parameters nodes for the xml document
        /// </summary>
        /// <param name="doc">xml document</param>
        /// <returns>the created node</returns>
        internal XmlNode CreateGlobalParameters(XmlDocument doc)
        {
            // Mixes two sources. The mastering input and the three Cartesian velocities come from
            // the common data, while the two global axis velocities come from the axis data.
            XmlElement globalParam = doc.CreateElement("GlobalParameters");
            {
                XmlNode masteringInput = doc.CreateElement("MasteringTestInput");
                masteringInput.InnerText = this.xmlExportModel.CommonData.MasteringInput.CurrentEnumValue.Value.ToString(CultureInfo.InvariantCulture);
                globalParam.AppendChild(masteringInput);

                XmlNode globalCartVel = doc.CreateElement("GlobalCartVel");
                globalCartVel.InnerText = this.xmlExportModel.CommonData.CartesianVelocityGlobal.CurrentValue;
                globalParam.AppendChild(globalCartVel);

                XmlNode tcpCartVel = doc.CreateElement("InpRedVelCartVel");
                tcpCartVel.InnerText = this.xmlExportModel.CommonData.CartesianVelocityTcp.CurrentValue;
                globalParam.AppendChild(tcpCartVel);

                XmlNode tcpT1CartVel = doc.CreateElement("T1CartVel");
                tcpT1CartVel.InnerText = this.xmlExportModel.CommonData.CartesianVelocityTcpT1.CurrentValue;
                globalParam.AppendChild(tcpT1CartVel);

                XmlNode globalRotAxisVel = doc.CreateElement("GlobalAxisVel_rot");
                globalRotAxisVel.InnerText = this.xmlExportModel.AxisData.GlobalAxisVelocityRotational.CurrentValue;
                globalParam.AppendChild(globalRotAxisVel);

                XmlNode globalLinAxisVel = doc.CreateElement("GlobalAxisVel_lin");
                globalLinAxisVel.InnerText = this.xmlExportModel.AxisData.GlobalAxisVelocityLinear.CurrentValue;
                globalParam.AppendChild(globalLinAxisVel);
            }

            return globalParam;
        }

        /// <summary>
        /// create a range monitoring node for the xml document
        /// </summary>
        /// <param name="doc">xml document</param>
        /// <returns>the created node</returns>
        internal XmlNode CreateRangeMonitoring(XmlDocument doc)
        {
            // Returns an element on every call. It always holds the cell space, followed by one
            // WorkspaceMonitoring element per monitoring space, so with no spaces it contains only
            // the cell space.
            XmlNode rangeMonitoring = doc.CreateElement("RangeMonitoring");
            XmlNode cellSpace = this.CreateCellSpace(doc);
            if (cellSpace != null)
            {
                rangeMonitoring.AppendChild(cellSpace);
            }

            var workspaceMonitoring = this.CreateWorkspaceMonitoring(doc);
            if (workspaceMonitoring != null && workspaceMonitoring.Count > 0)
            {
                foreach (var node in workspaceMonitoring)
                {
                    rangeMonitoring.AppendChild(node);
                }
            }

            return rangeMonitoring;
        }

        /// <summary>
        /// create a tools node for the xml document
        /// </summary>
        /// <param name="doc">xml document</param>
        /// <returns>the created node</returns>
        internal XmlNode CreateTools(XmlDocument doc)
        {
            // Stays null unless at least one tool is written, so an empty tool list leaves the
            // Tools element out of the parameters entirely.
            XmlNode returnNode = null;
            bool toolsExists = false;

            XmlNode tools = doc.CreateElement("Tools");

            foreach (var tool in this.xmlExportModel.ToolData.Tools)
            {
                XmlNode node = doc.CreateElement("Tool");
                XmlAttribute attNum = doc.CreateAttribute("Number");
                // The tool number is taken from the tool itself, not from its position in the
                // list, unlike the sphere numbers below.
                attNum.InnerText = tool.ToolNumber.ToString(CultureInfo.InvariantCulture);
                node.Attributes?.Append(attNum);
                XmlAttribute attName = doc.CreateAttribute("Name");
                attName.InnerText = tool.Name;
                node.Attributes?.Append(attName);

                XmlNode toolEnabled = doc.CreateElement("ToolEnabled");
                toolEnabled.InnerText = tool.Activation.CurrentEnumValue.Value.ToString(CultureInfo.InvariantCulture);
                node.AppendChild(toolEnabled);
                XmlNode tcpVectorX = doc.CreateElement("TCPVector_X");
                tcpVectorX.InnerText = tool.TcpX.CurrentValue;
                node.AppendChild(tcpVectorX);
                XmlNode tcpVectorY = doc.CreateElement("TCPVector_Y");
                tcpVectorY.InnerText = tool.TcpY.CurrentValue;
                node.AppendChild(tcpVectorY);
                XmlNode tcpVectorZ = doc.CreateElement("TCPVector_Z");
                tcpVectorZ.InnerText = tool.TcpZ.CurrentValue;
                node.AppendChild(tcpVectorZ);

                for (int j = 0; j < tool.Spheres.Count; j++)
                {
                    ISafetyToolSphere sphere = tool.Spheres[j];
                    XmlNode sp = doc.CreateElement("Sphere");
                    XmlAttribute spNum = doc.CreateAttribute("Number");
                    // Sphere numbers are the 1-based position in the tool's sphere list, so the
                    // third sphere gets Number 3.
                    spNum.InnerText = (j + 1).ToString(CultureInfo.InvariantCulture);
                    sp.Attributes?.Append(spNum);
                    XmlNode sphereEnabled = doc.CreateElement("SphereEnabled");
                    sphereEnabled.InnerText = sphere.MonitoringEnabled.CurrentEnumValue.Value.ToString(CultureInfo.InvariantCulture);
                    sp.AppendChild(sphereEnabled);
                    XmlNode x = doc.CreateElement("X");
                    x.InnerText = sphere.CenterX.CurrentValue;
                    sp.AppendChild(x);
                    XmlNode y = doc.CreateElement("Y");
                    y.InnerText = sphere.CenterY.CurrentValue;
                    sp.AppendChild(y);
                    XmlNode z = doc.CreateElement("Z");
                    z.InnerText = sphere.CenterZ.CurrentValue;
                    sp.AppendChild(z);
                    XmlNode radius = doc.CreateElement("Radius");
                    radius.InnerText = sphere.Radius.CurrentValue;
                    sp.AppendChild(radius);

                    node.AppendChild(sp);
                }

                tools.AppendChild(node);

                toolsExists = true;
            }

            if (toolsExists)
            {
                returnNode = tools;
            }

            return returnNode;
        }

        /// <summary>
        /// create a workspace monitoring node for the xml document
        /// </summary>
        /// <param name="doc">xml document</param>
        /// <returns>the created node</returns>
        internal System.Collections.Generic.List<XmlNode> CreateWorkspaceMonitoring(XmlDocument doc)
        {
            // One element per monitoring space, in enumeration order; when there are no spaces an
            // empty list is returned rather than null.
            System.Collections.Generic.List<XmlNode> returnValue = new System.Collections.Generic.List<XmlNode>();

            foreach (ISafetyMonitoringSpace monitoringSpace in this.xmlExportModel.SpaceData.MonitoringSpaces)
            {
                XmlNode workspaceMonitoring = doc.CreateElement("WorkspaceMonitoring");

                XmlAttribute attNum = doc.CreateAttribute("Number");
                // Space numbers are the zero-based Index plus one, so Index 2 is written as Number
                // 3.
                attNum.InnerText = (monitoringSpace.Index + 1).ToString(CultureInfo.InvariantCulture);
                workspaceMonitoring.Attributes?.Append(attNum);

                XmlAttribute attName = doc.CreateAttribute("Name");
                attName.InnerText = monitoringSpace.Name;
                workspaceMonitoring.Attributes?.Append(attName);

                XmlNode monitoringActivation = doc.CreateElement("Activation");
                monitoringActivation.InnerText = monitoringSpace.Activation.CurrentEnumValue.Value.ToString(CultureInfo.InvariantCulture);
                workspaceMonitoring.AppendChild(monitoringActivation);

                // Element names differ from model property names. StopAtBoundaries is written as
                // RobotStops, StopOnMissingMasteringTest as MonitoringStop, MaximumVelocityValidIf
                // as CheckCartesianSpeedInProtectedArea, and WorkspaceReference as
                // ReferenceRobRoot.
                XmlNode monitoringReaction = doc.CreateElement("RobotStops");
                monitoringReaction.InnerText = monitoringSpace.StopAtBoundaries.CurrentEnumValue.Value.ToString(CultureInfo.InvariantCulture);
                workspaceMonitoring.AppendChild(monitoringReaction);
                XmlNode rangeType = doc.CreateElement("RangeType");
                rangeType.InnerText = monitoringSpace.RangeType.CurrentEnumValue.Value.ToString(CultureInfo.InvariantCulture);
                workspaceMonitoring.AppendChild(rangeType);
                XmlNode protectedSpace = doc.CreateElement("IsProtectedSpace");
                protectedSpace.InnerText = monitoringSpace.IsProtectedSpace.CurrentEnumValue.Value.ToString(CultureInfo.InvariantCulture);
                workspaceMonitoring.AppendChild(protectedSpace);
                XmlNode selectStop = doc.CreateElement("MonitoringStop");
                selectStop.InnerText = monitoringSpace.StopOnMissingMasteringTest.CurrentEnumValue.Value.ToString(CultureInfo.InvariantCulture);
                workspaceMonitoring.AppendChild(selectStop);

                XmlNode cartSpeedInProtectedArea = doc.CreateElement("CheckCartesianSpeedInProtectedArea");
                cartSpeedInProtectedArea.InnerText = monitoringSpace.MaximumVelocityValidIf.CurrentEnumValue.Value.ToString(CultureInfo.InvariantCulture);
                workspaceMonitoring.AppendChild(cartSpeedInProtectedArea);

                XmlNode cartV = doc.CreateElement("CartVel");
                cartV.InnerText = monitoringSpace.MaximumVelocity.CurrentValue;
                workspaceMonitoring.AppendChild(cartV);

                XmlNode refRobRoot = doc.CreateElement("ReferenceRobRoot");
                refRobRoot.InnerText = monitoringSpace.WorkspaceReference.CurrentEnumValue.Value.ToString(CultureInfo.InvariantCulture);
                workspaceMonitoring.AppendChild(refRobRoot);

                // An axis range is added only if the space has axis ranges and the model has at
                // least one used axis. It is placed before the Cartesian range, which follows it.
                if (monitoringSpace.Axes.Count > 0)
                {
                    XmlNode axisRange = this.CreateAxisRange(doc, monitoringSpace);
                    if (axisRange != null)
                    {
                        workspaceMonitoring.AppendChild(axisRange);
                    }
                }

                XmlNode cartRange = this.CreateCartesianRange(doc, monitoringSpace);
                if (cartRange != null)
                {
                    workspaceMonitoring.AppendChild(cartRange);
                }

                returnValue.Add(workspaceMonitoring);
            }

            return returnValue;
        }

        /// <summary>
        /// Create schema conform XmlDocument
        /// </summary>
        /// <returns>valid xmlDocument</returns>
        internal XmlDocument CreateXmlDocument()
        {
            var xmlDoc = new XmlDocument();

            XmlComment comment = xmlDoc.CreateComment($"(C) BelneVel GmbH {DateTime.Now.Year}");
            XmlComment date = xmlDoc.CreateComment($"Creation Date: {DateTime.Now}");
            xmlDoc.AppendChild(comment);
            xmlDoc.AppendChild(date);

            XmlNode rootNode = xmlDoc.CreateElement("configuration");
            xmlDoc.AppendChild(rootNode);

            // The schema location attribute, in the XML Schema instance namespace, is added only
            // when the helper exposes a schema; its value is the schema's ToString text.
            if (this.safetyConfigXmlUtil != null && this.safetyConfigXmlUtil.Schema != null)
            {
                XmlAttribute att = xmlDoc.CreateAttribute("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
                att.Value = this.safetyConfigXmlUtil.Schema.ToString();
                rootNode.Attributes?.Append(att);
            }

            XmlElement schemaVersion = xmlDoc.CreateElement("SchemaVersion");
            schemaVersion.InnerText = this.SchemaVersion;

            if (xmlDoc.DocumentElement != null)
            {
                rootNode.AppendChild(schemaVersion);
            }

            // Must run after the root is appended, because it attaches to the document element;
            // this places ControllerInformation after SchemaVersion and before the parameters
            // element.
            this.AppendControllerInformation(xmlDoc);

            // Parameters nest three levels deep, with SafetyParameters inside encryptedData inside
            // this element; the sections below are appended to SafetyParameters.
            XmlNode safeRobotParameter = xmlDoc.CreateElement("BelneVel.SafeRobot.Parameters");
            rootNode.AppendChild(safeRobotParameter);

            XmlNode encryptedData = xmlDoc.CreateElement("encryptedData");
            safeRobotParameter.AppendChild(encryptedData);

            XmlNode safetyParameters = xmlDoc.CreateElement("SafetyParameters");
            encryptedData.AppendChild(safetyParameters);

            // Range_Monitoring is optional
            XmlNode rangeMonitoring = this.CreateRangeMonitoring(xmlDoc);
            if (rangeMonitoring != null)
            {
                safetyParameters.AppendChild(rangeMonitoring);
            }

            // tools are optional
            XmlNode tools = this.CreateTools(xmlDoc);
            if (tools != null)
            {
                safetyParameters.AppendChild(tools);
            }

            // Global_Parameters are optional
            XmlNode globalPara = this.CreateGlobalParameters(xmlDoc);
            if (globalPara != null)
            {
                safetyParameters.AppendChild(globalPara);
            }
            
            return xmlDoc;
        }

        /// <summary>
        /// Returns the first range whose AxisRef equals the given axis by Equals, or null if none
        /// does; ranges without an axis reference are skipped.
        /// </summary>
        internal ISafetySingleAxisRange GetEnabledAxis(ISafetyAxis axis, System.Collections.Generic.IEnumerable<ISafetySingleAxisRange> axes)
        {
            foreach (ISafetySingleAxisRange oneRange in axes)
            {
                if (oneRange.AxisRef != null && oneRange.AxisRef.Equals(axis))
                {
                    return oneRange;
                }
            }

            return null;
        }

        /// <summary>
        /// Overridable. It returns null when the model has no used axes, so the caller then omits
        /// the AxisRange element. Otherwise it writes one Axis element per used axis.
        /// </summary>
        protected virtual XmlNode CreateAxisRange(XmlDocument doc, ISafetyMonitoringSpace space)
        {
            var usedAxesList = this.xmlExportModel.AxisData.Axes.Cast<ISafetyAxis>().Where(oneAxis => oneAxis.IsUsed).ToList();
            if (usedAxesList.Count <= 0)
            {
                return null;
            }

            XmlNode axisRange = doc.CreateElement("AxisRange");

            // Axes are numbered by position among the used axes, not by any index of their own: if
            // only the first and third axes are used, they are written as Number 1 and Number 2.
            for (int cnt = 0; cnt < usedAxesList.Count; cnt++)
            {
                ISafetyAxis singleAxis = usedAxesList[cnt];

                ISafetySingleAxisRange enabledAxis = this.GetEnabledAxis(singleAxis, space.Axes);
                string axisEnabled;
                string lower;
                string upper;
                // A used axis with no matching range in this space is still written, with
                // AxisEnabled 0. Its placeholder bounds of 0 are never emitted because of the
                // check below.
                if (enabledAxis != null)
                {
                    axisEnabled = "1";
                    lower = enabledAxis.LowerBound.CurrentValue;
                    upper = enabledAxis.UpperBound.CurrentValue;
                }
                else
                {
                    axisEnabled = "0";
                    lower = "0";
                    upper = "0";
                }

                XmlNode axis = doc.CreateElement("Axis");
                XmlAttribute attNum = doc.CreateAttribute("Number");
                attNum.InnerText = (cnt + 1).ToString(CultureInfo.InvariantCulture);
                axis.Attributes?.Append(attNum);

                XmlNode axisEnabledNode = doc.CreateElement("AxisEnabled");
                axisEnabledNode.InnerText = axisEnabled;
                axis.AppendChild(axisEnabledNode);

                // Bound elements appear only for enabled axes, so a disabled axis carries nothing
                // but its AxisEnabled flag.
                if (axisEnabled != "0")
                {
                    XmlNode axisLowerBound = doc.CreateElement("AxisLowerBound");
                    axisLowerBound.InnerText = lower;
                    axis.AppendChild(axisLowerBound);

                    XmlNode axisUpperBound = doc.CreateElement("AxisUpperBound");
                    axisUpperBound.InnerText = upper;
                    axis.AppendChild(axisUpperBound);
                }

                axisRange.AppendChild(axis);
            }

            return axisRange;
        }
    }
}
