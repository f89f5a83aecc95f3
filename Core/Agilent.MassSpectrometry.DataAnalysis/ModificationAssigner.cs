using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Name is the sort key and the test for repeated modifications. ApplicableAminoAcids holds
    /// residue letters plus '^' for the N-terminus and '$' for the C-terminus.
    /// </summary>
    public class MSMSPredictedModification
    {
        internal string Name;

        internal ICollection<char> ApplicableAminoAcids;

        public MSMSPredictedModification(string name, ICollection<char> applicableAminoAcids)
        {
            this.Name = name;
            this.ApplicableAminoAcids = applicableAminoAcids;
        }
    }

    /// <summary>
    /// Lists every way to place each predicted modification on its own site, so that no two
    /// modifications share one. Sites are 0-based residue indices, with -1 for the N-terminus and
    /// -2 for the C-terminus.
    /// </summary>
    public class ModificationAssigner
    {
        MSMSPredictedModification[] m_sortedModifications;

        int[] m_orginalModificationOrder;

        List<short>[] m_applicableSites;

        /// <summary>
        /// Result
        /// Each item in List is an array of short, 
        /// where each element in the array is site for
        /// the modification corresponding to this index.
        /// </summary>
        List<short[]> m_result = new List<short[]>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="modifications"></param>
        public ModificationAssigner(IList<MSMSPredictedModification> modifications)
        {
            int modificationCount = modifications.Count;
            string[] originalNames = new string[modificationCount];
            string[] sortedNames = new string[modificationCount];
            m_sortedModifications = new MSMSPredictedModification[modificationCount];
            m_orginalModificationOrder = new int[modificationCount];
            m_applicableSites = new List<short>[modificationCount];
            
            //Clear the results.
            m_result = new List<short[]>();

            //Sort the list of modiciations based on name,
            //because the output result shall be like
            //"Mod_1[da+s45],2 Mod_2[de1-db3]"
            for (int i = 0; i < modificationCount; i++)
            {
                MSMSPredictedModification currentMod = modifications[i];

                string name = currentMod.Name;

                originalNames[i] = name;
                sortedNames[i] = name;
                m_sortedModifications[i] = currentMod;
                m_orginalModificationOrder[i] = i;
            }
            // Sorting by name puts modifications with equal names next to each other, which the
            // duplicate check in ConstructAssignments relies on. Array.Sort is unstable, so equal
            // names may come out in any relative order.
            Array.Sort(sortedNames, m_sortedModifications);
            // This is sorted by the same name keys as the line above, so
            // m_orginalModificationOrder[i] is meant to give the caller's index for sorted slot i.
            // The result conversion in GetAssignments uses it that way.
            Array.Sort(originalNames, m_orginalModificationOrder);
        }

        /// <summary>
        /// Get the modification assignments. 
        /// </summary>
        /// <param name="sequence"></param>
        /// <param name="occupiedSites">
        /// The sites that are occupied by other Modification which occurs
        /// once and are not predicted
        /// </param>
        /// <param name="isNTermOccupide"></param>
        /// <param name="isCTermOccupide"></param>
        /// <returns></returns>
        public IList<IList<short>> GetAssignments
            (IList<char> sequence, IList<short> occupiedSites,
            bool isNTermOccupide, bool isCTermOccupide)
        {

            int modificationCount = m_sortedModifications.Length;
            // Sites are stored as short, so every index below seqLength must fit in one. Longer
            // sequences are rejected before any cast.
            int seqLength = sequence.Count;

            // site of all modification should not exceed short's capacity:
            if (seqLength >= short.MaxValue)
            {
                throw new Exception();
            }
            //Precalculate the sites that are applicable for each modifications:
            for (int i = 0; i < modificationCount; i++)
            {
                List<short> applicableSites = new List<short>();
                MSMSPredictedModification modification = m_sortedModifications[i];
                ICollection<char> applicableAA = modification.ApplicableAminoAcids;
                for (int j = 0; j < seqLength; j++)
                {
                    // occupiedSites is skipped when it is empty, so the only test is whether the
                    // residue letter applies.
                    if (occupiedSites.Count > 0)
                    {
                        if (!occupiedSites.Contains((short)j) && applicableAA.Contains(sequence[j]))
                        {
                            applicableSites.Add((short)j);
                        }
                    }
                    else
                    {
                        if (applicableAA.Contains(sequence[j]))
                        {
                            applicableSites.Add((short)j);
                        }
                    }
                }
                // Terminal sites are added after the residues, so -1 and -2 come last in each site
                // list.
                if (applicableAA.Contains('^') && !isNTermOccupide)
                {
                    applicableSites.Add((short)-1);
                }
                if (applicableAA.Contains('$') && !isCTermOccupide)
                {
                    applicableSites.Add((short)-2);
                }
                // Distinct keeps first-seen order, so each list stays ascending over residues with
                // terminals at the end. If a modification has no applicable site, the list is
                // empty and there are no assignments at all.
                m_applicableSites[i] = applicableSites.Distinct().ToList<short>();
            }

            //Clear the results
            m_result.Clear();

            //Since M1[4,5,6], M2[3,4,5], M3[1,2] can be M1[4],M2[3],M3[1],2 or
            //M1[4],M2[5],M3[1],2 or M1[5],M2[4],M3[2] etc., the assignment in
            //this stage doesn't sort the results, the results will be sorted later
            ConstructAssignments(null, 0);

            //Convert List<short[]> to IList<IList<short>>
            IList<IList<short>> assignment;
            int count = m_result.Count;
            short[][] result = new short[count][];
            IList<short[]> assignments = m_result;
            for (int j = 0; j < count; j++)
            {
                // Each row is put back in the caller's order. For example, with caller names B, A,
                // sorted slot 0 (A) is written to caller index 1.
                result[j] = new short[modificationCount];
                for (int i = 0; i < modificationCount; i++)
                {
                    result[j][m_orginalModificationOrder[i]] = assignments[j][i];
                }
            }
            assignment = result;
            // A fresh list is made so the returned arrays are not shared with the next call.
            m_result = new List<short[]>();
            return assignment;
        }

        /// <summary>
        /// This builds the assignments one modification per level. Each level adds the site for
        /// sorted index modificationIndex to every partial row. When there are no modifications,
        /// index 0 does not exist, so this call fails.
        /// </summary>
        void ConstructAssignments(IList<short[]> collection, int modificationIndex)
        {
            IList<short> sites = m_applicableSites[modificationIndex];
            int applicableSiteCount = sites.Count;
            int modificationCount = m_sortedModifications.Length;
            
            if (modificationIndex == 0)
            {
                collection = new List<short[]>(applicableSiteCount);
                for (int i = 0; i < applicableSiteCount; i++)
                {
                    short[] value = new short[modificationCount];
                    value[0] = sites[i];
                    for (int j = 1; j < modificationCount; j++)
                    {
                        // -3 fills slots that are not assigned yet. It cannot be mistaken for a
                        // residue or terminal site.
                        value[j] = -3;
                    }
                    collection.Add(value);
                }
            }
            else
            {
                List<short[]> currentResult = new List<short[]>();
                bool isSameAsPreviousModification =
                    m_sortedModifications[modificationIndex].
                        Name == m_sortedModifications[modificationIndex - 1].Name;

                //Append all the solutions obtained from the last Collections
                //corresponding to the modiciations from 1 to m-1
                foreach (var existingCollection in collection)
                {
                    //Take the site from the sites corresponding
                    //to the mth modifications for each 
                    //solution, we will generate a new solution with
                    //mth modifications element set to the site
                    foreach (short site in sites)
                    {
                        // When two modifications have the same name, their sites must be strictly
                        // increasing so that swapped duplicates are counted only once. The
                        // comparison is on the raw short value, so the terminal codes -1 and -2
                        // rank below every residue here.
                        if (isSameAsPreviousModification &&
                            site <= existingCollection[modificationIndex - 1])
                        {
                            //The site must be bigger than the previous mod's index that of same name
                            continue;
                        }
                        bool isRepeated = false;
                        short[] newCollectionElement = new short[modificationCount];
                        // The loop stops copying at the first clash, but that partial row is then
                        // thrown away.
                        for (int i = 0; i < modificationIndex; i++)
                        {
                            if (existingCollection[i] == site)
                            {
                                isRepeated = true;
                                break;
                            }
                            newCollectionElement[i] = existingCollection[i];
                        }
                        if (!isRepeated == true)
                        {
                            newCollectionElement[modificationIndex] = site;
                            currentResult.Add(newCollectionElement);
                        }
                    }
                }
                collection = currentResult;
            }
            // At the last modification every row is complete, with no -3 left, and is added to the
            // result.
            if (modificationIndex == modificationCount - 1)
            {
                //We have tried all the sites,
                m_result.AddRange(collection);
            }
            else
            {
                ConstructAssignments(collection, modificationIndex + 1);
            }
        }
    }
}
