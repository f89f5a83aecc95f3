using System;
using System.Collections.Generic;
using System.Globalization;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Integration;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A factory class for constructing IonSpeciesTargets. Every effort is made to compute peak positions precisely,
    /// but these are for informational display only, not computations.
    /// </summary>
    public class IonSpeciesTargetFactory
    {
        #region Public methods
        public IonSpeciesTargetFactory()
        {
        }
        public List<IonSpeciesTarget> IonTargets(string formula, IPSetProbableSpecies psetSpecies)
        {
            Molecule tryMol = Molecule.Parse(formula);
            // Uses the lowest-isotope mass of the formula in place of a neutral mass.
            double minMass= tryMol.LowestIsotopeMass;
            return FormSearchSpeciesList(psetSpecies.IonPolarity, minMass, formula, psetSpecies);
        }

        public List<IonSpeciesTarget> IonTargets(double neutralMass, IPSetProbableSpecies psetSpecies)
        {
            // An empty formula makes AppendNeutralLossSpecies add every active neutral loss to
            // every species with no composition check.
            string neutralFormula= String.Empty;
            return FormSearchSpeciesList(psetSpecies.IonPolarity, neutralMass, neutralFormula, psetSpecies);
        }
        /// <summary>
        /// Generate ion species targets from a peak list, grouping the peaks by ion species and charge state
        /// and normalizing their heights by the total abundance.
        /// </summary>
        /// <param name="pkList"></param>
        /// <returns> A list of IonSpecieTargets for the peak list</returns>
        public List<IonSpeciesTarget> IonTargets(IMsPeakList pkList)
        {
            double totalAbund= 0;
            int j;
            IMsPeak msPk;
            for (j= 0; j < pkList.Count; j++)
            {
                msPk= pkList[j] as IMsPeak;
                totalAbund+= msPk.Height;
            }
            // Stops a division by zero; with all heights zero the normalized heights stay zero.
            if (totalAbund <= 0) totalAbund= 1; // to minimzedivizion error


            Dictionary<KeyValuePair<string, int>, IonSpeciesTarget> issDict= new Dictionary<KeyValuePair<string, int>, IonSpeciesTarget>();
            int i;

            for (i= 0; i < pkList.Count; i++)
            {
                IMsPeak thisPeak = pkList[i] as IMsPeak;
                IonSpeciesTarget issTgt;
                // Peaks are grouped by the pair of species name and charge, so one species at two
                // charges makes two targets.
                KeyValuePair<string, int> issPair= new KeyValuePair<string,int>(thisPeak.IonSpecies,thisPeak.ChargeState );

                if (issDict.ContainsKey(issPair))
                {
                    issTgt = issDict[issPair];
                }
                else
                {
                    issTgt= new IonSpeciesTarget();
                    issDict.Add(issPair, issTgt);
                    issTgt.PredictedPeaks.Clear();
                }

                // Height is a fraction of total abundance; peaks of 300 and 700 give 0.3 and 0.7.
                // The mz is stored as an absolute value.
                SpectralPeak sp= new SpectralPeak(Math.Abs(thisPeak.CenterX), (float)(thisPeak.Height / totalAbund));
                issTgt.PredictedPeaks.Add(sp);
            }
            return PackageIonSpeciesTargets(issDict);
        }

        public List<IonSpeciesTarget> IonTargets(ILwMsPeakList pkList)
        {
            double totalAbund= 0;
            int j;
            ILwMsPeak msPk;
            for (j= 0; j < pkList.Count; j++)
            {
                msPk= pkList[j];
                totalAbund+= msPk.Height;
            }
            if (totalAbund <= 0) totalAbund= 1; // to minimzedivizion error


            Dictionary<KeyValuePair<string, int>, IonSpeciesTarget> issDict= new Dictionary<KeyValuePair<string, int>, IonSpeciesTarget>();
            int i;

            for (i= 0; i < pkList.Count; i++)
            {
                ILwMsPeak thisMsPk = pkList[i];
                IonSpeciesTarget issTgt;
                // Z is cast to int, dropping any fraction.
                KeyValuePair<string, int> issPair= new KeyValuePair<string,int>(thisMsPk.IonSpecies,(int) thisMsPk.Z );

                if (issDict.ContainsKey(issPair))
                {
                    issTgt = issDict[issPair];
                }
                else
                {
                    issTgt= new IonSpeciesTarget();
                    issDict.Add(issPair, issTgt);
                    issTgt.PredictedPeaks.Clear();
                }

                SpectralPeak sp= new SpectralPeak(Math.Abs(thisMsPk.CenterX), (float)(thisMsPk.Height / totalAbund));
                issTgt.PredictedPeaks.Add(sp);
            }
            return PackageIonSpeciesTargets(issDict);
        }
        #endregion
        #region Private methods
        static private List<IonSpeciesTarget> PackageIonSpeciesTargets(Dictionary<KeyValuePair<string,int>, IonSpeciesTarget> issDict)
        {
            List<IonSpeciesTarget> issList= new List<IonSpeciesTarget>();

            IonSpeciesTarget ist;
            foreach (KeyValuePair<string, int> issPair in issDict.Keys)
            {
                ist= issDict[issPair];
                ist.SpeciesString= issPair.Key;
                ist.Z= issPair.Value ;

                //
                // to handle  [4M-3H]-3 type ions
                //
                ISpeciesDefinition isd= SpeciesDefinition.Parse(issPair.Key);
                if (isd!= null)
                {
                    if (Math.Abs(isd.ElectronCount) > 1)
                    {
                        // The tolerance multiplier is divided by the charge and multiplied by the
                        // multimer count; [4M-3H]-3 gives 1 / 3 * 4, about 1.33.
                        ist.AbsMzToleranceMultiplier /= Math.Abs(isd.ElectronCount);
                    }
                    if (isd.BaseCount>1)
                    {
                        ist.AbsMzToleranceMultiplier *= isd.BaseCount;
                    }

                }


                if (ist.PredictedPeaks.Count > 0)
                {
                    double minMz = double.MaxValue, baseMz= double.MaxValue;
                    double maxAbund= double.MinValue;
                    foreach (SpectralPeak sp in ist.PredictedPeaks)
                    {
                        if (sp.CentroidMZ < minMz)
                            minMz = sp.CentroidMZ;
                        // BaseMz is the mz of the tallest peak, the first one on ties; LowestMz is
                        // the smallest mz.
                        if (sp.Height > maxAbund) { maxAbund= sp.Height; baseMz= sp.CentroidMZ; }
                    }
                    ist.BaseMz = baseMz;
                    ist.LowestMz = minMz;
                }
                issList.Add(ist);
            }

            return issList;
        }
        /// <summary>
        /// Creates ISSs from the cross product of the ion names, the  chargeState Range, the ChargeCarriers, 
        ///     the ElectronMultiplier flags
        /// </summary>
        /// <returns></returns>
        private List<IonSpeciesTarget> FormSearchSpeciesList(IonPolarity polarity, double neutralMass, string neutralFormula, IPSetProbableSpecies pset)
        {
            #region epilog
            // Sign of the charge: -1 for negative polarity, +1 for all others.
            int polarityFactor = polarity == IonPolarity.Negative ? -1 : 1;
            List<IonSpeciesTarget> targetList = null;

            // upto +5 / -5 (controlled by IPSetProbableSpecies)
            IRange cs = pset.ChargeStateRange;
            // 2M+2H, M+2H, M+3H, M+4H, M+5H
            //  2M-2H, M-H, M-2H, M-3H,M-5H
            ICoreList<ISpeciesDefinition> csrs = pset.ChargeCarriers;


            // All active NLs in order as represented in psetspecies - this is what psetps mtds make available
            ICoreList<ISpeciesDefinition> neutralLosses = pset.NeutralLosses;

            bool includeDimers = pset.IncludeDimers;
            bool includeTrimers = pset.IncludeTrimers;

            // These are candidates for +2h contributed by the preset dataset for ions over the range -5 - -1 and 1-5
            List<SpeciesDefinition> psomer = new List<SpeciesDefinition>();

            foreach (ISpeciesDefinition ipsid in csrs)
            {
                if (ipsid.Active)
                {
                    SpeciesDefinition psom = new SpeciesDefinition(ipsid);
                    psomer.Add(psom);
                }
            }
            #endregion
            #region 0mers

            List<ISpeciesDefinition> zeroSpecs = new List<ISpeciesDefinition>();
            foreach (SpeciesDefinition pom in psomer)
            {
                // Every active carrier gets one species for each charge in the range, ends
                // included; the range's doubles are cut to int.
                for (int z = (int)cs.Start; z <= (int)cs.End; z++)
                {
                    ISpeciesDefinition zeroSpec = new SpeciesDefinition(pom);
                    switch (zeroSpec.SpeciesType)
                    {
                        case SpeciesType.ProtonMultimer:
                            // Adduct case, (M + nH)+n
                            zeroSpec.ModifierCount = z;
                            break;
                        case SpeciesType.ProtonRemover:
                            //  Loss case, (M-nH)-n
                            zeroSpec.ModifierCount = -z;
                            break;
                        case SpeciesType.NaturalCharge:
                            // Natural charge - (M)+n or (M)-n
                            zeroSpec.ModifierCount = 0;
                            break;
                        default:
                            // Only the three carrier types are handled; any other type throws.
                            throw new Exception("Unexpected SpeciesType = " + zeroSpec.SpeciesType.ToString());

                    }

                    zeroSpec.BaseCount = 1;
                    // ElectronCount is the negative of the signed charge; z=2 positive gives -2,
                    // and Z is later read back as -ElectronCount.
                    zeroSpec.ElectronCount = (-z) * polarityFactor;
                    zeroSpecs.Add(zeroSpec);

                }
            }

            #endregion
            #region nmers
            // Appends to the current list the desired maximum N-mer ions for each enabled species in it 
            // [=> no multimers if N=1].                
            // Just saturate at N-specific count for each Z.

            // 1a.   Add dimer (2M) contributions 
            List<uint> Multimers = new List<uint>();
            if (includeDimers)
            {
                Multimers.Add(2);
            }
            if (includeTrimers)
            {
                Multimers.Add(3);
            }

            // The multimers copy the carriers unchanged apart from BaseCount, so the charge loop
            // is not applied to them.
            List<ISpeciesDefinition> nmerSpecs = CreateNmerSpecies(Multimers.ToArray(), psomer);

            List<ISpeciesDefinition> allCrossSpeciesList = new List<ISpeciesDefinition>();
            allCrossSpeciesList.AddRange(zeroSpecs);
            allCrossSpeciesList.AddRange(nmerSpecs);
            #endregion
            #region finale
            List<IonSpeciesTarget> neutralIonSpecList = new List<IonSpeciesTarget>();
            foreach (ISpeciesDefinition psid in allCrossSpeciesList)
            {
                IonSpeciesTarget neutralIonSpecTarget = new IonSpeciesTarget();

                neutralIonSpecTarget.SpeciesString = psid.ShorthandSpeciesFormula;

                // Mass of individual species for the whole spec.
                // Get the mz (of the lowest isotope) as a function of species spec + formula by calling an MSCalculator mtd.
                neutralIonSpecTarget.LowestMz = MSCalculator.CalculateLowestIsotopeMZ(neutralMass, psid);
                // In this formulation, ISS mz is monoisotopic for the fragment
                neutralIonSpecTarget.BaseMz = neutralIonSpecTarget.LowestMz;
                // The ion's signed charge comes from ElectronCount with its sign flipped.
                neutralIonSpecTarget.Z = -psid.ElectronCount;

                // to handle [4M-3H]-3
                if (Math.Abs(psid.ElectronCount) > 1)
                {
                    neutralIonSpecTarget.AbsMzToleranceMultiplier /= Math.Abs(psid.ElectronCount);
                }
                if (psid.BaseCount > 1)
                {
                    neutralIonSpecTarget.AbsMzToleranceMultiplier *= psid.BaseCount;
                }

                neutralIonSpecList.Add(neutralIonSpecTarget);
            }

            // Neutral-loss species come only from the base species list, so a species never takes
            // two losses.
            targetList = AppendNeutralLossSpecies(neutralFormula, neutralLosses, neutralIonSpecList);
#endregion
            // Sorted here to ensure that subsequent spectral peak computs have maximal spectral band list.
            targetList.Sort(SortByMass);

            return targetList;

        }
        /// <summary>
        /// create nmer's out of the base enabled specs - we generat. nmer contributions to the mass spectr only as (2M+2H)+2, (2M-H)-1, 
        ///   (2M-2H)-2, not as the more traditional notation (M+2H)+2, etc.
        /// </summary>
        /// <param name="multimers"></param>
        /// <param name="simpleList"></param>
        /// <returns></returns>
        private List<ISpeciesDefinition> CreateNmerSpecies(uint[] multimers, List<SpeciesDefinition> simpleList)
        {
            List<ISpeciesDefinition> nmerSpecs = new List<ISpeciesDefinition>();
            ISpeciesDefinition nmerSpec;
            foreach (uint m in multimers)
            {
                foreach (SpeciesDefinition sd in simpleList)
                {
                    nmerSpec = new SpeciesDefinition(sd);
                    nmerSpec.BaseCount = (int)m;
                    nmerSpecs.Add(nmerSpec);
                }
            }
            return nmerSpecs;
        }
        /// <summary>
        /// Determines whether the ion species formula of the molecule contains the neutral loss fragment.
        /// </summary>
        /// <param name="moleculeFormula">Formula of the 'molecule' under consideration.</param>
        /// <returns>true if contains neutral...</returns>
        private bool SpeciesIncludesNeutral(string moleculeFormula, string ionSpecies, Molecule neutralLossFragment)
        {
            ISpeciesDefinition ispec = SpeciesDefinition.Parse(ionSpecies);
           
            string ionSpeciesFormula= ispec.MolecularFormula(moleculeFormula);
            Molecule tryMol = Molecule.Parse(ionSpeciesFormula);
            // The subtraction is taken to throw when the species lacks the atoms of the loss; any
            // exception counts as "does not contain".
            try
            {
                // If we can subtract the lossFragment into another moluecule, then the speces includes our target neutal
                tryMol.Add(neutralLossFragment, -1);
                return true;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Batches up the nloss Ion species targets into the param. Ion species.
        /// </summary>
        /// <param name="ssList"></param>
        /// <param name="neutrals"></param>
        /// <returns></returns>
        /// 
        private List<IonSpeciesTarget> AppendNeutralLossSpecies(string formula, ICoreList<ISpeciesDefinition> neutrals, List<IonSpeciesTarget> ssList)
        {

            List<IonSpeciesTarget> rList = new List<IonSpeciesTarget>();

            #region unchanged
            rList.AddRange(ssList);
            string neutralLossFormula;
            Molecule neutralLossMolecule;
            IonSpeciesTarget issTarget;
            foreach (ISpeciesDefinition nld in neutrals)
            {
                if (nld.Active)
                {
                    neutralLossFormula = nld.NeutralLoss;
                    if (!MSCalculator.FormulaIsValid(neutralLossFormula))
                    {
                        // An invalid active loss formula throws and stops the whole species list
                        // build.
                        throw new System.ArgumentException("'" + neutralLossFormula
                            + "' is not a valid neutral formula.");
                    }
                    neutralLossMolecule = Molecule.Parse(neutralLossFormula);

                    foreach (IonSpeciesTarget speciesTarget in ssList)
                    {
                        bool passFilter = false;
                        #endregion
                        // if the formula is null or empty string, do not care whether includeneutrals, else a neutral has to be preesent in this whole show.
                        if (formula == null || formula == String.Empty)
                        {
                            passFilter = true;
                        }
                        else if (SpeciesIncludesNeutral(formula, speciesTarget.SpeciesString, neutralLossMolecule))
                        {
                            passFilter = true;
                        }
                        #region unchanged
                        if (passFilter)
                        {
                            issTarget = new IonSpeciesTarget();
                            issTarget.SpeciesString = String.Format(CultureInfo.InvariantCulture,
                                "{0}[-{1}]", speciesTarget.SpeciesString, neutralLossFormula);
                            // Loss targets take their mz from the parent minus the monoisotopic
                            // mass of the loss divided by the charge.
                            issTarget.LowestMz = speciesTarget.LowestMz - neutralLossMolecule.MonoisotopicMass / Math.Max(1, Math.Abs(speciesTarget.Z));
                            issTarget.BaseMz = issTarget.LowestMz; // bandments are corrected inside of mscalc method
                            issTarget.AbsMzToleranceMultiplier = speciesTarget.AbsMzToleranceMultiplier; // inherit from parent.
                            issTarget.Z = speciesTarget.Z;
                            rList.Add(issTarget);
                        }
                    }
                }
            }
            #endregion
            return rList;
        }

        private static int SortByMass(IonSpeciesTarget x, IonSpeciesTarget y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    // If x is null and y is null, they're equal. 
                    return 0;
                }
                // If x is null and y is not null, y is greater. 
                return -1;
            }
            else // x is not null
            {
                if (y == null)
                    // ...and y is null, x is greater.
                    return 1;
            }
            // use the lowest mz as the sort criterion
            int result;
            double x2Mz, y2Mz;
            x2Mz = x.LowestMz;
            result = x2Mz.CompareTo(y.LowestMz);
            if (result != 0) return result;

            // ...and if they're equal 
            // compare on mass using the mz of the lowest mass peak in the ISS.
            result= x.LowestMz.CompareTo(y.LowestMz);

            // return result in any case...
            return result;
        }
        #endregion

    }
}
