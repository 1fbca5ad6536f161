/*
 * Converts between XML text with an XchgXmlInput root and typed action objects. Deserialize loads
 * the string with external resolution turned off, reads every action element directly under the
 * root, parses its type into XmlInputActionType and creates the matching subclass. It then copies
 * params children into that object by element name. Serialize does the reverse for one action,
 * writing only the params that are set, and cuts the XML declaration off the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml.XchgXmlInputActionData;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml
{
    public class XchgXmlInputActionSerializer : IXchgXmlInputActionSerializer
    {
        /// <summary>
        /// An absolute path, so action elements nested anywhere other than directly under the root
        /// are ignored.
        /// </summary>
        private const string XpathForAction = "/XchgXmlInput/action";

        public List<XchgXmlInputAction> Deserialize(string content)
        {
            var resultAction = new List<XchgXmlInputAction>();

            XmlNamespaceManager namespaceManager;
            // Malformed XML throws an XmlException from the load before the null check below.
            var doc = CreateXmlDocumentFromString(content, out namespaceManager);

            if (doc == null)
            {
                throw new NullReferenceException("Unable to create an xml document out of the string");
            }

            var xmlActions = doc.SelectNodes(XpathForAction, namespaceManager);

            if (xmlActions == null)
            {
                return new List<XchgXmlInputAction>();
            }

            // Each xml element "action" children look like:
            //
            // <type></type>
            // <params>
            //        <param></param>        
            // </params>
            //
            for (var actionIndex = 0; actionIndex < xmlActions.Count; actionIndex++)
            {
                var action = xmlActions[actionIndex];
                // A missing type element leads to a NullReferenceException; the parse ignores
                // case, so "CHANGEVAL" and "changeval" both map to ChangeVal, while an unknown
                // name throws ArgumentException.
                var actionTypeAsString = action["type"].InnerText.Trim();
                var actionTypeAsEnum = (XmlInputActionType)Enum.Parse(typeof(XmlInputActionType), actionTypeAsString, true);
                var inputAction = GetXchgXmlInputActionFromType(actionTypeAsEnum);

                // Only element children count; text and comment nodes inside params are skipped,
                // and a missing params element throws.
                var actionParams = action["params"].ChildNodes.OfType<XmlElement>();

                foreach (var par in actionParams)
                {
                    var paramValue = par.InnerText.Trim();

                    // Element names are matched case-sensitively, and unknown names are ignored
                    // without error.
                    switch (par.Name)
                    {
                        case "path":
                            inputAction.Path = paramValue;
                            break;
                        case "identifier":
                            inputAction.Identifier = paramValue;
                            break;
                        case "location":
                            // location and val only apply to change-value actions; on other action
                            // types they are dropped.
                            var locationAction = inputAction as XchgXmlChangeValueInputAction;

                            if (locationAction != null)
                            {
                                locationAction.Location = paramValue;
                            }
                            break;
                        case "val":
                            var changeValAction = inputAction as XchgXmlChangeValueInputAction;

                            if (changeValAction != null)
                            {
                                changeValAction.Value = paramValue;
                            }
                            break;
                        case "postype":
                            var insertNodeAction = inputAction as XchgXmlInsertNodeInputAction;

                            if (insertNodeAction != null)
                            {
                                // Parsed ignoring case, which accepts the upper-case names
                                // Serialize writes.
                                insertNodeAction.PosType = (XmlInsertNodeActionPosType)Enum.Parse(typeof(XmlInsertNodeActionPosType), paramValue, true);
                            }
                            break;
                        case "node":

                            // The same element means two things: for InsertNode its untrimmed
                            // inner XML becomes the node, otherwise its first attribute supplies
                            // the attribute name and value.
                            if (actionTypeAsEnum == XmlInputActionType.InsertNode)
                            {
                                var insertNodeInputAction = inputAction as XchgXmlInsertNodeInputAction;

                                if (insertNodeInputAction != null)
                                {
                                    insertNodeInputAction.Node = par.InnerXml;
                                }
                            }
                            else
                            {
                                var insertAttributeInputAction = inputAction as XchgXmlInsertAttributeInputAction;

                                // For ChangeVal or RemoveNode the cast fails and the node element
                                // is ignored.
                                if (insertAttributeInputAction != null)
                                {
                                    insertAttributeInputAction.AttributeName = par.Attributes[0].Name;
                                    insertAttributeInputAction.AttributeValue = par.Attributes[0].InnerText.Trim();
                                }
                            }
                            break;

                    }
                }

                // Added even when no params matched, leaving its properties at their defaults.
                resultAction.Add(inputAction);
            }

            return resultAction;
        }

        public string Serialize(XchgXmlInputAction action)
        {
            // Create template XML document
            var doc = new XmlDocument();

            var root = doc.CreateElement("XchgXmlInput");
            doc.AppendChild(root);

            var actionNode = doc.CreateElement("action");
            root.AppendChild(actionNode);

            XmlNode actionTypeNode = doc.CreateElement("type");
            // The type is written upper-cased, e.g. ChangeVal becomes "CHANGEVAL", which
            // Deserialize reads back because it ignores case.
            actionTypeNode.InnerText = action.Type.ToString().ToUpper();
            actionNode.AppendChild(actionTypeNode);

            var paramsNode = doc.CreateElement("params");
            actionNode.AppendChild(paramsNode);

            // Empty or null path and identifier are left out entirely rather than written as empty
            // elements.
            if (!string.IsNullOrEmpty(action.Path))
            {
                var pathNode = doc.CreateElement("path");
                pathNode.InnerText = action.Path;
                paramsNode.AppendChild(pathNode);
            }

            if (!string.IsNullOrEmpty(action.Identifier))
            {         
                var identifierNode = doc.CreateElement("identifier");
                identifierNode.InnerText = action.Identifier;
                paramsNode.AppendChild(identifierNode);
            }

            switch (action.Type)
            {

                case XmlInputActionType.ChangeVal:
                    var changeValAction = action as XchgXmlChangeValueInputAction;

                    // Location is required before val is considered, so a value without a location
                    // is not written.
                    if (changeValAction == null || string.IsNullOrEmpty(changeValAction.Location))
                    {
                        break;
                    }

                    var locationNode = doc.CreateElement("location");
                    locationNode.InnerText = changeValAction.Location;
                    paramsNode.AppendChild(locationNode);

                    // Only null skips val; an empty string still writes an empty val element.
                    if (changeValAction.Value == null)
                    {
                        break;
                    }

                    var valNode = doc.CreateElement("val");
                    valNode.InnerText = changeValAction.Value;
                    paramsNode.AppendChild(valNode);

                    break;

                case XmlInputActionType.InsertNode:
                    var insertNodeAction = action as XchgXmlInsertNodeInputAction;

                    if (insertNodeAction == null)
                    {
                        break;
                    }

                    var posTypeNode = doc.CreateElement("postype");
                    // postype is always written for an insert-node action, even when Node is
                    // empty.
                    posTypeNode.InnerText = insertNodeAction.PosType.ToString().ToUpper();
                    paramsNode.AppendChild(posTypeNode);

                    if (string.IsNullOrEmpty(insertNodeAction.Node))
                    {
                        break;
                    }

                    var nodeNode = doc.CreateElement("node");
                    // Setting InnerXml parses Node as an XML fragment, so text that is not
                    // well-formed throws an XmlException.
                    nodeNode.InnerXml = insertNodeAction.Node;                
                    paramsNode.AppendChild(nodeNode);

                    break;

                case XmlInputActionType.InsertAttribute:

                    var insertAttributeAction = action as XchgXmlInsertAttributeInputAction;

                    // Name and value must both be non-empty, otherwise no node element is written.
                    if (insertAttributeAction == null || string.IsNullOrEmpty(insertAttributeAction.AttributeName)
                                                      || string.IsNullOrEmpty(insertAttributeAction.AttributeValue))
                    {
                        break;
                    }

                    var insertAttributeNodeNode = doc.CreateElement("node");
                    insertAttributeNodeNode.SetAttribute(insertAttributeAction.AttributeName, insertAttributeAction.AttributeValue);
                    paramsNode.AppendChild(insertAttributeNodeNode);

                    break;

                case XmlInputActionType.RemoveNode:
                    // Remove-node actions carry only path and identifier.
                    break;

                default:
                    throw new ArgumentOutOfRangeException();

            }

            using (var stringWriter = new StringWriter())
            {
                // Saving to a TextWriter adds an XML declaration before the root.
                doc.Save(stringWriter);
                var docAsString = stringWriter.ToString();
                // Cuts everything before the root tag, i.e. the declaration and its line break;
                // this works because the root has no attributes and is written exactly as
                // "<XchgXmlInput>".
                return docAsString.Remove(0, docAsString.IndexOf("<XchgXmlInput>", StringComparison.Ordinal));
            }
        }

        private static XmlDocument CreateXmlDocumentFromString(string content, out XmlNamespaceManager xmlNamespaceManager)
        {
            XmlDocument doc;

            using (var reader = new StringReader(content))
            {
                doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the input are not
                // fetched.
                doc.XmlResolver = null;
                doc.Load(reader);
                // No namespaces are added; the manager only serves the SelectNodes call.
                xmlNamespaceManager = new XmlNamespaceManager(doc.NameTable);
            }

            return doc;
        }

        /// <summary>
        /// Get a non-initialized <see cref="XchgXmlInputAction"/> by enum <see cref="XmlInputActionType"/>
        /// </summary>
        /// <param name="typeAsEnum">enum <see cref="XmlInputActionType"/></param>
        /// <returns><see cref="XchgXmlInputAction"/> of subtype Changeval, RemoveNode, InsertNode or InsertAttribute</returns>
        private static XchgXmlInputAction GetXchgXmlInputActionFromType(XmlInputActionType typeAsEnum)
        {
            XchgXmlInputAction inputAction;

            switch (typeAsEnum)
            {
                case XmlInputActionType.ChangeVal:
                    inputAction = new XchgXmlChangeValueInputAction();
                    break;
                case XmlInputActionType.RemoveNode:
                    inputAction = new XchgXmlRemoveNodeInputAction();
                    break;
                case XmlInputActionType.InsertNode:
                    inputAction = new XchgXmlInsertNodeInputAction();
                    break;
                case XmlInputActionType.InsertAttribute:
                    inputAction = new XchgXmlInsertAttributeInputAction();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("XchgXml action type not defined");
            }

            return inputAction;
        }
    }
}
