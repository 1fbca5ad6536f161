/*
 * Wraps a Chain XML element so that its children and attributes read and write as typed
 * properties, and every change goes straight into the wrapped element. Each child slot is a holder
 * built from four things: the parent, a child name, a factory that wraps a found element, and a
 * lambda that inserts a new one. Taken together, the lambdas describe the child order
 * ChainInWorld, ChainToInternal, any number of Link, InternalToChain, then ChainToFlange.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.ChainData
{
	public class Chain : ITypedXElement
	{
		private readonly XElementReference<ChainInWorld> chainInWorld;
		private readonly XElementReference<ChainToInternal> chainToInternal;
		private readonly XElementReference<InternalToChain> internalToChain;
		private readonly XElementReference<ChainToFlange> chainToFlange;
		/// <summary>
		/// Holds the repeated Link children; the Link property hands this object out directly, so
		/// callers edit the XML through it.
		/// </summary>
		private readonly XElementSequence<Link> link;

		public Chain() :
			this(new XElement("Chain"))
		{
		}

		public Chain(XElement element)
		{
			Element = element ?? throw new ArgumentNullException("element");

			chainInWorld = new XElementReference<ChainInWorld>(
				Element,
				"ChainInWorld",
				x => new ChainInWorld(x),
				(p, e) => p.AddFirst(e));

			chainToInternal = new XElementReference<ChainToInternal>(
				Element,
				"ChainToInternal",
				x => new ChainToInternal(x),
				(p, e) => p.AddAfter(e, "ChainInWorld"));

			link = new XElementSequence<Link>(
				Element,
				"Link",
				e => new Link(e),
				(p, e) => p.AddAfter(e, "ChainInWorld", "ChainToInternal"));

			internalToChain = new XElementReference<InternalToChain>(
				Element,
				"InternalToChain",
				e => new InternalToChain(e),
				(p, e) => p.AddAfter(e, "ChainInWorld", "ChainToInternal", "Link"));

			chainToFlange = new XElementReference<ChainToFlange>(
				Element,
				"ChainToFlange",
				x => new ChainToFlange(x),
				(p, e) => p.AddLast(e));
		}

		public XElement Element { get; }

		public ChainInWorld ChainInWorld
		{
			get { return chainInWorld.Value; }
			set { chainInWorld.Value = value; }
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
				// Replaces the whole sequence: the existing links are cleared first, then each
				// given link is added in enumeration order; a null value throws when foreach
				// starts, which is after the clear.
				link.Clear();
				foreach (var v in value)
				{
					link.Add(v);
				}
			}
		}

		public long? Number
		{
			// Reads null when the Number attribute is absent; setting null removes the attribute,
			// as XElement.SetAttributeValue does for a null value.
			get { return this.Element.GetAttributeValueOrNull<long>("Number"); }
			set { this.Element.SetAttributeValue("Number", value); }
		}
	}
}
