/*
 * Holds a list of Dtm objects, each storing only the progId string given to its constructor; the
 * list is created on first read and never replaced.
 */
using System.Collections.Generic;

namespace BelneVel.RuntimeTools.DtmTools
{
    public class DtmToolsViewModel
    {
        private List<Dtm> dtms;

        public List<Dtm> Dtms
        {
            get
            {
                if (dtms == null)
                {
                    dtms = new List<Dtm>();
                }

                return dtms;
            }
        }
    }

    public class Dtm
    {
        private string progId;

        public Dtm(string progId)
        {
            this.progId = progId;
        }
    }
}
