namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System;
    using System.Xml;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;

    [Serializable]
    public class PSetMultipleLibrarySelection: ParameterSet, IPSetMultipleLibrarySelection, IParameterSet, IParameter, ICollectionElement, ICloneable, System.Collections.IEnumerable
    {
        #region Parameter Set


        static TraceSwitch ts = new TraceSwitch(
            "PSetMultipleLibrarySelection",
            "PSetMultipleLibrarySelection debugging");

        private readonly int m_version;        

        /// <summary>
        /// m_CountPSets is one more than the number of selected libraries, so an empty set holds 1;
        /// every bounds check below compares against m_CountPSets - 1 for that reason.
        /// </summary>
        private int m_CountPSets = 1;

        /// <summary>
        /// Parameter ids come from this counter and are never reused after a removal, so an id is
        /// not tied to a position in the order.
        /// </summary>
        private int m_NextId = 1;

        /// <summary>
        /// Maps a 1-based order position to its library selection, while the order indexes taken by
        /// the public methods are 0-based; order index 0 is key 1.
        /// </summary>
        private Dictionary<int, IPSetLibrarySelection> m_OrderPSetMap;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PSetMultipleLibrarySelection() : base()
        {
            m_OrderPSetMap = new Dictionary<int, IPSetLibrarySelection>();
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">specifies what to copy</param>
        public PSetMultipleLibrarySelection(PSetMultipleLibrarySelection source)
            : base(source)
        {
            // The order map and counters are copied as CopyFrom copies them.
            VCopyFrom(source, false);
        }

        /// <summary>
        /// Creates a new copy of this object.
        /// </summary>
        /// <returns>new copy</returns>
        protected override IParameter MakeClone()
        {
            return (new PSetMultipleLibrarySelection(this));
        }

        /// <summary>
        /// Determines whether this parameter set holds valid state: every parameter must be valid.
        /// </summary>
        public override bool Validate()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                lock (this)
                {
                    bool bRet = base.Validate();
                    base.IsValid = bRet;
                    return bRet;
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        #endregion Parameter Set
        #region IPSetMultipleLibrarySelection

        /// <summary>
        /// IPSetMultipleLibrarySelection -  Creates and returns a strongly typed clone
        /// of the psetMultipleLibrarySelection object.</summary>
        /// <remarks>(cloned psetMultipleLibrarySelection)</remarks>
        public IPSetMultipleLibrarySelection Clone()
        {
            return (MakeClone() as IPSetMultipleLibrarySelection);
        }

        /// <summary>
        /// IPSetMultipleLibrarySelection - Determines whether this parameter is equal to all properties of the parameter set specified in "other".
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// Whether the two values are equal.
        /// </returns>
        public override bool Equals(IParameter other)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return Equals(other as IPSetMultipleLibrarySelection);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        #endregion IPSetMultipleLibrarySelection

        #region ICollectionElement

        /// <summary>
        /// Determines whether this object is equal compared with all fields of "other"
        /// </summary>
        /// <param name="other">The parameter to compare with</param>
        /// <returns>Whether the two parameters are equal</returns>
        public bool Equals(IPSetMultipleLibrarySelection other)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                PSetMultipleLibrarySelection otherParams = other as PSetMultipleLibrarySelection;
                if (otherParams == null) return false;
                if (m_CountPSets != otherParams.m_CountPSets) return false;
                // The count starts at 1 and SetToDefault also resets it to 1, so this branch is
                // reached only if the count is set to zero from outside the methods shown.
                if (m_CountPSets == 0 && otherParams.m_CountPSets == 0) return true;

                // The loop runs to m_CountPSets - 2 only, so it covers the libraries at order
                // indexes 0 to m_CountPSets - 2; with the count at 3 (two libraries) it compares
                // index 0 and 1.
                for (int cnt=0; cnt< m_CountPSets-1; cnt++)
                {
                    IPSetLibrarySelection psetMine = GetPSetLibrarySelection(cnt);

                    IPSetLibrarySelection psetMulLibSelOther = otherParams.GetPSetLibrarySelection(cnt);
                    if (psetMulLibSelOther == null) return false;

                    if (!psetMine.Equals(psetMulLibSelOther)) return false;
                }
                return true;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Persist to xml
        /// </summary>
        /// <param name="writer">the current XmlWriter</param>
        public override void WriteXml(XmlWriter writer)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                writer.WriteStartElement("ParameterSet");
                writer.WriteAttributeString("usagekey", (UsageKey));
                writer.WriteAttributeString("displayName", (DisplayName));
                writer.WriteAttributeString("assembly", "");
                writer.WriteAttributeString("class", GetType().ToString());

                writer.WriteStartElement("Parameters");

                foreach ( KeyValuePair<int, IPSetLibrarySelection > keyValue in m_OrderPSetMap)
                {
                    // Each library is written as an OrderIndex element followed by its own
                    // ParameterSet element; the order comes from the dictionary's enumeration, not
                    // from sorting the keys.
                    writer.WriteElementString("OrderIndex", keyValue.Key.ToString((IFormatProvider)System.Globalization.CultureInfo.InvariantCulture));
                    IPSetLibrarySelection libSelPset = keyValue.Value;

                    ICollectionElement x = (ICollectionElement)keyValue.Value;
                    x.WriteXml(writer);
                }
                writer.WriteEndElement();

                // now write out subclass-specific xml
                WriteSubClassXml(writer);

                writer.WriteEndElement();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Read the contents from xml
        /// </summary>
        /// <param name="reader">XmlReader</param>
        public override void ReadXml(XmlReader reader)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // A fresh reader has to be moved onto the root element first, or GetAttribute
                // would find no attributes.
                if (reader.ReadState == ReadState.Initial) reader.Read();
                UsageKey = reader.GetAttribute("usagekey");
                DisplayName = reader.GetAttribute("displayName");

                // Handles the usual case, in which the translation file is downlevel.
                if (String.IsNullOrEmpty(DisplayName))
                {
                    string value = BaseUtilities.GetResourceString(UsageKey, true);
                    if (value == null || value.Length == 0)
                    {
                        DisplayName = Properties.Resources.PSetMultipleLibrarySelection_DisplayName;
                    }
                    else
                    {
                        DisplayName = value;
                    }
                }

                // read contents until we hit the end (note that we'll also swallow a lot of </elements>)
                while (reader.Read())
                {
                    // found one?
                    if (reader.NodeType == XmlNodeType.Element && reader.IsStartElement() && reader.LocalName == "Parameter")
                    {

                        IParameter prm = null;
                        string sAttrId = reader.GetAttribute("id");
                        if (sAttrId != null && sAttrId.Length > 0)
                        {
                            // See if we can set it via a custom method.
                            if (GetParameter(sAttrId) != null)
                            {
                                prm = GetParameter(sAttrId);
                            }
                            else
                            {
                                // Use the internal ID call to get it instead

                                prm = NewParameterForID(sAttrId);
                                if (prm == null)
                                {
                                    string sIgnorePrm = this.UsageKey + " ignores parameters " + sAttrId;
                                    Trace.WriteLineIf(ts.TraceError, sIgnorePrm);
                                }
                                else
                                {
                                    AddParameter(sAttrId, prm);
                                }
                            }
                        }

                        // ReadSubtree limits the child to its own element, so it cannot read past
                        // the end of its Parameter node.
                        if (prm != null) ((ICollectionElement)prm).ReadXml(reader.ReadSubtree());
                    }

                    // Libary Selection parameter sets:
                    // create a new parameter from which we'll read
                    if (reader.NodeType == XmlNodeType.Element && reader.IsStartElement() && reader.LocalName == "ParameterSet")
                    {
                        string sAssembly = reader.GetAttribute("assembly");
                        string sClass = reader.GetAttribute("class");

                        IParameterSet newSet = InstantiateParameterSet(sClass, sAssembly);

                        ICollectionElement x = (ICollectionElement)newSet;
                        x.ReadXml(reader.ReadSubtree());
                        Append(newSet as IPSetLibrarySelection);
                    }
                }
                // Closing the reader also ends any outer read that handed this reader over.
                reader.Close();
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion ICollectionElement

        #region Parameter Container
        /// <summary>
        /// Creates a new empty parameter for the internalID, but doesn't add it
        /// to our container. Derived classes that want to support extensions should
        /// override this so they can create their own types.
        /// </summary>
        /// <param name="internalID">ID of parameter to create</param>
        /// <returns>IParameter</returns>
        protected override IParameter NewParameterForID(string internalID)
        {
            IParameter prm = null;
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // See if we can set it via a custom method.
                if (GetParameter(internalID) != null)
                {
                    prm = GetParameter(internalID);
                }
                else
                {
                    // Handle extensions by deferring to our sort-of factory method.
                    prm = new PSetLibrarySelection();
                }
                return prm;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        #endregion Parameter Container

        #region ParameterSet explicit interface implementations

        /// <summary>
        /// Reset the parameter set back to its default values
        /// </summary>
        public override void SetToDefault()
        {
            m_OrderPSetMap.Clear();
            ClearParameters();
            // Back to the empty state: no libraries, count held at 1.
            m_CountPSets = 1;
            RaiseValueChangeEvent();
        }

        /// <summary>
        /// Internal version of CopyFrom
        /// </summary>
        /// <param name="source">    Source parameter </param>
        /// <param name="fireChangedEvent">whether or not to fire event </param>
        protected override void VCopyFrom(IParameterSet source, bool fireChangedEvent)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                lock (this)
                {
                    PSetMultipleLibrarySelection otherParams = source as PSetMultipleLibrarySelection;
                    if (otherParams == null)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append("Source parameter was not of type PSetChromDefinitions.");
                        throw (new ArgumentException(sb.ToString()));
                    }
                    // The counters are copied too, so new ids from Append on the copy continue
                    // after the source's ids without clashing.
                    m_CountPSets = otherParams.m_CountPSets;
                    m_NextId = otherParams.m_NextId;

                    m_OrderPSetMap = new Dictionary<int, IPSetLibrarySelection>();

                    // Assumes the source map keys run from 1 to Count with no gaps; a missing key
                    // would throw KeyNotFoundException.
                    for (int cnt= 1; cnt <= otherParams.m_OrderPSetMap.Count; cnt++)
                    {
                        // Each map entry is cloned, so the copy's order map does not share library
                        // objects with the source.
                        m_OrderPSetMap.Add(cnt, otherParams.m_OrderPSetMap[cnt].Clone());
                    }

                    // Runs after the order map is rebuilt, so a change event fired by the base
                    // sees the new map.
                    base.VCopyFrom(source, fireChangedEvent);

                    // Point each order entry at the stored parameter with the same usage key, so
                    // lookups by key and by order reach the same object.
                    for (int cnt = 1; cnt <= m_OrderPSetMap.Count; cnt++)
                    {
                        m_OrderPSetMap[cnt] = GetParameter(m_OrderPSetMap[cnt].UsageKey) as IPSetLibrarySelection;
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion ParameterSet explicit interface implementations

        #region Public methods

        /// <summary>
        /// Returns true when any selected library has a SpectralLibraryPath exactly equal to
        /// libPath, using an ordinal, case-sensitive string comparison.
        /// </summary>
        public bool Exists (string libPath)
        {
            bool doesExist = false;
            if (m_OrderPSetMap != null && m_OrderPSetMap.Count > 0)
            {
                var FilteredList = from x in m_OrderPSetMap.Values where x.SpectralLibraryPath == libPath select x;
                if (FilteredList.Count() > 0)
                {
                    doesExist = true;
                }
            }
            return doesExist;
        }


        /// <summary>
        /// Searchable library selection by usagekey
        /// </summary>
        public IPSetLibrarySelection this[string usageKey]
        {
            get { return (GetParameter(usageKey) as IPSetLibrarySelection); }
        }
        /// <summary>
        ///  Append a search library selection pSet to the list.
        /// </summary>
        /// <param name="libSelectionPSet">The newly added library search selection parameter set.</param>
        /// <returns>Information for the index in the internal library search selection collection for the newly added search result info.
        /// </returns>
        public string Append(IPSetLibrarySelection libSelectionPSet)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // The id string is the current counter value; the counter is raised right away so
                // the next Append gets a fresh id.
                string id = this.m_NextId.ToString((IFormatProvider)System.Globalization.CultureInfo.CurrentUICulture);
                this.m_NextId++;
                //Add it to the parameter collection
                libSelectionPSet.ConversionSupport = ConversionSupport.ConvertIfNoPrecision;
                this.SetParameter(id, libSelectionPSet);

                // The stored parameter is read back and that instance goes into the map, which may
                // differ from the argument if SetParameter stores a copy.
                IPSetLibrarySelection psetLibSelection = (GetParameter(id) as IPSetLibrarySelection);
                IConvertibleValueContainer psetConvertableValue = psetLibSelection as IConvertibleValueContainer;

                if (psetConvertableValue != null)
                {
                    psetConvertableValue.UpdatePrecision();
                }

                // Add the parameter set to the index map
                this.m_OrderPSetMap.Add(m_CountPSets, psetLibSelection);
                m_CountPSets++;
                this.RaiseValueChangeEvent();
                // Returns the base parameter count, not the new order position or id.
                return base.Count.ToString((IFormatProvider)System.Globalization.CultureInfo.CurrentUICulture);
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Method to get the key of the library search selection pSet element by order index
        /// </summary>
        /// <param name="orderIndex">Order index for the element whose usage key should be returned</param>
        /// <returns></returns>
        public string GetKeyForOrderIndex(int orderIndex)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Valid order indexes are 0 to m_CountPSets - 2; e.g. with three libraries (count
                // 4) indexes 0 to 2 are allowed. Negative values pass this check and then fail the
                // dictionary lookup.
                if (orderIndex < m_CountPSets - 1)
                {
                    string ret = m_OrderPSetMap[orderIndex + 1].UsageKey;
                    return ret;
                }

                throw new ArgumentOutOfRangeException("The orderIndex is out of bounds of the collection");
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Returns the "search library selection" criteria set for a given order index
        /// </summary>
        public IPSetLibrarySelection GetPSetLibrarySelection(int orderIndex)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (orderIndex < m_CountPSets - 1)
                {
                    string key = GetKeyForOrderIndex(orderIndex);
                    return (GetParameter(key) as IPSetLibrarySelection);
                }

                throw new ArgumentOutOfRangeException("The orderIndex is out of bounds of the collection");
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        
        /// <summary>
        /// Sets a IPSetLibrarySelection object 
        /// </summary>
        /// <param name="orderIndex">order that the search library selection
        /// should be performed relative to other parameter sets in the collection</param>
        /// <param name="psetLibSrchParams">new setting to be associated with a specified search library selection</param>
        public void SetPSetLibrarySelection(int orderIndex, IPSetLibrarySelection psetLibSrchParams)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if(orderIndex < m_CountPSets-1)
                {
                    string key = GetKeyForOrderIndex(orderIndex);

                    SetParameter(key, psetLibSrchParams);
                    IPSetLibrarySelection value = GetParameter(key) as IPSetLibrarySelection;
                    // The parameter for this id is replaced and the map entry at the same position
                    // is set as well, so lookups by key and by order agree.
                    m_OrderPSetMap[orderIndex + 1] = psetLibSrchParams;
                    this.RaiseValueChangeEvent();
                }
                else
                {
                    throw new ArgumentOutOfRangeException("The orderIndex is out of bounds of the collection");
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Removes a PSetLibrarySelection  at an index
        /// Reshuffles the library selection map accordingly
        /// </summary>
        /// <param name="orderIndex">order of the search library to be removed</param>
        public void RemoveByIndex(int orderIndex)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // Removes the parameter by id, then shifts each later position down by one and
                // drops the now-empty last key.
                if (orderIndex < m_CountPSets - 1)
                {
                    string key = GetKeyForOrderIndex(orderIndex);
                    RemoveParameter(key);

                    int index = orderIndex + 1;
                    for (; index < m_CountPSets - 1; index++)
                    {
                        // GetPSetLibrarySelection takes a 0-based index, so index here reads map
                        // key index + 1, the next position, into key index.
                        m_OrderPSetMap[index] = this.GetPSetLibrarySelection(index);
                    }

                    // After the loop index equals m_CountPSets - 1, the last occupied key, which
                    // is now a duplicate and is dropped.
                    m_OrderPSetMap.Remove(index);

                    m_CountPSets--;
                    this.RaiseValueChangeEvent();
                }
                else
                {
                    throw new ArgumentOutOfRangeException("The orderIndex is out of bounds of the collection");
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        public void MoveUp(int orderIndex)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Index 0 is already first, so moving it up does nothing and raises no event.
                if (orderIndex != (int)0)
                {
                    if (orderIndex < m_CountPSets - 1)
                    {
                        // startingOrderIndex is the 1-based map key of the item; it trades places
                        // with the key before it.
                        int startingOrderIndex = orderIndex + 1;

                        // simple swapping here.
                        IPSetLibrarySelection psetLibSelTmp = m_OrderPSetMap[startingOrderIndex - 1];

                        m_OrderPSetMap[startingOrderIndex - 1] = this.GetPSetLibrarySelection(orderIndex);
                        m_OrderPSetMap[startingOrderIndex] = psetLibSelTmp;

                        this.RaiseValueChangeEvent();
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("The orderIndex is out of bounds of the collection");
                    }
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        public void MoveDown(int orderIndex)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The last item cannot move down; valid indexes are 0 to m_CountPSets - 3.
                if (orderIndex < m_CountPSets - 2)
                {
                    int startingOrderIndex=orderIndex + 1;

                    // simple swapping here.
                    IPSetLibrarySelection psetLibSelTmp = m_OrderPSetMap[startingOrderIndex+1];

                    m_OrderPSetMap[startingOrderIndex + 1] = this.GetPSetLibrarySelection(orderIndex);
                    m_OrderPSetMap[startingOrderIndex] = psetLibSelTmp;

                    this.RaiseValueChangeEvent();
                }
                else
                {
                    throw new ArgumentOutOfRangeException("The orderIndex is out of bounds of the collection");
                }
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        #endregion
    }
}
