/*
 * Wraps a DTM so localized strings can be read with indexer syntax, passing each lookup to
 * GetLocalizedString.
 */
using BelneVel.Dtms.Base.Base;

namespace BelneVel.Dtms.DevIO.UserInterface.DevIOView
{
    public class ResourceAccessor
    {
        private readonly IDtmBase dtm;

        public ResourceAccessor(IDtmBase dtm)
        {
            this.dtm = dtm;
        }

        public string this[string key] => dtm.GetLocalizedString(key);
    }
}
