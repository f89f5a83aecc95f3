/*
 * Orders reagents by their ReagentName, for sorting reagent collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis.Chemistry;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class ReagentNameComparer : IComparer<IReagent>
    {
        public int Compare(IReagent x, IReagent y)
        {
            // Uses culture-sensitive string comparison; a null x or y, or a null name on x,
            // throws.
            return x.ReagentName.CompareTo(y.ReagentName);
        }
    }
}
