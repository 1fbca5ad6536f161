/*
 * Compares and copies single named properties between merge source and target through an
 * IMergerPropertyReaderWriter. When comparing, both values are treated as XML documents.
 */
#region Using Directives

using BelneVel.CoreUtil.FileComparing;
using BelneVel.FieldbusMerge.ModelConnections;

#endregion Using Directives

namespace BelneVel.FieldbusMerge
{
    class ObjectStorePropertyMerger : IPropertyMerger
    {
        protected readonly IMergerPropertyReaderWriter PropertyReaderWriter;

        public ObjectStorePropertyMerger(IMergerPropertyReaderWriter propertyReaderWriter)
        {
            this.PropertyReaderWriter = propertyReaderWriter;
        }

        #region IPropertyMerger Members

        /// <summary>
        /// Copies the source value as is, including null when the source lacks the property, and
        /// returns the writer's success flag. The method is virtual and can be overridden.
        /// </summary>
        public virtual bool TransferProperty(string propertyName)
        {
            string sourcePropertyValue = this.PropertyReaderWriter.GetSourcePropertyValue(propertyName);
            return this.PropertyReaderWriter.SetTargetPropertyValue(propertyName, sourcePropertyValue);
        }

        /// <summary>
        /// Two missing values count as equal, and one missing value counts as different. Otherwise
        /// both strings are parsed as XML and compared with XmlComparer, so a value that is not
        /// well-formed XML makes XDocument.Parse throw.
        /// </summary>
        public bool HasSameProperty(string propertyName)
        {
            string sourcePropertyValue = this.PropertyReaderWriter.GetSourcePropertyValue(propertyName);
            string targetPropertyValue = this.PropertyReaderWriter.GetTargetPropertyValue(propertyName);

            if (sourcePropertyValue == null
                && targetPropertyValue == null)
            {
                return true;
            }

            if (sourcePropertyValue == null
                || targetPropertyValue == null)
            {
                return false;
            }

            XmlComparer comparer = new XmlComparer();
            return comparer.Compare(System.Xml.Linq.XDocument.Parse(sourcePropertyValue),
                                    System.Xml.Linq.XDocument.Parse(targetPropertyValue));
        }

        #endregion IPropertyMerger Members
    }
}
