/*
 * Wraps a Chain element in a layout where a ReferenceToChain child takes the first slot and the
 * chain carries ChainReference and MachineName attributes besides Number. The element name stays
 * Chain, so the same XML tag can be read through this class or through Chain, depending on which
 * one the caller constructs. Each child holder pairs a name and a factory with an insert lambda.
 * Together they give the order ReferenceToChain, ChainToInternal, Link elements, InternalToChain,
 * ChainToFlange.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.ChainData
{
	public class ChainV9 : ITypedXElement
	{
		/// <summary>
		/// Takes the first-child place that ChainInWorld has in Chain.
		/// </summary>
		private readonly XElementReference<ReferenceToChain> referenceToChain;
		private readonly XElementReference<ChainToInternal> chainToInternal;
		private readonly XElementReference<InternalToChain> internalToChain;
		private readonly XElementReference<ChainToFlange> chainToFlange;
		private readonly XElementSequence<Link> link;

		public ChainV9() :
			this(new XElement("Chain"))
		{
		}

		public ChainV9(XElement element)
		{
			Element = element ?? throw new ArgumentNullException("element");

			referenceToChain = new XElementReference<ReferenceToChain>(
				Element,
				"ReferenceToChain",
				x => new ReferenceToChain(x),
				(p, e) => p.AddFirst(e));

			chainToInternal = new XElementReference<ChainToInternal>(
				Element,
				"ChainToInternal",
				x => new ChainToInternal(x),
				(p, e) => p.AddAfter(e, "ReferenceToChain"));

			link = new XElementSequence<Link>(
				Element,
				"Link",
				e => new Link(e),
				(p, e) => p.AddAfter(e, "ReferenceToChain", "ChainToInternal"));

			// New InternalToChain elements are placed after the Link elements.
			internalToChain = new XElementReference<InternalToChain>(
				Element,
				"InternalToChain",
				e => new InternalToChain(e),
				(p, e) => p.AddAfter(e, "Link"));

			chainToFlange = new XElementReference<ChainToFlange>(
				Element,
				"ChainToFlange",
				x => new ChainToFlange(x),
				(p, e) => p.AddLast(e));
		}

		public XElement Element { get; }

		public ReferenceToChain ReferenceToChain
		{
			get { return referenceToChain.Value; }
			set { referenceToChain.Value = value; }
		}

		public ChainToInternal ChainToInternal
		{
			get { return chainToInternal.Value; }
			set { chainToInternal.Value = value; }
		}

		public ChainToFlange ChainToFlange
		{
			get { return chainToFlange.Value; }
			set { chainToFlange.Value = value; }
		}

		public InternalToChain InternalToChain
		{
			get { return internalToChain.Value; }
			set { internalToChain.Value = value; }
		}

		public ICollection<Link> Link
		{
			get { return link; }
			set
			{
				// Replaces all Link children with the given ones in enumeration order; a null
				// value throws after the existing links are cleared.
				link.Clear();
				foreach (var v in value)
				{
					link.Add(v);
				}
			}
		}

		public long? Number
		{
			// An absent Number reads as null; writing null removes the attribute.
			get { return this.Element.GetAttributeValueOrNull<long>("Number"); }
			set { this.Element.SetAttributeValue("Number", value); }
		}

		public string ChainReference
		{
			get { return this.Element.GetAttributeValue("ChainReference"); }
			// Setting null removes the ChainReference attribute; the same applies to MachineName
			// below.
			set { this.Element.SetAttributeValue("ChainReference", value); }
		}

		public string MachineName
		{
			get { return this.Element.GetAttributeValue("MachineName"); }
			set { this.Element.SetAttributeValue("MachineName", value); }
		}
	}
}
