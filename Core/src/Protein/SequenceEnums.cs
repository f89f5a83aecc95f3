namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The kind of a sequence definition: an intact protein, a protein matched by its digest, a
    /// synthetic peptide or an oligonucleotide (the four kinds a sequence definition offers; each
    /// picks the matcher of <see cref="SequenceMatcher"/>). Members that callers spell several
    /// ways are members of the same value; the sequence file and formula readers' own spellings
    /// of the amino-acid kind stand with the intact protein.
    /// </summary>
    [DisplayTextResourceAssembly("Agilent.MassSpectrometry.DataAnalysis.Properties.Resource")]
    public enum SequenceType
    {
        INTACTPROTEIN = 0,
        [DisplayTextResource("SequenceType_Protein")]
        Protein = INTACTPROTEIN,
        protein = INTACTPROTEIN,
        PROTEIN = INTACTPROTEIN,
        E_PROTEIN = INTACTPROTEIN,
        EST_PROTEIN = INTACTPROTEIN,
        ST_PROTEIN = INTACTPROTEIN,
        AA = INTACTPROTEIN,
        FASTA = INTACTPROTEIN,
        Ambiguous = INTACTPROTEIN,
        Linear = INTACTPROTEIN,

        INTACT_PROTEIN_WITH_DISULFIDE = 1,
        PROTEIN_WITH_DISULFIDES = INTACT_PROTEIN_WITH_DISULFIDE,
        [DisplayTextResource("SequenceType_ProteinDigest")]
        ProteinDigest = INTACT_PROTEIN_WITH_DISULFIDE,
        DigestProtein = INTACT_PROTEIN_WITH_DISULFIDE,
        Digest = INTACT_PROTEIN_WITH_DISULFIDE,
        PeptidePrimarySequence = INTACT_PROTEIN_WITH_DISULFIDE,
        PrimarySequence = INTACT_PROTEIN_WITH_DISULFIDE,
        Ligand = INTACT_PROTEIN_WITH_DISULFIDE,
        Cyclic = INTACT_PROTEIN_WITH_DISULFIDE,

        SYNTHETIC_PEPTIDE = 2,
        [DisplayTextResource("SequenceType_Peptide")]
        Peptide = SYNTHETIC_PEPTIDE,
        peptide = SYNTHETIC_PEPTIDE,
        Reagent = SYNTHETIC_PEPTIDE,
        Branched = SYNTHETIC_PEPTIDE,

        OLIGONUCLEOTIDE = 3,
        [DisplayTextResource("SequenceType_Oligonucleotide")]
        Oligonucleotide = OLIGONUCLEOTIDE,
        OligoNucleotide = OLIGONUCLEOTIDE,
        OLIGO = OLIGONUCLEOTIDE,
        LinearOligonucleotide = OLIGONUCLEOTIDE,
        NucleicAcid = OLIGONUCLEOTIDE,
        DNA = OLIGONUCLEOTIDE,

        STD_PepMap = 4,
        STD_IDWithHighMassAccuracy = 5,
        Phospho = 6,
        GNTrace = 7,
    }

    /// <summary>
    /// The mass tests (match sets) a sequence is matched with, and the description of the test
    /// that gave a hit. Members that callers spell several ways are members of the same value:
    /// the sequence definition names its tests by mass kind, the peptide server by what they
    /// match. Intact protein: MONOISOTOPIC is the intact protein, MONOISOTOPIC_AVERAGE with its
    /// predicted modifications, MONOISOTOPIC_COMP with unknown ones. Protein digest:
    /// DIGEST_MONOISOTOPIC the complete digest, DIGEST_AVERAGE missed cleavages, DIGEST_FORMULA
    /// predicted modifications; the subsequence search asks for the pieces of a nonspecific digest
    /// as Forward and Reverse (the complete and the missed-cleavage pieces). Synthetic peptide, in
    /// the order of its tests: the intact peptide, one amino acid more, one less, Fmoc and t-Boc
    /// left on.
    /// </summary>
    public enum E_MATCH_MASS_SETS
    {
        NONE = 0,
        nugget = NONE,
        MKDB = NONE,
        Intact_Protein,
        MONOISOTOPIC = Intact_Protein,
        Intact_single_match_mods,
        MONOISOTOPIC_AVERAGE = Intact_single_match_mods,
        Intact_single_match_mods_unknown_modification,
        MONOISOTOPIC_COMP = Intact_single_match_mods_unknown_modification,
        Intact_Peptide,
        Intact_no_match_no_expected,
        MSD_COMPLETE_DC,
        DIGEST_MONOISOTOPIC = MSD_COMPLETE_DC,
        Forward = MSD_COMPLETE_DC,
        MSD_INCOMPLETE_DC,
        DIGEST_AVERAGE = MSD_INCOMPLETE_DC,
        Reverse = MSD_INCOMPLETE_DC,
        MSD_PTMS_DC,
        DIGEST_FORMULA = MSD_PTMS_DC,
        MSD_MODIFS_DC,
        MSD_MUTATIONS_DC,
        MSD_REMAINDER_DC,
        msMatchSyntheticIntact,
        AVERAGE = msMatchSyntheticIntact,
        msMatchByAAPlusOne,
        PEPTIDE_MONOISOTOPIC = msMatchByAAPlusOne,
        msMatchByAAMinusOneForSynPep,
        PEPTIDE_AVERAGE = msMatchByAAMinusOneForSynPep,
        msMatchByFmocSynPep,
        PEPTIDE_FORMULA = msMatchByFmocSynPep,
        msMatchByTbocSynPep,
        MONOISOTOPIC_AVERAGE_INTACT_DISULFIDE = msMatchByTbocSynPep,
        msMatch_NoDetection,
        msMatchBy_C,
        msMatchByTSPTMBFromSeqCoverage,
        msMatchByPredictedPTMs,
        MONOISOTOPIC_FORMULA,
        FORMULA,
        BACKBONE,
        BACKBONE_AND_EXTRA_AA,
        PRE_TRYP_FMOC,
        PRE_TRYP_TBOC,
        PROTEIN_PTMS,
        PROTEIN_INNATE_PTM,
        ProteinTrypticPSPredictedMods,
        SearchModifiedPeptideList,
        MSMassMatching,
        HighMass_MSMS_AutoGenerate_Seq,
        HighMass_MSMS_Missing_Target,
        LowMass_MS_Fraction_Seq,
        LowMass_MS_Phospho,
        MMSET_POSSIBLE_DFS_NOT_EXAUSTED,
        MMSET_POSSIBLE_MAX_COMBINATION_NUMBER_EXCEEDED,
        MatchIntactOligo,
        MatchOligoTruncations,
        MatchSetCompoundsMass,
        MatchSetSequenceEnds,
        MatchSetWholeProteinIntactDigestionUnSpecific,
        MatchSetIntactWholeProteinConsecutiveSubSequenceUnSpecificDigestion,
        MatchSetIntactWholeProteinNonConsecutiveSubSequenceUnSpecificDigestion,
        CONSIDER_HITS_RELATIVE_TO_CORRESPONDING_BACKGROUND,
        CONSIDER_HITS_RELATIVE_TO_BACKGROUND_CLASS,
        CONSIDER_HITS_RELATIVE_TO_AN_ARBITRARY_REFERENCE_SAMPLE_MASS_SETS,
    }

    /// <summary>
    /// Which mass of a sequence fragment a subsequence search compares: monoisotopic or average.
    /// Members that callers spell several ways are members of the same value.
    /// </summary>
    [DisplayTextResourceAssembly("Agilent.MassSpectrometry.DataAnalysis.Properties.Resource")]
    public enum MassType
    {
        MonoisotopicMass = 0,
        [DisplayTextResource("MassType_Monoisotopic")]
        Monoisotopic = MonoisotopicMass,
        MonoMass = MonoisotopicMass,
        AverageMass = 1,
        [DisplayTextResource("MassType_Average")]
        Average = AverageMass,
    }

    /// <summary>
    /// How the masses a subsequence search is given are charged: m/z of positive ions of the
    /// given charge, neutral masses, or m/z of negative ions of the given charge. Members that
    /// callers spell several ways are members of the same value.
    /// </summary>
    [DisplayTextResourceAssembly("Agilent.MassSpectrometry.DataAnalysis.Properties.Resource")]
    public enum IonType
    {
        [DisplayTextResource("IonType_PositiveMultipleCharge")]
        PositiveMultipleCharge = 0,
        Yion = PositiveMultipleCharge,
        [DisplayTextResource("IonType_SinglePositive")]
        SinglePositive = 1,
        advance = SinglePositive,
        [DisplayTextResource("IonType_NegativeMultipleCharge")]
        NegativeMultipleCharge = 2,
        Bion = NegativeMultipleCharge,
    }
}
