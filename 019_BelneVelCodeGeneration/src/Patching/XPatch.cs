using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace BelneVel.CodeGeneration.Patching
{
    /// <summary>
    /// Encapsulated information to a single patch.
    /// </summary>
    public class Patch
    {
        /// <summary>
        /// XPath to define one/multiply target nodes.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// OPTIONAL: For the addition of element or attribute: element name for addition of elements or attribute name respectively.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The value to set.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// The patches to replace a node or (add)remove a node or add a new node(or attribute).
        /// </summary>
        public PatchType Type { get; set; }

        /// <summary>
        /// For direct addition of elements.
        /// </summary>
        public int Index { get; set; }
    }

    /// <summary>
    /// The class for patching of an XML document.
    /// </summary>
    public class XPatch
    {
        #region Private Fields...

        /// <summary>
        /// Static and shared by every call, so running patches on two documents at the same time
        /// mixes their flags and header comments.
        /// </summary>
        private static bool wasPatched = false;

        #endregion

        #region Public Methods...

        /// <summary>
        /// Patches the provided XML document with the patches provided.
        /// </summary>
        /// <param name="document"><see cref="XDocument"/> that gets patched.</param>
        /// <param name="patches"><see cref="IEnumerable{Patch}"/> to patch with.</param>
        /// <returns>True if any patch was applied successfully, otherwise false.</returns>
        public static bool Patch(XDocument document, IEnumerable<Patch> patches)
        {
            // Reset so the header comment is written once for each document, on that document's
            // first successful change.
            wasPatched = false;

            foreach (var patch in patches)
            {
                switch (patch.Type)
                {
                    case PatchType.Replace:
                        Replace(document, patch);
                        break;

                    case PatchType.Remove:
                        Remove(document, patch);
                        break;

                    case PatchType.AddElement:
                        AddElement(document, patch);
                        break;

                    case PatchType.AddAttribute:
                        AddAttribute(document, patch);
                        break;

                    case PatchType.Insert:
                        Insert(document, patch);
                        break;

                    default:
                        // A PatchType value with no branch here stops the whole run; patches
                        // already applied stay in the document.
                        throw new ArgumentOutOfRangeException();
                }
            }

            return wasPatched;
        }

        /// <summary>
        /// Patches the provided XML document with the patch set provided.
        /// </summary>
        /// <param name="document"><see cref="XDocument"/> that gets patched.</param>
        /// <param name="patches"><see cref="XDocument"/> containing the patches.</param>
        /// <returns>True if any patch was applied successfully, otherwise false.</returns>
        public static bool Patch(XDocument document, XDocument patches)
        {
            IEnumerable<Patch> patchesToPatched = CreatePatches(patches);

            return Patch(document, patchesToPatched);
        }

        #endregion

        #region Private Methods...

        /// <summary>
        /// Adds an attribute to node(s) specified in the provided <see cref="Patch"/>.
        /// </summary>
        /// <param name="document"><see cref="XDocument"/> that gets patched.</param>
        /// <param name="patch"><see cref="Patch"/> that specifies what and where to patch in the provided <see cref="XDocument"/>.</param>
        private static void AddAttribute(XDocument document, Patch patch)
        {
            foreach (object node in (System.Collections.IEnumerable)document.XPathEvaluate(patch.Path))
            {
                XElement element = node as XElement;
                if (element != null)
                {
                    // The marker comment is placed before the element, so it stays visible next to
                    // the changed element in the output.
                    element.AddBeforeSelf(new XComment(string.Format("### The attribute {0}=\"{1}\" was added to element {2}. ###", patch.Name, patch.Value, element.Name)));
                    element.AddBeforeSelf(Environment.NewLine);

                    // XElement.Add throws if the element already has an attribute with this name.
                    element.Add(new XAttribute(patch.Name, patch.Value));

                    WasPatched(document);
                }

                // An XPath that selects an attribute adds the new attribute to that attribute's
                // owning element.
                XAttribute attribute = node as XAttribute;
                if (attribute != null)
                {
                    if (attribute.Parent != null)
                    {
                        attribute.Parent.AddBeforeSelf(
                            new XComment(string.Format(
                                "### The attribute {0}=\"{1}\" was added to element {2}. ###", patch.Name,
                                patch.Value, attribute.Parent.Name)));
                        attribute.Parent.AddBeforeSelf(Environment.NewLine);
                        attribute.Parent.Add(new XAttribute(patch.Name, patch.Value));

                        WasPatched(document);
                    }
                }
            }
        }

        /// <summary>
        /// Adds an element at node(s) specified by the provided <see cref="Patch"/>.
        /// </summary>
        /// <param name="document"><see cref="XDocument"/> that gets patched.</param>
        /// <param name="patch"><see cref="Patch"/> that specifies what and where to patch in the provided <see cref="XDocument"/>.</param>
        private static void AddElement(XDocument document, Patch patch)
        {
            foreach (object node in (System.Collections.IEnumerable)document.XPathEvaluate(patch.Path))
            {
                XElement element = node as XElement;
                if (element != null)
                {
                    // Value is either a string or an XElement taken from the patch file; a string
                    // is added as text content.
                    element.Add(patch.Value);

                    WasPatched(document);
                }
            }
        }

        /// <summary>
        /// Creates <see cref="Patch"/> from the provided <see cref="XDocument"/> containing the patches.
        /// </summary>
        /// <param name="patches">The <see cref="XDocument"/> containing the patches.</param>
        /// <returns>An <see cref="IEnumerable{Patch}"/> that describes the patches.</returns>
        /// <exception cref="InvalidDataException">If the XML is malformed.</exception>
        private static IEnumerable<Patch> CreatePatches(XDocument patches)
        {
            foreach (XElement patchNode in patches.Descendants("Patch"))
            {
                XAttribute pathAttribute = patchNode.Attribute("Path");
                if (pathAttribute == null)
                {
                    throw new InvalidDataException("No path attribute found on patch");
                }

                XAttribute patchType = patchNode.Attribute("Type");
                // A patch without a Type is a Replace; an unknown Type name makes Enum.Parse
                // throw.
                PatchType type = patchType == null
                                     ? PatchType.Replace
                                     : (PatchType)
                                       Enum.Parse(typeof(PatchType), patchType.Value);

                object value = GetValueFromPatch(patchNode);

                XAttribute nameAttribute = patchNode.Attribute("Name");
                string name = nameAttribute == null ? string.Empty : nameAttribute.Value;

                XAttribute indexAttribute = patchNode.Attribute("Index");
                // Index defaults to 0, so Insert without it places the value before the first
                // child element.
                int index = indexAttribute == null ? 0 : int.Parse(indexAttribute.Value);

                yield return new Patch() { Path = pathAttribute.Value, Value = value, Type = type, Name = name, Index = index };
            }
        }

        /// <summary>
        /// Gets the value to patch with.
        /// </summary>
        /// <param name="patchElement">Element containing the patch description.</param>
        /// <returns>Value to patch with.</returns>
        private static object GetValueFromPatch(XElement patchElement)
        {
            XAttribute valueAttribute = patchElement.Attribute("Value");
            
            // A Value attribute takes precedence over child content; with neither, the value is
            // null.
            return valueAttribute != null 
                       ? valueAttribute.Value 
                       : patchElement.Elements().FirstOrDefault();
        }

        /// <summary>
        /// Inserts an element into element(s) specified by the provided <see cref="Patch"/>.
        /// </summary>
        /// <param name="document"><see cref="XDocument"/> that gets patched.</param>
        /// <param name="patch"><see cref="Patch"/> that specifies what and where to patch in the provided <see cref="XDocument"/>.</param>
        private static void Insert(XDocument document, Patch patch)
        {
            foreach (object node in (System.Collections.IEnumerable)document.XPathEvaluate(patch.Path))
            {
                XElement element = node as XElement;
                if (element != null)
                {
                    // Only the first matching element is changed; an Index equal to or greater
                    // than its number of child elements throws.
                    element.Elements().ElementAt(patch.Index).AddBeforeSelf(patch.Value);
                    WasPatched(document);
                    break;
                }
            }
        }

        /// <summary>
        /// Removes node specified by the provided <see cref="Patch"/>.
        /// </summary>
        /// <param name="document"><see cref="XDocument"/> that gets patched.</param>
        /// <param name="patch"><see cref="Patch"/> that specifies what and where to patch in the provided <see cref="XDocument"/>.</param>
        private static void Remove(XDocument document, Patch patch)
        {
            foreach (object node in ((System.Collections.IEnumerable)document.XPathEvaluate(patch.Path)).Cast<object>().ToList())
            {
                XElement element = node as XElement;
                if (element != null)
                {
                    element.AddBeforeSelf(
                        new XComment(string.Format(
                            "### The element <{0}...> was removed. ###", element.Name)));

                    // The comment is added before removing, because a removed element has no place
                    // left to anchor it.
                    element.Remove();

                    WasPatched(document);
                }
                else
                {
                    XAttribute attribute = node as XAttribute;
                    if (attribute != null)
                    {
                        // An attribute with no parent is still removed but leaves no marker
                        // comment.
                        attribute.Parent?.AddBeforeSelf(
                            new XComment(string.Format(
                                "### The attribute {0}=\"{1}\" was removed from element {2}. ###",
                                attribute.Name, attribute.Value, attribute.Parent.Name)));
                        attribute.Parent?.AddBeforeSelf(Environment.NewLine);

                        attribute.Remove();

                        WasPatched(document);
                    }
                    else
                    {
                        XNode xnode = node as XNode;
                        if (xnode != null)
                        {
                            var text = xnode.ToString();
                            xnode.AddBeforeSelf(
                                new XComment("### A node was removed here.Hint: " + text.Substring(0, Math.Min(10, text.Length)) + " ###"));
                            xnode.Remove();
                            WasPatched(document);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// (Re)places node(s) specified by the provided <see cref="Patch"/>.
        /// </summary>
        /// <param name="document"><see cref="XDocument"/> that gets patched.</param>
        /// <param name="patch"><see cref="Patch"/> that specifies what and where to patch in the provided <see cref="XDocument"/>.</param>
        private static void Replace(XDocument document, Patch patch)
        {
            foreach (object node in ((System.Collections.IEnumerable)document.XPathEvaluate(patch.Path)).Cast<object>().ToList())
            {
                XAttribute attribute = node as XAttribute;
                if (attribute != null)
                {
                    ReplaceAttribute(patch, attribute);

                    WasPatched(document);
                }
                else
                {
                    XElement element = node as XElement;
                    if (element != null)
                    {
                        ReplaceElement(patch, element);

                        WasPatched(document);
                    }
                }
            }
        }

        /// <summary>
        /// (Re)places an element by the element specified by the provided <see cref="Patch"/>.
        /// </summary>
        /// <param name="patch">Patch to describe how to patch.</param>
        /// <param name="elementToPatch">Element to patch.</param>
        private static void ReplaceElement(Patch patch, XElement elementToPatch)
        {
            elementToPatch.AddBeforeSelf(
                new XComment(string.Format(
                    "### The original element <{0}...> was replaced with the following. ###", elementToPatch.Name)));
            elementToPatch.AddBeforeSelf(Environment.NewLine);

            // A null value replaces the element with empty text, so the element is removed and
            // only the comment remains.
            elementToPatch.ReplaceWith(patch.Value ?? string.Empty);
        }

        /// <summary>
        /// (Re)places an attribute by the element specified by the provided <see cref="Patch"/>.
        /// </summary>
        /// <param name="patch">Patch to describe how to patch.</param>
        /// <param name="attributeToPatch">Attribute to patch.</param>
        private static void ReplaceAttribute(Patch patch, XAttribute attributeToPatch)
        {
            if (attributeToPatch.Parent != null)
            {
                attributeToPatch.Parent.AddBeforeSelf(
                    new XComment(string.Format(
                        "### The value of the attribute {0} was patched (original value was {1}) ###",
                        attributeToPatch.Name, attributeToPatch.Value)));
                attributeToPatch.Parent.AddBeforeSelf(Environment.NewLine);
            }

            // The new value is written as text; for an XElement value this becomes its serialized
            // markup.
            attributeToPatch.Value = patch.Value == null ? string.Empty : patch.Value.ToString();            
        }

        /// <summary>
        /// Adds a comment at the beginning of the <see cref="XDocument"/> if a patch happens.
        /// </summary>
        /// <param name="document"><see cref="XDocument"/> to add a comment at.</param>
        private static void WasPatched(XDocument document)
        {
            if (wasPatched)
            {
                return;
            }

            string comment = string.Format("{0}{2}      {1}{2}    {0}",
                                           "####################################### This file was patched by the user #######################################",
                                           "This file was patched and was not generated by the original code generation of WorkVisual !",
                                           Environment.NewLine);
            wasPatched = true;

            var comm = new XComment(comment);

            // Only the first top-level comment is checked; the generator's banner is replaced
            // instead of stacking a second header.
            var testx = document.Nodes().FirstOrDefault(d => d.NodeType == System.Xml.XmlNodeType.Comment) as XComment;
            if (testx != null)
            {
                if (testx.Value.Contains("automatically generated by WorkVisual"))
                {
                    testx.ReplaceWith(comm);
                }
                else
                {
                    // Needs at least one node in the document; the header goes after the first
                    // node, which is normally that comment.
                    document.FirstNode.AddAfterSelf(comm);
                    comm.AddAfterSelf(Environment.NewLine);
                }
            }
            else
            {
                document.FirstNode.AddAfterSelf(comm);
                comm.AddAfterSelf(Environment.NewLine);
            }
        }

        #endregion
    }
}
