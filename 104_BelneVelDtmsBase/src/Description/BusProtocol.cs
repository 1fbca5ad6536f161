using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Description
{
	/// <summary>
	/// Represents a bus-protocol with its layers and sub-protocols.
	/// </summary>
	[CLSCompliant(false)]
	public class BusProtocol
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BusProtocol"/> class.
		/// </summary>
		/// <param name="protocol">The physical bus-protocol. Supports individual bitmasks for protocols.</param>
		/// <param name="layer">The physical layer.</param>
		/// <param name="channelType">Required or supported channel.</param>
		public BusProtocol(BusProtocols protocol, PhysicalLayers layer, ChannelTypes channelType)
			: this(protocol, new[] { layer }, channelType)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BusProtocol"/> class.
		/// </summary>
		public BusProtocol(BusProtocol value)
		{
			// Layers are copied into a new list, so the copy does not share the source's layer
			// collection.
			Protocol = value.Protocol;
			ChannelType = value.ChannelType;

			IList<PhysicalLayers> layers = new List<PhysicalLayers>();
			foreach (var layer in value.Layers)
			{
				layers.Add(layer);
			}
			Layers = new ReadOnlyCollection<PhysicalLayers>(layers);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BusProtocol"/> class.
		/// </summary>
		/// <param name="protocol">The physical bus-protocol. Supports individual bitmasks for protocols.</param>
		/// <param name="channelType">Required or supported channel.</param>
		public BusProtocol(BusProtocols protocol, ChannelTypes channelType)
		{
			Protocol = protocol;
			ChannelType = channelType;
			// No layers means the protocol is not limited to any physical layer.
			Layers = new ReadOnlyCollection<PhysicalLayers>(new List<PhysicalLayers>());
		}

		/// <summary>
		/// Instantiates a new <see cref="BusProtocol"/> object
		/// </summary>
		/// <param name="protocol">The physical bus-protocol. Supports individual bitmasks for protocols.</param>
		/// <param name="layers">Multiple physical layers.</param>
		/// <param name="channelType">Required or supported channel.</param>
		internal BusProtocol(BusProtocols protocol, IList<PhysicalLayers> layers, ChannelTypes channelType)
		{
			Protocol = protocol;
			Layers = new ReadOnlyCollection<PhysicalLayers>(layers);
			ChannelType = channelType;
		}

		/// <summary>
		/// The physical bus-protocol. Supports individual bitmasks for protocols.
		/// </summary>
		public BusProtocols Protocol { get; internal set; }

		/// <summary>
		/// Multiple physical layers.
		/// </summary>
		public IEnumerable<PhysicalLayers> Layers { get; internal set; }

		/// <summary>
		/// Required or supported channel.
		/// </summary>
		public ChannelTypes ChannelType { get; internal set; }

		/// <summary>
		/// Merges two descriptions of the same protocol and channel type. If either has no layers,
		/// that one wins, since it is unrestricted; otherwise the result is the union of layers,
		/// with a's order first and no duplicates.
		/// </summary>
		public static BusProtocol Combine(BusProtocol a, BusProtocol b)
		{
			if (a == null)
			{
				throw new ArgumentNullException("a");
			}
			if (b == null)
			{
				throw new ArgumentNullException("b");
			}

			if (a.Protocol != b.Protocol)
			{
				throw new ArgumentException(
					"a and b are of different protocol types.");
			}

			if (a.ChannelType != b.ChannelType)
			{
				throw new ArgumentException(
					"a and b are of different channel types.");
			}

			if (!a.Layers.Any())
			{
				return new BusProtocol(a);
			}

			if (!b.Layers.Any())
			{
				return new BusProtocol(b);
			}

			IList<PhysicalLayers> layers = new List<PhysicalLayers>();
			Add(layers, a);
			Add(layers, b);

			return new BusProtocol(a.Protocol, layers, a.ChannelType);
		}

        /// <summary>
        /// Groups BusProtocolAttributes, including inherited ones, by protocol and gives one
        /// BusProtocol per protocol with its distinct layers, e.g. two attributes for one protocol
        /// on different layers yield a single entry with two layers. Output order follows
        /// dictionary enumeration.
        /// </summary>
        public static ReadOnlyCollection<BusProtocol> Derive(Type busProtocolAttributeProvider, ChannelTypes channelType)
		{
			IDictionary<BusProtocols, IList<PhysicalLayers>> dictionary =
                new Dictionary<BusProtocols, IList<PhysicalLayers>>();


            foreach (BusProtocolAttribute attribute in busProtocolAttributeProvider.GetCustomAttributes(typeof(BusProtocolAttribute), true))
			{
				if (!dictionary.ContainsKey(attribute.Protocol))
				{
					dictionary.Add(attribute.Protocol, new List<PhysicalLayers>());
				}

				if (!dictionary[attribute.Protocol].Contains(attribute.PhysicalLayer))
				{
					dictionary[attribute.Protocol].Add(attribute.PhysicalLayer);
				}
			}

			var result = new List<BusProtocol>();
			foreach (var pair in dictionary)
			{
				result.Add(new BusProtocol(pair.Key, pair.Value, channelType));
			}

			return new ReadOnlyCollection<BusProtocol>(result);
		}

		private static void Add(ICollection<PhysicalLayers> r, BusProtocol p)
		{
			foreach (var l in p.Layers)
			{
				if (r.Contains(l))
				{
					continue;
				}

				r.Add(l);
			}
		}
	}
}
