using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Xml;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis.Properties;
using System.Globalization;



namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Holds multiple search param sets for use with the MultiLibrarySearchMethod.
    /// </summary>
    [Serializable]
    public class PSetMultipleLibrarySearchParameters : ParameterSet, IPSetMultipleLibrarySearchParameters
    {
        private readonly int m_version;

        static private TraceSwitch ts = new TraceSwitch("PSetMultipleLibrarySearchParameters", "PSetMultipleLibrarySearchParameters debugging");

        // Dictionary way of tracking
        private Dictionary<int,IPSetLibrarySearchParameters> m_OrderPSetMap;
        /// <summary>
        /// Always one more than the number of searches held, and also the next free one-based order
        /// key; with three searches it is 4 and the map keys are 1, 2 and 3.
        /// </summary>
        private int m_CountPSets = 1;
        /// <summary>
        /// Source of usage keys for appended searches; it only grows, so a key freed by a removal
        /// is never handed out again.
        /// </summary>
        private int m_NextId = 1;

        /// <summary>
        /// default constructor
        /// </summary>
        public PSetMultipleLibrarySearchParameters()
        {
            m_OrderPSetMap = new Dictionary<int, IPSetLibrarySearchParameters>();
        }

        /// <summary>
        /// copy constructor 
        /// </summary>
        /// <param name="source"></param>
        public PSetMultipleLibrarySearchParameters(PSetMultipleLibrarySearchParameters source)
            : base( source )
        {
            // The order map and counters are copied as CopyFrom copies them.
            VCopyFrom(source, false);
        }

        /// <summary>
        /// create a clone
        /// </summary>
        /// <returns></returns>
        protected override IParameter MakeClone()
        {
            return new PSetMultipleLibrarySearchParameters(this);
        }

        /// <summary>
        /// tests to see if this set is valid
        /// </summary>
        /// <returns>
        /// true - a valid set
        /// false - not a valid set
        /// </returns>
        public override bool Validate()
        {
            try
            {
                // we don't have to validate much since everything is validated by the dialog box
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                lock( this )
                {
                    bool retValue = base.Validate();
                    base.IsValid = retValue;
                    return retValue;
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// This will create a deep clone
        /// </summary>
        /// <returns></returns>
        public IPSetMultipleLibrarySearchParameters Clone()
        {
            return MakeClone() as IPSetMultipleLibrarySearchParameters;
        }

        /// <summary>
        /// will determine whether or not two parameter sets are equal
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool Equals( IParameter other )
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return Equals( other as IPSetMultipleLibrarySearchParameters );
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// will determine whether or not two parameter sets are equal
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(IPSetMultipleLibrarySearchParameters other)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                PSetMultipleLibrarySearchParameters y = other as PSetMultipleLibrarySearchParameters;
                if (y == null || m_CountPSets != y.m_CountPSets)
                {
                    return false;
                }

                if (m_CountPSets == 0 && y.m_CountPSets == 0)
                {
                    return true;
                }

                for (int iPset = 0; iPset < m_CountPSets - 1; iPset++)
                {
                    IPSetLibrarySearchParameters pSrchParams = GetPSetLibrarySearchParameters(iPset);
                    IPSetLibrarySearchParameters extractPSetY = y.GetPSetLibrarySearchParameters(iPset);
                    if (extractPSetY == null)
                    {
                        return false;
                    }
                    if (!pSrchParams.Equals(extractPSetY))
                    {
                        return false;
                    }
                }
                return true;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// writes the parameter set to xml.
        /// </summary>
        /// <param name="writer">
        /// where the xml is going to
        /// </param>
        public override void WriteXml(XmlWriter writer)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // we need to write the special xml for a parameter set.
                writer.WriteStartElement( "ParameterSet" );

                // write the usage key for this parameter set
                writer.WriteAttributeString( "usagekey", UsageKey );
                writer.WriteAttributeString( "assembly", "" );
                writer.WriteAttributeString( "class", GetType().ToString() );

                // create the element for the parameters key value pair
                writer.WriteStartElement( "Parameters" );

                // Each search is preceded by an OrderIndex element with its one-based order key;
                // ReadXml does not read these back and rebuilds the order from the sequence of
                // nested parameter sets.
                foreach (KeyValuePair<int, IPSetLibrarySearchParameters> orderPSetKVP in m_OrderPSetMap)
                {
                    // The invariant culture keeps the number the same whatever the machine's
                    // locale.
                    writer.WriteElementString("OrderIndex", orderPSetKVP.Key.ToString(CultureInfo.InvariantCulture));
                    IPSetLibrarySearchParameters psetLibSrchParams = orderPSetKVP.Value;
                    psetLibSrchParams.WriteXml(writer);
                }
                // end the parameters element
                writer.WriteEndElement();

                // let a derived class write themselves out
                WriteSubClassXml(writer);

                // end of the parameter set element
                writer.WriteEndElement();
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// reads an xml document
        /// </summary>
        /// <param name="reader">
        /// where to read xml from
        /// </param>
        public override void ReadXml(XmlReader reader)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // assume that the first element we get is this element
                if (reader.ReadState == ReadState.Initial)
                {
                    reader.Read();
                }

                // get the attributes for this element
                UsageKey = reader.GetAttribute("usagekey");

                // get all of the parameters and parameter sets until we get to close this
                // element or the document
                while (reader.Read())
                {
                    // look for the parameters
                    if (reader.NodeType == XmlNodeType.Element &&
                        reader.IsStartElement() &&
                        reader.LocalName == "Parameter")
                    {
                        // get the parameter
                        IParameter parameter = null;

                        // this should be a string, but deal with it if it is not
                        // skip all of the noncritical errors
                        string internalID = reader.GetAttribute("id");
                        // Parameters without an id are skipped instead of raising an error.
                        if (internalID != null && internalID.Length > 0)
                        {
                            if (GetParameter(internalID) != null)
                            {
                                // the existing parameter will handle this update
                                parameter = GetParameter(internalID);
                            }
                            else
                            {
                                // get the new parameter
                                parameter = NewParameterForID(internalID);
                                if (parameter == null)
                                {
                                    // write something to the debug
                                    string s = UsageKey + " ignores parameters " + internalID;
                                    Trace.WriteLineIf(ts.TraceError, s);
                                }
                                else
                                {
                                    AddParameter(internalID, parameter);
                                }
                            }
                        }

                        // then have the parameter read itself
                        if (parameter != null)
                        {
                            // ReadSubtree keeps the parameter from reading past its own element.
                            parameter.ReadXml(reader.ReadSubtree());
                        }
                    }

                    // Each nested parameter set is appended in the order it appears in the
                    // document, which restores the search order and gives it a new numeric key.
                    if (reader.NodeType == XmlNodeType.Element &&
                        reader.IsStartElement() &&
                        reader.LocalName == "ParameterSet")
                    {
                        // get the attributes stored with the parameter set
                        // - the class and assembly
                        string assemblyName = reader.GetAttribute("assembly");
                        string className = reader.GetAttribute("class");

                        // go create the parameter set
                        IParameterSet parameterSet = ParameterSet.InstantiateParameterSet(className,
                                                                                          assemblyName);

                        // have the new parameter set read itself
                        parameterSet.ReadXml(reader.ReadSubtree());
                        Append(parameterSet as IPSetLibrarySearchParameters);
                    }
                }
                // The reader is closed here, so callers cannot keep reading from it afterwards.
                reader.Close();
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Fetch the correct parameter object for this internal ID - return NULL if not in this object
        /// </summary>
        /// <param name="internalID"></param>
        /// <returns></returns>
        protected override IParameter NewParameterForID(string internalID)
        {
            IParameter retObj = null;
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                if (GetParameter(internalID) != null)
                {
                    retObj = GetParameter(internalID);
                }
                else
                {
                    // Any id not already present produces a new library search parameter set, so
                    // this method never returns null.
                    retObj = new PSetLibrarySearchParameters();
                }
                return retObj;
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }


        /// <summary>
        /// if you just need to clear everything out and set it back to default.
        /// </summary>
        /// <remarks>
        /// this is mostly used by the post procesing engine to clear out its inner 
        /// parameter set and prepare it for a next run.  You should use this method
        /// when you have a concurrency problem.
        /// </remarks>
        public override void SetToDefault()
        {
            // The map, the parameters and the count are reset together to keep the count equal to
            // entries plus one.
            m_OrderPSetMap.Clear();
            ClearParameters();
            // 1, not 0, because the count is kept one above the number of searches.
            m_CountPSets = 1;
            RaiseValueChangeEvent();
        }

        /// <summary>
        /// lets a subclass copy another subclass
        /// </summary>
        /// <param name="source">
        /// the object to copy
        /// </param>
        /// <param name="fireChangedEvent">
        /// should the event fire?
        /// </param>
        protected override void VCopyFrom(IParameterSet source, bool fireChangedEvent)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                lock (this)
                {
                    var pSetChromDefSrc = source as PSetMultipleLibrarySearchParameters;
                    if (pSetChromDefSrc == null)
                    {
                        var sb = new StringBuilder();
                        sb.Append("Source parameter was not of type PSetChromDefinitions."); 
                        throw new ArgumentException(sb.ToString());
                    }
                    
                    // The next-id counter is copied as well so keys appended to the copy do not
                    // clash with keys it inherited.
                    m_CountPSets = pSetChromDefSrc.m_CountPSets;
                    m_NextId = pSetChromDefSrc.m_NextId;

                    
                    // Copying walks keys 1 to Count, relying on the map's keys staying contiguous
                    // from 1; each search is cloned so the copy shares no entry with the source.
                    m_OrderPSetMap = new Dictionary<int, IPSetLibrarySearchParameters>();
                    for (int i = 1; i <= pSetChromDefSrc.m_OrderPSetMap.Count; i++)
                    {
                        IPSetLibrarySearchParameters psetLibSrchParams = pSetChromDefSrc.m_OrderPSetMap[i].Clone();
                        m_OrderPSetMap.Add(i, psetLibSrchParams);
                    }

                    // fire the event if the subclass has copied their stuff properly
                    base.VCopyFrom(source, fireChangedEvent);

                    // Point each order slot at the stored copy and follow its changes.
                    for (int i = 1; i <= m_OrderPSetMap.Count; i++)
                    {
                        var stored = GetParameter(m_OrderPSetMap[i].UsageKey) as IPSetLibrarySearchParameters;
                        if (stored != null)
                        {
                            RegisterForPSetLibrarySearchParametersValueChanged(stored);
                            m_OrderPSetMap[i] = stored;
                        }
                    }
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Indexer for easy and direct access to the underlying parameter set objects.
        /// </summary>
        public IPSetLibrarySearchParameters this[string usageKey]
        {
            get
            {
                return GetParameter(usageKey) as IPSetLibrarySearchParameters;
            }
        }

        /// <summary>
        /// will append a new parameter set on the end of the parameter set
        /// </summary>
        /// <param name="extractPSet">
        ///A parameter set which defines a library search to perform.
        /// </param>
        /// <returns>
        /// A string which is the number of parameters known about.
        /// </returns>
        public string Append(IPSetLibrarySearchParameters extractPSet)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The key is a number from the id counter, independent of the search's position in
                // the order.
                string key = this.m_NextId.ToString(CultureInfo.CurrentUICulture);
                m_NextId++;
                // Set before the search is stored so it is in place when it joins the set.
                extractPSet.ConversionSupport = ConversionSupport.BestFit;
                SetParameter(key, extractPSet);
                // The stored instance is read back and used for the event subscription and the
                // order map.
                IPSetLibrarySearchParameters pSetLibrarySearchParameters = GetParameter(key) as IPSetLibrarySearchParameters;
                RegisterForPSetLibrarySearchParametersValueChanged(pSetLibrarySearchParameters);
                var convertible = pSetLibrarySearchParameters as IConvertibleValueContainer;
                if (convertible != null)
                {
                    convertible.UpdatePrecision();
                }
                // The new search goes to the end of the order, under key m_CountPSets; with two
                // searches it lands at key 3 and the count becomes 4.
                m_OrderPSetMap.Add(m_CountPSets, pSetLibrarySearchParameters);
                m_CountPSets++;

                RaiseValueChangeEvent();

                // The return value is the parameter count of the set, formatted as text.
                return this.Count.ToString(CultureInfo.CurrentUICulture);
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        private void RegisterForPSetLibrarySearchParametersValueChanged(IPSetLibrarySearchParameters pSetLibrarySearchParameters)
        {
            // Removing before adding keeps a single subscription even when the same search is
            // registered again.
            pSetLibrarySearchParameters.ValueChangedEvent -= pSetLibrarySearchParameters_ValueChangedEvent;
            pSetLibrarySearchParameters.ValueChangedEvent += pSetLibrarySearchParameters_ValueChangedEvent;
        }

        /// <summary>
        /// A change inside one search is written back under its usage key, and its order slot is
        /// pointed at the stored instance so the map and parameters agree.
        /// </summary>
        private void pSetLibrarySearchParameters_ValueChangedEvent( object sender, ValueChangeEventArgs args)
        {
            var pSetLibrarySearchParameters = sender as IPSetLibrarySearchParameters;
            string usageKey = pSetLibrarySearchParameters.UsageKey;

            SetParameter(usageKey, pSetLibrarySearchParameters);

            pSetLibrarySearchParameters = GetParameter(usageKey) as IPSetLibrarySearchParameters;

            if (pSetLibrarySearchParameters != null)
            {
                foreach (KeyValuePair<int, IPSetLibrarySearchParameters> orderPSetKVP in m_OrderPSetMap)
                {
                    if (orderPSetKVP.Value.UsageKey == pSetLibrarySearchParameters.UsageKey)
                    {
                        m_OrderPSetMap[orderPSetKVP.Key] = pSetLibrarySearchParameters;
                        break;
                    }
                }
            }
            RaiseValueChangeEvent();
        }

        /// <summary>
        /// Gets the Key for the orderIndex.
        /// </summary>
        /// <param name="orderIndex"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException">Invalid orderIndex parameter value.</exception>
        public string GetKeyForOrderIndex(int orderIndex)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Order indexes are zero-based while map keys are one-based; valid indexes run
                // from 0 to m_CountPSets - 2, so with three searches index 2 reads key 3.
                if (orderIndex < m_CountPSets - 1)
                {
                    string retValue = m_OrderPSetMap[orderIndex + 1].UsageKey;
                    return retValue;
                }
                else
                {
                    // A negative index passes this test and reaches the map lookup instead.
                    throw new ArgumentOutOfRangeException("The orderIndex is out of bounds of the collection");
                }
                
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Get the library search parameter set indicated at the order index.
        /// </summary>
        /// <param name="orderIndex">
        /// the order in which the library search is performed.
        /// </param>
        /// <returns>
        /// the library search parameter set indicated by the orderIndex.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">Invalid orderIndex parameter value.</exception>
        public IPSetLibrarySearchParameters GetPSetLibrarySearchParameters(int orderIndex)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (orderIndex < m_CountPSets - 1)
                {
                    string key = GetKeyForOrderIndex(orderIndex);
                    return GetParameter(key) as IPSetLibrarySearchParameters;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("The orderIndex is out of bounds of the collection");
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Set the spectral library search param set keyed by the order index.
        /// </summary>
        /// <param name="orderIndex">
        /// the order in which the library search is executed.  Must be non-negative and less than the
        /// number of library searches to be performed.
        /// </param>
        /// <param name="psetLibSrchParams">
        /// an instance of the library search parameter set
        /// </param>
        /// <exception cref="ArgumentOutOfRangeException">Invalid orderIndex parameter value.</exception>
        public void SetPSetLibrarySearchParameters(int orderIndex, IPSetLibrarySearchParameters psetLibSrchParams)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The order slot gets the argument itself, while the event subscription is made on
                // the instance read back from the set.
                if (orderIndex < m_CountPSets - 1)
                {
                    string key = GetKeyForOrderIndex(orderIndex);

                    // Set the parameter directly from the library search parameter set
                    SetParameter(key, psetLibSrchParams);
                    IPSetLibrarySearchParameters pSetLibrarySearchParameters = GetParameter(key) as IPSetLibrarySearchParameters;
                    RegisterForPSetLibrarySearchParametersValueChanged(pSetLibrarySearchParameters);

                    // Update the map - reset the library search parameter set for the order index
                    m_OrderPSetMap[orderIndex + 1] = psetLibSrchParams;
                    RaiseValueChangeEvent();
                }
                else
                {
                    throw new ArgumentOutOfRangeException("The orderIndex is out of bounds of the collection");
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }


        /// <summary>
        ///  Remove the PSet by orderIndex.
        ///  This will also update the map organizing the Psets by their "steps" in the method.
        /// </summary>
        /// <param name="orderIndex"></param>
        /// <exception cref="ArgumentOutOfRangeException">Invalid orderIndex parameter value.</exception>
        public void RemoveByIndex( int orderIndex )
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                if (orderIndex < m_CountPSets - 1)
                {
                    // The search is removed from the parameters first; the map is then closed up
                    // around the gap.
                    string key = GetKeyForOrderIndex(orderIndex);
                    RemoveParameter(key);

                    // Adjust the map to match the gap caused by removing the library search param set
                    int iN = orderIndex + 1;
                    // Each later slot takes the search one position further on, then the last key
                    // is dropped. With three searches, removing index 0 moves keys 2 and 3 into
                    // keys 1 and 2, removes key 3, and the count goes from 4 to 3.
                    for (; iN < m_CountPSets - 1; iN++)
                    {
                        m_OrderPSetMap[iN] = GetPSetLibrarySearchParameters(iN);
                    }
                    m_OrderPSetMap.Remove(iN);

                    m_CountPSets--;
                    RaiseValueChangeEvent();
                }
                else
                {
                    throw new ArgumentOutOfRangeException("The orderIndex is out of bounds of the collection");
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Move an psetlibsrchparams one position up in the order (earlier in the method).
        /// </summary>
        /// <param name="orderIndex"></param>
        /// <exception cref="ArgumentOutOfRangeException">Invalid orderIndex parameter value.</exception>
        public void MoveUp(int orderIndex)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Allow an exception for someone trying to move an psetlibsrchparams up from the first position (0)
                if (orderIndex != 0)
                {
                    if (orderIndex < m_CountPSets - 1)
                    {
                        // Index i lives at map key i + 1, so the swap is between keys i and i + 1.
                        int orderKeyReferenceIndex = orderIndex + 1;
                        // Keep a copy of the previous psetlibsrchparams object in the order
                        IPSetLibrarySearchParameters temp = m_OrderPSetMap[orderKeyReferenceIndex - 1];

                        // Make the previous psetlibrarysrchparams in the order the one passed in to the orderIndex
                        m_OrderPSetMap[orderKeyReferenceIndex - 1] = GetPSetLibrarySearchParameters(orderIndex);
                        // Make the psetlibsrchparam that was at (orderIndex - 1) take its place in the order
                        m_OrderPSetMap[orderKeyReferenceIndex] = temp;
                        RaiseValueChangeEvent();
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("The orderIndex is out of bounds of the collection");
                    }
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Move an psetlibsrchparams one position down in the order (later in the method).
        /// </summary>
        /// <param name="orderIndex"></param>
        /// <exception cref="ArgumentOutOfRangeException">Invalid orderIndex parameter value.</exception>
        public void MoveDown(int orderIndex)
        {
            try
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // The last search cannot move down, so the highest allowed index is m_CountPSets -
                // 3; with three searches only indexes 0 and 1 are accepted.
                if (orderIndex < m_CountPSets - 2)
                {
                    // Swaps map keys i + 1 and i + 2; only the order changes, and the parameter
                    // keys stay where they are.
                    int orderKeyReferenceIndex = orderIndex + 1;
                    // Keep a copy of the previous psetlibsrchparams object in the order to be moved
                    IPSetLibrarySearchParameters temp = m_OrderPSetMap[orderKeyReferenceIndex + 1];

                    // Make the later psetlibsrchparams in the order the one passed in to the orderIndex
                    m_OrderPSetMap[orderKeyReferenceIndex + 1] = GetPSetLibrarySearchParameters(orderIndex);
                    // Make the psetlibsrchparam that was at (orderIndex + 1) take its place in the order
                    m_OrderPSetMap[orderKeyReferenceIndex] = temp;
                    RaiseValueChangeEvent();
                }
                else
                {
                    throw new ArgumentOutOfRangeException("The orderIndex is out of bounds of the collection");
                }
            }
            finally
            {
                System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
    }
}
