/*
 * Wraps a Parameter XML element whose scalar settings live as attributes, while its Set children
 * become a cached list of Set wrappers on first access. ToXElement writes that list back as the
 * element's only children, so sets added to or removed from the list take effect there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class Parameter
	{
		private readonly XElement element;
		private IList<Set> sets;

        /// <summary>
        /// A new parameter starts with an empty set list, so Sets never scans the fresh element.
        /// </summary>
        public Parameter()
        {
            element = new XElement("Parameter");
            sets = new List<Set>();
        }

		public Parameter(XElement element)
		{
			this.element = element;
		}

		public string Access
		{
			get { return element.GetAttributeValue("Access",null); }
			set { element.SetAttributeValue("Access", value); }
		}

        public string EvalBoundary
        {
            get { return element.GetAttributeValue("EvalBoundary", null); }
            set { element.SetAttributeValue("EvalBoundary", value); }
        }

        public uint Index
        {
            get { return element.GetAttributeValue<uint>("Index"); }
            set { element.SetAttributeValue("Index", value); }
        }

		public string MaxValue
		{
			get { return element.GetAttributeValue("MaxValue", null); }
			set { element.SetAttributeValue("MaxValue", value); }
		}

		public string MinValue
		{
			get { return element.GetAttributeValue("MinValue", null); }
			set { element.SetAttributeValue("MinValue", value); }
		}

		public string Name
		{
			get { return element.GetAttributeValue("Name",null); }
			set { element.SetAttributeValue("Name", value); }
		}

		public IList<Set> Sets
		{
			get
			{
				// The list is built once, and later changes to the XML children are not seen by
				// it.
				if (sets == null)
				{
					sets = new List<Set>();
                    foreach(var element in element.Elements("Set"))
                    {
                        if (element != null)
                        {
                            var set = new Set(element);
                            sets.Add(set);
                        }                        
                    }
				}
				return sets;
			}
		}

        public XElement ToXElement()
        {
            // Sets is read before RemoveNodes so that the list is filled from the existing
            // children first; RemoveNodes drops every child node, including any that are not Set
            // elements, but keeps the attributes.
            var content = Sets;
            element.RemoveNodes();

            element.Add(content.Select(s => s.ToXElement()));

            return element;
        }
	}
}
