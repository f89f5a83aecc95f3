/*
 * Holds the compound database search results as a serializable list of hit lists, together with
 * the device delay time the results were computed at. Each added hit list gets an ID from a
 * counter that only moves forward. Callers select hits through that ID scheme: highlighting
 * applies across all lists, while marking a best hit applies within one list. Precision, unit and
 * delay-time changes are pushed down to every hit list, and the instance is marked as changed when
 * any list reports a change. After deserialization, registering the lists for change notification
 * is deferred, so most members that walk the lists call FinalizeDeserialization first.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Globalization;
using System.Runtime.Serialization;
using System.Runtime.Serialization;
using System.Data;
using System.Data;
using System;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAccess.MetlinDSL;

namespace Agilent.MassSpectrometry.DataAnalysis
{

    #region CpdDbSearchResults
    /// <summary>
    /// Stores the results of one complete compound name search for a single compound.
    /// </summary>
    [Serializable]
    public class CpdDbSearchResults : CoreList<ICpdDbSearchHitList>,
        ICpdDbSearchResults
    {
        public static readonly string NestedTableName = "CpdDbSearchHitListTable";
        /// <summary>
        /// VAddingItem hands out the next value of this counter, so removing lists does not make
        /// IDs repeat until the counter wraps past Int32.MaxValue.
        /// </summary>
        private int m_lastID; // auto increment, not = list.count
        private double m_delayTime; // The device delay time at which the dbSearch results were calculated.
        /// <summary>
        /// Set to null whenever list IDs or best-hit marks change, and in both constructors.
        /// </summary>
        private DataSet m_cachedDataSet;
        /// <summary>
        /// True from deserialization until every list has been registered for change notification;
        /// the copy constructor carries it over to clones.
        /// </summary>
        private bool m_needsSerializationFinalization;

        /// <summary>
        /// Writes the version, ID counter and delay time after the base list data, under the
        /// "CpdDbSearchResults+" key prefix that the deserializing constructor reads back.
        /// </summary>
        protected override void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.VGetObjectData(info, context); // CoreList getObjectData
            String s = "CpdDbSearchResults+";
            info.AddValue(s + "m_version", m_version);
            info.AddValue(s + "m_lastID", m_lastID);
            info.AddValue(s + "m_delayTime", m_delayTime);
        }

        /// <summary>
        /// Written into every stream. The reader treats version 0 as having no stored delay time
        /// and rejects anything above 1.
        /// </summary>
        private readonly int m_version = 1;  // do not remove version support

        /// <summary>
        /// Reads the version first because it decides whether a delay time is present. A version-0
        /// stream gets a delay of 0.0, and a version above 1 throws a SerializationException once
        /// its delay lookup has run.
        /// </summary>
        protected CpdDbSearchResults(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // cache these data members per db search results instance
            String s = "CpdDbSearchResults+";
            try
            {
                int version = info.GetInt32(s + "m_version");
                if (version == 0)
                {
                    m_delayTime = 0.0;
                }
                else
                {
                    m_delayTime = info.GetDouble(s + "m_delayTime");
                }
                if (version > 1)
                {
                    throw new SerializationException("Unrecognized m_version for CpdDbSearchResults deserialization: " +
                        version.ToString(CultureInfo.CurrentUICulture));
                }
                m_lastID = info.GetInt32(s + "m_lastID");
                // an optimisation introduced for form startup performance
                // defer some initialization until some other method actually gets called
                // this states that we need to finialize on first method call
                m_needsSerializationFinalization = true;
                // A freshly deserialized instance always reports itself as changed.
                MarkAsChanged();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Registers each non-null list for change notification. Any exception is swallowed and the
        /// pending flag stays set, so the next member call tries again.
        /// </summary>
        private void FinalizeDeserialization()
        {
            if (m_needsSerializationFinalization)
            {
                try
                {
                    int notNullCounter = 0;
                    // Register self for change notification
                    foreach (ICpdDbSearchHitList hl in (this as IEnumerable<ICpdDbSearchHitList>))
                    {
                        if (hl != null)
                        {
                            RegisterItemForChangeNotification(hl);
                            notNullCounter++;
                        }
                    }
                    // The flag is cleared only when no entry was null; if any entry was null,
                    // later calls run the registration pass again.
                    if (notNullCounter == (this as ICollection<ICpdDbSearchHitList>).Count)
                    {
                        m_needsSerializationFinalization = false;
                    }
                }
                catch (Exception) { }
            }
        }
        
        public CpdDbSearchResults()
        {
            m_lastID = 0;
            m_cachedDataSet = null;
            m_needsSerializationFinalization = false;
            MarkAsChanged();
        }

        /// <summary>
        /// Copies the list through the base constructor and keeps the ID counter, so lists added to
        /// the clone continue the same numbering. A fresh instance is not marked as changed unless
        /// the source was.
        /// </summary>
        public CpdDbSearchResults(CpdDbSearchResults source)
            : base(source)
        {
            m_lastID = source.m_lastID;
            m_cachedDataSet = null;
            m_delayTime = source.m_delayTime;
            m_needsSerializationFinalization = source.m_needsSerializationFinalization;
            if (((IConsistency)source).HasChanged)
            {
                MarkAsChanged();
            }
        }

        #region CpdDbSearchResults nested table management

        /// <summary>
        /// A shared, empty hit list that is used only to supply item attribute definitions for
        /// every instance.
        /// </summary>
        static private CpdDbSearchHitList m_s_listItem = new CpdDbSearchHitList();
        static private Dictionary<ResultAttribute, ResultAttributeInfo> AttributesDictionary =
            new Dictionary<ResultAttribute, ResultAttributeInfo>();

        /// <summary>
        /// Finalizes first so that the existing lists are registered before the new one arrives.
        /// The item is given the incremented counter; for example, a counter of 5 yields ID 6, and
        /// a counter of Int32.MaxValue resets to 0 so the item gets 1. Every item is accepted.
        /// </summary>
        protected override bool VAddingItem(ICpdDbSearchHitList item)
        {
            FinalizeDeserialization();
            if (m_lastID == Int32.MaxValue)
            {
                m_lastID = 0;
            }
            item.ID = m_lastID = m_lastID + 1;
            m_cachedDataSet = null;
            return true;
        }

        #endregion // CpdDbSearchResults nested table management

        #region ICpdDbSearchResults Members

        static private string HilightedColName = string.Empty;
        static private Boolean m_highlighted = false;
        /// <summary>
        /// Clears the highlight flag on every hit in every list, without reporting whether anything
        /// changed.
        /// </summary>
        void ICpdDbSearchResults.ClearHighlights()
        {
            FinalizeDeserialization();
            foreach (ICpdDbSearchHitList cpdHitList in this)
            {
                foreach (ICpdDbSearchHit hit in cpdHitList)
                {
                    hit.Highlighted = false;
                }
            }
        }

        ICpdDbSearchResults ICpdDbSearchResults.Clone()
        {
            FinalizeDeserialization();
            return new CpdDbSearchResults(this);
        }

        /// <summary>
        /// Scans the lists linearly and returns the first one whose ID matches, or null when none
        /// does.
        /// </summary>
        ICpdDbSearchHitList ICpdDbSearchResults.GetById(int id)
        {
            FinalizeDeserialization();
            foreach (ICpdDbSearchHitList hl in this)
            {
                if (hl.ID == id)
                {
                    return hl;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks every hit in every list, setting the flag where hit.ID equals hitId and clearing
        /// it elsewhere. It returns true only when some flag actually flipped, so repeating the
        /// same call returns false.
        /// </summary>
        bool ICpdDbSearchResults.SetAsHighlighted(int hitId)
        {
            FinalizeDeserialization();
            bool changed = false;
            // Only one hit may be highlighted at any time
            foreach (ICpdDbSearchHitList cpdHitList in this)
            {
                foreach (ICpdDbSearchHit hit in cpdHitList)
                {
                    if (hit.ID == hitId)
                    {
                        if (!hit.Highlighted)
                        {
                            changed = true;
                        }
                        hit.Highlighted = true;
                    }
                    else
                    {
                        if (hit.Highlighted)
                        {
                            changed = true;
                        }
                        hit.Highlighted = false;
                    }
                }
            }
            return changed;
        }

        /// <summary>
        /// Here hitId encodes a list ID and an item ID. With multiplier M, a hitId of 3*M+7 splits
        /// into listId 3 and itemId 7, selecting item 7 of the list whose ID is 3. Lists with other
        /// IDs are left untouched.
        /// </summary>
        bool ICpdDbSearchResults.SetAsBest(int hitId)
        {
            FinalizeDeserialization();
            bool changed = false;
            // Only one hit per cpdHit may be highlighted at any time
            int listId = hitId / CpdDbSearchHitList.ListIdMultiplier;
            int itemId = hitId - (listId * ((int)CpdDbSearchHitList.ListIdMultiplier));
            foreach (ICpdDbSearchHitList cpdHitList in this)
            {
                if (cpdHitList.ID == listId)
                {
                    foreach (ICpdDbSearchHit hit in cpdHitList)
                    {
                        bool prevBest = hit.Best;
                        bool prevHilited = hit.Highlighted;
                        bool bestAndHilited = false;
                        // A hit can become best and highlighted only if it carries a BestHit
                        // attribute value. Every other hit in the chosen list loses both flags,
                        // including the one whose ID matches but has no such value.
                        if (((IResultAttributes)hit).HasValue(ResultAttribute.BestHit))
                        {
                            bestAndHilited = (hit.ID == itemId);
                        }
                        if (bestAndHilited)
                        {
                            if (!prevBest)
                            {
                                hit.Best = true;
                                changed = true;
                            }
                            if (!prevHilited)
                            {
                                hit.Highlighted = true;
                                changed = true;
                            }
                        }
                        else
                        {
                            if (prevBest)
                            {
                                hit.Best = false;
                                changed = true;
                            }
                            if (prevHilited)
                            {
                                hit.Highlighted = false;
                                changed = true;
                            }
                        }
                    }
                }
            }
            if (changed)
            {
                m_cachedDataSet = null;
            }
            return changed;
        }

        #endregion // ICpdDbSearchResults Members

        #region ICloneable Members

        object ICloneable.Clone()
        {
            FinalizeDeserialization();
            return new CpdDbSearchResults(this);
        }

        ICalculatorResults ICalculatorResults.Clone()
        {
            FinalizeDeserialization();
            return new CpdDbSearchResults(this);
        }

        #endregion // ICloneable Members

        #region ICalculatorResults Members

        /// <summary>
        /// Always throws, because this result type offers no data set.
        /// </summary>
        DataSet ICalculatorResults.DataSet
        {
            get { throw new NotSupportedException("DB search result does not provide data set."); }
        }

        /// <summary>
        /// Returns the same shared static hit list for every instance.
        /// </summary>
        IResultAttributeDefinitions ICalculatorResults.ItemAttributeDefinitions
        {
            get { return m_s_listItem; }
        }

        #endregion // ICalculatorResults Members

        #region IConvertibleValueContainer Members

        /// <summary>
        /// The non-short-circuit |= ensures that every list gets its precision updated even after
        /// an earlier list has reported a change.
        /// </summary>
        bool IConvertibleValueContainer.UpdatePrecision()
        {
            FinalizeDeserialization();
            bool changed = false;
            foreach (ICpdDbSearchHitList result in this)
            {
                IConvertibleValueContainer rms = result as IConvertibleValueContainer;
                changed |= rms.UpdatePrecision();
            }
            if (changed)
            {
                base.MarkAsChanged();
            }
            return changed;
        }

        /// <summary>
        /// Hands the units and converter to each list. The instance is marked as changed if any
        /// list changed.
        /// </summary>
        bool IConvertibleValueContainer.ConvertUnits(IPSetUnits units, IUnitsConverter converter)
        {
            FinalizeDeserialization();
            bool changed = false;
            foreach (ICpdDbSearchHitList result in this)
            {
                IConvertibleValueContainer rms = result as IConvertibleValueContainer;
                changed |= rms.ConvertUnits(units, converter);
            }

            if (changed)
            {
                base.MarkAsChanged();
            }
            return changed;
        }

        #endregion

        #region IResult Members
        /// <summary>
        /// Does nothing, because these results keep no compound-level attributes.
        /// </summary>
        void IResult.SynchronizeCompoundResultAttributes(ICompound cpd)
        {
            return;
        }

        void IResult.ClearCompoundResultAttributes(ICompound cpd)
        {
            return;
        }

        /// <summary>
        /// Returns true as soon as any list has a best hit. It does not finalize deserialization
        /// first.
        /// </summary>
        bool IResult.ContainIDResult()
        {
            foreach (ICpdDbSearchHitList hl in this)
            {
                if (hl.BestHit != null)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region IAdjustDelayTime Members
        /// <summary>
        /// Equal delays return at once without marking a change. Lists that do not implement
        /// IAdjustDelayTime are skipped, and only then is the new delay stored as the current one.
        /// </summary>
        void IAdjustDelayTime.AdjustDelayTime(double oldDelay, double newDelay)
        {
            FinalizeDeserialization();
            if (oldDelay == newDelay)
            {
                return;
            }
            foreach (ICpdDbSearchHitList hl in this)
            {
                IAdjustDelayTime hitDelayTimer = hl as IAdjustDelayTime;
                if (hitDelayTimer != null)
                {
                    hitDelayTimer.AdjustDelayTime(oldDelay, newDelay);
                }
            }
            m_delayTime = newDelay;
            this.MarkAsChanged();
        }

        /// <summary>
        /// Reads the delay from the "MS1" parameter. If that parameter exists but is unused or is
        /// not a device-delay parameter, a delay of 0 is applied; if it is missing, an
        /// ArgumentNullException is thrown.
        /// </summary>
        public bool AdjustToDelay(IPSetDeviceDelayInfo delayTimes)
        {
            FinalizeDeserialization();
            if (delayTimes == null)
            {
                throw new ArgumentNullException("PSetDeviceDelay is null.");
            }
            double delayTime = 0;
            ParameterSet aSet = delayTimes as ParameterSet;
            if (aSet.GetParameter("MS1") != null)
            {
                IDeviceDelayInfoParameter detectorDelay = ((IParameterSet)delayTimes)["MS1"] as IDeviceDelayInfoParameter;
                if (detectorDelay != null && detectorDelay.Used)
                {
                    delayTime = detectorDelay.Delay;
                }
            }
            else
            {
                throw new ArgumentNullException(" No delay time found for MS1 device.");
            }
            return AdjustToDelay(delayTime);
        }

        /// <summary>
        /// Shifts the stored delay to the new one. For example, a stored 0.2 and a new 0.5 call
        /// AdjustDelayTime(0.2, 0.5), leave m_delayTime at 0.5 and return true. An equal value
        /// returns false.
        /// </summary>
        public bool AdjustToDelay(double newDelay)
        {
            if (m_delayTime == newDelay)
            {
                return false;
            }
            ((IAdjustDelayTime)this).AdjustDelayTime(m_delayTime, newDelay);
            return true;
        }
        #endregion // IAdjustDelayTime Members
    }
    #endregion // CpdDbSearchResults
}
