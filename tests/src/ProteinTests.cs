/*
 * Tests the protein tools through their own classes: digesting a sequence with its reagent, the
 * targets built for point mutations and repeated residues, matching compound masses to a digest
 * and the coverage that follows, reading and writing sequence files, and the panels and dictionary
 * editor that edit sequences. ProteinInfo and DigestDefinition describe the same trypsin digest of
 * Protein, one as SequenceInformation for the digester and one as a parameter set for the matcher,
 * the search and the panels. PeptideMass gives the expected monoisotopic masses that the
 * assertions compare with. Tests that add rows to the shared chemistry dictionary, or write files,
 * undo this in a finally block, so a failing assertion still leaves both as they were. Panel tests
 * show the control on a form before handing it parameter sets, then reach its inner controls by
 * field name, as a click or keystroke would.
 */
extern alias p1;

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.SequenceAndModProfileSelection;
using Agilent.ProteinTools.DataDictionary_Sequence;
using Agilent.ProteinTools.PeptideServer;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace Tests
{
    // Protein and sequence jobs: chemistry dictionary, digest, sequence matching, coverage, sequence files.
    public class ProteinTests
    {
        // A short protein: trypsin cuts after K and R, but not before P (the K of "SKP").
        const string Protein = "GASKPLLRTWEKGGR";

        /// <summary>
        /// Describes Protein as one chain "A" for a trypsin digest. missedCleavages is how many
        /// skipped cleavage sites one peptide may span: 0 gives only the pieces between sites, and
        /// 1 adds each pair of neighbouring pieces joined.
        /// </summary>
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

        /// <summary>
        /// Takes the subsequence of each entry's first location and sorts ordinally, so the
        /// assertions hold whatever order the digester returns; an entry spanning several locations
        /// shows only its first piece.
        /// </summary>
        static List<string> Peptides(DigestInformationCollection digest)
        {
            return digest.Cast<DigestInformation>().Select(d => d.Locations[0].SubSequence).OrderBy(p => p, StringComparer.Ordinal).ToList();
        }

        [Fact]
        public void TrypticDigestGivesThePeptidesWithOneMissedCleavageWhereAllowed()
        {
            // With no missed cleavage, Protein splits after R8 and K12 only, because K4 stands
            // before P5. That gives residues 1-8, 9-12 and 13-15.
            Assert.Equal(new[] { "GASKPLLR", "GGR", "TWEK" }, Peptides(new ProteinDigest(ProteinInfo(0)).Digest()));
            DigestInformationCollection digest = new ProteinDigest(ProteinInfo(1)).Digest();
            // One missed cleavage adds the joins of neighbours, GASKPLLR+TWEK and TWEK+GGR.
            // Ordinal sorting puts GASKPLLR before GASKPLLRTWEK because it is a prefix of it.
            Assert.Equal(new[] { "GASKPLLR", "GASKPLLRTWEK", "GGR", "TWEK", "TWEKGGR" }, Peptides(digest));

            // Each peptide's mass is its residues plus water (H at the N terminus, OH at the C terminus).
            DigestInformation twek = digest.Cast<DigestInformation>().Single(d => d.Locations[0].SubSequence == "TWEK");
            double mono, avg, apex;
            // Worked formula: T C4H7NO2, W C11H10N2O, E C5H7NO3 and K C6H12N2O sum to C26H36N6O7,
            // and water makes C26H38N6O8. The dictionary's mass for it must equal the digest's
            // TargetMass to 4 decimals.
            Assert.True(ChemDataDictionaryStore.Dictionary.GetFormulaMass("C26H38N6O8", out mono, out avg, out apex));
            Assert.Equal(mono, twek.TargetMass, 4);
            // Also pinned to a fixed number, so element masses that shifted in both places would
            // still fail here although the line above agrees.
            Assert.Equal(562.2751, twek.TargetMass, 3);
        }

        [Fact]
        public void EachDigesterDigestsItsOwnSequence()
        {
            // A digester made before another one still digests its own sequence.
            ProteinDigest first = new ProteinDigest(ProteinInfo(0));
            // Built and dropped at once. If it overwrote state that the first digester reads, the
            // first digest would show the two longer one-missed-cleavage peptides.
            new ProteinDigest(ProteinInfo(1));
            Assert.Equal(new[] { "GASKPLLR", "GGR", "TWEK" }, Peptides(first.Digest()));
        }

        [Fact]
        public void PredictedModificationsInsertedIntoAnEmptyListAndAtItsEndAreKept()
        {
            // A fresh DigestInformation's collection, which starts empty.
            ModificationCollection mods = new DigestInformation().PredictedModificationCollection;
            Modification oxidation = (Modification)ChemDataDictionaryStore.Dictionary.GetModification("Oxidation");
            Modification phospho = (Modification)ChemDataDictionaryStore.Dictionary.GetModification("Phosphorylation");
            Modification methyl = (Modification)ChemDataDictionaryStore.Dictionary.GetModification("Methylation");

            // Index 0 of an empty list.
            mods.Insert(0, oxidation);
            // Index 1 equals Count here, so this is an insert at the end.
            mods.Insert(1, phospho);
            // A front insert: the expected order is methyl, oxidation, phospho.
            mods.Insert(0, methyl);

            Assert.Equal(new[] { methyl, oxidation, phospho }, mods.Cast<Modification>());

            // The sequence's collections insert into an empty list and at its end alike.
            SequenceModificationCollection sequenceMods = new SequenceModificationCollection();
            // The same two cases on the sequence's own collection: index 0 when empty, then index
            // 1 at its end.
            sequenceMods.Insert(0, new SequenceModification("Oxidation", "A2", false));
            sequenceMods.Insert(1, new SequenceModification("Phosphorylation", "A3", false));
            Assert.Equal(new[] { "Oxidation", "Phosphorylation" }, sequenceMods.Cast<SequenceModification>().Select(m => m.ModificationName));
            SequenceInformationCollection sequences = new SequenceInformationCollection();
            // For each of these three collections, one insert at index 0 into an empty list must
            // give Count 1.
            sequences.Insert(0, ProteinInfo(0));
            CompoundInformationCollection compounds = new CompoundInformationCollection();
            compounds.Insert(0, new CompoundInformation());
            DigestLocationCollection locations = new DigestLocationCollection();
            locations.Insert(0, new DigestSeqLocation());
            Assert.Equal(new[] { 1, 1, 1 }, new[] { sequences.Count, compounds.Count, locations.Count });
        }

        [Fact]
        public void PointMutationOfTheOnlyInterChainLinkGivesEachPieceWithItsMutatedMass()
        {
            // Two chains held together by one disulfide; mutating either cysteine breaks it.
            SequenceInformation info = ProteinInfo(0);
            info.Chains = new[] { "A", "B" };
            // Chain A is GCAR and chain B is WCEK; each has its cysteine at position 2, and the
            // two are joined at A2 and B2.
            info.Sequences = new[] { "GCAR", "WCEK" };
            info.Links = new SequenceLinkCollection();
            info.Links.Add(new SequenceLinks("Disulfide", "A2", "B2"));
            DigestInformationCollection digest = new DigestInformationCollection();
            // Only the linked entry, with one location per chain, is kept as input, so every
            // target comes from breaking that link.
            digest.Add(new ProteinDigest(info).Digest().Cast<DigestInformation>().Single(d => d.Locations.Count == 2));
            DataTable mutations = ChemDataDictionaryStore.Dictionary.GetDataDictionary().Tables[ChemDataDictionary.DNAMutationTable];
            // Adds C→S to the mutation table of the dictionary shared through
            // ChemDataDictionaryStore; the finally block removes it so later tests see the table
            // unchanged.
            DataRow mutation = mutations.Rows.Add("C", "S", "Custom");
            try
            {
                DigestInformationCollection targets;
                new PeptideMatch().GetDNAMutationTargetList(digest, out targets);

                // Mutating A2 gives GSAR plus an intact WCEK, and mutating B2 gives GCAR plus
                // WSEK: four free peptides. Both sides are rounded to 4 decimals and sorted, so
                // target order doesn't matter.
                Assert.Equal(new[] { "GCAR", "GSAR", "WCEK", "WSEK" }.Select(p => Math.Round(PeptideMass(p), 4)).OrderBy(m => m),
                    targets.Cast<DigestInformation>().Select(t => Math.Round(t.TargetMass, 4)).OrderBy(m => m));
            }
            finally
            {
                mutations.Rows.Remove(mutation);
            }
        }

        [Fact]
        public void EachPointMutationOfAModifiedResidueDropsTheModificationFromItsOwnTargetOnly()
        {
            // An oxidised methionine that may mutate to I or to V: each mutant loses the oxidation, the digest keeps it.
            SequenceInformation info = ProteinInfo(0);
            info.Sequences = new[] { "GMAR" };
            // Oxidation on the methionine at A2 of GMAR.
            info.Modifications.Add(new SequenceModification("Oxidation", "A2", false));
            DigestInformationCollection digest = new ProteinDigest(info).Digest();
            DataTable mutations = ChemDataDictionaryStore.Dictionary.GetDataDictionary().Tables[ChemDataDictionary.DNAMutationTable];
            // Two mutations of the same residue, each becoming its own target.
            DataRow[] mutation = { mutations.Rows.Add("M", "I", "Custom"), mutations.Rows.Add("M", "V", "Custom") };
            try
            {
                DigestInformationCollection targets;
                new PeptideMatch().GetDNAMutationTargetList(digest, out targets);

                // Neither target carries the oxidation's mass: each equals its plain mutant. The
                // two are compared unsorted, in the order the rows were added.
                Assert.Equal(new[] { "GIAR", "GVAR" }.Select(p => Math.Round(PeptideMass(p), 4)),
                    targets.Cast<DigestInformation>().Select(t => Math.Round(t.TargetMass, 4)));
                // The source digest entry still holds its one oxidation, so building the targets
                // must not take it off the entry.
                Assert.Equal(1, digest[0].Modifications.Count);
            }
            finally
            {
                mutations.Rows.Remove(mutation[0]);
                mutations.Rows.Remove(mutation[1]);
            }
        }

        [Fact]
        public void PointMutationBreakingALinkToAChainOfTwoPeptidesKeepsBothPeptidesInTheirPiece()
        {
            // Chain B's two peptides are held together by their own disulfide; the only link to chain A,
            // A2-B2, is given from A and then from B, so that each chain is once the first piece.
            DataTable mutations = ChemDataDictionaryStore.Dictionary.GetDataDictionary().Tables[ChemDataDictionary.DNAMutationTable];
            DataRow mutation = mutations.Rows.Add("C", "S", "Custom");
            try
            {
                // Both pairs are the same A2-B2 link, given in opposite directions.
                foreach (string[] link in new[] { new[] { "A2", "B2" }, new[] { "B2", "A2" } })
                {
                    DigestInformation linked = new DigestInformation();
                    linked.EnzymeName = "Trypsin";
                    linked.Locations.Add(new DigestSeqLocation("A", "GCAR", 1, 4, 0));
                    // B's residues: WCCEK spans 1-5 and TCR spans 6-8, so B3 is the second C of
                    // WCCEK and B7 the C of TCR.
                    linked.Locations.Add(new DigestSeqLocation("B", "WCCEK", 1, 5, 0));
                    linked.Locations.Add(new DigestSeqLocation("B", "TCR", 6, 8, 0));
                    linked.Links.Add(new SequenceLinks("Disulfide", link[0], link[1]));
                    // The link inside chain B that keeps WCCEK and TCR in one piece after A2-B2
                    // breaks.
                    linked.Links.Add(new SequenceLinks("Disulfide", "B3", "B7"));
                    DigestInformationCollection digest = new DigestInformationCollection();
                    digest.Add(linked);
                    DigestInformationCollection targets;
                    // Runs once per link direction; the expected pieces are the same both times.
                    new PeptideMatch().GetDNAMutationTargetList(digest, out targets);

                    // Mutating A2, then B2, each gives its two pieces; only the mutated peptide changes.
                    Assert.Equal(new[] { "GSAR", "WCCEK TCR", "GCAR", "WSCEK TCR" }.OrderBy(p => p, StringComparer.Ordinal),
                        targets.Cast<DigestInformation>().Where(t => t.PredictedModification.EndsWith("Sub-sequence broken"))
                            .Select(t => string.Join(" ", t.Locations.Cast<DigestSeqLocation>().Select(l => l.SubSequence))).OrderBy(p => p, StringComparer.Ordinal));
                }
            }
            finally
            {
                mutations.Rows.Remove(mutation);
            }
        }

        [Fact]
        public void ExtraResidueOnOneChainLeavesAModificationOnAnotherChainAtTheSameIndex()
        {
            // Chain B's methionine 2 is oxidised; a residue repeated on chain A neither copies nor moves it.
            SyntheticInformation intact = new SyntheticInformation();
            // Chain A is GAR, unmodified; chain B is WMK, with its M at B2.
            intact.SyntheticLocations.Add(new SyntheticSeqLocation("A", "GAR"));
            intact.SyntheticLocations.Add(new SyntheticSeqLocation("B", "WMK"));
            intact.Modifications.Add(new SequenceModification("Oxidation", "B2", false));
            SyntheticInformationCollection targets;
            // Builds one target per residue repeated on the synthetic sequence.
            new PeptideMatch().GetExtraAATargetList(intact, out targets);

            // Repeating G, A or R gives three targets whose chain A is no longer GAR. Each one's
            // modification positions, joined with spaces, must read "B2" alone; any other text
            // means the oxidation was copied or moved.
            Assert.Equal(new[] { "B2", "B2", "B2" }, targets.Cast<SyntheticInformation>().Where(t => t.SyntheticLocations[0].SubSequence != "GAR")
                .Select(t => string.Join(" ", t.Modifications.Cast<SequenceModification>().Select(m => m.ModificationPosition))));
        }

        /// <summary>
        /// The parameter-set form of ProteinInfo(0): same sequence, trypsin, no missed cleavage.
        /// </summary>
        static PSetSequenceDefinition DigestDefinition()
        {
            PSetSequenceDefinition definition = new PSetSequenceDefinition();
            definition.Name = "Test protein";
            definition.ProteinSequenceType = SequenceType.ProteinDigest;
            // A new definition already has an element 0 in ChainSequences, which is set in place.
            definition.ChainSequences[0] = Protein;
            definition.Reagents = new CoreList<string>(new[] { "Trypsin" });
            definition.MissedCleavage = 0;
            return definition;
        }

        /// <summary>
        /// Expected monoisotopic mass of a peptide, taken from the formula the dictionary builds
        /// for it as a protein sequence.
        /// </summary>
        static double PeptideMass(string peptide)
        {
            string formula;
            double mono, avg, apex;
            ChemDataDictionaryStore.Dictionary.GetSequenceFormula(SequenceType.Protein, new[] { peptide }, true, out formula);
            ChemDataDictionaryStore.Dictionary.GetFormulaMass(formula, out mono, out avg, out apex);
            return mono;
        }

        [Fact]
        public void MatchingCompoundsOfTwoDigestPeptidesGivesTheirTwoMatchesAndTheirCoverage()
        {
            PSetSequenceDefinition definition = DigestDefinition();
            // Two masses of digest peptides and a third that must match nothing; one compound is
            // made for each.
            double[] masses = { PeptideMass("GASKPLLR"), PeptideMass("GGR"), 1234.5678 };
            IMatchIOElement[] elements = masses.Select(mass =>
            {
                MatchIOElement element = new MatchIOElement();
                element.CpdToMatch = new Compound();
                element.CpdToMatch.Mass = mass;
                return (IMatchIOElement)element;
            }).ToArray();

            SequenceMatcher matcher = new SequenceMatcher();
            matcher.SeqMatchScoring = new PSetSequenceMatchScoring();
            // elements is passed by ref; the matcher fills each element's BioMatchHits and
            // MatchComplete.
            matcher.MatchSequence(definition, new PSetSequenceMatching(), ref elements);

            Assert.Equal("GASKPLLR", elements[0].BioMatchHits.Single().SequenceString);
            Assert.Equal("GGR", elements[1].BioMatchHits.Single().SequenceString);
            Assert.Empty(elements[2].BioMatchHits);
            // MatchComplete holds for the unmatched compound too.
            Assert.All(elements, element => Assert.True(element.MatchComplete));

            // As the match command keeps them: each compound's hits become its sequence match
            // result, its best hit the compound's combined identification.
            foreach (IMatchIOElement element in elements.Where(e => e.BioMatchHits.Count > 0))
            {
                IBioMatchResult result = new BioMatchResult(definition);
                foreach (IBioMatchHit hit in element.BioMatchHits)
                {
                    result.BioMatchHits.Add(hit);
                }
                BioMatchResultList results = new BioMatchResultList();
                results.Add(result);
                element.CpdToMatch.ResultList.Add(results);
                IPSetSequenceDefinition best = null;
                double bestMass = 0;
                ((IBioMatchResultList)results).SuggestBest(ref best, ref bestMass);
                // Runs after the sequence result is in the compound's ResultList, and the compound
                // is handed to it whole.
                element.CpdToMatch.ResultList.Add(new CombineIDResultAlgoPlus().CombineIdResults(element.CpdToMatch, new PSetMergeIDSettings(), new PSetUnits(), true));
            }

            // Only the compounds are passed, so the coverage comes from the results the loop above
            // stored on them; the unmatched third compound adds nothing.
            ISequenceCoverageResults coverage = new CoverageCalculator().CalculateCoverage(definition, elements.Select(e => e.CpdToMatch).ToList());
            // Residues 1-8 and 13-15 of the 15.
            Assert.Equal(new[] { "1-8", "13-15" }, coverage.locations.Cast<DigestSeqLocation>().Select(l => l.SeqStartPosition + "-" + l.SeqEndPosition).OrderBy(l => l.Length).ThenBy(l => l));
            // 11 residues of 15, so 100 × 11 / 15 ≈ 73.333333, compared to 6 decimals.
            Assert.Equal(100.0 * 11 / 15, coverage.percentageCoverage, 6);
        }

        [Fact]
        public void MatchCommandRefusesWithoutTheDeconvolutionLicence()
        {
            // The licence is checked before the selection: no analysis, no program state is needed.
            IUserMessage message;
            object data;
            // A null application and an empty selection: the call must return false, not throw.
            Assert.False(CmdBioMatch.IsCommandAllowed(null, new int[0], out message, out data));
            Assert.Equal(QualMessage.NoDeconvolutionLicense, ((QualUserMessage)message).QualMessageID);
        }

        [Fact]
        public void SubsequenceSearchFindsTheSubsequenceOfTheSearchedMass()
        {
            PSetSubSequenceSearch search = new PSetSubSequenceSearch();
            search.SearchMass = true;
            search.IonType = IonType.SinglePositive;
            search.MassToSearch = new CoreList<double>(new[] { PeptideMass("TWEK") });
            // The first table of the returned set holds one row per hit.
            DataTable hits = new MassSubsequenceSearch().MatchMassSubSequence(DigestDefinition(), search).Tables[0];

            DataRow hit = hits.Rows.Cast<DataRow>().Single();
            Assert.Equal("TWEK", hit["Subsequence"]);
            // TWEK spans residues 9-12 of Protein, counted from 1.
            Assert.Equal(9, hit["PositionFrom"]);
            Assert.Equal(12, hit["PositionTo"]);
        }

        [Fact]
        public void FastaFileWithTwoEntriesImportsTwoSequences()
        {
            string fasta = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".fasta");
            // Entry one's residues run over two lines and end with '*'; entry two is partly
            // lowercase. The expected sequences are MKWVTFISLLR, joined without the '*', and
            // GASKPLLRTWEK in upper case.
            File.WriteAllText(fasta, ">sp|P1|FIRST First protein\nMKWVTF\nISLLR*\n>sp|P2|SECOND Second protein\ngasKPLLRTWEK\n");
            try
            {
                PSetSequenceList list = new PSetSequenceList();
                // Each description line identifies one entry of the file, which the definition
                // then imports.
                foreach (string description in FastaParser.GetDescriptionLines(fasta))
                {
                    SequenceIdentifier identifier = new SequenceIdentifier();
                    identifier.SetByFileNameAndDescriptionLine(fasta, description);
                    PSetSequenceDefinition definition = new PSetSequenceDefinition();
                    definition.ImportSequenceAndModProfile(identifier, new List<ModificationProfileIdentifier>());
                    list.AddNewSequence(definition);
                }

                ICoreList<PSetSequenceDefinition> definitions = list.GetSequenceDefinitions<PSetSequenceDefinition>();
                Assert.Equal(2, definitions.Count);
                // The name is the description line's first word; the text after the space is not
                // part of it.
                Assert.Equal("sp|P1|FIRST", definitions[0].Name);
                Assert.Equal("MKWVTFISLLR", definitions[0].ChainSequences[0]);
                Assert.Equal("sp|P2|SECOND", definitions[1].Name);
                Assert.Equal("GASKPLLRTWEK", definitions[1].ChainSequences[0]);
            }
            finally
            {
                File.Delete(fasta);
            }
        }

        [Fact]
        public void SequenceWithModificationsExportedToPsqImportsBack()
        {
            string psq = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".psq");
            try
            {
                PSetSequenceDefinition definition = DigestDefinition();
                PSetSequenceModification modification = new PSetSequenceModification();
                modification.ModificationName = "Carbamidomethyl";
                // Carbamidomethyl on residue 5 of chain A.
                modification.Position = "A5";
                definition.SetSequenceModifications(new CoreList<PSetSequenceModification>(new[] { modification }));
                definition.CalculateMassAndFormula();
                definition.ExportToPSQ(psq);

                // As the sequence list imports a file.
                SequenceIdentifier identifier = new SequenceIdentifier();
                identifier.SetByFileName(psq);
                PSetSequenceDefinition imported = new PSetSequenceDefinition();
                // Read back through a new identifier and definition, so nothing is shared with the
                // exported one.
                imported.ImportSequenceAndModProfile(identifier, new List<ModificationProfileIdentifier>());
                Assert.Equal(Protein, imported.ChainSequences[0]);
                Assert.Equal(SequenceType.ProteinDigest, imported.ProteinSequenceType);
                Assert.Equal("Trypsin", imported.Reagents.Single());
                Assert.Equal("A5", imported.GetSequenceModifications<PSetSequenceModification>().Single().Position);
                // The modification's mass is in the sequence's: residues, water and C2H3NO.
                Assert.Equal(PeptideMass(Protein) + 57.02146, imported.MonoisotopicMass, 3);
            }
            finally
            {
                File.Delete(psq);
            }
        }

        [Fact]
        public void ChainNamedWithoutLetterAndColonIsReportedInvalid()
        {
            // A chain renamed to its letter alone, or to nothing: the check reports it, as any bad chain name.
            foreach (string chain in new[] { "A", "" })
            {
                PSetSequenceDefinition definition = DigestDefinition();
                definition.Chains = new CoreList<string>(new[] { chain });
                // Both "A" and "" fail. The valid form, as used below, is a letter, a colon and a
                // name such as "A: Chain A".
                Assert.False(definition.Validate());
                Assert.False(definition[PSetSequenceDefinition.KeyChains].IsValid);
                Assert.NotEqual("", definition[PSetSequenceDefinition.KeyChains].ValidationMessage);
            }
        }

        [Fact]
        public void PsqFileWithAVersionButNoSettingsIsRefused()
        {
            string psq = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".psq");
            // Well-formed XML holding a version only; the exception is expected from the reading
            // of the missing settings.
            File.WriteAllText(psq, "<Sequence_Info><Version>1</Version></Sequence_Info>");
            try
            {
                SequenceIdentifier identifier = new SequenceIdentifier();
                identifier.SetByFileName(psq);
                // Runs on a task so that an import that never ends fails the test after 10 seconds
                // rather than blocking the run.
                System.Threading.Tasks.Task import = System.Threading.Tasks.Task.Run(() =>
                    new PSetSequenceDefinition().ImportSequenceAndModProfile(identifier, new List<ModificationProfileIdentifier>()));
                Assert.True(((IAsyncResult)import).AsyncWaitHandle.WaitOne(10000), "the import did not end");
                // Task.Exception wraps the import's error in an AggregateException. If the import
                // ends without throwing, Exception is null and this line throws, which fails the
                // test as well.
                Assert.IsType<System.Xml.XmlException>(import.Exception.InnerException);
            }
            finally
            {
                File.Delete(psq);
            }
        }

        [Fact]
        public void AddingASequenceEqualToOneInTheListGivesTheListedKey()
        {
            // As a sequence imported twice: the second, equal to the first, is not added again.
            PSetSequenceList list = new PSetSequenceList();
            // null adds a new empty definition, as New Sequence does below, so the list holds one
            // entry before the digest.
            list.AddNewSequence(null);
            int key = list.AddNewSequence(DigestDefinition());
            Assert.Equal(key, list.AddNewSequence(DigestDefinition()));
            // Two entries: the empty one and one digest definition.
            Assert.Equal(2, list.GetSequenceDefinitions<PSetSequenceDefinition>().Count);
        }

        [Fact]
        public void DeletingTheFirstOfTwoSequencesOnTheSequencesTabKeepsTheSecond()
        {
            PSetSequenceList list = new PSetSequenceList();
            foreach (string name in new[] { "first", "second" })
            {
                PSetSequenceDefinition definition = new PSetSequenceDefinition();
                definition.Name = name;
                list.AddNewSequence(definition);
            }

            using (Form form = new Form())
            {
                SequenceListUIControl control = new SequenceListUIControl();
                form.Controls.Add(control);
                form.Show();
                // The array's elements are used without being constructed, so PSetReferences is a
                // value type whose fields are set in place. The original is a clone, separate from
                // the list the control edits.
                PSetReferences[] psets = new PSetReferences[1];
                psets[0].CurrentPSet = list;
                psets[0].OriginalPSet = (IParameterSet)list.Clone();
                ((IParamControl)control).ParameterSets = psets;

                // As a click on the first row and on Del.
                DataGridView grid = WindowDriver.Field<DataGridView>(control, "m_SequenceList");
                // Setting CurrentCell moves to row 0. ClearSelection, then selecting row 0, leaves
                // exactly that row selected, as a click does.
                grid.CurrentCell = grid.Rows[0].Cells[1];
                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                WindowDriver.Field<Button>(control, "m_btnDelete").PerformClick();

                Assert.Equal("second", list.GetSequenceDefinitions<PSetSequenceDefinition>().Single().Name);
                // Both the list and the grid must drop the first row.
                Assert.Equal(1, grid.Rows.Count);
            }
        }

        // Sequences tab, the second sequence highlighted, Edit: the press is the one the window's settings
        // handler shows the sequence editor for (its FwdSearch case), and the tab offers the highlighted
        // definition's key, which that handler hands the editor.
        [Fact]
        public void EditOnTheSequencesTabAsksTheWindowToShowTheHighlightedSequence()
        {
            PSetSequenceList list = new PSetSequenceList();
            foreach (string name in new[] { "first", "second" })
            {
                PSetSequenceDefinition definition = new PSetSequenceDefinition();
                definition.Name = name;
                list.AddNewSequence(definition);
            }

            using (Form form = new Form())
            {
                SequenceListUIControl control = new SequenceListUIControl();
                form.Controls.Add(control);
                form.Show();
                PSetReferences[] psets = new PSetReferences[1];
                psets[0].CurrentPSet = list;
                psets[0].OriginalPSet = (IParameterSet)list.Clone();
                ((IParamControl)control).ParameterSets = psets;
                ICommonBaseParamControl panel = control;
                ParamControlButtons pressed = ParamControlButtons.None;
                // Records the last button the panel reports.
                panel.ButtonPressEvent += (sender, e) => pressed = e.Button;

                DataGridView grid = WindowDriver.Field<DataGridView>(control, "m_SequenceList");
                // Row 1 is the second definition, in the order added.
                grid.CurrentCell = grid.Rows[1].Cells[1];
                grid.ClearSelection();
                grid.Rows[1].Selected = true;
                WindowDriver.Field<Button>(control, "m_btnEdit").PerformClick();

                Assert.Equal(ParamControlButtons.FwdSearch, pressed);
                PSetSequenceDefinition second = list.GetSequenceDefinitions<PSetSequenceDefinition>()[1];
                // The panel's first highlighted value, written with the invariant culture, must
                // equal the second definition's UsageKey.
                Assert.Equal(second.UsageKey, panel.HighlightedData()[0].ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// One applied link from start to end, positions given as chain letter and residue, or ^
        /// for the N terminus.
        /// </summary>
        static PSetSequenceLinks SequenceLink(string name, string start, string end)
        {
            PSetSequenceLinks link = new PSetSequenceLinks();
            link.LinkName = name;
            link.StartPosition = start;
            link.EndPosition = end;
            return link;
        }

        /// <summary>
        /// Shows the form, then hands the control the definition as the current set and a clone as
        /// the original, so edits land in the definition alone.
        /// </summary>
        static void ShowWithSequence(Form form, Control control, PSetSequenceDefinition definition)
        {
            form.Controls.Add(control);
            form.Show();
            PSetReferences[] psets = new PSetReferences[1];
            psets[0].CurrentPSet = definition;
            psets[0].OriginalPSet = definition.Clone();
            ((IParamControl)control).ParameterSets = psets;
        }

        [Fact]
        public void DeletingTheSelectedRowOfTheAppliedLinksRemovesThatLink()
        {
            // Stored out of name order: the list shows Disulfide first.
            ChemDataDictionaryStore.Dictionary.AddLink(new Link("Test thioether", "H2S", "", "C", 0, 0, E_ITEMTYPE.Custom));
            try
            {
                PSetSequenceDefinition definition = DigestDefinition();
                definition.SetSequenceLinks(new CoreList<PSetSequenceLinks>(new[] { SequenceLink("Test thioether", "A3", "A9"), SequenceLink("Disulfide", "A1", "A2") }));
                using (Form form = new Form())
                {
                    AppliedLinksUIControl control = new AppliedLinksUIControl();
                    ShowWithSequence(form, control, definition);
                    ListView links = WindowDriver.Field<ListView>(control, "m_lstViewLink");
                    // Chosen by text, not index, because the list order differs from the stored
                    // order.
                    links.Items.Cast<ListViewItem>().Single(item => item.Text == "Disulfide").Selected = true;
                    WindowDriver.Field<Button>(control, "m_btnDelete").PerformClick();

                    Assert.Equal("Test thioether", definition.GetSequenceLinks<PSetSequenceLinks>().Single().LinkName);
                }
            }
            finally
            {
                ChemDataDictionaryStore.Dictionary.DeleteLink("Test thioether");
            }
        }

        [Fact]
        public void APositionOfManyDigitsInTheLinkAndModificationBoxesIsMarkedInvalid()
        {
            // The program's features, which switch the panels' error icons on.
            QualFeatureConfig.InitializeAppFeatureConfig();
            using (Form form = new Form())
            {
                UpdateLinksUIControl links = new UpdateLinksUIControl();
                ShowWithSequence(form, links, DigestDefinition());
                // 123456789012 has 12 digits, more than Int32.MaxValue (2147483647) can hold.
                WindowDriver.Field<TextBox>(links, "m_txtFromIndex").Text = "123456789012";
                // The box's error provider must show text for it.
                Assert.NotEmpty(WindowDriver.Field<ErrorProvider>(links, "m_ErrorProvider").GetError(WindowDriver.Field<TextBox>(links, "m_txtFromIndex")));
            }
            using (Form form = new Form())
            {
                LocalModificationUIControl modifications = new LocalModificationUIControl();
                ShowWithSequence(form, modifications, DigestDefinition());
                WindowDriver.Field<TextBox>(modifications, "m_txtPosition").Text = "123456789012";
                Assert.NotEmpty(WindowDriver.Field<ErrorProvider>(modifications, "m_ErrorProvider").GetError(WindowDriver.Field<TextBox>(modifications, "m_txtPosition")));
            }
        }

        // A link defined in the sequence box from chain B to chain A: the links panel's 'from'
        // chain is B (the link's start), its 'to' chain A.
        [Fact]
        public void TheLinksPanelTakesTheFromChainFromTheLinksStart()
        {
            PSetSequenceDefinition definition = DigestDefinition();
            definition.Chains = new CoreList<string>(new[] { "A: Chain A", "B: Chain B" });
            definition.ChainSequences = new CoreList<string>(new[] { Protein, Protein });
            PSetDefineLink link = new PSetDefineLink();
            link.StartChain = "B: Chain B";
            link.StartPosition = "3";
            link.EndChain = "A: Chain A";
            link.EndPosition = "5";
            using (Form form = new Form())
            {
                UpdateLinksUIControl links = new UpdateLinksUIControl();
                form.Controls.Add(links);
                form.Show();
                // Two sets: index 0 is the sequence, index 1 the link being edited.
                PSetReferences[] psets = new PSetReferences[2];
                psets[0].CurrentPSet = definition;
                psets[0].OriginalPSet = definition.Clone();
                psets[1].CurrentPSet = link;
                psets[1].OriginalPSet = link.Clone();
                ((IParamControl)links).ParameterSets = psets;

                Assert.Equal("B: Chain B", WindowDriver.Field<ComboBox>(links, "m_comboFromChain").SelectedItem);
                Assert.Equal("A: Chain A", WindowDriver.Field<ComboBox>(links, "m_comboTochain").SelectedItem);
            }
        }

        [Fact]
        public void DeletingAResidueInTheSequenceBoxMovesTheEndOfALinkFromTheNTerminus()
        {
            PSetSequenceDefinition definition = DigestDefinition();
            // A link from the N terminus of chain A to residue 6.
            definition.SetSequenceLinks(new CoreList<PSetSequenceLinks>(new[] { SequenceLink("Disulfide", "A^", "A6") }));
            using (Form form = new Form())
            {
                form.ClientSize = new System.Drawing.Size(800, 600);
                SequenceWindowControl box = new SequenceWindowControl();
                box.Dock = DockStyle.Fill;
                form.Controls.Add(box);
                form.Show();
                box.SequenceData = definition;
                box.CurrentChainIndex = 0;

                // The caret on the third residue (the N-term label word is 11 characters, each residue 2), Del.
                WindowDriver.Field<RichTextBox>(box, "m_txtSeqWindow").Select(15, 0);
                // Deletes the residue at the caret, S3.
                box.SequenceDelete();

                // GASKPLLRTWEKGGR without its S.
                Assert.Equal("GAKPLLRTWEKGGR", definition.ChainSequences[0]);
                // A6 lies after the deleted residue, so it becomes A5; the N-terminal start stays.
                Assert.Equal("A5", definition.GetSequenceLinks<PSetSequenceLinks>().Single().EndPosition);
            }
        }

        [Fact]
        public void ModificationPutOnANewTypedSequenceInTheModificationsDialogPassesItsCheck()
        {
            // As New Sequence and typing: a new definition with its residues.
            PSetSequenceDefinition definition = new PSetSequenceDefinition();
            definition.ChainSequences[0] = "PEPTMIDEK";
            definition.CalculateMassAndFormula();
            // The mass before any modification, the base for the check below.
            double unmodified = definition.MonoisotopicMass;

            using (Form form = new Form())
            {
                GlobalModificationUIControl control = new GlobalModificationUIControl();
                form.Controls.Add(control);
                form.Show();
                PSetReferences[] psets = new PSetReferences[1];
                psets[0].CurrentPSet = definition;
                psets[0].OriginalPSet = definition.Clone();
                control.ParameterSets = psets;

                // Oxidation on M, applied, as the Global tab's lists and Apply button.
                ListView modifications = WindowDriver.Field<ListView>(control, "m_listViewModifications");
                ListView aminoAcids = WindowDriver.Field<ListView>(control, "m_listViewAminoAcids");
                // Oxidation in the modification list and, in the amino-acid list, only the item
                // whose text starts with "M:".
                modifications.Items.Cast<ListViewItem>().Single(item => item.Text == "Oxidation").Selected = true;
                foreach (ListViewItem item in aminoAcids.Items)
                {
                    item.Selected = item.Text.StartsWith("M:");
                }
                WindowDriver.Field<Button>(control, "m_buttonApply").PerformClick();

                // The dialog's OK asks this check; the modification's position names the default chain.
                Assert.True(control.IsCurrentSetValid());
                // PEPTMIDEK has its M at position 5, on the default chain A.
                Assert.Equal("A5", definition.GetSequenceModifications<PSetSequenceModification>().Single().Position);
                definition.CalculateMassAndFormula();
                // One oxygen more: +15.99491, to 4 decimals.
                Assert.Equal(unmodified + 15.99491, definition.MonoisotopicMass, 4);
                form.Close();
            }
        }

        [Fact]
        public void SequenceEditorPaneShowsTheMethodsSequenceListWithANewSequence()
        {
            AppManager app = new AppManager();
            app.AppExecutionMode = AppExecutionMode.Headless;
            app.Invoke(new CmdInitializeApplication(app));
            app.Invoke(new CmdLoadSettingsDataItems(app));

            // As the window's New Sequence: a sequence added to the method's list, set through the command.
            IPSetSequenceList list = (IPSetSequenceList)app[QualDAMethod.ParamKeySequenceMatching_Sequences];
            // The new sequence's key, as invariant text, is what the editor is later told to show.
            string key = list.AddNewSequence(null).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Goes through the command so the application's method holds the changed list.
            app.Invoke(new CmdSetParameters(app, new IParameterSet[] { list }));

            // The pane's items: the method settings nodes that hold the sequence list.
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ItemTypeStr, CompareOptions.Equal, ItemType.Section);
            // Only sections whose settings-editor data holds a sequence list among its parameter
            // sets.
            IDataItem[] nodes = app.QueryForDataItems(query).Where(item => item.DataObj is ISettingsEditorItem
                && ((ISettingsEditorItem)item.DataObj).PSets.Any(psets => psets.CurrentPSet is IPSetSequenceList)).ToArray();

            // As the window opens its pane: the editor is shown, at a size, before the sequences go into it.
            using (Form form = new Form())
            {
                form.ClientSize = new System.Drawing.Size(800, 600);
                SequenceEditor editor = new SequenceEditor("");
                editor.Dock = DockStyle.Fill;
                form.Controls.Add(editor);
                form.Show();
                // Loads the sequences into the editor only after it is docked and shown.
                p1::Agilent.MassSpectrometry.DataAnalysis.Qualitative.PLMgrUtilities.LoadFirstIntoSequence(nodes, false, editor);
                // Selecting the new key must keep it as current, and the editor must report data.
                editor.CurrentSequence = key;
                Assert.True(editor.HasData());
                Assert.Equal(key, editor.CurrentSequence);
            }
        }

        [Fact]
        public void ChemistryDictionaryEditorOpensWithItsTablesFilled()
        {
            using (EditChemDataDictionaryDialog dialog = new EditChemDataDictionaryDialog("", new[] { "", "", "", "", "" }))
            {
                dialog.Show();
                // Lets queued window messages run before the lists are read.
                Application.DoEvents();
                UltraTree modifications = WindowDriver.Field<UltraTree>(WindowDriver.Field<object>(dialog, "m_modificationDDUIControl"), "m_ultraTreeMods");
                ListView links = WindowDriver.Field<ListView>(WindowDriver.Field<object>(dialog, "m_linksDDUIControl"), "m_listViewLinks");
                ListView reagents = WindowDriver.Field<ListView>(WindowDriver.Field<object>(dialog, "m_reagentsDDUIControl"), "m_listViewReagents");

                // One folder per category and one for the user's own modifications.
                UltraTreeNode artifacts = modifications.Nodes.Cast<UltraTreeNode>().Single(node => node.Text.StartsWith("Sample Artifacts"));
                Assert.Contains(artifacts.Nodes.Cast<UltraTreeNode>(), node => node.Text == "Oxidation");
                // The preset link comes first in the links list.
                Assert.Equal("Disulfide", links.Items[0].Text);
                Assert.Contains(reagents.Items.Cast<ListViewItem>(), item => item.Text == "Trypsin");
                dialog.Close();
            }
        }

        [Fact]
        public void LinkAndCategoryAddedInTheChemistryDictionaryEditorAreListedAsItCloses()
        {
            using (EditChemDataDictionaryDialog dialog = new EditChemDataDictionaryDialog("", new[] { "", "", "", "", "" }))
            {
                dialog.Show();
                Application.DoEvents();

                // Links tab: Disulfide selected, Add, the new row named.
                WindowDriver.Field<TabControl>(dialog, "m_tabControl").SelectedTab = WindowDriver.Field<TabPage>(dialog, "m_tabPageLinks");
                object linksTab = WindowDriver.Field<object>(dialog, "m_linksDDUIControl");
                ListView links = WindowDriver.Field<ListView>(linksTab, "m_listViewLinks");
                links.Items[0].Selected = true;
                WindowDriver.Field<Button>(linksTab, "m_buttonAdd").PerformClick();
                // The added row is the one with empty text.
                int added = links.Items.Cast<ListViewItem>().Single(item => item.Text == "").Index;
                // ListView raises label edits only from user editing; invoking its protected
                // OnAfterLabelEdit through reflection delivers the edit of that row to "Thioether"
                // as if typed.
                typeof(ListView).GetMethod("OnAfterLabelEdit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(links, new object[] { new LabelEditEventArgs(added, "Thioether") });
                Assert.Equal(new[] { "Disulfide", "Thioether" }, links.Items.Cast<ListViewItem>().Select(item => item.Text));

                // A category new to the dictionary (as a glycan library import adds one), then close: the
                // question lists the changes.
                WindowDriver.Field<IChemDataDictionary>(dialog, "m_CurrentDataDictionary").ModifyModificationCategory(new ModificationCategory("Test glycans", 9, new string[0]));
                // Closes the dialog through the helper; exactly one question is expected, naming
                // both changes.
                List<string> questions = WindowDriver.Dialogs(dialog, () => dialog.Close());
                Assert.Contains("Test glycans", questions.Single());
                Assert.Contains("Thioether", questions.Single());
            }
        }

        [Fact]
        public void CustomModificationSavedInTheDictionaryIsThereAfterReload()
        {
            // The custom dictionary file, deleted in the finally block so saved custom entries
            // don't outlive the test.
            string customFile = ChemDataDictionary.CustomFilePath;
            try
            {
                ChemDataDictionary dictionary = new ChemDataDictionary();
                dictionary.AddModification(new Modification("Test sulfation", "", "SO3", "Y", 0, 0, E_ITEMTYPE.Custom, false, ""));
                // A name already in the dictionary, here the preset Oxidation, is refused with an
                // ArgumentException.
                Assert.Throws<ArgumentException>(() => dictionary.AddModification(new Modification("Oxidation", "", "O", "W", 0, 0, E_ITEMTYPE.Custom, false, "")));
                dictionary.SaveCustomDataDictionary();

                ChemDataDictionary reloaded = new ChemDataDictionary();
                IModification sulfation = reloaded.GetModification("Test sulfation");
                Assert.NotNull(sulfation);
                Assert.Equal(E_ITEMTYPE.Custom, sulfation.ModificationType);
                // SO3: 31.97207 + 3 × 15.99491 ≈ 79.9568.
                Assert.Equal(79.95682, sulfation.ModificationDeltaMass, 4);
                // The custom modification is also listed among Y's modifications.
                Assert.Contains("Test sulfation", reloaded.GetModsOfAA("Y"));
                // The preset items are read as they were.
                Assert.Equal(15.99491, reloaded.GetModification("Oxidation").ModificationDeltaMass, 4);
                Assert.Equal(E_ITEMTYPE.Preset, reloaded.GetReagent("Trypsin").ReagentType);

                // Deleting and saving again: a dictionary loaded afterwards no longer has it.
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
