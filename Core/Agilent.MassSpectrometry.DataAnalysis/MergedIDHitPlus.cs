using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.ComponentModel;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.BioMatch.Scoring;
using Agilent.MassSpectrometry.BioMatch;
using Agilent.MassSpectrometry.BMA.Scoring;
using Agilent.MassSpectrometry.FindCompounds;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	/// <summary>
	/// Base implementation of a merged ID hit 
	/// </summary>
    [Serializable()]
    public class MergedIDHitPlus : IdentificationResults, IMergedIDHitPlus, ICloneable
	{
		#region Definitions, Constructors and Disposal

			/// <summary>
			/// Name of the top-level table in a Project Database containing information
			///		<remarks>
			///		This name should be unique within the Project Database.
			///		</remarks>
			/// </summary>
			public static string NestedTableName = "MergedIDHitPlus";

			/// <summary>
			/// Current Version of this class's persistent data
			/// </summary>
			readonly int m_version = 0;


			/// <summary>
			/// ResultAttributes defined for this hit
			/// </summary>
			[NonSerialized]
			public static AttributeDefinitions m_attrDefs = null;


			/// <summary>
			/// Instance of this class's unit dictionary
			/// </summary>
			public static UnitDictionary m_unitDict = null;

		    /// <summary>
		    /// MergeAttributeDefinitions and MergeValues never take these attributes from a
		    /// technique's result, and the test uses the source's own attribute before mapping. The
		    /// list holds the six attributes this hit computes on demand (relative retention time,
		    /// the three mass differences, the ion species and m/z lists). It also holds the target
		    /// ID and best flag, which InitializeAttDefs defines directly. The sigma values and the
		    /// bio MS and MS/MS scores are written by this class itself. RetentionTimeMatch is
		    /// copied by the method ID and manual ID constructors into their own score attributes.
		    /// Several library sub-compound and classification attributes are on the list as well.
		    /// </summary>
		    public static ResultAttribute[] m_s_attrSkipList = new ResultAttribute[]
		        {
                    ResultAttribute.Ident_TargetID, ResultAttribute.Identification_Best, ResultAttribute.RelativeRetentionTime, ResultAttribute.RelativeDifference, ResultAttribute.AbsoluteRelativeDifference, ResultAttribute.Difference,
                    ResultAttribute.Bio_MS_Match_Score, ResultAttribute.Bio_MSMS_Match_Score, ResultAttribute.Lib_MSMS_SubPeaks, ResultAttribute.Lib_subRetTimeDistribution, ResultAttribute.Ident_Family, ResultAttribute.Ident_Class, ResultAttribute.Lib_RetentionTimeRange_Start,
                    ResultAttribute.Ident_Subclass, ResultAttribute.Ident_Superclass, ResultAttribute.Lib_SubCpdGroup, ResultAttribute.Ion_Species, ResultAttribute.SigmaIsotopeAbundance, ResultAttribute.SigmaMassAccuracy, ResultAttribute.SigmaRdbE,
                    ResultAttribute.RetentionTimeMatch, ResultAttribute.Ion_Mz_Value, ResultAttribute.Lib_RetentionTimeRange_Max, ResultAttribute.Ion_Species_Id, ResultAttribute.Lib_RetentionTimeRange_StartMax, ResultAttribute.Lib_subRTime
		        };


			/// <summary>
			/// Combine a result attribute set into the unified result attribute set
			/// </summary>
			private static void MergeAttributeDefinitions(IResultAttributeDefinitions iRAD, string category)
			{
                // Each caller in InitializeAttDefs passes one technique's definition set; it is
                // read through its AttributeDefinitions form to reach its Dictionary.
                AttributeDefinitions ad = iRAD as AttributeDefinitions;
                ResultAttributeInfo rai;
                foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo> kvp in ad.Dictionary)
                {
                    // A definition from a source set is taken only if it is not skip-listed and
                    // not already present; a mapped attribute is defined under the attribute the
                    // merged hit holds it as. So the first definition of an attribute wins, and
                    // later technique merges cannot replace it.
                    if (!m_s_attrSkipList.Contains(kvp.Key))
                    {
                        ResultAttribute attribute = GetMappedResultAttribute(kvp.Key);
                        if (m_attrDefs.Dictionary.ContainsKey(attribute) == false)
                        {
                            // The category is set on the clone, not on the entry held by the
                            // technique's own definition set, and it tags the unified entry with
                            // the category the caller gave for that technique, such as
                            // Compound.c_DB for the database merge.
                            rai = kvp.Value.Clone();
                            rai.Category = category;

                            m_attrDefs.Dictionary.Add(attribute, rai);
                        }
                    }
                }
			}


			/// <summary>
			/// Add dictionary entries for the supported result attributes.
			/// </summary>
			private static void InitializeAttDefs()
			{
                // The general attributes are added before any technique merge. A mapped technique
                // attribute therefore finds its target already defined: CompoundName onto
                // Cmpd_Name, Mass onto Mass_Actual, RetentionTime onto RT_Actual. The merge then
                // skips that technique definition, and the target keeps the c_General category.
                m_attrDefs = new AttributeDefinitions(NestedTableName);

                // Ident_TargetID and Identification_Best are defined here although they are
                // skip-listed, so a merge never brings in a technique's definition or value for
                // them; Best is stored by the constructors instead.
                m_attrDefs.Add(ResultAttribute.Ident_TargetID, Compound.c_General, typeof(long), default(DataValueType), false, true, true);
                m_attrDefs.Add(ResultAttribute.Identification_Best, Compound.c_General, typeof(bool), default(DataValueType), false, false, true);

                m_attrDefs.Add(ResultAttribute.Cmpd_Name, Compound.c_General, typeof(string), default(DataValueType), false, false, true);
                m_attrDefs.Add(ResultAttribute.SummaryMoleculeFormula, Compound.c_General, typeof(string), default(DataValueType), false, false, true);

                // Double6 maps to AMU and Double2 to minutes in InitializeUnitDict, which gives
                // the observed mass and retention time their units.
                m_attrDefs.Add(ResultAttribute.Mass_Actual, Compound.c_General, typeof(double), DataValueType.Double6, false, false, true);

                // The three mass-difference attributes are signed (DoubleSigned25, parts per
                // million in the unit dictionary) and are marked computed below, so their values
                // come from the Difference, RelativeDifference and AbsoluteRelativeDifference
                // properties.
                m_attrDefs.Add(ResultAttribute.RelativeDifference, Compound.c_General, typeof(double), DataValueType.DoubleSigned25, false, false, true);
                m_attrDefs.Add(ResultAttribute.AbsoluteRelativeDifference, Compound.c_General, typeof(double), DataValueType.DoubleSigned25, false, false, true);
                m_attrDefs.Add(ResultAttribute.Difference, Compound.c_General, typeof(double), DataValueType.DoubleSigned25, false, false, true);


                m_attrDefs.Add(ResultAttribute.RT_Actual, Compound.c_General, typeof(double), DataValueType.Double2, false, false, true);
                m_attrDefs.Add(ResultAttribute.RelativeRetentionTime, Compound.c_General, typeof(double), DataValueType.Double20, false, false, true);
                // IsComputed marks the attributes answered by ComputedHasValueDelegate and
                // ComputedResultAttributeValueDelegate; the six marked in this method are exactly
                // the six those delegates handle.
                m_attrDefs.Dictionary[ResultAttribute.RelativeRetentionTime].IsComputed = true;

                m_attrDefs.Dictionary[ResultAttribute.RelativeDifference].IsComputed = true;
                m_attrDefs.Dictionary[ResultAttribute.AbsoluteRelativeDifference].IsComputed = true;
                m_attrDefs.Dictionary[ResultAttribute.Difference].IsComputed = true;

                // The ion species and m/z lists are strings built from the hit's child results by
                // IonSpeciesListString and MzListString, so they are computed too.
                m_attrDefs.Add(ResultAttribute.Ion_Species, Compound.c_General, typeof(string), default(DataValueType), false, false, true);
                m_attrDefs.Add(ResultAttribute.Ion_Mz_Value, Compound.c_General, typeof(string), default(DataValueType), false, false, true);
                m_attrDefs.Dictionary[ResultAttribute.Ion_Species].IsComputed = true;
                m_attrDefs.Dictionary[ResultAttribute.Ion_Mz_Value].IsComputed = true;

                // Holds the technique text that each constructor sets and that the Contain*
                // properties and CalculateOverallScore search with substring tests.
                m_attrDefs.Add(ResultAttribute.Identification_Technique, Compound.c_General, typeof(string), default(DataValueType), false, false, true);

                //Molecular Formula generator
                MergeAttributeDefinitions(Formula.AttrDefInterface, Compound.c_MFG);
                // The generator's sigma values are skip-listed for the merge above; merging a
                // formula hit into an existing hit writes them (MFGMergeWithExistingMFG).
                m_attrDefs.Add(ResultAttribute.SigmaMassAccuracy, Compound.c_MFG, typeof(double), DataValueType.Double26, false, false, true);
                m_attrDefs.Add(ResultAttribute.SigmaIsotopeAbundance, Compound.c_MFG, typeof(double), DataValueType.Double26, false, false, true);
                m_attrDefs.Add(ResultAttribute.SigmaRdbE, Compound.c_MFG, typeof(double), DataValueType.Double26, false, false, true);

                //BioMatch
                MergeAttributeDefinitions(BioMatchHit.AttrDefInterface, Compound.c_Bio);
                // The find-by-formula constructor and UpdateWithFindByFormulaResults write the
                // sequence name and type from the database values of a find-by-formula result.
                m_attrDefs.Add(ResultAttribute.Bio_Seq_Name, Compound.c_Bio, typeof(string), default(DataValueType), false, false, true);
                m_attrDefs.Add(ResultAttribute.Bio_Seq_Type, Compound.c_Bio, typeof(string), default(DataValueType), false, false, true);

                //DBSearch
                MergeAttributeDefinitions(CpdDbSearchHit.m_s_AttributesInterface, Compound.c_DB);

                //Library Search
                MergeAttributeDefinitions(SpectralLibrarySearchHit.ItemAttributeDefinitions, Compound.c_LibSearch);
                // LibScore_Match_Score backs LibMatchScore, which CalculateOverallScore weights
                // with LibrarySearchScoreWeight.
                m_attrDefs.Add(ResultAttribute.LibScore_Match_Score, Compound.c_LibSearch, typeof(double), DataValueType.Double26, false, false, true);
                
                // The target attributes carry find-by-formula values. They hold the assigned mass
                // and retention time, and the match score that FbfMatchScore reads and that
                // becomes the overall score of a find-by-formula hit.
                m_attrDefs.Add(ResultAttribute.Tgt_Mass_NTA_Assigned, Compound.c_Tgt, typeof(double), DataValueType.Double6, false, false, true);
                m_attrDefs.Add(ResultAttribute.Tgt_Match_Score, Compound.c_Tgt, typeof(double), DataValueType.Double26, false, false, true);
                m_attrDefs.Add(ResultAttribute.Tgt_RT_Assigned, Compound.c_Tgt, typeof(double), DataValueType.Double2, false, false, true);
                m_attrDefs.Add(ResultAttribute.Tgt_Notes, Compound.c_Tgt, typeof(int), default(DataValueType), false, false, true);
               


                //AcqMethod
                MergeAttributeDefinitions(AcqMethodIdentificationHit.ItemAttributeDefinitions, Compound.c_AcqMethod);

                // These score attributes are defined after all merges. DBSearch_MatchScore,
                // FBF_MatchScore and Bio_Match_Score are the inputs of the weighted overall score;
                // the generator's OverallMatchScore reaches FBF_MatchScore through the mapping
                // table.
                m_attrDefs.Add(ResultAttribute.DBSearch_MatchScore, Compound.c_DB, typeof(double), DataValueType.Double26, false, false, true);
                m_attrDefs.Add(ResultAttribute.FBF_MatchScore, Compound.c_MFG, typeof(double), DataValueType.Double26, false, false, true);
                m_attrDefs.Add(ResultAttribute.Bio_Match_Score, Compound.c_Bio, typeof(double), DataValueType.Double26, false, false, true);
                // The bio MS and MS/MS scores are skip-listed for the BioMatch merge; the hit writes them
                // itself (BioMSScore, FindAndUpdateBestMSMSScore).
                m_attrDefs.Add(ResultAttribute.Bio_MS_Match_Score, Compound.c_Bio, typeof(double), DataValueType.Double26, false, false, true);
                m_attrDefs.Add(ResultAttribute.Bio_MSMS_Match_Score, Compound.c_Bio, typeof(double), DataValueType.Double26, false, false, true);
                // Only CalculateOverallScore writes the overall score. The manual ID constructor
                // sets the categorical score, and the method ID constructor sets cAcqMethod_Score.
                m_attrDefs.Add(ResultAttribute.MergedIDHit_OverallScore, Compound.c_General, typeof(double), DataValueType.Double26, false, false, true);
                m_attrDefs.Add(ResultAttribute.MergedIDHit_CategoricalScore, Compound.c_General, typeof(double), DataValueType.Double26, false, false, true);
                m_attrDefs.Add(ResultAttribute.cAcqMethod_Score, Compound.c_AcqMethod, typeof(double), DataValueType.Double26, false, false, true);

                // Ordering runs last so that the fixed leading attributes include those brought in
                // only by merges, such as Cmpd_Notes, Cmpd_Cas_Id and Cmpd_Mass, which this method
                // never adds directly.
                m_attrDefs = OrderResultAttributes(m_attrDefs);
            }

            private static AttributeDefinitions OrderResultAttributes(AttributeDefinitions input)
            {
                // Builds a new set with the same table name: ten attributes in a fixed order
                // first, then every other definition in the order the input's Dictionary
                // enumerates it. The same entry objects are added, so the IsComputed flags and
                // categories set earlier carry over.
                AttributeDefinitions tempAttds = new AttributeDefinitions(NestedTableName);

                // CopyAttribute skips an attribute the input lacks, so a leading attribute that no
                // step defined is simply absent from the result rather than an error.
                CopyAttribute(input, tempAttds, ResultAttribute.Cmpd_Name);
                CopyAttribute(input, tempAttds, ResultAttribute.SummaryMoleculeFormula);
                CopyAttribute(input, tempAttds, ResultAttribute.Cmpd_Notes);
                CopyAttribute(input, tempAttds, ResultAttribute.Cmpd_Cas_Id);
                CopyAttribute(input, tempAttds, ResultAttribute.MergedIDHit_OverallScore);
                CopyAttribute(input, tempAttds, ResultAttribute.Mass_Actual);
                CopyAttribute(input, tempAttds, ResultAttribute.Cmpd_Mass);
                CopyAttribute(input, tempAttds, ResultAttribute.RelativeDifference);
                CopyAttribute(input, tempAttds, ResultAttribute.AbsoluteRelativeDifference);
                CopyAttribute(input, tempAttds, ResultAttribute.Difference);
                
                // Attributes already placed by the fixed steps are skipped, so each definition
                // appears once.
                foreach (KeyValuePair<ResultAttribute, ResultAttributeInfo> kvp in input.Dictionary)
                {
                    if (!tempAttds.Dictionary.ContainsKey(kvp.Key))
                    {
                        tempAttds.Dictionary.Add(kvp.Key, kvp.Value);
                    }                    
                }

                return tempAttds;
            }


            /// <summary>
            /// Copies the definition of an attribute from one set to another; an attribute the
            /// source does not define, or the target already holds, is skipped.
            /// </summary>
            private static void CopyAttribute(AttributeDefinitions input, AttributeDefinitions output, ResultAttribute attribute)
            {
                if (input.Dictionary.ContainsKey(attribute) && !output.Dictionary.ContainsKey(attribute))
                {
                    output.Dictionary.Add(attribute, input.Dictionary[attribute]);
                }
            }

            /// <summary>
            /// The attributes of the identification techniques that the merged hit holds under
            /// its own (unified) attribute: compound name, formula, masses, retention time, ids and
            /// texts of the database and library hits, the formula and the score of a generated
            /// formula, the target formula of find by formula.
            /// </summary>
            private static readonly Dictionary<ResultAttribute, ResultAttribute> m_s_mappedAttributes = new Dictionary<ResultAttribute, ResultAttribute>
            {
                { ResultAttribute.CompoundName, ResultAttribute.Cmpd_Name },
                { ResultAttribute.FormulaOfM, ResultAttribute.SummaryMoleculeFormula },
                { ResultAttribute.MolecularFormula, ResultAttribute.SummaryMoleculeFormula },
                { ResultAttribute.Tgt_FormulaByAuto, ResultAttribute.SummaryMoleculeFormula },
                { ResultAttribute.ReferenceMass, ResultAttribute.Cmpd_Mass },
                { ResultAttribute.CalculatedMass, ResultAttribute.Cmpd_Mass },
                { ResultAttribute.Mass, ResultAttribute.Mass_Actual },
                { ResultAttribute.RetentionTime, ResultAttribute.RT_Actual },
                { ResultAttribute.OverallMatchScore, ResultAttribute.FBF_MatchScore },
                { ResultAttribute.CasId, ResultAttribute.Cmpd_Cas_Id },
                { ResultAttribute.KeggId, ResultAttribute.Cmpd_Kegg_Id },
                { ResultAttribute.LipidId, ResultAttribute.Cmpd_Lipid_Id },
                { ResultAttribute.HmpId, ResultAttribute.Cmpd_Hmp_Id },
                { ResultAttribute.MetlinId, ResultAttribute.Cmpd_Metlin_Id },
                { ResultAttribute.SwissProtId, ResultAttribute.Cmpd_SpProtId },
                { ResultAttribute.Structure, ResultAttribute.Cmpd_Structure },
                { ResultAttribute.Notes, ResultAttribute.Cmpd_Notes },
                { ResultAttribute.Location, ResultAttribute.Cmpd_Location },
                { ResultAttribute.Links, ResultAttribute.Cmpd_Links },
                { ResultAttribute.Modifications, ResultAttribute.Cmpd_Modifications },
                { ResultAttribute.PredictedModifications, ResultAttribute.Cmpd_Predicted_Modifications },
                { ResultAttribute.DigestEnzyme, ResultAttribute.Cmpd_DigestEnzy },
            };

            /// <summary>The merged hit's attribute for a technique's attribute (itself when not mapped).</summary>
            public static ResultAttribute GetMappedResultAttribute(ResultAttribute attribute)
            {
                // Several technique attributes share one target. FormulaOfM, MolecularFormula and
                // Tgt_FormulaByAuto all land on SummaryMoleculeFormula, and ReferenceMass and
                // CalculatedMass on Cmpd_Mass. When one source holds more than one of them,
                // MergeValues writes each in turn and the last one written stays. A target such as
                // Cmpd_Name is not a key and maps to itself.
                ResultAttribute mapped;
                return m_s_mappedAttributes.TryGetValue(attribute, out mapped) ? mapped : attribute;
            }

            /// <summary>True for a technique's attribute that the merged hit holds under another attribute.</summary>
            public static bool IsToBeMappedAttribute(ResultAttribute attribute)
            {
                // A plain key lookup, so a target attribute such as Cmpd_Name answers false.
                return m_s_mappedAttributes.ContainsKey(attribute);
            }

			/// <summary>
			/// Add dictionary entries for the units used.
			/// </summary>
			private static void InitializeUnitDict()
			{
				// Each instance gets a copy of this dictionary through its base constructor call,
				// while CurrentUnitDelegate reads this shared one directly.
				m_unitDict = new UnitDictionary();
				m_unitDict.Add(DataValueType.Double2, DataUnit.Minute);
				m_unitDict.Add(DataValueType.Double20, DataUnit.Minute);
				m_unitDict.Add(DataValueType.Double6, DataUnit.AMU);
				m_unitDict.Add(DataValueType.DoubleSigned25, DataUnit.PartPerMillion);
				m_unitDict.Add(DataValueType.DoubleSigned38, DataUnit.CountsPerSecond);
				m_unitDict.Add(DataValueType.Double5, DataUnit.Millivolt);
            }


			/// <summary>
			/// Set up dictionary between ResultAttribute, ResultAttribute's string key, and .NET data type for storage.
			/// </summary>
			private void InitializeResultValueDictionary()
			{
				// Every constructor calls this after its base constructor has run, the
				// deserialization constructor included. ValueDictionary then answers computed
				// attributes, units and bool text through this instance's methods. When
				// ValueDictionary is null nothing is wired.
				if (ValueDictionary != null)
				{
					ValueDictionary.OwningClass = this.GetType().Name;
					ValueDictionary.ComputedHasValueDelgate = new ComputedHasValueDelegate(this.ComputedHasValueDelegate);
					ValueDictionary.ComputedResultAttributeValueDelegate = new ComputedResultAttributeValueDelegate(this.ComputedResultAttributeValueDelegate);
					ValueDictionary.CurrentUnitDelegate = new CurrentUnitDelegate(this.CurrentUnitDelegate);
					ValueDictionary.BoolValueStringDelegate = new BoolValueStringDelegate(this.BoolValueStringDelegate);
				}
			}


			/// <summary>
			/// DO NOT USE - for serialization support only
			/// </summary>
			public MergedIDHitPlus()
			: base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
			{
				// Unlike the typed constructors, this one stores no Identification_Technique or
				// Identification_Best value.
				InitializeResultValueDictionary();
			}

			/// <summary>
			/// Copy constructor.
			/// </summary>
			/// <param name="source">Source base class</param>
			public MergedIDHitPlus(MergedIDHitPlus source)
			: base(source)
			{
				// The base copy runs first; the delegates are then bound to the new instance, so
				// the copy computes its derived values from its own data rather than calling back
				// into the source.
				InitializeResultValueDictionary();

				m_highlighted = source.m_highlighted;

				// The structure string can be shared because strings are immutable; the spectra
				// are taken through Clone rather than shared by reference.
				m_structure = source.m_structure;
				
				if(source.LibrarySpectrum!=null)
				{
					m_libSpectrum = source.LibrarySpectrum.Clone();
				}
				if(source.TargetSpectrum!=null)
				{
					m_tgtSpectrum = source.TargetSpectrum.Clone();
				}
			}

		    /// <summary>
		    /// Copies every valued attribute of a technique result into this hit under its mapped
		    /// attribute. With overwriteExistingValues false, an existing value wins. Example: a
		    /// database hit with CompoundName set writes Cmpd_Name. Merged again with overwrite
		    /// false into a hit that already has a Cmpd_Name, the old name stays.
		    /// </summary>
		    private void MergeValues(IResultAttributes iRA, bool overwriteExistingValues)
		    {
                foreach (ResultAttribute attr in iRA.ValuedAttributes)
                {
                    // The skip-list test uses the source's attribute and the support test the
                    // mapped one; a value whose mapped attribute is not in the unified definitions
                    // is dropped without error.
                    if (!m_s_attrSkipList.Contains(attr)&&(m_attrDefs.IsSupported(GetMappedResultAttribute(attr))))
                    {
                        if (overwriteExistingValues || !ValueDictionary.ContainsKey(GetMappedResultAttribute(attr)))
                        {
                            ValueDictionary[GetMappedResultAttribute(attr)] = iRA.Value(attr);
                        }
                    }
                }
            }

			/// <summary>
			/// Initialize from a Find By Formula result.
			/// </summary>
			/// <param name="fbfResult">Find By Formula result to initialize from</param>
            public MergedIDHitPlus(IFbfResult fbfResult)
            : base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
            {
                InitializeResultValueDictionary();

                // Database fields are copied only when the result reports database values, and
                // each only when non-null. The structure also goes to m_structure so the Structure
                // property returns it.
                if (fbfResult.HasDbValues)
                {
                    if (fbfResult.DbCasId != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Cas_Id] = fbfResult.DbCasId;
                    }
                    if (fbfResult.DbCompoundName != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Name] = fbfResult.DbCompoundName;
                    }
                    if (fbfResult.DbDigestEnzyme != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_DigestEnzy] = fbfResult.DbDigestEnzyme;
                    }
                    if (fbfResult.DbHmpId != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Hmp_Id] = fbfResult.DbHmpId;
                    }
                    if (fbfResult.DbKeggId != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Kegg_Id] = fbfResult.DbKeggId;
                    }
                    if (fbfResult.DbLinks != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Links] = fbfResult.DbLinks;
                    }
                    if (fbfResult.DbLipidId != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Lipid_Id] = fbfResult.DbLipidId;
                    }
                    if (fbfResult.DbLocation != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Location] = fbfResult.DbLocation;
                    }
                    if (fbfResult.DbMetlinId != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Metlin_Id] = fbfResult.DbMetlinId;
                    }
                    if (fbfResult.DbModifications != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Modifications] = fbfResult.DbModifications;
                    }
                    if (fbfResult.DbNotes != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Notes] = fbfResult.DbNotes;
                    }
                    if (fbfResult.DbPredictedModifications != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Predicted_Modifications] = fbfResult.DbPredictedModifications;
                    }
                    if (fbfResult.DbSequence != null)
                    {
                        ValueDictionary[ResultAttribute.Bio_Seq_Sequence] = fbfResult.DbSequence;
                    }
                    if (fbfResult.DbSequenceName != null)
                    {
                        ValueDictionary[ResultAttribute.Bio_Seq_Name] = fbfResult.DbSequenceName;
                    }
                    if (fbfResult.DbSequenceType != null)
                    {
                        ValueDictionary[ResultAttribute.Bio_Seq_Type] = fbfResult.DbSequenceType;
                    }
                    if (fbfResult.DbStructure != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Structure] = fbfResult.DbStructure;
                        m_structure = fbfResult.DbStructure;
                    }
                    if (fbfResult.DbSwissProtId != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_SpProtId] = fbfResult.DbSwissProtId;
                    }
                }
                // The presence test is on TargetFormula, but the stored text is BareFormula passed
                // through Molecule.SpacedFormula, written under SummaryMoleculeFormula by way of
                // the mapping of Tgt_FormulaByAuto.
                if (fbfResult.TargetFormula != null)
                {
                    ValueDictionary[GetMappedResultAttribute(ResultAttribute.Tgt_FormulaByAuto)] = Molecule.SpacedFormula(fbfResult.BareFormula);
                }
                // Numeric fields use NaN for absent and are stored only when not NaN, so HasValue
                // stays false for a missing number and the score getters return NaN for it.
                if (!double.IsNaN(fbfResult.DbRT))
                {
                    ValueDictionary[ResultAttribute.Tgt_RT_Assigned] = fbfResult.DbRT;
                }

                if (!double.IsNaN(fbfResult.DbMass))
                {
                    ValueDictionary[ResultAttribute.Cmpd_Mass] = fbfResult.DbMass;
                }
                if (!double.IsNaN(fbfResult.TargetMass))
                {
                    ValueDictionary[ResultAttribute.Tgt_Mass_NTA_Assigned] = fbfResult.TargetMass;
                }
                // The averaged observed mass becomes Mass_Actual, the value that Difference
                // subtracts from Tgt_Mass_NTA_Assigned or Cmpd_Mass.
                double mass = fbfResult.AverageObservedMass;
                if (!double.IsNaN(mass))
                {
                    ValueDictionary[ResultAttribute.Mass_Actual] = mass;
                }

                if (!double.IsNaN(fbfResult.MatchScore))
                {
                    ValueDictionary[ResultAttribute.Tgt_Match_Score] = fbfResult.MatchScore;
                }
                
                if (!double.IsNaN(fbfResult.RetentionTimeScore))
                {
                    ValueDictionary[ResultAttribute.FBF_MatchScore_RT] = fbfResult.RetentionTimeScore;
                }

                // Each typed constructor ends by recording its single technique and storing false
                // for Best.
                ValueDictionary[ResultAttribute.Identification_Technique] = CombineUtil.FBF_Tech;
                ValueDictionary[ResultAttribute.Identification_Best] = false;
            }

			/// <summary>
			/// Initialize from a compound DB result.
			/// </summary>
			/// <param name="dbHit">DB result to initialize from</param>
			public MergedIDHitPlus(ICpdDbSearchHit dbHit)
			: base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
            {
                InitializeResultValueDictionary();

                // MergeValues overwrites because the hit is still empty. It brings the database
                // fields in under their mapped attributes, such as CompoundName as Cmpd_Name and
                // CasId as Cmpd_Cas_Id.
                IResultAttributes raIF = dbHit as IResultAttributes;
                MergeValues(raIF, true);

                // The database score (the hit's match score; its RetentionTimeMatch is the
                // retention time part only) is copied explicitly into DBSearch_MatchScore, which
                // DbMatchScore and the overall score read.
                if (raIF.HasValue(ResultAttribute.MatchScore))
                {
                    ValueDictionary[ResultAttribute.DBSearch_MatchScore] = raIF.Value(ResultAttribute.MatchScore);
                }
                // An exception from reading the hit's Structure is swallowed, so m_structure stays
                // null and the hit is still built.
                try
                {
                    m_structure = dbHit.Structure;
                }
                catch (Exception)
                {
                }
                ValueDictionary[ResultAttribute.Identification_Technique] = CombineUtil.DBSearch_Tech;
                ValueDictionary[ResultAttribute.Identification_Best] = false;
            }

			/// <summary>
			/// Initialize from a Molecule Formula Generator hit.
			/// </summary>
            /// <param name="formulaResult">generator result to initialize from</param>
            public MergedIDHitPlus(IFormula formulaResult)
            : base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
            {
                InitializeResultValueDictionary();

                // The generator's OverallMatchScore arrives as FBF_MatchScore through the mapping
                // table, and MfgOverallScore reads it there. Its sigma values are skip-listed and
                // are written only by MFGMergeWithExistingMFG.
                IResultAttributes raIF = formulaResult as IResultAttributes;
                MergeValues(raIF, true);
                ValueDictionary[ResultAttribute.Identification_Technique] = CombineUtil.MFG_Tech;
                ValueDictionary[ResultAttribute.Identification_Best] = false;

            }

			/// <summary>
			/// Initialize from a spectral library search result.
			/// </summary>
			/// <param name="spectralLibHit">Spectral library result to initialize from</param>
			public MergedIDHitPlus(ISpectralLibrarySearchHit spectralLibHit)
			: base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
            {
                InitializeResultValueDictionary();
                IResultAttributes raIF = spectralLibHit as IResultAttributes;
                MergeValues(raIF, true);

                // The spectra are kept by reference here, unlike the copy constructor, which
                // clones them; a null spectrum leaves its field unset.
                if (spectralLibHit.LibrarySpectrum != null)
                {
                    m_libSpectrum = spectralLibHit.LibrarySpectrum;
                }
                if (spectralLibHit.TargetSpectrum != null)
                {
                    m_tgtSpectrum = spectralLibHit.TargetSpectrum;

                }
                try
                {
                    m_structure = spectralLibHit.Structure;
                }
                catch (Exception)
                {
                }

                // Written after MergeValues, so the hit's Notes property replaces any Cmpd_Notes
                // value that came in through the mapping of Notes.
                if (spectralLibHit.Notes != null)
                {
                    ValueDictionary[ResultAttribute.Cmpd_Notes] = spectralLibHit.Notes;
                }
                ValueDictionary[ResultAttribute.Identification_Technique] = CombineUtil.LibSearch_Tech;
                ValueDictionary[ResultAttribute.Identification_Best] = false;
            }


			/// <summary>
			/// Initialize from a Bio Match ID hit.
			/// </summary>
            /// <param name="bioMatchHit">BioConfirm ID result to initialize from</param>
            public MergedIDHitPlus(IBioMatchHit bioMatchHit)
            : base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
            {
                InitializeResultValueDictionary();

                IResultAttributes raIF = bioMatchHit as IResultAttributes;

                // Only the merged values, the technique and the Best flag are set, so
                // BioConfirmCombinedMatchScore returns NaN until a Bio_Match_Score value is held.
                MergeValues(raIF, true);
                ValueDictionary[ResultAttribute.Identification_Technique] = CombineUtil.BioConfirm_Tech;
                ValueDictionary[ResultAttribute.Identification_Best] = false;
			}

			/// <summary>
			/// Initialize from Method ID search hit.
			/// </summary>
			/// <param name="acqHit">Method ID result to initialize from</param>
			public MergedIDHitPlus(IAcqMethodIdentificationHit acqHit)
			: base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
            {
                InitializeResultValueDictionary();

                IResultAttributes raIF = acqHit as IResultAttributes;
                MergeValues(raIF, true);
                // RetentionTimeMatch is skip-listed, so MergeValues left it out and it is copied
                // here into cAcqMethod_Score. CalculateOverallScore gives a method ID hit 100
                // overall whatever this value is.
                if (raIF.HasValue(ResultAttribute.RetentionTimeMatch))
                {
                    ValueDictionary[ResultAttribute.cAcqMethod_Score] = raIF.Value(ResultAttribute.RetentionTimeMatch);
                }
                ValueDictionary[ResultAttribute.Identification_Technique] = CombineUtil.AcqSearch_Tech;
                ValueDictionary[ResultAttribute.Identification_Best] = false;
            }

            /// <summary>
            /// Initialize from a ManualIDHit result, 
            /// </summary>
            /// <param name="manualIDHit">Manual ID result to initialize from</param>
            public MergedIDHitPlus(IManualIdHitPlus manualIDHit)
            : base(m_attrDefs, new UnitDictionary(m_unitDict), NestedTableName, true)
            {
                InitializeResultValueDictionary();

                IResultAttributes raIF = manualIDHit as IResultAttributes;

                MergeValues(raIF, true);
                // The categorical score defaults to 100 and is replaced by the manual hit's
                // RetentionTimeMatch when that is present, since MergeValues skips that attribute.
                ValueDictionary[ResultAttribute.MergedIDHit_CategoricalScore] = 100.0;
                
                if (raIF.HasValue(ResultAttribute.RetentionTimeMatch))
                {
                    ValueDictionary[ResultAttribute.MergedIDHit_CategoricalScore] = raIF.Value(ResultAttribute.RetentionTimeMatch);
                }
                // Structure is set through the property; the bare catch drops any exception from
                // the manual hit so construction completes.
                try
                {
                    Structure = manualIDHit.Structure; 
                }
                catch { }
                ValueDictionary[ResultAttribute.Identification_Technique] = CombineUtil.ManualID_Tech;
                ValueDictionary[ResultAttribute.Identification_Best] = false;
            }

            /// <summary>
            /// Both overrides hand the base class the shared static sets that the static
            /// constructor built.
            /// </summary>
            protected override void VInitializeAttributeDefinitions(out AttributeDefinitions toInitialize)
            {
                toInitialize = m_attrDefs;
            }

            protected override void VInitializeUnitDictionary(out UnitDictionary toInitialize)
            {
                toInitialize = m_unitDict;
            }

			#endregion Definitions, Constructors and Disposal

			#region IMergedIDHitPlus ...

            public IList<IIdentificationResults> MergedHitIdentificationResults
			{
				// The hit itself is the list of child results; the properties below filter it by
				// interface type.
				get	{ return this; }
			}


            public IList<ISpecies> IonSpeciesList
            {
                get
                {
                    // A new list is built on each read, in child order; children that do not
                    // implement ISpecies are skipped.
                    IList<ISpecies> results = new List<ISpecies>();

                    for (int i = 0; i < MergedHitIdentificationResults.Count; i++)
                    {
                        ISpecies ionSpecies = MergedHitIdentificationResults[i] as ISpecies;
                        if (ionSpecies != null)
                        {
                            results.Add(ionSpecies);
                        }
                    }
                    return results;
                }
            }

            public string IonSpeciesListString
            {
                get
                {
                    // The space-separated text lists, first, the species of every ISpecies child
                    // that has Ion_Species, in order with repeats kept. It then adds each library
                    // hit's species not yet listed. Example: species children [M+H]+ and [M+Na]+
                    // plus library hits [M+H]+ and [M+K]+ give "[M+H]+ [M+Na]+ [M+K]+". An empty
                    // result makes ComputedHasValueDelegate report Ion_Species as absent.
                    string speciesString = string.Empty;
                    IList<ISpecies> ionSpecies = IonSpeciesList;
                    List<string> strList = new List<string>();

                    for (int i = 0; i < ionSpecies.Count(); ++i)
                    {
                        if ((ionSpecies[i] as IResultAttributes).HasValue(ResultAttribute.Ion_Species))
                        {
                            strList.Add(ionSpecies[i].IonSpecies);
                        }

                    }

                    if (LibraryHitList != null && LibraryHitList.Count > 0)
                    {
                        IList<ILibHitPerCE> libHitList = LibraryHitList;

                        for (int i = 0; i < libHitList.Count(); ++i)
                        {
                            if ((libHitList[i] as IResultAttributes).HasValue(ResultAttribute.Ion_Species))
                            {
                                if (strList.Contains(libHitList[i].IonSpecies) == false)
                                {
                                    strList.Add(libHitList[i].IonSpecies);
                                }
                            }
                        }
                    }

                    // Joins with one space between entries and none after the last, so a single
                    // entry comes back unchanged.
                    for (int i = 0; i < strList.Count; ++i)
                    {
                        speciesString += strList[i];
                        if (i != strList.Count - 1)
                        {
                            speciesString += " ";
                        }
                    }
                    return speciesString;
                }
            }

            public bool HasMultipleSpeciesFromLibSearch
            {
                get
                {
                    // True only when the library hits carry at least two distinct Ion_Species
                    // texts; hits without a species, and repeats, do not count, so no library hits
                    // gives false.
                    List<string> strList = new List<string>();

                    if (LibraryHitList != null && LibraryHitList.Count > 0)
                    {
                        IList<ILibHitPerCE> libHitList = LibraryHitList;

                        for (int i = 0; i < libHitList.Count(); ++i)
                        {
                            if ((libHitList[i] as IResultAttributes).HasValue(ResultAttribute.Ion_Species))
                            {
                                if (strList.Contains(libHitList[i].IonSpecies) == false)
                                {
                                    strList.Add(libHitList[i].IonSpecies);
                                }
                            }
                        }

                        if (strList.Count > 1)
                        {
                            return true;
                        }

                    }
                    return false;
                }
            }
            public string MzListString
            {
                get
                {
                    string speciesString = string.Empty;
                    IList<ISpecies> ionSpecies = IonSpeciesList;

                    // Joins the Ion_Mz_Value text of the species children. Every child but the
                    // last is followed by a space when it has a value, and the last child's value
                    // is then appended. Example: three children with values a, b and c give "a b
                    // c". With no species the text is empty, and ComputedHasValueDelegate reports
                    // Ion_Mz_Value absent.
                    int speciesCount = ionSpecies.Count;
                    for (int i = 0; i < speciesCount - 1 && speciesCount > 1; ++i)
                    {
                        if ((ionSpecies[i] as IResultAttributes).HasValue(ResultAttribute.Ion_Mz_Value))
                        {
                            speciesString += (ionSpecies[i] as IResultAttributes).ValueString(ResultAttribute.Ion_Mz_Value);
                            speciesString += " ";
                            
                        }
                    }
                    if ((speciesCount > 0) && 
                        ((ionSpecies[speciesCount - 1] as IResultAttributes).HasValue(ResultAttribute.Ion_Mz_Value)))
                    {
                        speciesString += (ionSpecies[speciesCount - 1] as IResultAttributes).ValueString(ResultAttribute.Ion_Mz_Value);
                    }
                    return speciesString;
                }
            }

            public IList<IBioMatchMSMSDetailsPlus> BioMsMsDetailsList
            {
                get
                {
                    // Filters the children to bio MS/MS details; FindAndUpdateBestMSMSScore takes
                    // its maximum score from this list.
                    IList<IBioMatchMSMSDetailsPlus> results = new List<IBioMatchMSMSDetailsPlus>();

                    for (int i = 0; i < MergedHitIdentificationResults.Count; i++)
                    {
                        IBioMatchMSMSDetailsPlus bioMsMs = MergedHitIdentificationResults[i] as IBioMatchMSMSDetailsPlus;
                        if (bioMsMs != null)
                        {
                            results.Add(bioMsMs);
                        }
                    }
                    return results;
                }
            }

            public IList<ILibHitPerCE> LibraryHitList
            {
                get
                {
                    // Filters the children to library hits per collision energy, which
                    // MergeLibraryHit appends and the species properties read.
                    IList<ILibHitPerCE> results = new List<ILibHitPerCE>();

                    for (int i = 0; i < MergedHitIdentificationResults.Count; i++)
                    {
                        ILibHitPerCE libHit = MergedHitIdentificationResults[i] as ILibHitPerCE;
                        if (libHit != null)
                        {
                            results.Add(libHit);
                        }
                    }
                    return results;
                }

            }

            public IResultAttributeDefinitions ItemAttributeDefinitions
            {
                get
                {
                    // The hit serves as its own attribute definition set for callers through
                    // IMergedIDHitPlus.
                    return this;
                }
            }
            #endregion IMergedIDHitPlus 

            #region IIdentificationResults
            new public long ID
            {
                get
                {
                    return base.ID;
                }
                set
                {
                    // Set
                    base.ID = value;
                }
            }

            new public bool Best
            {
                // Best lives in the value dictionary under Identification_Best, so it travels with
                // the other values; every typed constructor stores false.
                get { return (bool)ValueDictionary[ResultAttribute.Identification_Best]; }
                set { ValueDictionary[ResultAttribute.Identification_Best] = value; }
            }

            public bool Highlighted
            {
                // Kept in a field rather than the value dictionary; the copy constructor copies it
                // and VGetObjectData writes it.
                get { return m_highlighted; }
                set { m_highlighted = value; } 
            }

            /// <summary>
            /// Static AttributeDefinitions for this time
            /// </summary>
            public static IResultAttributeDefinitions AttributeDefinitions
            {
                // Exposes the shared static definitions, which ClearCompoundResultAttributes
                // walks.
                get { return m_attrDefs; }
            }
            #endregion IIdentificationResults

            public static void ClearCompoundResultAttributes(ICompound cpd)
            {
                // Clears from a compound every attribute that both the merged definitions and the
                // compound support, except those kept by the switch. It then clears
                // Cmpd_MsmWtMatch in every case, whether or not the merged set defines it.
                // Example: Cmpd_Name is cleared when the compound supports it, while RT_Actual and
                // Mass_Actual stay.
                List<ResultAttribute> raList = new List<ResultAttribute>();
                foreach (ResultAttribute ra in AttributeDefinitions.SupportedAttributes)
                {
                    if (!cpd.SupportedAttributes.Contains(ra))
                        continue;
                    // The kept attributes are the observed mass and retention time, the best flag
                    // and target ID, the signal-to-noise ratio and some library and compound ids.
                    switch (ra)
                    {
                        case ResultAttribute.Mass_Actual:
                        case ResultAttribute.Lib_subRTime:
                        case ResultAttribute.RT_Actual:
                        case ResultAttribute.Identification_Best:
                        case ResultAttribute.Ident_TargetID:
                        case ResultAttribute.SigToNoiseRatio:
                        case ResultAttribute.Lib_subRetTimeDistribution:
                        case ResultAttribute.Cmpd_HmdbId:
                        case ResultAttribute.Lib_PrecursorCpdCAS:
                            break;

                        default:
                            raList.Add(ra);
                            break;
                    }
            
                }
                raList.Add(ResultAttribute.Cmpd_MsmWtMatch);

                foreach (ResultAttribute ra in raList)
                {
                    cpd.ClearValues(ra);
                }
            }

            #region Public Methods
            new public bool ContainBioMatchResults
            {
                get
                {
                    // Each Contain* test is a substring match on the technique text, so it holds
                    // however many techniques the text names.
                    return IdentificationTechniques.Contains(CombineUtil.BioConfirm_Tech);
                }
            }

            new public bool ContainMFGResults
            {
                get
                {
                    return IdentificationTechniques.Contains(CombineUtil.MFG_Tech);
                }
            }

            new public bool ContainsManualIDResults
            {
                get
                {
                    return IdentificationTechniques.Contains(CombineUtil.ManualID_Tech);
                }
            }

            new public bool ContainMolecularFormula
            {
                get
                {
                    // Unlike the neighbouring tests, this checks for a held formula value rather
                    // than a technique name.
                    return (this as IResultAttributes).HasValue(ResultAttribute.SummaryMoleculeFormula);
                }
            }

            public bool ContainLibSearchResults
            {
                get
                {
                    return IdentificationTechniques.Contains(CombineUtil.LibSearch_Tech);
                }
            }

            public void FindAndUpdateBestMSMSScore()
            {
                // Stores the highest BioMSMSScore among the bio MS/MS children as
                // Bio_MSMS_Match_Score; with no such children the held value is left as it is.
                // Example: children scoring 62.5 and 88.0 store 88.0.
                if (BioMsMsDetailsList.Count > 0)
                {
                    double bestMsMsScore = BioMsMsDetailsList.Max(a => a.BioMSMSScore);
                    ValueDictionary[ResultAttribute.Bio_MSMS_Match_Score] = bestMsMsScore;
                }
            }
      
            internal void MergeLibraryHit(MergedIDHitPlus libHit)
            {
                // Folds another merged hit built from a library search into this one. Values are
                // merged without overwriting, so this hit's existing values win.
                IResultAttributes iRA = libHit as IResultAttributes;
                MergeValues(iRA, false);

                // The library score, spectra and structure are then replaced outright from libHit.
                // A library score absent there comes back from LibMatchScore as NaN and is stored
                // as NaN.
                LibMatchScore = libHit.LibMatchScore;

                LibrarySpectrum = libHit.LibrarySpectrum;
                TargetSpectrum = libHit.TargetSpectrum;
                Structure = libHit.Structure;

                // The typed loop variable casts each child to LibHitPerCE, so every child of
                // libHit must be one; a child of another type throws InvalidCastException.
                foreach (LibHitPerCE hit in libHit.MergedHitIdentificationResults)
                {
                    Add(hit as IIdentificationResults);
                }
            }

            public bool MergeIDHitPlusResult(IResultAttributes raInterface, IPSetMergeIDSettings psetMergeSettings)
            {
                // Only a formula generator result is merged, through MFGMergeWithExistingMFG; any
                // other result is left unmerged, and true is returned in both cases.
                if ((raInterface is IFormula) == true)
                {
                    MFGMergeWithExistingMFG(raInterface);
                    return true;
                }
                else
                {
                    return true;
                }
            }

			public double DbMatchScore
			{
				get 
				{
					if ((this as IResultAttributes).HasValue(ResultAttribute.DBSearch_MatchScore))
						return System.Convert.ToDouble(ValueDictionary[ResultAttribute.DBSearch_MatchScore]);
					else
						return double.NaN;
				}
				set { ValueDictionary[ResultAttribute.DBSearch_MatchScore] = value;}
			}

			public double MfgOverallScore
			{
				get
				{
					if ((this as IResultAttributes).HasValue(ResultAttribute.FBF_MatchScore))
						return System.Convert.ToDouble(ValueDictionary[ResultAttribute.FBF_MatchScore]);
					else
						return double.NaN;
				}
				set { ValueDictionary[ResultAttribute.FBF_MatchScore] = value; }
			}
			
            public double LibMatchScore
			{
				get
				{
					if ((this as IResultAttributes).HasValue(ResultAttribute.LibScore_Match_Score))
						return System.Convert.ToDouble(ValueDictionary[ResultAttribute.LibScore_Match_Score]);
					else
						return double.NaN;
				}
				set { ValueDictionary[ResultAttribute.LibScore_Match_Score] = value; }
			}

            public double BioConfirmCombinedMatchScore
			{
				get
				{
					if ((this as IResultAttributes).HasValue(ResultAttribute.Bio_Match_Score))
						return System.Convert.ToDouble(ValueDictionary[ResultAttribute.Bio_Match_Score]);
					else
						return double.NaN;
				}
				set { ValueDictionary[ResultAttribute.Bio_Match_Score]= value; }
			}

			public double BioMSScore
			{
				get
				{
					if ((this as IResultAttributes).HasValue(ResultAttribute.Bio_MS_Match_Score))
						return System.Convert.ToDouble(ValueDictionary[ResultAttribute.Bio_MS_Match_Score]);
					else
						return double.NaN;
				}
				set { ValueDictionary[ResultAttribute.Bio_MS_Match_Score] = value; }
			}

            public double FbfMatchScore
			{
				get 
				{
					if ((this as IResultAttributes).HasValue(ResultAttribute.Tgt_Match_Score))
						return System.Convert.ToDouble(ValueDictionary[ResultAttribute.Tgt_Match_Score]);
					else
						return double.NaN;
				}
				set { ValueDictionary[ResultAttribute.Tgt_Match_Score] = value; }
			}
			
            public double MergedIDHitOverallScore
			{
				get
				{
					// Read-only here; CalculateOverallScore is the only writer in this class.
					if ((this as IResultAttributes).HasValue(ResultAttribute.MergedIDHit_OverallScore))
						return System.Convert.ToDouble(ValueDictionary[ResultAttribute.MergedIDHit_OverallScore]);
					else
						return double.NaN;
				}
			}

			public string SummaryMoleculeFormula
			{
				get 
				{
					if ((this as IResultAttributes).HasValue(ResultAttribute.SummaryMoleculeFormula))
						return ValueDictionary[ResultAttribute.SummaryMoleculeFormula].ToString();
					else
						return string.Empty;
				}			
			}

			public string IdentificationTechniques
			{
				get 
				{
					if ((this as IResultAttributes).HasValue(ResultAttribute.Identification_Technique)) 
						return	ValueDictionary[ResultAttribute.Identification_Technique].ToString();
					else
						return string.Empty;
				}
				set { ValueDictionary[ResultAttribute.Identification_Technique]= value; }
			}

            public void CalculateOverallScore(IPSetMergeIDSettings psetMergeSettings, Dictionary<string, bool> ID_Ran)
			{
				// Chooses the overall score in three tiers. A hit whose technique text names
				// manual ID or method ID scores 100. Otherwise a find-by-formula hit with
				// Tgt_Match_Score takes that score. Otherwise the score is a weighted mean: each
				// technique marked true in ID_Ran for which this hit holds a score adds weight
				// times score. The sum is then divided by the weights of every technique present
				// in ID_Ran, whether or not it ran or scored.
				string identificationIDs = ValueDictionary[ResultAttribute.Identification_Technique].ToString();
				double overallScore = 0.0;
				double	scores = 0.0;
				double weightSum = 0.0;
				// Manual and method ID take precedence over find by formula when the text names
				// both.
				if (ContainsManualIDResults || IdentificationTechniques.Contains(CombineUtil.AcqSearch_Tech))
				{
					ValueDictionary[ResultAttribute.MergedIDHit_OverallScore] = 100;
				}
                else if (IdentificationTechniques.Contains(CombineUtil.FBF_Tech) && ValueDictionary.ContainsKey(ResultAttribute.Tgt_Match_Score))
                {
                    // A find-by-formula hit without Tgt_Match_Score falls through to the weighted
                    // mean.
                    ValueDictionary[ResultAttribute.MergedIDHit_OverallScore] = FbfMatchScore;
                }
                else
				{

                    IResultAttributes raInterface = this as IResultAttributes;
                    // Example: weights DB 50 and MFG 20, ID_Ran {DB: true, MFG: true}, DB score 80
                    // and no FBF_MatchScore. Then scores = 50 × 80 = 4000, the denominator is 50 +
                    // 20 = 70, and the overall score is 57.14; the missing generator score lowers
                    // the mean rather than being left out.
                    if (ID_Ran.ContainsKey(CombineUtil.MFG_Tech) && ID_Ran[CombineUtil.MFG_Tech] && raInterface.HasValue(ResultAttribute.FBF_MatchScore))
					{
                        scores += psetMergeSettings.MFGScoreWeight * MfgOverallScore;

					}
                    if (ID_Ran.ContainsKey(CombineUtil.DBSearch_Tech) && ID_Ran[CombineUtil.DBSearch_Tech] && raInterface.HasValue(ResultAttribute.DBSearch_MatchScore))
					{
                        scores += psetMergeSettings.DBSearchScoreWeight * DbMatchScore;

					}
                    if (ID_Ran.ContainsKey(CombineUtil.LibSearch_Tech) && ID_Ran[CombineUtil.LibSearch_Tech] && raInterface.HasValue(ResultAttribute.LibScore_Match_Score))
					{
                        scores += psetMergeSettings.LibrarySearchScoreWeight * LibMatchScore;
					}
                    if (ID_Ran.ContainsKey(CombineUtil.BioConfirm_Tech) && ID_Ran[CombineUtil.BioConfirm_Tech] && raInterface.HasValue(ResultAttribute.Bio_Match_Score))
					{
                        scores += psetMergeSettings.BioconfirmScoreWeight * BioConfirmCombinedMatchScore;
					}

                    weightSum = CalculateScoringDemoniator(psetMergeSettings, ID_Ran);
                    // When ID_Ran holds none of the four technique keys, both sums are zero and 0
                    // / 0 is NaN, so the test below leaves any earlier overall score in place.
                    overallScore = scores / weightSum;
                    if (!double.IsNaN(overallScore))
					{
						ValueDictionary[ResultAttribute.MergedIDHit_OverallScore] = overallScore;
					}

				}
				
			}

            private double CalculateScoringDemoniator(IPSetMergeIDSettings psetMergeSettings, Dictionary<string, bool> ID_Ran)
            {
                // Adds the weight of each of the four techniques whose key is in ID_Ran; the bool
                // value is not consulted, so a technique listed as not run still counts in the
                // denominator.
                double weightSum = 0.0;
                if (ID_Ran.ContainsKey(CombineUtil.DBSearch_Tech))
                {
                    weightSum += psetMergeSettings.DBSearchScoreWeight;
                }
                if (ID_Ran.ContainsKey(CombineUtil.LibSearch_Tech))
                {
                    weightSum += psetMergeSettings.LibrarySearchScoreWeight;
                }
                if (ID_Ran.ContainsKey(CombineUtil.MFG_Tech))
                {
                    weightSum += psetMergeSettings.MFGScoreWeight;
                }
                if (ID_Ran.ContainsKey(CombineUtil.BioConfirm_Tech))
                {
                    weightSum += psetMergeSettings.BioconfirmScoreWeight;
                }
                return weightSum;
            }

            public void MFGMergeWithExistingMFG(IResultAttributes raInterface)
            {
                // Merges a further formula generator result. All mergeable values are overwritten
                // first. The skip-listed sigma values, the two differences and Mass_Actual then
                // follow their own rules below, written through UpdateGeneralResultAttributes only
                // when the source holds them.
                MergeValues(raInterface, true);

                ResultAttribute[] specialMfgResultAttrTag = { ResultAttribute.SigmaIsotopeAbundance, ResultAttribute.SigmaMassAccuracy, ResultAttribute.SigmaRdbE };
                foreach (ResultAttribute attr in specialMfgResultAttrTag)
                {
                    // Each sigma value keeps the larger of the held and new values. Example: held
                    // 0.8 and new 0.9 write 0.9, while held 0.9 and new 0.8 keep 0.9.
                    if (!ValueDictionary.ContainsKey(attr) || ((double)ValueDictionary[attr] < (double)raInterface.Value(attr)))
                    {
                        UpdateGeneralResultAttributes(raInterface, attr);
                    }
                }

                ResultAttribute[] generalResultAttrTag = { ResultAttribute.RelativeDifference, ResultAttribute.Difference };
                foreach (ResultAttribute attr in generalResultAttrTag)
                {
                    // Each difference keeps the smaller value, compared with its sign. Example:
                    // held -5 and new 2 give -5 > 2 false, so -5 stays.
                    if (!ValueDictionary.ContainsKey(attr) || ((double)ValueDictionary[attr] > (double)raInterface.Value(attr)))
                    {
                        UpdateGeneralResultAttributes(raInterface, attr);
                    }
                }

                // Mass_Actual is taken from the source when none is held or the held mass lies
                // within 0.5 of it. Example: held 180.06 and new 180.07 differ by 0.01, so it is
                // replaced; new 181.07 differs by 1.01, so it is kept.
                if (!ValueDictionary.ContainsKey(ResultAttribute.Mass_Actual) || ((Math.Abs((double)ValueDictionary[ResultAttribute.Mass_Actual] - (double)raInterface.Value(ResultAttribute.Mass_Actual)) <= 0.5)))
                {
                    UpdateGeneralResultAttributes(raInterface, ResultAttribute.Mass_Actual);
                }
            }

            /// <summary>
            /// Writes the source's value under the mapped attribute when the source has one, over
            /// an existing value; the callers decide when a value is replaced.
            /// </summary>
            private void UpdateGeneralResultAttributes(IResultAttributes raInterface, ResultAttribute ra)
            {
                if (raInterface.HasValue(ra))
                {
                    ValueDictionary[GetMappedResultAttribute(ra)] = raInterface.Value(ra);
                }
            }

            public void UpdateWithDbSearchResult(ICpdDbSearchHit dbSearchHit)
            {
                // Fills FBF_MatchScore_RT from a database hit only when this hit lacks it. The
                // presence test is on the database hit's FBF_MatchScore_RT attribute, while the
                // value written is its RetentionTimeMatch property.
                IResultAttributes iRA = this as IResultAttributes;
                if ((dbSearchHit != null) && (dbSearchHit as IResultAttributes).HasValue(ResultAttribute.FBF_MatchScore_RT) && !iRA.HasValue(ResultAttribute.FBF_MatchScore_RT))
                {
                    ValueDictionary[ResultAttribute.FBF_MatchScore_RT] = dbSearchHit.RetentionTimeMatch;
                }
            }
            public void UpdateWithFindByFormulaResults(IFbfResult fbfResult)
            {
                // The fill-only counterpart of the find-by-formula constructor. Each value is
                // written only when this hit holds none and the result supplies it, either
                // non-null or not NaN. Example: a hit that already has Cmpd_Name keeps it, while
                // an absent Cmpd_Kegg_Id is filled from DbKeggId.
                IResultAttributes iRA = this as IResultAttributes;
                if (fbfResult.HasDbValues)
                {
                    if (!iRA.HasValue(ResultAttribute.Cmpd_Cas_Id)&&fbfResult.DbCasId != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Cas_Id] = fbfResult.DbCasId;
                    }
                    if (!iRA.HasValue(ResultAttribute.Cmpd_Name)&&fbfResult.DbCompoundName != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Name] = fbfResult.DbCompoundName;
                    }
                    if (!iRA.HasValue(ResultAttribute.Cmpd_DigestEnzy)&&fbfResult.DbDigestEnzyme != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_DigestEnzy] = fbfResult.DbDigestEnzyme;
                    }
                    if (!iRA.HasValue(ResultAttribute.Cmpd_Hmp_Id)&&fbfResult.DbHmpId != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Hmp_Id] = fbfResult.DbHmpId;
                    }
                    if (!iRA.HasValue(ResultAttribute.Cmpd_Kegg_Id)&&fbfResult.DbKeggId != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Kegg_Id] = fbfResult.DbKeggId;
                    }
                    if (!iRA.HasValue(ResultAttribute.Cmpd_Links)&&fbfResult.DbLinks != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Links] = fbfResult.DbLinks;
                    }
                    if (!iRA.HasValue(ResultAttribute.Cmpd_Lipid_Id)&&fbfResult.DbLipidId != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Lipid_Id] = fbfResult.DbLipidId;
                    }
                    if (!iRA.HasValue(ResultAttribute.Cmpd_Location)&&fbfResult.DbLocation != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Location] = fbfResult.DbLocation;
                    }
                    if (!iRA.HasValue(ResultAttribute.Cmpd_Metlin_Id)&&fbfResult.DbMetlinId != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Metlin_Id] = fbfResult.DbMetlinId;
                    }
                    if (!iRA.HasValue(ResultAttribute.Cmpd_Modifications)&&fbfResult.DbModifications != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Modifications] = fbfResult.DbModifications;
                    }
                    if (!iRA.HasValue(ResultAttribute.Cmpd_Notes)&&fbfResult.DbNotes != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Notes] = fbfResult.DbNotes;
                    }
                    if (!iRA.HasValue(ResultAttribute.Cmpd_Predicted_Modifications)&&fbfResult.DbPredictedModifications != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Predicted_Modifications] = fbfResult.DbPredictedModifications;
                    }
                    if (!iRA.HasValue(ResultAttribute.Bio_Seq_Sequence)&&fbfResult.DbSequence != null)
                    {
                        ValueDictionary[ResultAttribute.Bio_Seq_Sequence] = fbfResult.DbSequence;
                    }
                    if (!iRA.HasValue(ResultAttribute.Bio_Seq_Name)&&fbfResult.DbSequenceName != null)
                    {
                        ValueDictionary[ResultAttribute.Bio_Seq_Name] = fbfResult.DbSequenceName;
                    }
                    if (!iRA.HasValue(ResultAttribute.Bio_Seq_Type)&&fbfResult.DbSequenceType != null)
                    {
                        ValueDictionary[ResultAttribute.Bio_Seq_Type] = fbfResult.DbSequenceType;
                    }
                    if (!iRA.HasValue(ResultAttribute.Cmpd_Structure)&&fbfResult.DbStructure != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_Structure] = fbfResult.DbStructure;
                        m_structure = fbfResult.DbStructure;
                    }
                    if (!iRA.HasValue(ResultAttribute.Cmpd_SpProtId) && fbfResult.DbSwissProtId != null)
                    {
                        ValueDictionary[ResultAttribute.Cmpd_SpProtId] = fbfResult.DbSwissProtId;
                    }
                }
                // The held-value test uses the mapped attribute, SummaryMoleculeFormula, so a
                // formula already merged from any technique keeps this one out.
                if (!iRA.HasValue(GetMappedResultAttribute(ResultAttribute.Tgt_FormulaByAuto))&&fbfResult.TargetFormula != null)
                {
                        ValueDictionary[GetMappedResultAttribute(ResultAttribute.Tgt_FormulaByAuto)] = Molecule.SpacedFormula(fbfResult.BareFormula);
                }
                if (!iRA.HasValue(ResultAttribute.Tgt_RT_Assigned)&&!double.IsNaN(fbfResult.DbRT))
                {
                    ValueDictionary[ResultAttribute.Tgt_RT_Assigned] = fbfResult.DbRT;
                }

                if (!iRA.HasValue(ResultAttribute.Tgt_Mass_NTA_Assigned)&&!double.IsNaN(fbfResult.TargetMass))
                {
                    ValueDictionary[ResultAttribute.Tgt_Mass_NTA_Assigned] = fbfResult.TargetMass;
                }

                if (!iRA.HasValue(ResultAttribute.Cmpd_Mass)&&!double.IsNaN(fbfResult.DbMass))
                {
                    ValueDictionary[ResultAttribute.Cmpd_Mass] = fbfResult.DbMass;
                }
                double mass = fbfResult.AverageObservedMass;
                if (!iRA.HasValue(ResultAttribute.Mass_Actual)&&!double.IsNaN(mass))
                {
                    ValueDictionary[ResultAttribute.Mass_Actual] = mass;
                }

                if (!iRA.HasValue(ResultAttribute.Tgt_Match_Score)&&!double.IsNaN(fbfResult.MatchScore))
                {
                    ValueDictionary[ResultAttribute.Tgt_Match_Score] = fbfResult.MatchScore;
                }
                
                // Unlike every other field here, RetentionTimeScore overwrites any held
                // FBF_MatchScore_RT whenever it is not NaN.
                if (!double.IsNaN(fbfResult.RetentionTimeScore))
                {
                    ValueDictionary[ResultAttribute.FBF_MatchScore_RT] = fbfResult.RetentionTimeScore;
                }
            }

            public bool CanDBResultCombinedWithMergedHit(IResultAttributeDefinitions raDefInterface, IResultAttributes raInterface)
            {
                // Decides whether a database result can join this hit by comparing compound name,
                // Retention_Time_Window and Ion_Species. All three are read from both sides
                // without a presence test, and the windows are compared with exact double
                // equality. Traced through the branches, the result is true when the names match,
                // or when they differ and the windows are equal; otherwise it is false.
                string nameValue = raInterface.Value(ResultAttribute.Cmpd_Name).ToString();
                double retTimeMatch = System.Convert.ToDouble(raInterface.Value(ResultAttribute.Retention_Time_Window));
                string speciesStr = raInterface.Value(ResultAttribute.Ion_Species).ToString();
                bool haveSameName = false;
                bool haveSameRtWindow = false;
                bool haveDifferentSpecies = false;
                if (ValueDictionary[GetMappedResultAttribute(ResultAttribute.Cmpd_Name)].ToString() == nameValue)
                {
                    haveSameName = true;
                }
                if ( System.Convert.ToDouble(ValueDictionary[GetMappedResultAttribute(ResultAttribute.Retention_Time_Window)]) == retTimeMatch)
                {
                    haveSameRtWindow = true;
                }
                if (ValueDictionary[GetMappedResultAttribute(ResultAttribute.Ion_Species)].ToString() != speciesStr)
                {
                    haveDifferentSpecies = true;
                }

                // Example: names A and B with windows 2.5 and 2.5 return true here; names A and A
                // with windows 2.5 and 3.0 pass this and the next branch and return true at the
                // end.
                if (haveSameName==false)
                {
                    if (haveSameRtWindow)
                    {
                        return true;
                    }
                }
               
                if (haveSameName)
                {
                    if (haveSameRtWindow && haveDifferentSpecies==false)
                    {
                        return true;
                    }                
                }
                
                if (haveSameName==false)
                {
                    return false;
                }

                return true;
            }

            public string Structure
            {
                get { return m_structure; }
                set { m_structure = value; }
            }

            public ISpectrum LibrarySpectrum
            {
                // Set by the library-search constructor and replaced by MergeLibraryHit; the copy
                // constructor clones it, as it does TargetSpectrum.
                get { return m_libSpectrum; }
                set { m_libSpectrum = value; }
            }

           public ISpectrum TargetSpectrum
            {
               get { return m_tgtSpectrum; }
               set { m_tgtSpectrum = value; }
            }

            public double RelativeRetentionTime
            {
                get
                {
                    // Observed retention time minus the find-by-formula assigned time, or else
                    // minus Retention_Time_Window. It is NaN when RT_Actual is absent or both
                    // references are. Example: RT_Actual 5.32 and Tgt_RT_Assigned 5.10 give 0.22,
                    // in minutes by the unit dictionary's Double20 entry.
                    if (ValueDictionary.ContainsKey(ResultAttribute.RT_Actual))
                    {
                        // actual value
                        double rt = (double)(ValueDictionary[ResultAttribute.RT_Actual]);

                        if (ValueDictionary.ContainsKey(ResultAttribute.Tgt_RT_Assigned))
                        {
                            return (rt - (double)(ValueDictionary[ResultAttribute.Tgt_RT_Assigned]));
                        }
                        else if (ValueDictionary.ContainsKey(ResultAttribute.Retention_Time_Window))
                        {
                            return (rt - (double)(ValueDictionary[ResultAttribute.Retention_Time_Window]));
                        }
                    }

                    return Double.NaN;
                }
            }


            public double Difference
            {
                get
                {
                    // Reference mass minus observed mass, times 1000. Example: Cmpd_Mass 180.0634
                    // and Mass_Actual 180.0610 give 0.0024 × 1000 = 2.4, positive because the
                    // observed mass lies below the reference.
                    ResultAttribute[] msmIds =
                     {
                            ResultAttribute.Mass_Observed, ResultAttribute.Tgt_Mass_NTA_Assigned, ResultAttribute.Cmpd_Mass
                       };

                    // The first reference held alongside Mass_Actual is used, so Mass_Observed
                    // wins over the target and database masses when present; with no Mass_Actual
                    // or no reference the result is NaN.
                    foreach (ResultAttribute id in msmIds)
                    {
                        if ((ValueDictionary.ContainsKey(ResultAttribute.Mass_Actual)) &&
                        (ValueDictionary.ContainsKey(id)))
                        {
                            double MassActual = (double)(ValueDictionary[ResultAttribute.Mass_Actual]);
                            double Delta = (double)(ValueDictionary[id]) - MassActual;
                            double DeltaMilliDa = Delta * 1000.0;
                            return DeltaMilliDa;
                        }
                    }
                    return Double.NaN;
                }
            }
            // retrieve the relative difference

            public double RelativeDifference
            {
                get
                {
                    // Difference × 1000 / Mass_Actual turns the scaled difference into parts per
                    // million of the observed mass. Example: 2.4 × 1000 / 180.061 = 13.33. A NaN
                    // Difference passes through as NaN.
                    if (ValueDictionary.ContainsKey(ResultAttribute.Mass_Actual))
                    {
                        double MassActual = (double)(ValueDictionary[ResultAttribute.Mass_Actual]);
                        return (Difference * 1000.0 / MassActual);
                    }

                    return Double.NaN;
                }
            }

            public double AbsoluteRelativeDifference
            {
                get
                {
                    // The sign is dropped, so -13.33 and 13.33 both give 13.33; NaN stays NaN.
                    return Math.Abs(RelativeDifference);
                }
            }


            object ICloneable.Clone()
            {
                // Routes ICloneable to VMakeClone, which builds the copy through the copy
                // constructor.
                return VMakeClone();
            }
            #endregion

            #region Non Public Methods
            #region Serialization

            /// <summary>
            /// Writes the base data first, then this class's fields under keys prefixed with the
            /// class name and a plus sign. The deserialization constructor reads the same keys, so
            /// a key renamed here must be renamed there as well.
            /// </summary>
            override protected void VGetObjectData(SerializationInfo info, StreamingContext context)
            {
                // Call Identification Results to serialize its information
                base.VGetObjectData(info, context);

                // get unique name for this class's data
                string s = "MergedIDHitPlus+";

                // Set m_version
                info.AddValue(s + "m_version", m_version);

                // Set m_highlighted
                info.AddValue(s + "m_highlighted", m_highlighted);

                // Set m_structure
                info.AddValue(s + "m_structure", m_structure);

                // Add m_libSpectrum
                info.AddValue(s + "m_libSpectrum", m_libSpectrum);

                // Add m_tgtSpectrum
                info.AddValue(s + "m_tgtSpectrum", m_tgtSpectrum);
            }

            // True implementation of constructor via ISerialize to be hidden from outsiders
            protected MergedIDHitPlus(SerializationInfo info, StreamingContext context)
            : base(info, context)
            {
                // Reads the fields in the order VGetObjectData wrote them. The highlight flag,
                // written as a bool, is read through GetInt32, which SerializationInfo converts,
                // true becoming 1.
                try
                {
                    // Get unique name for this class's data
                    string s = "MergedIDHitPlus+";

                    // The version is read first but checked only after the other fields; any
                    // version other than 0, the only one VGetObjectData writes, throws
                    // SerializationException.
                    int ver = info.GetInt32(s + "m_version");

                    // get m_highlighted
                    bool highlighted = info.GetInt32(s + "m_highlighted") == 0 ? false : true;


                    // Get m_structure
                     m_structure = info.GetString(s + "m_structure");
					
     			    // Get m_libSpectrum
					 m_libSpectrum = (ISpectrum)info.GetValue(s + "m_libSpectrum", typeof(ISpectrum));

					// Get m_tgtSpectrum
					 m_tgtSpectrum = (ISpectrum)info.GetValue(s + "m_tgtSpectrum", typeof(ISpectrum));
                                
                    if (ver != 0)
                    {
                        throw new SerializationException("Unrecognized m_version for MergedIDHitPlus deserialization: " + ver);
                    }

                    // After the base has restored its data, the shared static definitions and unit
                    // dictionary are assigned again and the delegates wired, as the other
                    // constructors do through their base call.
                    m_attDefs = m_attrDefs;
                    u = m_unitDict;
                    InitializeResultValueDictionary();
                }
                catch
                {
                    // Any failure, including the version check, is rethrown unchanged.
                    throw;
                }
            }
            #endregion Serialization

            #endregion Non Public Methods

            #region Private Methods

            #region ResultValueDictionary Support Methods
            /// <summary>
            /// Answers HasValue for the computed attributes by computing them, so a NaN number or
            /// an empty list string counts as absent; any other attribute is looked up in the
            /// stored values. Example: with no Mass_Actual, Difference is NaN, so all three
            /// difference attributes report no value.
            /// </summary>
            private bool ComputedHasValueDelegate(ResultAttribute attribute)
            {
                if (attribute == ResultAttribute.RelativeRetentionTime)
                {
                    return !Double.IsNaN(RelativeRetentionTime);
                }
                if (attribute == ResultAttribute.RelativeDifference)
                {
                    return (!Double.IsNaN(RelativeDifference));
                }               
                if (attribute == ResultAttribute.AbsoluteRelativeDifference)
                {
                    return (!Double.IsNaN(AbsoluteRelativeDifference));
                }                
                if (attribute == ResultAttribute.Difference)
                {
                    return (!Double.IsNaN(Difference));
                }
                if (attribute == ResultAttribute.Ion_Species)
                {
                    return (!string.IsNullOrEmpty(IonSpeciesListString));
                }
                if (attribute == ResultAttribute.Ion_Mz_Value)
                {
                    return (!string.IsNullOrEmpty(MzListString));
                }
                return ValueDictionary.ContainsKey(attribute);
            }

            /// <summary>
            /// Returns the computed value for the six IsComputed attributes. For any other
            /// attribute it throws ArgumentException, so IsComputed must be set only on attributes
            /// handled both here and in ComputedHasValueDelegate.
            /// </summary>
            private object ComputedResultAttributeValueDelegate(ResultAttribute attribute)
            {
                if (attribute == ResultAttribute.RelativeRetentionTime)
                {
                    return RelativeRetentionTime;
                }
                if (attribute == ResultAttribute.AbsoluteRelativeDifference)
                {
                    return AbsoluteRelativeDifference;
                }
                if (attribute == ResultAttribute.Difference)
                {
                    return Difference;
                }
                if (attribute == ResultAttribute.RelativeDifference)
                {
                    return RelativeDifference;
                }
                if (attribute == ResultAttribute.Ion_Species)
                {
                    return IonSpeciesListString;
                }
                if (attribute == ResultAttribute.Ion_Mz_Value)
                {
                    return MzListString;
                }
                throw new ArgumentException(string.Format("{0} is not a computed ResultAttribute.", attribute));
            }
            private DataUnit CurrentUnitDelegate(DataValueType dvType)
            {
                // Looks the value type up in the shared static dictionary. Double26, used for the
                // scores, has no entry there, so scores report DataUnit.Unknown.
                if (m_unitDict.ContainsKey(dvType))
                {
                    return m_unitDict[dvType];
                }

                return DataUnit.Unknown;
            }

            /// <summary>
            /// Creates a string representation of the passed bool value contextualized to this class.
            /// </summary>
            /// <param name="attribute">unused.</param>
            /// <param name="boolValue">The bool to represent.</param>
            /// <returns>An object of type string representing the passed bool value.</returns>
            private string BoolValueStringDelegate(ResultAttribute attribute, bool boolValue)
            {
                // In this class all bool values should be represented as 'True'/'False'.
                return boolValue.ToString();
            }
            #endregion ResultValueDictionary Support Methods


            protected override object VMakeClone()
			{
                // A clone shares the structure text, gets cloned spectra, and has its delegates
                // bound to itself.
                return new MergedIDHitPlus(this);
			}
			#endregion Private Methods

			#region Private Data
			/// <summary>
			/// A static constructor runs after the static field initializers and before any
			/// instance is created. The skip list and mapping table are therefore ready when
			/// InitializeAttDefs uses them, and every constructor's base call finds m_attrDefs and
			/// m_unitDict built.
			/// </summary>
			static MergedIDHitPlus()
			{
				InitializeAttDefs();
				InitializeUnitDict();
			}

			/// <summary>
			/// These fields sit outside the value dictionary, so the copy constructor and the
			/// serialization pair each handle them by hand.
			/// </summary>
			private bool m_highlighted; 

			/// <summary>
			/// Filled from the find-by-formula database structure, from a database, library or
			/// manual hit, or from a merged library hit.
			/// </summary>
			private string m_structure;

			/// <summary>
			/// Held by reference when set by the library-search constructor or MergeLibraryHit.
			/// </summary>
			private ISpectrum m_libSpectrum;

			private ISpectrum m_tgtSpectrum;
			
			#endregion Private Data
			
		}
	}
