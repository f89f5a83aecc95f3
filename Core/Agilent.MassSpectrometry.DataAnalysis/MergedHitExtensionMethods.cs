/*
 * Gives merged ID hits a helper that records identification techniques in a single dash-separated
 * string, adding each technique only if it is not already there.
 */
using Agilent.MassSpectrometry.DataAnalysis.BaseCommon.BusinessObjects;
using System;
using System.Linq;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    internal static class MergedHitExtensionMethods
    {
        public static void AddIdentificationTechnique(this MergedIDHitPlus mergedIDHit, string idString)
        {
            var ret = mergedIDHit as IResultAttributes;

            // Hits that do not implement IResultAttributes are left unchanged.
            if (ret == null)
                return;

            if (mergedIDHit.IdentificationTechniques == string.Empty)
            {
                mergedIDHit.IdentificationTechniques = idString;
                return;
            }

            // This is a substring test: with "A" present, adding "B" gives "A-B", and adding "A"
            // again changes nothing.
            if (!mergedIDHit.IdentificationTechniques.Contains(idString))
                mergedIDHit.IdentificationTechniques = mergedIDHit.IdentificationTechniques + "-" + idString;
        }
    }
}
