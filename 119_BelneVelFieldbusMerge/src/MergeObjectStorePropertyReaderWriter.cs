/*
 * Combines a read-only source and a read-write target into one property accessor for the merger.
 * Source values are only ever read, and writes go to the target alone. Each method passes the
 * property name unchanged to the matching side.
 */
#region Using Directives

using BelneVel.FieldbusMerge.ModelConnections;

#endregion Using Directives

namespace BelneVel.FieldbusMerge
{
    class MergeObjectStorePropertyReaderWriter : IMergerPropertyReaderWriter
    {
        private readonly IPropertyReader source;

        private readonly IPropertyReaderWriter target;

        public MergeObjectStorePropertyReaderWriter(IPropertyReader source, IPropertyReaderWriter target)
        {
            this.source = source;
            this.target = target;
        }

        #region IPropertyReaderWriter Members

        public string GetSourcePropertyValue(string propertyName)
        {
            return this.source.GetPropertyValue(propertyName);
        }

        public string GetTargetPropertyValue(string propertyName)
        {
            return this.target.GetPropertyValue(propertyName);
        }

        /// <summary>
        /// Returns whatever success flag the target reports.
        /// </summary>
        public bool SetTargetPropertyValue(string propertyName, string propertyValue)
        {
            return this.target.SetPropertyValue(propertyName, propertyValue);
        }

        #endregion IPropertyReaderWriter Members
    }
}
