/*
 * Reads cabinet-control settings from an XML document that the constructor loads once, using the
 * injected file provider and the path the path provider returns for ConfigFiles.CabCtrl. Only the
 * TrafoTempMonitoring, ClimateDeviceMonitoring and RetroFitActivated getters read that document.
 * Each finds its element by local name, so namespaces and prefixes are ignored, and returns true
 * only when the attribute text equals "on", ignoring case. A lookup that finds no element throws
 * InvalidOperationException.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.CodeGeneration.Providers
{
    public class CabCtrlFileProvider : ICabCtrlParametersProvider
    {
        /// <summary>
        /// These names are compared with XName.LocalName using ordinal, case-sensitive equality, so
        /// "Retrofit" in the file must match exactly, while a namespace on the element does not
        /// matter.
        /// </summary>
        private const string TrafoTempNode = "TrafoTemp";
        private const string ControlOuterFanNode = "ControlOuterFan";
        private const string ClimateDeviceNode = "ClimateDevice";
        private const string RetroFitNode = "Retrofit";
        private const string MonitoringAttribute = "monitoring";
        private const string UserInterfaceNode = "UserInterface";
        private const string PowerDownByPlcNode = "PowerDownByPLC";
        private const string onStatement = "on";
        private const string activatedAttribute = "activated";
        private const string monitoringAttribute = "monitoring";

        /// <summary>
        /// Loaded once during construction and never reloaded, so getters see the file as it was
        /// when this instance was built; IsCabCtrlInitialized tests this reference for null.
        /// </summary>
        private readonly XDocument document;
        private readonly IFilePathProvider filePathProvider;
        private readonly IExternalFileProvider fileProvider;

        public bool PowerDownByPlcActivated
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string PowerDownByPlcOutputDriver
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string PowerDownByPlcOutputBus
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public int PowerDownByPlcOutputOffset
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string PowerDownByPlcInputDriver
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string PowerDownByPlcInputBus
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public int PowerDownByPlcInputOffset
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool UserInterfaceActivated
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string UserInterfaceOutputDriver
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string UserInterfaceOutputBus
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public int UserInterfaceOutputOffset
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool TrafoTempMonitoring
        {
            get
            {
                // TrafoTemp is searched for only among the direct children of the single
                // ControlOuterFan element, not across the whole document; a TrafoTemp placed
                // deeper or elsewhere is not found, and when several children match, the first one
                // wins.
                XElement trafoTempNode = GetXElement(ControlOuterFanNode).Elements().FirstOrDefault(e => e.Name.LocalName == TrafoTempNode);
                if (trafoTempNode == null)
                {
                    throw new InvalidOperationException("CabCtrl File is not well formed");
                }

                // The monitoring attribute must be present, because Attribute returns null when it
                // is missing. Both sides are upper-cased with the invariant culture, so "on", "ON"
                // and "On" give true, and any other text, such as "off" or "1", gives false.
                return trafoTempNode.Attribute(monitoringAttribute).Value.ToUpperInvariant() == onStatement.ToUpperInvariant();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool ClimateDeviceMonitoring
        {
            get
            {
                // Unlike TrafoTemp, ClimateDevice may sit at any depth, because GetXElement
                // searches all descendants; the same "on" test applies.
                return GetXElement(ClimateDeviceNode).Attribute(monitoringAttribute).Value.ToUpperInvariant() == onStatement.ToUpperInvariant();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool RetroFitActivated
        {
            get
            {
                // Reads the activated attribute, not monitoring, of the single Retrofit element.
                return GetXElement(RetroFitNode).Attribute(activatedAttribute).Value.ToUpperInvariant() == onStatement.ToUpperInvariant();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string RetroFitInputDriver
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string RetroFitInputBus
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public int RetroFitInputOffset
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public CabCtrlFileProvider(IExternalFileProvider fileProvider, IFilePathProvider filePathProvider)
        {
            this.fileProvider = fileProvider;
            this.filePathProvider = filePathProvider;
            // The file is read here, so any exception from GetPath or GetXmlDocument propagates
            // out of the constructor rather than out of a getter.
            this.document = fileProvider.GetXmlDocument(filePathProvider.GetPath(ConfigFiles.CabCtrl));
        }

        public void CreateDefaultDataStructure()
        {
            throw new NotImplementedException();
        }

        public bool IsCabCtrlInitialized()
        {
            // Reports only that a document was obtained; it does not check for the expected
            // elements, so getters can still throw InvalidOperationException when this returns
            // true.
            return this.document != null;
        }

        private XElement GetXElement(string name)
        {
            // Searches every descendant. SingleOrDefault returns null when nothing matches and
            // itself throws InvalidOperationException when two or more match, so each name looked
            // up here must occur at most once in the whole file.
            XElement element = document.Descendants().SingleOrDefault(e => e.Name.LocalName == name);
            // A missing element becomes an exception, so callers never receive null.
            if (element == null)
            {
                throw new InvalidOperationException("CabCtrl File is not well formed");
            }

            return element;
        }
    }
}
