namespace Agilent.MassSpectrometry.DataAnalysis.Properties
{
    internal partial class Resource
    {
        internal static string BioConfirmMessages_0 { get { return ResourceManager.GetString("BioConfirmMessages_0", resourceCulture); } }

        internal static string BioConfirmMessages_1 { get { return ResourceManager.GetString("BioConfirmMessages_1", resourceCulture); } }

        internal static string Chain_Must_Be_Linked { get { return ResourceManager.GetString("Chain_Must_Be_Linked", resourceCulture); } }

        internal static string Creating_Coverage_Info { get { return ResourceManager.GetString("Creating_Coverage_Info", resourceCulture); } }

        internal static string Default_Chain_Name { get { return ResourceManager.GetString("Default_Chain_Name", resourceCulture); } }

        internal static string DefaultSequenceName { get { return ResourceManager.GetString("DefaultSequenceName", resourceCulture); } }

        internal static string Err_Cant_Get_Seq_Chain_Node { get { return ResourceManager.GetString("Err_Cant_Get_Seq_Chain_Node", resourceCulture); } }

        internal static string Err_Cant_Get_Seq_Type { get { return ResourceManager.GetString("Err_Cant_Get_Seq_Type", resourceCulture); } }

        internal static string Err_Chain_Collection_Parameter_Out_Of_Limits { get { return ResourceManager.GetString("Err_Chain_Collection_Parameter_Out_Of_Limits", resourceCulture); } }

        internal static string Err_Chain_Seq_Parameter_Out_Of_Limit { get { return ResourceManager.GetString("Err_Chain_Seq_Parameter_Out_Of_Limit", resourceCulture); } }

        internal static string Err_ChainCount_Not_Equal_To_Chain_Seq_Count { get { return ResourceManager.GetString("Err_ChainCount_Not_Equal_To_Chain_Seq_Count", resourceCulture); } }

        internal static string Err_Empty_Chain_Sequences { get { return ResourceManager.GetString("Err_Empty_Chain_Sequences", resourceCulture); } }

        internal static string Err_First_Char_Cannot_Be_Repeated_In_Chain_List { get { return ResourceManager.GetString("Err_First_Char_Cannot_Be_Repeated_In_Chain_List", resourceCulture); } }

        internal static string Err_First_Char_Must_Be_Alphabet { get { return ResourceManager.GetString("Err_First_Char_Must_Be_Alphabet", resourceCulture); } }

        internal static string Err_First_Char_Must_Be_Alphanumeric { get { return ResourceManager.GetString("Err_First_Char_Must_Be_Alphanumeric", resourceCulture); } }

        internal static string Err_Invalid_Seq_Type { get { return ResourceManager.GetString("Err_Invalid_Seq_Type", resourceCulture); } }

        internal static string Err_InvalidSourceParameter { get { return ResourceManager.GetString("Err_InvalidSourceParameter", resourceCulture); } }

        internal static string Err_ModificationNameEmpty { get { return ResourceManager.GetString("Err_ModificationNameEmpty", resourceCulture); } }

        internal static string Err_ModificationPosEmpty { get { return ResourceManager.GetString("Err_ModificationPosEmpty", resourceCulture); } }

        internal static string Err_ModificationProfiles_NotFound_0 { get { return ResourceManager.GetString("Err_ModificationProfiles_NotFound_0", resourceCulture); } }

        internal static string Err_One_Of_PSetSequenceLink_Is_Not_Valid { get { return ResourceManager.GetString("Err_One_Of_PSetSequenceLink_Is_Not_Valid", resourceCulture); } }

        internal static string Err_One_Of_PSetSequenceModification_Is_Not_Valid { get { return ResourceManager.GetString("Err_One_Of_PSetSequenceModification_Is_Not_Valid", resourceCulture); } }

        internal static string Err_Position_Are_Incorrect { get { return ResourceManager.GetString("Err_Position_Are_Incorrect", resourceCulture); } }

        internal static string Err_Position_Cannot_Be_Zero { get { return ResourceManager.GetString("Err_Position_Cannot_Be_Zero", resourceCulture); } }

        internal static string Err_PSQ_FilePath_Is_Null_Or_Empty { get { return ResourceManager.GetString("Err_PSQ_FilePath_Is_Null_Or_Empty", resourceCulture); } }

        internal static string Err_Second_Char_Must_Be_Colon { get { return ResourceManager.GetString("Err_Second_Char_Must_Be_Colon", resourceCulture); } }

        internal static string Err_Seq_FilePath_Is_Null_Or_Empty { get { return ResourceManager.GetString("Err_Seq_FilePath_Is_Null_Or_Empty", resourceCulture); } }

        internal static string Err_Seq_Info_Object_Is_Null_Or_Empty { get { return ResourceManager.GetString("Err_Seq_Info_Object_Is_Null_Or_Empty", resourceCulture); } }

        internal static string Invalid_Amino_Acid { get { return ResourceManager.GetString("Invalid_Amino_Acid", resourceCulture); } }

        internal static string Invalid_Link { get { return ResourceManager.GetString("Invalid_Link", resourceCulture); } }

        internal static string Invalid_Modification { get { return ResourceManager.GetString("Invalid_Modification", resourceCulture); } }

        internal static string Large_MFE { get { return ResourceManager.GetString("Large_MFE", resourceCulture); } }

        internal static string Max_Entropy_Deconv { get { return ResourceManager.GetString("Max_Entropy_Deconv", resourceCulture); } }

        internal static string MaxEnt_Deconv { get { return ResourceManager.GetString("MaxEnt_Deconv", resourceCulture); } }

        internal static string Monoisotopic_MW_Between_Range { get { return ResourceManager.GetString("Monoisotopic_MW_Between_Range", resourceCulture); } }

        internal static string pMod_Deconv { get { return ResourceManager.GetString("pMod_Deconv", resourceCulture); } }

        internal static string Prep_Seq_Matching { get { return ResourceManager.GetString("Prep_Seq_Matching", resourceCulture); } }

        internal static string Preparing_Seq_Match_Coverage_Calc { get { return ResourceManager.GetString("Preparing_Seq_Match_Coverage_Calc", resourceCulture); } }

        internal static string PSetMatchingSource_EmptyMasses { get { return ResourceManager.GetString("PSetMatchingSource_EmptyMasses", resourceCulture); } }

        internal static string PSetMatchingSource_Marked { get { return ResourceManager.GetString("PSetMatchingSource_Marked", resourceCulture); } }

        internal static string PSetMatchingSource_Masses { get { return ResourceManager.GetString("PSetMatchingSource_Masses", resourceCulture); } }

        internal static string PSetMatchingSource_Source { get { return ResourceManager.GetString("PSetMatchingSource_Source", resourceCulture); } }

        internal static string PSetMatchingSource_UseMasses { get { return ResourceManager.GetString("PSetMatchingSource_UseMasses", resourceCulture); } }

        internal static string PSetMatchingSource_UseSequences { get { return ResourceManager.GetString("PSetMatchingSource_UseSequences", resourceCulture); } }

        internal static string PSetMsScore_MSMSMatchedIonScore { get { return ResourceManager.GetString("PSetMsScore_MSMSMatchedIonScore", resourceCulture); } }

        internal static string PSetMsScore_MSMSScore { get { return ResourceManager.GetString("PSetMsScore_MSMSScore", resourceCulture); } }

        internal static string PSetMsScore_MSMSScoredPeakIntensity { get { return ResourceManager.GetString("PSetMsScore_MSMSScoredPeakIntensity", resourceCulture); } }

        internal static string PSetMsScore_MSMSScoreThreshold { get { return ResourceManager.GetString("PSetMsScore_MSMSScoreThreshold", resourceCulture); } }

        internal static string PSetMsScore_MSScore { get { return ResourceManager.GetString("PSetMsScore_MSScore", resourceCulture); } }

        internal static string PSetMsScore_UseTopPeak { get { return ResourceManager.GetString("PSetMsScore_UseTopPeak", resourceCulture); } }

        internal static string PSetSequenceDefinition_Avg_MW { get { return ResourceManager.GetString("PSetSequenceDefinition_Avg_MW", resourceCulture); } }

        internal static string PSetSequenceDefinition_Chains { get { return ResourceManager.GetString("PSetSequenceDefinition_Chains", resourceCulture); } }

        internal static string PSetSequenceDefinition_ChainSequences { get { return ResourceManager.GetString("PSetSequenceDefinition_ChainSequences", resourceCulture); } }

        internal static string PSetSequenceDefinition_Description { get { return ResourceManager.GetString("PSetSequenceDefinition_Description", resourceCulture); } }

        internal static string PSetSequenceDefinition_DigestSeparately { get { return ResourceManager.GetString("PSetSequenceDefinition_DigestSeparately", resourceCulture); } }

        internal static string PSetSequenceDefinition_FileLocation { get { return ResourceManager.GetString("PSetSequenceDefinition_FileLocation", resourceCulture); } }

        internal static string PSetSequenceDefinition_Intact_Protein_Tests { get { return ResourceManager.GetString("PSetSequenceDefinition_Intact_Protein_Tests", resourceCulture); } }

        internal static string PSetSequenceDefinition_Is_Invalid { get { return ResourceManager.GetString("PSetSequenceDefinition_Is_Invalid", resourceCulture); } }

        internal static string PSetSequenceDefinition_IsVariableModification { get { return ResourceManager.GetString("PSetSequenceDefinition_IsVariableModification", resourceCulture); } }

        internal static string PSetSequenceDefinition_Links { get { return ResourceManager.GetString("PSetSequenceDefinition_Links", resourceCulture); } }

        internal static string PSetSequenceDefinition_MatchSets { get { return ResourceManager.GetString("PSetSequenceDefinition_MatchSets", resourceCulture); } }

        internal static string PSetSequenceDefinition_MissedCleavage { get { return ResourceManager.GetString("PSetSequenceDefinition_MissedCleavage", resourceCulture); } }

        internal static string PSetSequenceDefinition_Modification { get { return ResourceManager.GetString("PSetSequenceDefinition_Modification", resourceCulture); } }

        internal static string PSetSequenceDefinition_Molecular_Formula { get { return ResourceManager.GetString("PSetSequenceDefinition_Molecular_Formula", resourceCulture); } }

        internal static string PSetSequenceDefinition_Mono_MW { get { return ResourceManager.GetString("PSetSequenceDefinition_Mono_MW", resourceCulture); } }

        internal static string PSetSequenceDefinition_Protein_Digests_Tests { get { return ResourceManager.GetString("PSetSequenceDefinition_Protein_Digests_Tests", resourceCulture); } }

        internal static string PSetSequenceDefinition_Reagents { get { return ResourceManager.GetString("PSetSequenceDefinition_Reagents", resourceCulture); } }

        internal static string PSetSequenceDefinition_SequenceName { get { return ResourceManager.GetString("PSetSequenceDefinition_SequenceName", resourceCulture); } }

        internal static string PSetSequenceDefinition_Status { get { return ResourceManager.GetString("PSetSequenceDefinition_Status", resourceCulture); } }

        internal static string PSetSequenceDefinition_Synthetic_Peptide_Tests { get { return ResourceManager.GetString("PSetSequenceDefinition_Synthetic_Peptide_Tests", resourceCulture); } }

        internal static string PSetSequenceDefinition_Type { get { return ResourceManager.GetString("PSetSequenceDefinition_Type", resourceCulture); } }

        internal static string PSetSequenceLinks_EndPosition { get { return ResourceManager.GetString("PSetSequenceLinks_EndPosition", resourceCulture); } }

        internal static string PSetSequenceLinks_LinkName { get { return ResourceManager.GetString("PSetSequenceLinks_LinkName", resourceCulture); } }

        internal static string PSetSequenceLinks_StartPosition { get { return ResourceManager.GetString("PSetSequenceLinks_StartPosition", resourceCulture); } }

        internal static string PSetSequenceList_SequenceList { get { return ResourceManager.GetString("PSetSequenceList_SequenceList", resourceCulture); } }

        internal static string PSetSequenceMatching_DeltaWindowSizeDa { get { return ResourceManager.GetString("PSetSequenceMatching_DeltaWindowSizeDa", resourceCulture); } }

        internal static string PSetSequenceMatching_DeltaWindowSizePpm { get { return ResourceManager.GetString("PSetSequenceMatching_DeltaWindowSizePpm", resourceCulture); } }

        internal static string PSetSequenceMatching_MassWindow { get { return ResourceManager.GetString("PSetSequenceMatching_MassWindow", resourceCulture); } }

        internal static string PSetSequenceMatching_MSMSDeltaWindowSizeDa { get { return ResourceManager.GetString("PSetSequenceMatching_MSMSDeltaWindowSizeDa", resourceCulture); } }

        internal static string PSetSequenceMatching_MSMSDeltaWindowSizePpm { get { return ResourceManager.GetString("PSetSequenceMatching_MSMSDeltaWindowSizePpm", resourceCulture); } }

        internal static string PSetSequenceMatching_MSMSMassWindow { get { return ResourceManager.GetString("PSetSequenceMatching_MSMSMassWindow", resourceCulture); } }

        internal static string PSetSequenceMatchScoring_msMassCoeffMDa { get { return ResourceManager.GetString("PSetSequenceMatchScoring_msMassCoeffMDa", resourceCulture); } }

        internal static string PSetSequenceMatchScoring_msMassCoeffPpm { get { return ResourceManager.GetString("PSetSequenceMatchScoring_msMassCoeffPpm", resourceCulture); } }

        internal static string PSetSequenceMatchScoring_msMsMassCoeffMDa { get { return ResourceManager.GetString("PSetSequenceMatchScoring_msMsMassCoeffMDa", resourceCulture); } }

        internal static string PSetSequenceMatchScoring_msMsMassCoeffPpm { get { return ResourceManager.GetString("PSetSequenceMatchScoring_msMsMassCoeffPpm", resourceCulture); } }

        internal static string PSetSequenceModification_ModificationName { get { return ResourceManager.GetString("PSetSequenceModification_ModificationName", resourceCulture); } }

        internal static string PSetSequenceModification_Position { get { return ResourceManager.GetString("PSetSequenceModification_Position", resourceCulture); } }

        internal static string PsetSubSequence_InvalidSeq { get { return ResourceManager.GetString("PsetSubSequence_InvalidSeq", resourceCulture); } }

        internal static string PsetSubsequencesearch_MassEmpty { get { return ResourceManager.GetString("PsetSubsequencesearch_MassEmpty", resourceCulture); } }

        internal static string PsetSubsequencesearch_SubsequenceEmpty { get { return ResourceManager.GetString("PsetSubsequencesearch_SubsequenceEmpty", resourceCulture); } }

        internal static string Reagent_Is_Invalid { get { return ResourceManager.GetString("Reagent_Is_Invalid", resourceCulture); } }

        internal static string Seq_Matching_Coverage_Done { get { return ResourceManager.GetString("Seq_Matching_Coverage_Done", resourceCulture); } }

        internal static string Seq_Matching_Coverage_In_Progress { get { return ResourceManager.GetString("Seq_Matching_Coverage_In_Progress", resourceCulture); } }

        internal static string Seq_Matching_Done { get { return ResourceManager.GetString("Seq_Matching_Done", resourceCulture); } }

        internal static string Seq_Matching_In_Progress { get { return ResourceManager.GetString("Seq_Matching_In_Progress", resourceCulture); } }

        internal static string Starting_Seq_Matching { get { return ResourceManager.GetString("Starting_Seq_Matching", resourceCulture); } }

        internal static string String1 { get { return ResourceManager.GetString("String1", resourceCulture); } }

        internal static string StringFormat_0_1 { get { return ResourceManager.GetString("StringFormat_0_1", resourceCulture); } }
    }
}
