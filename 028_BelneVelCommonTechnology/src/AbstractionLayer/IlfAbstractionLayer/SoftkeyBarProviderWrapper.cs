/*
 * Hands out ISoftkeyBar wrappers by id, creating each from the underlying provider on first
 * request and caching it so later requests get the same wrapper.
 */
using System.Collections.Generic;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class SoftkeyBarProviderWrapper : ISoftkeyBarProvider
    {
        private readonly SoftKeyBarProvider provider;
        private readonly Dictionary<string, ISoftkeyBar> softkeyBars = new Dictionary<string, ISoftkeyBar>();

        public SoftkeyBarProviderWrapper(SoftKeyBarProvider provider)
        {
            this.provider = provider;
        }

        public ISoftkeyBar this[string id]
        {
            get
            {
                // The provider's indexer is called only once per id; e.g. two lookups of the same
                // id return one SoftkeyBar instance.
                if (!softkeyBars.ContainsKey(id))
                {
                    var softkeyBar = new SoftkeyBar(provider[id]);
                    softkeyBars.Add(id, softkeyBar);
                    return softkeyBar;
                }
                return softkeyBars[id];
            }
        }
    }
}
