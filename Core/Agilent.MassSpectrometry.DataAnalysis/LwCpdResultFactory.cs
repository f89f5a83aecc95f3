/*
 * Converts compound groups into lightweight results by copying each group's mass, retention time
 * and polarity, plus its name and formula only when the group reports a value for them. Each
 * group's peaks are then copied in ascending m/z order and numbered into clusters, where each run
 * of neighbouring peaks with the same ion species shares one cluster ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class LwCpdResultFactory
    {
        public IList<LwCpdResult> ConvertToLightWeightCpdResult(List<ICompoundGroup> compoundGroups)
        {
            IList<LwCpdResult> lwResults = new List<LwCpdResult>();

            // A null input gives an empty list, not null.
            if (compoundGroups != null)
            {
                foreach (ICompoundGroup cpdGrp in compoundGroups)
                {                   
                    LwCpdResult aResult = new LwCpdResult();
                    
                    aResult.Mass = cpdGrp.TargetMass;
                    aResult.RetentionTime = cpdGrp.TargetRetentionTime;
                    
                    if (cpdGrp.HasValue(ResultAttribute.CompoundName))
                        aResult.CompoundName = cpdGrp.CompoundName;

                    if (cpdGrp.HasValue(ResultAttribute.Formula))
                        aResult.CompoundFormula = cpdGrp.CompoundGroupFormula;

                    aResult.IonPolarity = cpdGrp.IonPolarity;

                    if (aResult.MsPeakList == null)
                        aResult.MsPeakList = new LwMsPeakList();

                    // The ascending sort matters because cluster IDs follow runs of neighbouring
                    // peaks, so a different order would give different clusters.
                    IEnumerable<IMsPeak> orderedcpdPeakList = from peak in cpdGrp.PeakList orderby peak.CenterX ascending select peak;

                    short clusterId = 1;
                    string tempSpecies = string.Empty;

                    foreach (IMsPeak msPeak in orderedcpdPeakList)
                    {
                        ILwMsPeak aMsPeak = new LwMsPeak();

                        // The ID goes up only when the species differs from the previous peak's
                        // species, and the empty start value keeps the first peak at 1. For
                        // example, species A, A, B, A give clusters 1, 1, 2, 3.
                        if (tempSpecies != string.Empty && tempSpecies != msPeak.IonSpecies)
                            clusterId = (short)(clusterId + 1);

                        tempSpecies = msPeak.IonSpecies;

                        aMsPeak.ClusterId = clusterId;
                        aMsPeak.ApexY = (float)msPeak.Height;
                        aMsPeak.CenterX = msPeak.CenterX;
                        aMsPeak.EndIndex = msPeak.EndIndex;
                        aMsPeak.Height = msPeak.Height;
                        aMsPeak.IonSpecies = msPeak.IonSpecies;
                        aMsPeak.StartIndex = msPeak.StartIndex;

                        if (msPeak.SaturationWarning)
                            aMsPeak.Warning = LwPeakWarning.SaturationWarning;

                        aMsPeak.XIsMz = true;
                        // Convert.ToInt16 throws OverflowException if the charge state is outside
                        // the range of a short.
                        aMsPeak.Z = System.Convert.ToInt16(msPeak.ChargeState);

                        aResult.MsPeakList.Add(aMsPeak);
                    }

                    lwResults.Add(aResult);
                }
            }
            return lwResults;
        }
    }
}
