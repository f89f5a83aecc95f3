using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;
using Agilent.ProteinTools.PeptideServer;
using Xunit;

namespace Tests
{
    // Protein and sequence jobs: chemistry dictionary, digest, sequence matching, coverage, sequence files.
    public class ProteinTests
    {
        // A short protein: trypsin cuts after K and R, but not before P (the K of "SKP").
        const string Protein = "GASKPLLRTWEKGGR";

        static SequenceInformation ProteinInfo(long missedCleavages)
        {
            SequenceInformation info = new SequenceInformation();
            info.SequenceName = "Test protein";
            info.SequenceType = SequenceType.ProteinDigest;
            info.Chains = new[] { "A" };
            info.Sequences = new[] { Protein };
            info.Reagents = new[] { "Trypsin" };
            info.SequenceMissedCleavage = missedCleavages;
            return info;
        }

        static List<string> Peptides(DigestInformationCollection digest)
        {
            return digest.Cast<DigestInformation>().Select(d => d.Locations[0].SubSequence).OrderBy(p => p, StringComparer.Ordinal).ToList();
        }

        [Fact]
        public void TrypticDigestGivesThePeptidesWithOneMissedCleavageWhereAllowed()
        {
            Assert.Equal(new[] { "GASKPLLR", "GGR", "TWEK" }, Peptides(new ProteinDigest(ProteinInfo(0)).Digest()));
            DigestInformationCollection digest = new ProteinDigest(ProteinInfo(1)).Digest();
            Assert.Equal(new[] { "GASKPLLR", "GASKPLLRTWEK", "GGR", "TWEK", "TWEKGGR" }, Peptides(digest));

            // Each peptide's mass is its residues plus water (H at the N terminus, OH at the C terminus).
            DigestInformation twek = digest.Cast<DigestInformation>().Single(d => d.Locations[0].SubSequence == "TWEK");
            double mono, avg, apex;
            Assert.True(ChemDataDictionaryStore.Dictionary.GetFormulaMass("C26H38N6O8", out mono, out avg, out apex));
            Assert.Equal(mono, twek.TargetMass, 4);
            Assert.Equal(562.2751, twek.TargetMass, 3);
        }

        [Fact]
        public void CustomModificationSavedInTheDictionaryIsThereAfterReload()
        {
            string customFile = ChemDataDictionary.CustomFilePath;
            try
            {
                ChemDataDictionary dictionary = new ChemDataDictionary();
                dictionary.AddModification(new Modification("Test sulfation", "", "SO3", "Y", 0, 0, E_ITEMTYPE.Custom, false, ""));
                Assert.Throws<ArgumentException>(() => dictionary.AddModification(new Modification("Oxidation", "", "O", "W", 0, 0, E_ITEMTYPE.Custom, false, "")));
                dictionary.SaveCustomDataDictionary();

                ChemDataDictionary reloaded = new ChemDataDictionary();
                IModification sulfation = reloaded.GetModification("Test sulfation");
                Assert.NotNull(sulfation);
                Assert.Equal(E_ITEMTYPE.Custom, sulfation.ModificationType);
                Assert.Equal(79.95682, sulfation.ModificationDeltaMass, 4);
                Assert.Contains("Test sulfation", reloaded.GetModsOfAA("Y"));
                // The preset items are read as they were.
                Assert.Equal(15.99491, reloaded.GetModification("Oxidation").ModificationDeltaMass, 4);
                Assert.Equal(E_ITEMTYPE.Preset, reloaded.GetReagent("Trypsin").ReagentType);

                reloaded.DeleteModification("Test sulfation");
                reloaded.SaveCustomDataDictionary();
                Assert.Null(new ChemDataDictionary().GetModification("Test sulfation"));
            }
            finally
            {
                File.Delete(customFile);
            }
        }
    }
}
