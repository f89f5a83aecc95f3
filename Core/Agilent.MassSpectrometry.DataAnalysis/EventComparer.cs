using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Orders timed integration events by their time (earlier first); events at one time keep no particular order.</summary>
    public class EventComparer : IComparer<PSetIntegrationEvent>, IComparer<IPSetIntegrationEvent>
    {
        public int Compare(PSetIntegrationEvent x, PSetIntegrationEvent y)
        {
            return Compare((IPSetIntegrationEvent)x, (IPSetIntegrationEvent)y);
        }

        public int Compare(IPSetIntegrationEvent x, IPSetIntegrationEvent y)
        {
            if (object.ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            return x.Time.CompareTo(y.Time);
        }
    }
}
