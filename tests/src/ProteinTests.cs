using System;
using System.IO;
using Agilent.MassSpectrometry.DataAnalysis;
using Xunit;

namespace Tests
{
    // Protein and sequence jobs: chemistry dictionary, digest, sequence matching, coverage, sequence files.
    public class ProteinTests
    {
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
