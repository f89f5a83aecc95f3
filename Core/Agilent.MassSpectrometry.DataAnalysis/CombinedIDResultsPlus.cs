using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Agilent.MassSpectrometry.DataAnalysis.Utils;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis.Pcdl;
using Agilent.MassSpectrometry.DataAnalysis.QuantAnalysis;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    [Serializable]
    public partial class CombinedIDResultsPlus : IdentificationResults, ICombinedIDResultsPlus, IResult, ICloneable, ISerializable, IDelayTimeContainer
    {
        #region Serialization and Construction Support

        /// <summary>
        /// Serves as both the attribute table name and the DataSet table name.
        /// </summary>
        public static string CombinedIDResultsName = "CombinedIDResults";
        private readonly int m_version;

        /// <summary>
        /// This attribute <b>MUST</b> be consistently maintained as an accurate roster of attributes for this class.
        /// </summary>
        [NonSerialized]
        public static AttributeDefinitions m_attrDefs = null;

        /// <summary>
        /// This mapping <b>MUST</b> be kept internally consistent. If you add units you <i>must</i> add them to the DataUnit enum and add appropriate valid mappings.
        /// </summary>
        [NonSerialized]
        public static UnitDictionary m_unitDict = null;

        /// <summary>
        /// Instrument delay that the retention times currently reflect; it is compared with new
        /// delays in AdjustToDelay.
        /// </summary>
        private double m_delayTime;

        /// <summary>
        /// Shared constructor that initializes the <b>m_attrDefs</b> and <b>m_unitDict</b> variables.
        /// </summary>
        static CombinedIDResultsPlus()
        {
            InitializeAttrDefs();
            InitializeUnitDict();
        }

        /// <summary>
        /// Only the compound key and the technique list are item-level attributes; the hits
        /// themselves are child items of this collection.
        /// </summary>
        private static void InitializeAttrDefs()
        {
            m_attrDefs = new AttributeDefinitions(CombinedIDResultsName);
            m_attrDefs.Add(ResultAttribute.CompoundID, typeof(Int64), DataValueType.None, false, true);
            m_attrDefs.Add(ResultAttribute.IDTechiquesUsed, typeof(string), DataValueType.None, false, false);
           }

        private static void InitializeUnitDict()
        {
            m_unitDict = new UnitDictionary();
            //  None currently used in MIH
        }

        public CombinedIDResultsPlus()
            : base(m_attrDefs, new UnitDictionary(m_unitDict), CombinedIDResultsName, true)
        {
            //None currently

        }

        /// <summary>
        /// Copies the delay too, so a clone does not shift its retention times a second time.
        /// </summary>
        public CombinedIDResultsPlus(CombinedIDResultsPlus source)
            : base(source)
        {
            this.m_version = source.m_version;
            this.m_delayTime = source.m_delayTime;
        }

        protected override void VGetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.VGetObjectData(info, context);
            string nestedPrefix = "CombinedIDResultsPlus+";
            info.AddValue(nestedPrefix + "m_version", m_version);
            // Stored under a class prefix so these keys do not clash with base class keys of the
            // same name.
            info.AddValue(nestedPrefix + "m_delayTime", m_delayTime);
        }

        protected CombinedIDResultsPlus(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                string nestedPrefix = "CombinedIDResultsPlus+";
                // Version 0 is the only accepted value; any other value aborts loading before the
                // delay is read.
                int m_version = info.GetInt32(nestedPrefix + "m_version");
                switch (m_version)
                {
                    case 0:
                        break;
                    default:
                        {
                            throw new SerializationException("Unrecognized m_version for CombinedIDResults deserialization: " + m_version);
                        }
                }
                // Streams without a delay entry throw here instead of defaulting to 0.
                m_delayTime = info.GetDouble(nestedPrefix + "m_delayTime");
            }
            catch
            {
                throw;
            }

        }
        #endregion

        protected override void VInitializeAttributeDefinitions(out AttributeDefinitions toInitialize)
        {
            toInitialize = m_attrDefs;
        }

        protected override void VInitializeUnitDictionary(out UnitDictionary toInitialize)
        {
            toInitialize = m_unitDict;
        }


        #region ICombinedIDResultsPlus9 Members

        public double DelayTime
        {
            get { return m_delayTime; }
            set { this.m_delayTime = value; }
        }
        DataSet ICombinedIDResultsPlus.GetDataSet()
        {
            return CoreUtilities.CreateDataSet(CombinedIDResultsName, this);
        }

        /// <summary>
        /// Null makes a new DataSet; zero or one table builds the tables into the given set; two or
        /// more tables are taken as already built and their rows are refreshed. limitOnRows is not
        /// passed when a new set is created.
        /// </summary>
        void ICombinedIDResultsPlus.GetDataSet(int externalID, int limitOnRows, ref DataSet existingDataSet)
        {
            if (existingDataSet == null)
            {
                existingDataSet = CoreUtilities.CreateDataSet(CombinedIDResultsName, "ExternalKey", externalID, this, null);
            }
            else if (existingDataSet.Tables.Count == 0 || existingDataSet.Tables.Count == 1)
            {
                existingDataSet = CoreUtilities.CreateDataSet(CombinedIDResultsName, "ExternalKey", externalID, this, existingDataSet, limitOnRows);
            }
            else
            {
                CoreUtilities.RefreshDataSet("ExternalKey", externalID, this, existingDataSet, limitOnRows);
            }

        }


        /// <summary>
        /// This helper method tries to select the MergedIDHit status which is most explicitly specified:
        /// acquisition ID hits are preferred first, then manual ID hits, then find-by-formula hits,
        /// then all-ions hits, and finally the hits are simply ranked by overall score
        /// and the best match is taken.  
        /// <b>This method selects and sets the best hit - no need to call SetAsBest() again.</b>
        /// </summary>
        /// <returns>Null if no id results exist in the collection, otherwise the selected hit</returns>
        public IMergedIDHitPlus SuggestBest()
        {
            // The start of -1 means only hits scoring above -1 can win; if every score is -1 or
            // below, no hit is chosen and null is returned.
            double score = -1.0;
            IMergedIDHitPlus hit = null;

            hit = IsThereAcqID();
            if (hit != null)
            {
                if (!hit.Best)
                    ((ICombinedIDResultsPlus)this).SetAsBest(hit.ID);
                return hit;
            }

            hit = IsThereManualID();
            if (hit != null)
            {
                if (!hit.Best)
                    ((ICombinedIDResultsPlus)this).SetAsBest(hit.ID);
                return hit;
            }

            hit = IsThereFinfByFormulaID();
            if (hit != null)
            {
                if (!hit.Best)
                    ((ICombinedIDResultsPlus)this).SetAsBest(hit.ID);
                return hit;
            }

            hit = IsThereAllIonsQualified();
            if (hit != null)
            {
                if (!hit.Best)
                    ((ICombinedIDResultsPlus)this).SetAsBest(hit.ID);
                return hit;
            }

            // Fallback: highest overall score; on a tie the first hit in collection order wins
            // because the test is strict.
            foreach (IIdentificationResults item in this)
            {
                IMergedIDHitPlus iMergedIDHit = item as IMergedIDHitPlus;
                if (iMergedIDHit != null && iMergedIDHit.MergedIDHitOverallScore > score)
                {
                    score = iMergedIDHit.MergedIDHitOverallScore;
                    hit = iMergedIDHit;
                }
            }
            // SetAsBest toggles, so it is called only when the hit is not already Best.
            if (hit != null)
            {
                if (!hit.Best)
                    ((ICombinedIDResultsPlus)this).SetAsBest(hit.ID);
                return hit;
            }
            return null;

        }

        /// <summary>
        /// Takes find by formula out of the identification techniques of a merged hit (a hit
        /// whose find-by-formula part has no score, or whose formula hit was not confirmed).
        /// </summary>
        public void RemoveFBFFromIDSource(IdentificationResults item)
        {
            IMergedIDHitPlus hit = item as IMergedIDHitPlus;
            if (hit == null || string.IsNullOrEmpty(hit.IdentificationTechniques))
            {
                return;
            }
            List<string> techniques = new List<string>(hit.IdentificationTechniques.Split('-'));
            if (techniques.RemoveAll(delegate(string t) { return t == CombineUtil.FBF_Tech; }) > 0)
            {
                hit.IdentificationTechniques = string.Join("-", techniques.ToArray());
            }
        }

        private IMergedIDHitPlus IsThereManualID()
        {
            IMergedIDHitPlus hit = null;
            foreach (IIdentificationResults item in this)
            {
                IMergedIDHitPlus iMergedIDHit = item as IMergedIDHitPlus;
                if (iMergedIDHit != null && iMergedIDHit.IdentificationTechniques.Contains(CombineUtil.ManualID_Tech))
                {
                    hit = iMergedIDHit;
                    break;
                }
            }
            return hit;
        }

        private IMergedIDHitPlus IsThereAcqID()
        {
            IMergedIDHitPlus hit = null;
            foreach (IIdentificationResults item in this)
            {
                IMergedIDHitPlus iMergedIDHit = item as IMergedIDHitPlus;
                if (iMergedIDHit != null && iMergedIDHit.IdentificationTechniques.Contains(CombineUtil.AcqSearch_Tech))
                {
                    hit = iMergedIDHit;
                    break;
                }
            }
            return hit;
        }

        /// <summary>
        /// Among find-by-formula hits, only those with a Tgt_Match_Score compete on overall score. If
        /// none has a score, the first is returned and the FBF source is removed from all of them,
        /// so this method changes data as well as reading it.
        /// </summary>
        private IMergedIDHitPlus IsThereFinfByFormulaID()
        {
            IMergedIDHitPlus hit = null;
            List<IMergedIDHitPlus> hits = new List<IMergedIDHitPlus>();
            foreach (IIdentificationResults item in this)
            {
                IMergedIDHitPlus iMergedIDHit = item as IMergedIDHitPlus;
                if (iMergedIDHit != null && iMergedIDHit.IdentificationTechniques.Contains(CombineUtil.FBF_Tech))
                {
                    hits.Add(iMergedIDHit);
                }
            }

            IResultAttributes iRA;
            {
                // MinValue lets any scored hit win, including one with a negative score.
                double score = double.MinValue;
                foreach (IMergedIDHitPlus iMergedIDHitPlus in hits)
                {
                    iRA = iMergedIDHitPlus as IResultAttributes;
                    if (iRA.HasValue(ResultAttribute.Tgt_Match_Score) && iMergedIDHitPlus.MergedIDHitOverallScore > score)
                    {
                        score = iMergedIDHitPlus.MergedIDHitOverallScore;
                        hit = iMergedIDHitPlus;
                    }
                }
                // remove FBF ID Source from MIH without any score even though there are other MIHs
                if (hit == null && hits.Count > 0)
                {
                    hit = hits[0];
                    foreach (IMergedIDHitPlus tmpMIH in hits)
                    {
                        RemoveFBFFromIDSource(tmpMIH as IdentificationResults);
                    }
                }


                return hit;
            }
        }

        /// <summary>
        /// Returns the first all-ions hit in order; the hits list is never filled.
        /// </summary>
        private IMergedIDHitPlus IsThereAllIonsQualified()
        {
            IMergedIDHitPlus hit = null;

            List<IMergedIDHitPlus> hits = new List<IMergedIDHitPlus>();
            foreach (IIdentificationResults item in this)
            {
                IMergedIDHitPlus iMergedIDHit = item as IMergedIDHitPlus;
                if (iMergedIDHit != null && iMergedIDHit.IdentificationTechniques.Contains(CombineUtil.AllIons_Tech))
                {
                    if (hit == null)
                        hit = iMergedIDHit;
                }
            }
            return hit;
        }

        /// <summary>
        /// Get the MergedIDHit for this compound that is the best match
        /// </summary>
        /// <returns>null if there does not exist a MergedIDHit marked as best, otherwise the MergedIDHit marked as best</returns>
        IMergedIDHitPlus ICombinedIDResultsPlus.GetBest()
        {
            foreach (IIdentificationResults item in this)
            {
                IMergedIDHitPlus iMergedIDHit = item as IMergedIDHitPlus;
                if (iMergedIDHit != null && iMergedIDHit.Best)
                    return iMergedIDHit;
            }
            return null;
        }

        /// <summary>
        /// Mark the MergedIDHit with the specified mergedIDHitID as Best,
        /// and remove the Best status of any other hit.  If the flag is already set
        /// for the specified hitID, all Best flags are cleared instead.
        /// </summary>
        void ICombinedIDResultsPlus.SetAsBest(Int64 mergedIDHitID)
        {
            bool uncheckedResult = false;
            bool checkedResult = false;

            foreach (IIdentificationResults item in this)
            {
                IMergedIDHitPlus iMergedIDHit = item as IMergedIDHitPlus;
                if (iMergedIDHit != null)
                {
                    // This check must come before the unflag step, otherwise the early toggle-off
                    // could not be detected.
                    if (iMergedIDHit.Best && iMergedIDHit.ID == mergedIDHitID)
                    {
                        (this as ICombinedIDResultsPlus).ClearBestFlags();
                        return;                                     // early return:  already set
                    }
                    if (iMergedIDHit.Best)
                    {
                        iMergedIDHit.Best = false;
                        uncheckedResult = true;                     // first conditional satisfied:  "UN-checked"
                    }
                    if (iMergedIDHit.ID == mergedIDHitID)
                    {
                        iMergedIDHit.Best = true;
                        checkedResult = true;                       // second conditional satisfied:   "Checked"
                    }
                    // Leaves the loop only once an old flag is cleared and the new one is set; if
                    // no hit was Best before, the whole list is scanned. An ID that is not found
                    // simply clears the current Best.
                    if (uncheckedResult)
                        if (checkedResult)
                            return;
                }
            }
        }

        /// <summary>
        /// Method to loop through and clear all MergedIDHitPlus.Best flags
        /// </summary>
        void ICombinedIDResultsPlus.ClearBestFlags()
        {
            foreach (IIdentificationResults item in this)
            {
                IMergedIDHitPlus iMergedIDHit = item as IMergedIDHitPlus;
                if (iMergedIDHit != null)
                {
                    iMergedIDHit.Best = false;
                }
            }
        }

        /// <summary>
        /// Mark the MergedIDHit with the specified mergedIDHitID as Highlighted,
        /// and remove the Highlighted status of any other hit.
        /// </summary>
        void ICombinedIDResultsPlus.SetHighlightedHit(Int64 hitID)
        {
            bool uncheckedResult = false;
            bool checkedResult = false;

            foreach (IIdentificationResults item in this)
            {
                IMergedIDHitPlus iMergedIDHit = item as IMergedIDHitPlus;
                if (iMergedIDHit != null)
                {
                    // An old flag is cleared before the ID test, so on the same item it is set
                    // again straight away.
                    if (iMergedIDHit.Highlighted)
                    {
                        iMergedIDHit.Highlighted = false;
                        uncheckedResult = true;                     // first conditional satisfied:  "UN-checked"
                    }
                    if (iMergedIDHit.ID == hitID)
                    {
                        iMergedIDHit.Highlighted = true;
                        checkedResult = true;                       // second conditional satisfied:   "Checked"
                    }
                    if (uncheckedResult)
                        if (checkedResult)
                            return;
                }
            }
        }

        /// <summary>
        /// Get the Highlighted MergedIDHit if it exists
        /// </summary>
        /// <returns></returns>
        IMergedIDHitPlus ICombinedIDResultsPlus.GetHighlightedHit()
        {
            foreach (IIdentificationResults item in this)
            {
                IMergedIDHitPlus iMergedIDHit = item as IMergedIDHitPlus;
                if (iMergedIDHit != null && iMergedIDHit.Highlighted)
                    return iMergedIDHit;
            }
            return null;
        }

        /// <summary>
        /// Count the number of hits that contain Bio Match Winner table
        /// </summary>
        /// <returns></returns>
        int ICombinedIDResultsPlus.NumOfBioHits()
        {
            int count = 0;
            foreach (IIdentificationResults item in this)
            {
                IMergedIDHitPlus iMergedIDHit = item as IMergedIDHitPlus;
                if (iMergedIDHit != null && iMergedIDHit.ContainBioMatchResults)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Check whether Any MIH has bio winner table
        /// </summary>
        /// <returns></returns>
        bool ICombinedIDResultsPlus.ContainBioConfirmResults()
        {
            foreach (IIdentificationResults item in this)
            {
                IMergedIDHitPlus iMergedIDHit = item as IMergedIDHitPlus;
                if (iMergedIDHit != null && iMergedIDHit.ContainBioMatchResults)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True when any child is a fragment ion peak item, not a merged hit.
        /// </summary>
        bool ICombinedIDResultsPlus.ContainAllIonsResults()
        {
            foreach (IIdentificationResults item in this)
            {
                IChromPeakInfoPerFragIon iAllIons = item as IChromPeakInfoPerFragIon;
                if (iAllIons != null)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Get a list of the MergedIDHits that exist in this combination
        /// </summary>
        public IList<IMergedIDHitPlus> MergedIDHitsPlus
        {
            get
            {
                List<IMergedIDHitPlus> results = new List<IMergedIDHitPlus>();
                // The loop variable is the concrete IdentificationResults type, so every item must
                // be of that type or the loop throws InvalidCastException.
                foreach (IdentificationResults item in this)
                {
                    IMergedIDHitPlus iMergedIDHit = item as IMergedIDHitPlus;
                    if (iMergedIDHit != null)
                        results.Add(iMergedIDHit);
                }
                return results;
            }
        }

        /// <summary>
        /// Delete Merged Id Hits using their Id.
        /// Returns true if the Best hit was among the deleted hits.  NOTE THAT THIS METHOD DOES NOT SEND A MESSAGE
        /// TO THE CompoundResultModifyHandler, DUE TO THE LACK OF A UNIQUE
        /// REFERENCE TO THIS COMPOUND.
        /// </summary>
        /// <param name="hitIDs">
        /// An array of Merged Id Hit Ids
        /// </param>
        bool ICombinedIDResultsPlus.DeleteMergedIdHitsUsingID(int[] hitIDs)
        {
            bool rebuildCompoundsTRES = false;
            // Hit IDs are Int64 but are narrowed to int here, so they are compared in int range.
            int bestMergedIDHitID = -1;
            IMergedIDHitPlus bestMergedIDHitPlus = (this as ICombinedIDResultsPlus).GetBest();
            if (bestMergedIDHitPlus != null)
                bestMergedIDHitID = (int)bestMergedIDHitPlus.ID;
            IList<IIdentificationResults> mergedIdHits = this;
            for (int i = 0; i < hitIDs.Length; i++)
            {
                for (int j = 0; j < mergedIdHits.Count; j++)
                {
                    if (mergedIdHits[j].ID == hitIDs[i])
                    {
                        mergedIdHits.RemoveAt(j);
                        if (bestMergedIDHitID != hitIDs[i])
                            break;
                        else
                        {
                            rebuildCompoundsTRES = true;
                            break;
                        }

                    }
                }
            }
            return rebuildCompoundsTRES;
        }

        /// <summary>
        /// Get hit compound formulae using their Id.
        /// </summary>
        /// <param name="hitIDs">
        /// An array of Merged Id Hit Ids
        /// </param>
        IList<string> ICombinedIDResultsPlus.GetMergedIdHitFormulaeUsingID(int[] hitIDs)
        {
            IList<string> formulae = new List<string>();
            IList<IIdentificationResults> mergedIdHits = this;
            for (int i = 0; i < hitIDs.Length; i++)
            {
                for (int j = 0; j < mergedIdHits.Count; j++)
                {
                    if (mergedIdHits[j].ID == hitIDs[i])
                    {
                        IMergedIDHitPlus mergedIdHitPlus = mergedIdHits[j] as IMergedIDHitPlus;
                        if (mergedIdHitPlus.ContainMolecularFormula)
                            formulae.Add(mergedIdHitPlus.SummaryMoleculeFormula);
                    }
                }
            }
            return formulae;
        }
        #endregion

        #region ICombinedIDResultsPlus Members


        /// <summary>
        /// Auto property; it is not stored in the value dictionary and not serialized.
        /// </summary>
        int ICombinedIDResultsPlus.CollisionEnergyLibraryHitID { get; set; }

        #endregion

        #region ICombinedIDResultsPlus Members


        IResultAttributeDefinitions ICombinedIDResultsPlus.ItemAttributeDefinitions
        {
            get { return this as IResultAttributeDefinitions; }
        }

        #endregion

        #region ICombinedIDResultsPlus Members


        string ICombinedIDResultsPlus.IdentificationTechniques
        {
            get
            {
                // The cast requires IDTechiquesUsed to have been set, since it has no default like
                // the other getters.
                return (string)this.ValueDictionary[ResultAttribute.IDTechiquesUsed];
            }
        }

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return this.VMakeClone();
        }

        // Each class in the hierarchy must implement their own copy constructor, and override
        // VMakeClone() to return the specific constructor                
        // Base class implementation
        protected override object VMakeClone()
        {
            return new CombinedIDResultsPlus(this);
        }


        #endregion

        #region IResult Members

        void IResult.SynchronizeCompoundResultAttributes(ICompound iCpd)
        {
            ;   // Do nothing
        }

        void IResult.ClearCompoundResultAttributes(ICompound cpd)
        {
            // Clearing is delegated to MergedIDHitPlus, since compound-level attributes come from
            // the merged hits.
            MergedIDHitPlus.ClearCompoundResultAttributes(cpd);
        }

        bool IResult.ContainIDResult()
        {
            return ((ICombinedIDResultsPlus)this).MergedIDHitsPlus.Count > 0;
        }

        #endregion

        #region IDelayTime Members

        /// <summary>
        /// Compares the current delay time attribute against the the passed-in delay times, and
        /// adjusts this object if they are different.
        /// </summary>
        /// <param name="delayTimes">A dictionary of delay times indexed by device name as a string</param>
        /// <returns></returns>
        public bool AdjustToDelay( IPSetDeviceDelayInfo delayTimes)
        {
            // The delay set must hold an "MS1" entry, or an exception is thrown. An entry that is
            // present but unused, or not a delay parameter, counts as a delay of 0. The cast to
            // ParameterSet assumes that concrete type.
            if (delayTimes == null)
                throw new ArgumentNullException("PSetDeviceDelay is null.");
            double MS1delay = 0;
            ParameterSet psetDelayTime = delayTimes as ParameterSet;
            if (psetDelayTime.GetParameter("MS1") != null)
            {

                IDeviceDelayInfoParameter delayParam1 = (psetDelayTime as IParameterSet)["MS1"] as IDeviceDelayInfoParameter;
                if (delayParam1 != null)
                {
                    if (delayParam1.Used)
                        MS1delay = delayParam1.Delay;
                }
            }
            else
            {
                throw new ArgumentNullException(" No delay time found for MS1 device.");
            }
            // Only the MS1 delay is used for shifting retention times; other devices are ignored.
            return this.AdjustToDelay(MS1delay);

        }

        /// <summary>
        /// Compares the current delay time attribute against the the passed-in delay time, and
        /// adjusts this object if they are different.
        /// </summary>
        /// <param name="newDelay">The new delay time</param>
        /// <returns></returns>
        public bool AdjustToDelay(double newDelay)
        {
            // short circuit early exit if possible
            if (m_delayTime == newDelay)
                return false;
            // Shifts from the stored delay to the new one; for example, going from 0.1 to 0.3
            // passes (0.1, 0.3) to each child.
            AdjustDelayTime(m_delayTime, newDelay);
            return true;
        }
        public override void AdjustDelayTime(double oldDelay, double newDelay)
        {
            // short circuit the processing if the delay time is the same
            if (oldDelay == newDelay)
                return;
            // This list is built but not used.
            IList<IMergedIDHitPlus> results = (this as ICombinedIDResultsPlus).MergedIDHitsPlus;
            // Merged hits and fragment ion peak items are each shifted through IAdjustDelayTime;
            // items that do not implement it keep their times.
            foreach (IIdentificationResults item in this)
            {
                IMergedIDHitPlus iMergedIDHit = item as IMergedIDHitPlus;
                if (iMergedIDHit != null)
                {
                    IAdjustDelayTime iadt = iMergedIDHit as IAdjustDelayTime;
                    if (iadt != null)
                        iadt.AdjustDelayTime(oldDelay, newDelay);
                }
                else
                {
                    IChromPeakInfoPerFragIon iAllions = item as IChromPeakInfoPerFragIon;
                    if (iAllions != null)
                    {
                        IAdjustDelayTime iadt = iAllions as IAdjustDelayTime;
                        if (iadt != null)
                            iadt.AdjustDelayTime(oldDelay, newDelay);
                    }
                }
            }
            // Updated only after every child is shifted; if a child throws, the stored delay stays
            // old while earlier children are already shifted.
            m_delayTime = newDelay;
        }

        #endregion
    }

    public class CombineUtil
    {
        public CombineUtil()
        { }

        /// <summary>
        /// Technique names are localized resource strings, and techniques are matched with string
        /// Contains, so one name that is a substring of another can give a false match.
        /// </summary>
        public static string MFG_Tech = BaseUtilities.GetResourceString("IDMfg", false);
        public static string FBF_Tech = BaseUtilities.GetResourceString("IDFindByFormula", false);
        public static string ManualID_Tech = BaseUtilities.GetResourceString("IDManual", false);
        public static string LibSearch_Tech = BaseUtilities.GetResourceString("IDLibSearch", false);
        public static string DBSearch_Tech = BaseUtilities.GetResourceString("IDDBSearch", false);
        public static string BioConfirm_Tech = BaseUtilities.GetResourceString("IDBioConfirm", false);
        public static string AcqSearch_Tech = BaseUtilities.GetResourceString("IDAcqSearch", false);
        public static string AllIons_Tech = BaseUtilities.GetResourceString("IDAllIons", false);

    }
}
