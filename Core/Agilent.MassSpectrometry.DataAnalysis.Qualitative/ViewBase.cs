using System;
using System.Diagnostics;
using System.Xml;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using AppLogic.Resources;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// A base implementation of IDataView - provide common functionality
	/// </summary>
	abstract class ViewBase : IDataView
	{
		///////////////////////////////////////////////////////////////////
		// private members
		///////////////////////////////////////////////////////////////////	
		private const String sDATA_ITEM = "DataItem";
		private DataView m_dataView;
		private XmlDocument m_XmlDoc = new XmlDocument();
		protected XmlNode m_CurrXmlNode;
		private XmlNode m_xmlRoot;		
		protected DataHierarchy m_dataStore;
		private List<int> m_dataItemOrder = new List<int>();
		private Dictionary<int, XmlNode> m_idToNode = new Dictionary<int, XmlNode>();
		public static readonly int ViewDeterminedParentId = -2; // ms identification view sets view dependent parent ids
		        
		///////////////////////////////////////////////////////////////////
		// Constants - public
		///////////////////////////////////////////////////////////////////
		public static readonly int RootItemId = 0; // root is always 0
		public static readonly int UnDeterminedItemId = -1; // -1 parent indicates parent has not yet been determined
        ///////////////////////////////////////////////////////////////////
		// Constructors - protected
		///////////////////////////////////////////////////////////////////
		protected ViewBase(DataView view)
		{
			m_dataView = view;			
		}
		
		///////////////////////////////////////////////////////////////////
		// Methods - protected
		///////////////////////////////////////////////////////////////////
		/// <summary>
		/// Gets the description of the Dataitem
		/// </summary>
		/// <param name="dataItem">The data item which description has to be returned</param>
        /// <returns>Description of the data item</returns>	        
		protected string GetDefaultDescription(DataItem dataItem)
		{		    
            switch (dataItem.ItemType)
			{                        
				case ItemType.Analysis:
					Analysis analysis = dataItem.DataObj as Analysis;
					if (analysis == null)
					{
						Trace.WriteLineIf(Ts.TraceError, "Analysis node does not have nalysis object");
						return "";
					}
					return analysis.AbbreviatedName;                    				

                case ItemType.Group:
                {                                     
                    switch (dataItem.ItemGroup)
					{                     
						case ItemGroup.ResultsRoot:
						case ItemGroup.MsAnalysesRoot:
						case ItemGroup.ResultCompoundsRoot:
						case ItemGroup.PeakChromatogramsRoot:
						case ItemGroup.MsCompoundResultsRoot:						
						case ItemGroup.CombinedIlluminated:
						case ItemGroup.ProgramSettings:
						case ItemGroup.DifferentialAnalysesRoot:
							return BaseUtilities.GetEnumString(dataItem.ItemGroup, true);

                        case ItemGroup.ProcessingMethod:
                            // When the method came from an analysis file, the name gets the source
                            // analysis name in brackets, or the raw path if that analysis is not
                            // open.
                            QualDAMethod qualMethod = m_dataStore.AppManager.GetCurrentQualDAMethod();
                            if (qualMethod.MethodOrigin == QualMethodOrigin.AnalysisFile)
                            {
                                Analysis sourceAnalysis = m_dataStore.GetAnalysis(qualMethod.SourceAnalysisPath);
                                string sourceName = "";
                                if (sourceAnalysis != null)
                                    sourceName = sourceAnalysis.AbbreviatedName;
                                else
                                    sourceName = qualMethod.SourceAnalysisPath;
                                return ((DAMethod)qualMethod).MethodName + " [" + sourceName + "]";
                            }
                            return ((DAMethod)qualMethod).MethodName;

                        case ItemGroup.AnalysisSettings:
                    	     if (dataItem.DataObj != null)
					         {
                                 return dataItem.DataObj.ToString(); //should be string
					         }
					         return "";

                        default:
							// Group kinds not listed here have no default text.
							throw new NotImplementedException();
					}                    
                }
                
                case ItemType.SettingsEditorItem:
                    SettingsEditorItem settingsItem = dataItem.DataObj as SettingsEditorItem;
                    if (settingsItem == null)
                    {
                        Trace.WriteLineIf(Ts.TraceError, "settingsItem node does not have settingsEditorItem object");
                        return "";
                    }
                    return settingsItem.DisplayName;
				
				case ItemType.FeatureResult:
					ICompound compound = dataItem.DataObj as ICompound;
					if (compound == null)
					{
						Trace.WriteLineIf(Ts.TraceError, "compound node does not have ICompound object");
						return "";
					}
					return compound.Label;               

                case ItemType.SequenceCoverageCompound:
                {
                    String prefix = String.Empty;
                    String description = String.Empty;

                    // Assumes the inner object is sequence coverage results; any other object
                    // makes the next line throw.
                    ISequenceCoverageResults sequenceCoverageResults = dataItem.InnerDataObject as ISequenceCoverageResults;
                    if (sequenceCoverageResults.psSeqDef ==  null)
                        return "";
                    if (sequenceCoverageResults.psSeqDef != null && sequenceCoverageResults.sequenceMatch)
                    {
                        //for protein digest
                        if (sequenceCoverageResults.psSeqDef.ProteinSequenceType == Agilent.MassSpectrometry.DataAnalysis.SequenceType.Digest)
                        {                            
                            description = DescriptionForProteinDigest(description, sequenceCoverageResults);
                                                        
                        }
                        else
                        {
                            prefix = sequenceCoverageResults.psSeqDef.CombinedName;
                            description = GetDescriptForNonProteinDigest(description, prefix, sequenceCoverageResults);
                        }                                                                      
                    }
                    else
                    {
                        
                           prefix = sequenceCoverageResults.mass.ToString();
                           description = GetDescriptForNonProteinDigest(description, prefix, sequenceCoverageResults);                       
                    }
                    
                    return description;                    
                }
				case ItemType.DifferentialAnalysis:
                    DifferentialAnalysis differentialAnalysis = dataItem.InnerDataObject as DifferentialAnalysis;
					if (differentialAnalysis != null)
					{
						return differentialAnalysis.DifferentialAnalysisLabel;
					}
					// Falls back to the data object's text when the inner object is not of the
					// expected type.
					return dataItem.DataObj.ToString();

				case ItemType.Category:
					// A category of the views holds no object: it shows the name of its group.
					if (dataItem.DataObj == null)
					{
						return BaseUtilities.GetEnumString(dataItem.ItemGroup, true);
					}
					return dataItem.DataObj.ToString();

				case ItemType.DifferentialCompound:
                    DifferentialCompound differentialCompound = dataItem.InnerDataObject as DifferentialCompound;
					if (differentialCompound != null)
					{
						return differentialCompound.CompoundLabel;
					}
					return dataItem.DataObj.ToString();


                default:            
                    if (dataItem.DataObj != null)
                    {
                        return dataItem.DataObj.ToString(); //should be string
                    }
                    return "";									
			}							
		}
        private string GetDescriptForNonProteinDigest(string description, String prefix, ISequenceCoverageResults coverage)
        {
            // One match uses the single-match text, more use the multi-match text, and zero shows
            // the no-match text.
            if (coverage.matchCount != 0)
            {
                //for non-protein digest type
                if (coverage.matchCount == 1)
                    description =  prefix + " (" + String.Format("{0:0}", coverage.matchCount) + CommandDescriptions.SingleMatch + ")";
                else
                    description = prefix + " (" + String.Format("{0:0}", coverage.matchCount) + CommandDescriptions.MultiMatches + ")";
            }
            else
                description = prefix + " (" + CommandDescriptions.NoMatch + ")";
            return description;
        }

        private string DescriptionForProteinDigest(string description, ISequenceCoverageResults coverage)
        {
            
                // A zero coverage is shown without a percent sign, for example "(0.00)", while
                // 12.5 shows as "(12.50%)".
                if (coverage.percentageCoverage == 0)
                    description = coverage.psSeqDef.CombinedName + " (" + String.Format("{0:0.00}", coverage.percentageCoverage) + ")";
                else
                    description = coverage.psSeqDef.CombinedName + " (" + String.Format("{0:0.00}", coverage.percentageCoverage) + "%)";
                return description;
            
            
        }


        /// <summary>
		/// Changes m_CurrXmdNode to currDataItem's node.
		/// If occassionally, the our view does not have this data item, will set it to root node
		/// </summary>
		/// <param name="dataItemId">Wanted dataitem id</param>		
		protected void SetCurrXmlNodeToId(int dataItemId)
		{	
			// Falls back to the root when there is no current node, and again when the lookup
			// finds nothing.
			if ( m_CurrXmlNode == null)
                m_CurrXmlNode = m_xmlRoot;
			if (m_CurrXmlNode != m_xmlRoot)
			{ 
			    //if it's not root node, check the saved node
                if (System.Convert.ToInt64(m_CurrXmlNode.Attributes.GetNamedItem(AppHelper.GetEnumString(DataItemXMLAttrs.ItemId)).Value) != dataItemId)
					m_CurrXmlNode = FindXmlNode(dataItemId);
				// m_CurrXmlNode remains same, since it's pointed to the right node
			}
			else
				m_CurrXmlNode = FindXmlNode(dataItemId);			
			if(m_CurrXmlNode == null)
				m_CurrXmlNode = m_xmlRoot;
		}
			
		/// <summary>
		/// gets the data item with the given id from the data store
		/// </summary>
		/// <param name="itemId">data item id</param>
		/// <returns>DataStore data item for the specified id</returns>
		protected DataItem GetDataItem(int itemId)
		{
			return m_dataStore.GetDataItem(itemId);
		}

		/// <summary>
		/// creates data item data store, sets visibility and order fields
		/// </summary>
		/// <param name="parentID">parent</param>
		/// <param name="dataSourceId">DataSource id for data item</param>
		/// <param name="itemType">ItemType of data Item</param>
		/// <param name="itemGroup">Item group of Data Item</param>
		/// <param name="bHighlighted">is data Item highlighted</param>
		/// <param name="markState">check mark state</param>
		/// <param name="dataObj">Data Object</param>
		/// <param name="actions">Action Item collection</param>
		/// <returns></returns>
		protected virtual DataItem CreateDataItem(int parentID, 
			int dataSourceId, 
			ItemType itemType, 
			ItemGroup itemGroup, 
			bool bHighlighted, 
			CheckMarkStatus markState, 
			Object dataObj, 
			ActionItemCollection actions)
		{
			// first create in data store and then iterate over all views to setup default views and parents
			DataItemCreator dataItemCreator = GetDataItemCreatorForView(m_dataView);
			DataItem createdItem = m_dataStore.CreateDataItem(dataItemCreator, parentID, dataSourceId, itemType, itemGroup, bHighlighted, markState, dataObj, actions);
			
			// The creating view gets the given parent and is shown; every other view starts hidden
			// with an undetermined parent until it places the item itself.
			Array values = Enum.GetValues(typeof(DataView));
			for (int i = 0; i < values.Length; i++)
			{
				DataView viewType = (DataView)values.GetValue(i);
				if (viewType == m_dataView){
					createdItem.ViewVisibility[viewType] = true;
					createdItem.Parents[viewType] = parentID;
				} else {
					createdItem.ViewVisibility[viewType] = false;	// no need
					createdItem.Parents[viewType] = ViewBase.UnDeterminedItemId;
				}				
			}
			return createdItem;
		}
		
		
		/// <summary>
		/// calculate the position in the view's Xml tree where the data item will be inserted
		/// and the node which will be sibling to the data items
		/// </summary>
		/// <param name="dataItemToInsert">data item to be inserted</param>
		/// <param name="siblingNode">sibling node will be assigned with the node which should be located
		/// either before or after data Item specified. siblingNode will be assigned with null if 
		/// the dataItem is expected to be added as the first child of current node</param>
		/// <param name="whereToInsert">specifies whether Item should be inserted as the first child of
		/// sibling node, last child of sibling node or sibling node itself</param>
		/// <param name ="undoOperation">If the method is called as part of undo operation, the insert position is
		/// calculated from the from the saved value. This is because, after any source modifications, CanInsert... may
		/// return a different position</param>
		public virtual void GetInsertionPosition(DataItem dataItemToInsert, 
													bool undoOperation,
											out DataItem siblingNode, 
											out InsertPosition whereToInsert)
		{
			siblingNode = null;
			whereToInsert = InsertPosition.LastChild;
			// During undo the saved previous-sibling id is used rather than the sort rules,
			// because the siblings may have changed since the item was first placed. If no
			// previous sibling was saved, the defaults of no sibling and last child stay in place.
			if (undoOperation){ //position is saved in position object itself
				HierarchyPosition dataPosition = dataItemToInsert.GetPosition(m_dataView);
				if (dataPosition.PreviousSiblingItemId != ViewBase.UnDeterminedItemId){
					//i.e we do know position of the view, which should be independent of the modifying anything under it
					if (dataPosition.PreviousSiblingItemId == dataItemToInsert.Parents[m_dataView]){ //node becomes first child
						siblingNode = null;
						whereToInsert = InsertPosition.FirstChild;
					} else {
						siblingNode = m_dataStore.GetDataItem(dataPosition.PreviousSiblingItemId); 
						whereToInsert = InsertPosition.InsertAfterSibling;
					}
				}
				return;
			}
			// Settings items and the program settings group always go to the bottom of their
			// parent.
			if (dataItemToInsert.ItemGroup == ItemGroup.AnalysisSettings || 
                (dataItemToInsert.ItemGroup == ItemGroup.ProgramSettings && dataItemToInsert.ItemType == ItemType.Group)) //insert it in bottom of the children
			{
				whereToInsert = InsertPosition.LastChild;
				return;
			} 
			if (dataItemToInsert.ItemGroup == ItemGroup.ProcessingMethod && dataItemToInsert.ItemType == ItemType.Group)
			{
                //method root after program settings
				QueryDataItem dataItemSearch = new QueryDataItem();
                dataItemSearch.ItemType = ItemType.Group;
                dataItemSearch.ItemGroup = ItemGroup.ProgramSettings;
				DataItem[] settingsRoot = m_dataStore.QueryForDataItems(dataItemSearch);
				// Without a program settings node the method root is placed first instead of
				// failing.
				if (settingsRoot == null || settingsRoot.Length == 0)
				{
					string message = "Program settings node not found";
					Trace.WriteLineIf(Ts.TraceWarning, message);
					whereToInsert = InsertPosition.FirstChild;
				} else {
					siblingNode = settingsRoot[0];
					whereToInsert = InsertPosition.InsertAfterSibling;
				}
			} 
			else if (dataItemToInsert.ItemGroup == ItemGroup.MsAnalysesRoot)
			{
				if (dataItemToInsert.ItemType == ItemType.Spectrum ||
					dataItemToInsert.ItemType == ItemType.Chromatogram)
				{
					// Only spectra and chromatograms under the MS analyses root are placed by
					// sorted search; other items in that group get the defaults of no sibling and
					// last child.
					XmlNodeList children = this.GetXMLChildDataItems(dataItemToInsert.Parents[this.ViewType]);
					SearchInsertPosition(dataItemToInsert, children, 0, children.Count - 1, out siblingNode, out whereToInsert);
				}
			}
			else
			{
				whereToInsert = InsertPosition.LastChild;
			}			
		}
		
		/// <summary>
		/// gets the Data Item creator that should be used for a specific view
		/// </summary>
		/// <param name="view">view type</param>
		/// <returns>data item creator that maps to specified view</returns>
		protected DataItemCreator GetDataItemCreatorForView(DataView view)
		{
			switch (view)
			{
				case DataView.AnalysisView:
					return DataItemCreator.AnalysisView;
				case DataView.DataView:
					return DataItemCreator.DataView;				
				default:
					throw new NotImplementedException();
			}
		}
		/// <summary>
		/// recursive helper function to used by GetInsertionPosition()
		/// stops at the first sibling before which the data item should be inserted 
		/// returns last sibling if no suitable sibling found in the given range
		/// </summary>
		/// <param name="dataItemToInsert"></param>
		/// <param name="siblings"></param>
		/// <param name="startSiblingIndex"></param>
		/// <param name="endSiblingIndex"></param>
		/// <param name="nearestSibling"></param>
		/// <param name="whereToInsert"></param>
		protected void SearchInsertPosition(DataItem dataItemToInsert, XmlNodeList siblings, 
								int startSiblingIndex, int endSiblingIndex, 
								out DataItem nearestSibling, 
								out InsertPosition whereToInsert)
		{
			if (siblings == null || siblings.Count <= 0)
			{
				nearestSibling = null;
				whereToInsert = InsertPosition.FirstChild;
				return;
			}

			// An index equal to Count passes this check but would be out of range in the lookup
			// below; the caller passes Count - 1 as the end.
			if (startSiblingIndex > endSiblingIndex || 
				startSiblingIndex > siblings.Count || endSiblingIndex > siblings.Count || 
				startSiblingIndex < 0)
			{
				throw new ArgumentException("startSiblingIndex and or endsibling index not valid");
			}

			// The last sibling is checked first, so an item that sorts after every sibling is
			// placed after it with no halving at all.
			DataItem lastDataItem = GetDataItemFromXMLNode(siblings[endSiblingIndex]);
			if (!CanInsertBefore(lastDataItem, dataItemToInsert))
			{
				nearestSibling = lastDataItem;
				whereToInsert = InsertPosition.InsertAfterSibling;
			} else {
				if (startSiblingIndex == endSiblingIndex)
				{
					nearestSibling = GetDataItemFromXMLNode(siblings[startSiblingIndex]); //  using - order or whatever was used to get the sibling list
					if (CanInsertBefore(nearestSibling, dataItemToInsert))
						whereToInsert = InsertPosition.InsertBeforeSibling;
					else
						whereToInsert = InsertPosition.InsertAfterSibling;		//change to after we didn't check priority
					return;
				} 
				//else search recursively
				int croppedIndex = startSiblingIndex + (endSiblingIndex - startSiblingIndex)/2;
				if (CanInsertBefore(GetDataItemFromXMLNode(siblings[croppedIndex]), dataItemToInsert))
				{
					int newEndIndex;
					// When the midpoint is the start, keeping the end at the midpoint stops the
					// range from going empty, which would fail the start-after-end check on the
					// next call.
					if (startSiblingIndex == croppedIndex)
						newEndIndex = croppedIndex;
					else
						newEndIndex = croppedIndex - 1;
					SearchInsertPosition(dataItemToInsert, siblings, startSiblingIndex,newEndIndex, out nearestSibling, out whereToInsert);
				} else {                                        
					int newStartIndex;
					// When the midpoint equals the end, the start stays at the midpoint so the
					// range never inverts.
					if (endSiblingIndex == croppedIndex)
						newStartIndex = croppedIndex;
					else
						newStartIndex = croppedIndex + 1;
					SearchInsertPosition(dataItemToInsert, siblings, newStartIndex, endSiblingIndex, out nearestSibling, out whereToInsert);
				}
			}
		}
		
		/// <summary>
		/// Checks whether the dataItemToInsert can be added before referenceDataItem
		/// applies priority rules
		/// all data Items to inserted under a parent need to have same data type
		/// example ms spectra and feature result items
		/// If the reference data item type is bigger than the data type to be inserted,
		/// this indicates position for insert is/has been found in a wrong place - since all 
		/// data items need to have same type to inserted as siblings
		/// </summary>
		/// <param name="referenceDataItem">data item before which insertion should be attempted to decide on insert position</param>
		/// <param name="dataItemToInsert">data Item to be inserted</param>
		/// <returns>true if dataItemToInsert can be inserted before referenceDataItem</returns>
		protected bool CanInsertBefore(DataItem referenceDataItem, DataItem dataItemToInsert)
		{
			// Differently typed siblings are only allowed under the MS analyses root, the
			// combined molecule or formula groups, a compound and a differential compound (their
			// chromatograms and spectra, of the sample and of the reference);
			// there a spectrum never goes before a non-spectrum and anything else always does,
			// which keeps spectra after the other items.
			if (referenceDataItem.ItemType != dataItemToInsert.ItemType)
			{
                if (dataItemToInsert.ItemGroup != ItemGroup.MsAnalysesRoot &&
                    dataItemToInsert.ItemGroup != ItemGroup.CombinedMolecules &&
                    dataItemToInsert.ItemGroup != ItemGroup.CombinedFormulae &&
                    dataItemToInsert.ItemGroup != ItemGroup.FoundPeaks && dataItemToInsert.ItemGroup != ItemGroup.Analysis &&
                    dataItemToInsert.ItemGroup != ItemGroup.Compound && dataItemToInsert.ItemGroup != ItemGroup.CompoundSpectra &&
                    dataItemToInsert.ItemGroup != ItemGroup.SampleAnalysis && dataItemToInsert.ItemGroup != ItemGroup.BackgroundAnalysis)
                {
                    throw new ArgumentException("data item types do not match");
                }
                if (dataItemToInsert.ItemType == ItemType.Spectrum)
                    return false;
                else
                    return true;
 			}
			bool gotoNextCheckOnZero = false;
			// For MS analyses a zero from the first comparison moves on to further criteria inside
			// the comparer instead of counting as a tie straight away.
			if (dataItemToInsert.ItemGroup == ItemGroup.MsAnalysesRoot) //If it's ms analysis, we need to go next check in case of 0 - ftms case
				gotoNextCheckOnZero = true;
            
			int comparison; //Feature results are in sorting order, not in group order
			switch (referenceDataItem.ItemType)
			{
				case ItemType.FeatureResult:
                    comparison = Compound.Compare(referenceDataItem.InnerDataObject as Compound, dataItemToInsert.InnerDataObject as Compound);
					break;
				case ItemType.Chromatogram:
					comparison = Chromatogram.Compare(referenceDataItem.InnerDataObject as IChromatogram, dataItemToInsert.InnerDataObject as IChromatogram, gotoNextCheckOnZero);
					break;
				case ItemType.Spectrum:
					IFXData referenceData = referenceDataItem.DataObj as IFXData;
					IFXData dataToInsert = dataItemToInsert.DataObj as IFXData;
					comparison = AppHelper.CompareSpectra((Object)referenceData.Description as ISpecDescription,
						(Object)dataToInsert.Description as ISpecDescription,
						gotoNextCheckOnZero);
					break;
				case ItemType.Group:
					throw new ArgumentException("Can not compare items of type" + referenceDataItem.ItemType.ToString());
				default:
					throw new ArgumentException("Can not compare items of type" + referenceDataItem.ItemType.ToString());
			}
            // Ties in the type comparison fall back to analysis open order: the new item goes
            // before a sibling whose analysis was opened later, so a tie with an earlier or equal
            // open order places it after.
            if (comparison == 0)
            {
                Analysis analysisReferenceDataItem = m_dataStore.AnalysisStore[referenceDataItem.DataSourceID] as Analysis;
                Analysis analysisdataItemToInsert = m_dataStore.AnalysisStore[dataItemToInsert.DataSourceID] as Analysis;
                if (analysisReferenceDataItem.OpenOrder > analysisdataItemToInsert.OpenOrder)
                {
                    return true;
                }
                return false;
            }
            else if (comparison == -1)
                return false;
            return true;
		}		

		/// <summary>
		/// add a data item node to the view tree. The default position for the new node to be 
		/// inserted after the parentNode is the last data item under the parent
		/// derived class should override the function if it wants to specify the indeterminate child to be
		/// inserted at somewhere else
		/// </summary>
		/// <param name="parentItemId">identity of the parent item</param>
		/// <param name="dataItem">item to added to the view</param>
		/// <param name="undoOperation">if this operation is getting undone</param>
		private void AddDataItem(int parentItemId, DataItem dataItem, bool undoOperation)
		{
			// set parent for this view 
			dataItem.Parents[m_dataView] = parentItemId;	//set the parent before creating the attributes below so the attribute is correct
			dataItem.ViewVisibility[m_dataView] = true;
			// create node for this data item
			XmlNode node;
			// Undo reuses the node kept on the item, so its attributes survive the delete and
			// re-add.
			if (undoOperation == true){
				node = dataItem.XmlNode[m_dataView];
			} else {	// create a new xml node
				node = CreateXmlNode(dataItem);
			}
						
			DataItem siblingNode;			
			InsertPosition whereToInsert;
			GetInsertionPosition(dataItem, undoOperation, out siblingNode, out whereToInsert);
			// set current node to its parent
			SetCurrXmlNodeToId(dataItem.Parents[m_dataView]);
			XmlNode insertPositionNode = null;
			if(siblingNode != null)
			{
				insertPositionNode = FindXmlNode(siblingNode.ItemID);
				// The saved previous item may lie deep inside an earlier sibling's subtree, so
				// walk up until reaching the ancestor that is a direct child of the parent.
				if (undoOperation){ //position from GetInsert... is not guaranteed to be accurate
					//make it current node by traversing upward
					while (m_CurrXmlNode != insertPositionNode.ParentNode && insertPositionNode != null)
						insertPositionNode = insertPositionNode.ParentNode;       				
				}
			}
			switch (whereToInsert)
			{
				case InsertPosition.InsertAfterSibling:					
					m_CurrXmlNode.InsertAfter(node, insertPositionNode);
					break;
				case InsertPosition.InsertBeforeSibling:
					m_CurrXmlNode.InsertBefore(node, insertPositionNode);
					break;
				case InsertPosition.FirstChild:
					// InsertBefore with a null first child appends, so this also works for a
					// parent with no children.
					m_CurrXmlNode.InsertBefore(node, m_CurrXmlNode.FirstChild);
					break;
				case InsertPosition.LastChild:
					m_CurrXmlNode.AppendChild(node);
					break;
				default:
					throw new NotImplementedException(whereToInsert.ToString());	
			}
			// if the parent didn't have any children so far before insertion, indicate isLeaf attribute accordingly if it not root node
            if (m_CurrXmlNode != m_xmlRoot)
            {
                bool isLeaf = false;			
                XmlNode leafAttrNode = m_CurrXmlNode.Attributes.GetNamedItem(AppHelper.GetEnumString(DataItemXMLAttrs.IsLeaf));
                if (leafAttrNode != null)
                    leafAttrNode.Value = isLeaf.ToString();
            }
			// The node must be stored on the item before SetOrder, which reads it back through
			// XmlNode.
			dataItem.SetXmlNode(m_dataView, node);
			// update the dataitem order lists
			SetOrder(dataItem);
			// Add throws if the id is already mapped, so each item can be added to this view only
			// once without being deleted first.
			m_idToNode.Add(dataItem.ItemID, node);
		}

		/// <summary>
		/// remove a node from the XmlTree
		/// </summary>
		/// <param name="deleteNode">XmlNode to delete</param>
		private void RemoveXMLNode(XmlNode deleteNode)
		{			
			XmlNode parentNode = deleteNode.ParentNode;
			if (parentNode == null)
				return;
			parentNode.RemoveChild(deleteNode);
			// since node we deleting is current node, we set the current node to parent - which should be valid because of the previous remove node
			m_CurrXmlNode = parentNode;
			// if the parent does not have any children after deleting this child we need to set its leaf attribute and save it in data store
			// check m_xmlRoot before setting leaf attribute. m_xmlRoot relays on data source to store its Description.
			if (!parentNode.HasChildNodes && parentNode != m_xmlRoot && parentNode != m_XmlDoc){ //NON ROOT && NON temp Node
				bool isLeaf = true;			
				parentNode.Attributes.GetNamedItem(AppHelper.GetEnumString(DataItemXMLAttrs.IsLeaf)).Value = isLeaf.ToString();
			}
		}

		private int GetDataItemIdFromXMLNode(XmlNode xmlNode)
		{
            return Convert.ToInt32(xmlNode.Attributes.GetNamedItem(AppHelper.GetEnumString(DataItemXMLAttrs.ItemId, false)).Value);
		}

		private DataItem GetDataItemFromXMLNode(XmlNode xmlNode)
		{
			return GetDataItem(GetDataItemIdFromXMLNode(xmlNode));
		}

		/// <summary>
		/// finds an xml node that represents the data item with the given identifying string
		/// </summary>
		/// <param name="dataItemId">id of data item</param>
		/// <returns>the xml node representing the data item</returns>
		private XmlNode FindXmlNode(int dataItemId)
		{
			// Id 0 always maps to the root element; any other id missing from the lookup gives
			// null.
			if (dataItemId == RootItemId){
				return m_xmlRoot;
			} else 
			{
				XmlNode node;
				m_idToNode.TryGetValue(dataItemId, out node);
				return node;
			}
		}

		/// <summary>
		/// creates a xml node for this item
		/// called when receiving a DataAdded event (not undoOperation) to create 
		/// a new xmlnode for data item (which should be stored in the data store 
		/// for future undo operation)
		/// </summary>
		/// <param name="dataItem"></param>
		/// <returns></returns>
		private XmlNode CreateXmlNode(DataItem dataItem)
		{
			XmlNode node = m_XmlDoc.CreateElement(ViewBase.sDATA_ITEM);
			dataItem.CreateXmlAttributes(m_XmlDoc, node);
			return node;
		}
		
		public List<DataItem> GetSubtreeDataItems(int iParentID, List<int> subtreeToExclude)
		{			
			List<DataItem> dataItemsCollection = new List<DataItem>();
			this.GetSubtreeDataItemsRecursive(iParentID, subtreeToExclude, dataItemsCollection);
			return dataItemsCollection;
		}

		public List<DataItem> GetChildDataItems(int iParentID, List<int> childrenToExclude)
		{			
			List<DataItem> dataItemsCollection = new List<DataItem>();
			
			XmlNode parentNode;
			if(iParentID == RootItemId)
				parentNode = m_xmlRoot;
			else
				parentNode = FindXmlNode(iParentID);
		    
			foreach(XmlNode childNode in parentNode.ChildNodes)
			{
				int childId = GetDataItemIdFromXMLNode(childNode);
				// With an exclusion list, listed children are skipped; without one, all children
				// are returned.
				if (childrenToExclude != null)
				{
					if (!childrenToExclude.Contains(childId))
						dataItemsCollection.Add(m_dataStore.GetDataItem(childId));
						
					continue;
				}
				else
					dataItemsCollection.Add(m_dataStore.GetDataItem(childId));
			}
			return dataItemsCollection;
		}

		protected XmlNodeList GetXMLChildDataItems(int iParentID)
		{			
			XmlNode parentNode;
			if(iParentID == RootItemId)
				parentNode = m_xmlRoot;
			else
				parentNode = FindXmlNode(iParentID);
			return parentNode.ChildNodes;
		}

		public bool HasChildren(int parentId)
		{
			XmlNode parentNode;
			if(parentId == RootItemId)
				parentNode = m_xmlRoot;
			else
				parentNode = FindXmlNode(parentId);
			return (parentNode.ChildNodes.Count > 0);
		}

		/// <summary>
		/// recursive helper function to get all the data items that are in the subtree under the given parent,
		/// excluding the subtree under the give node
		/// </summary>
		/// <param name="iParentID">identity of the parent item</param>
		/// <param name="subtreeToExclude"></param>
		/// <param name="colDataItems"></param>
		private void GetSubtreeDataItemsRecursive(int iParentID, List<int> subtreeToExclude, List<DataItem> colDataItems)
		{			
			// An excluded id skips that node and its whole subtree; the root itself is never added
			// to the result.
			if(subtreeToExclude != null && subtreeToExclude.Contains(iParentID))
				return;
			XmlNode parentNode;
			if(iParentID == RootItemId)
				parentNode = m_xmlRoot;
			else
			{
				parentNode = FindXmlNode(iParentID);
				colDataItems.Add(m_dataStore.GetDataItem(iParentID));
			}
			
			foreach(XmlNode childNode in parentNode.ChildNodes)			
				GetSubtreeDataItemsRecursive(GetDataItemIdFromXMLNode(childNode), subtreeToExclude, colDataItems);
		}

		/// <summary>
		/// sets order to dataItem - incrementing its parent's children order - by this, the
		/// ordering by identity or OrderBy attribute switch doesn't have to change anything
		/// </summary>
		/// <param name="dataItem">dataItem</param>
		private void SetOrder(DataItem dataItem)
		{            
			// m_dataItemOrder is the pre-order walk of the whole tree. The new item is placed
			// right after its pre-order predecessor, for example after the deepest last descendant
			// of its previous sibling.
			XmlNode node = dataItem.XmlNode[this.m_dataView];
			XmlNode previousNode = GetPreviousNodeInOrder(node);
			int orderIndex;
			// With no predecessor the index becomes -1, so the item goes to position 0.
			if (previousNode == null)
				orderIndex = -1;
			else 
			{        
				int previousNodeId = Convert.ToInt32(previousNode.Attributes[AppHelper.GetEnumString(DataItemXMLAttrs.ItemId)].Value);
				orderIndex = m_dataItemOrder.IndexOf(previousNodeId);
			}
			int newOrder = orderIndex + 1;
			m_dataItemOrder.Insert(newOrder, dataItem.ItemID);			// item to be inserted after the current insert position
			dataItem.SetPosition(this.m_dataView, new HierarchyPosition(m_dataItemOrder, dataItem.ItemID, newOrder));
			// update indices of the items affected by the update
			// update the orders of the items after this one
			for (int i = newOrder + 1 ; i< m_dataItemOrder.Count; i++){
				DataItem itemToUpdate = m_dataStore.GetDataItem(m_dataItemOrder[i]);
				HierarchyPosition itemPosition = itemToUpdate.GetPosition(this.m_dataView);
				itemPosition.UpdateOrder(i);
			}
		}
		
		/// <summary>
		/// Gets parent at first previous sibling of the given node
		/// </summary>
		/// <param name="currNode"></param>
		/// <returns></returns>
		private XmlNode GetPreviousNodeInOrder(XmlNode currNode)
		{
			if (currNode == null || currNode == m_XmlDoc){ // if the document pointer is used as a current node
				return null;
			}

			// The predecessor in pre-order is the deepest last descendant of the previous sibling.
			XmlNode prevSiblingNode = currNode.PreviousSibling;
			if (null != prevSiblingNode){ // if exists previous sibling get its last child - (track tree is pre-ordered tree traversal)
				while (prevSiblingNode.HasChildNodes){
					prevSiblingNode = prevSiblingNode.LastChild;
				}
				return prevSiblingNode;
			}
			// we didn't find the previous sibling - so simply return the parent, if its not null
			// and not the xml document object
			XmlNode parentNode = currNode.ParentNode;
			// A first child under the root element has no predecessor, so null is returned and it
			// takes order 0.
			if (parentNode != null && parentNode != m_XmlDoc && parentNode != m_XmlDoc.DocumentElement)	// parent can not be null or the document
				return parentNode;
			else						// io need to insert as the first child
				return null;
			
		}

		private XmlNode GetNextNodeInOrder(XmlNode currNode)
		{
			XmlNode childNode = currNode.FirstChild;
			if (null != childNode)
			{
				return childNode;
			}
			XmlNode nextSiblingNode = currNode.NextSibling;
			if (null != nextSiblingNode)
			{
				return nextSiblingNode;
			}
			XmlNode parent = currNode.ParentNode;
			// Climbs ancestors to find the next sibling of the nearest one that has one; this
			// gives the next node in pre-order.
			while (parent != null && parent != m_XmlDoc)
			{
				if (parent.NextSibling != null)
					return parent.NextSibling;					
				parent = parent.ParentNode;
			}
			return null;
		}

		///////////////////////////////////////////////////////////////////
		// IDataView members
		///////////////////////////////////////////////////////////////////
		public DataView ViewType
		{
			get
			{
				return m_dataView;
			}
		}
		
		public virtual void InitializeDataView(DataHierarchy dataStore, ActionItemCollection actions)
		{
			// create xml doc , save root node
			m_xmlRoot = m_XmlDoc.CreateElement("DataItemRoot");
			m_XmlDoc.AppendChild(m_xmlRoot);
			m_CurrXmlNode = m_xmlRoot;
			m_dataStore = dataStore;
		}

		public virtual void AnalysisFileOpen(Analysis analysis, ActionItemCollection actions){}
		
		public virtual void DataAdded(int parentItemId, DataItem dataItem, bool undoOperation)
		{
			// Items are shown only when created by the data store or by this view's own creator.
			if (dataItem.Creator == DataItemCreator.DataStore || 
				dataItem.Creator == GetDataItemCreatorForView(ViewType))
			{
				// Items with a view-specific parent ignore the given parent id and ask the derived
				// view for one.
				if (dataItem.ViewSpecificParent)
				{
					parentItemId = GetViewDependentParent(dataItem);
				}
				if(!undoOperation)	// set the display attributes without undo operation flag
					SetViewSpecificDisplay(dataItem);
				AddDataItem(parentItemId, dataItem, undoOperation);				
			}
		}

		public virtual void DataDeleted(DataItem dataItem)
		{
			if (dataItem == null)
			{
				throw new ArgumentNullException("dataItem");
			}
			if (dataItem.Creator == GetDataItemCreatorForView(m_dataView) ||			
				dataItem.Creator == DataItemCreator.DataStore)
			{
				XmlNode nodeToDelete = FindXmlNode(dataItem.ItemID);
				// A missing node is only traced, but the order list is still updated below.
				if (nodeToDelete == null)
				{
					string message = "Node" + dataItem.ItemID + " not found in view " + this.m_dataView.ToString();
					Trace.WriteLineIf(Ts.TraceWarning, message);
				}
				else
				{
					
					RemoveXMLNode(nodeToDelete);					
					m_idToNode.Remove(dataItem.ItemID);	//remove it from the node lookup
				}
				
				// update the order
				int deleteItemOrder = dataItem.GetPosition(m_dataView).DataItemIndexWithinList;			
				m_dataItemOrder.Remove(dataItem.ItemID);
				for (int i = deleteItemOrder; i < m_dataItemOrder.Count; i++)
				{
					DataItem nextItem = m_dataStore.GetDataItem(m_dataItemOrder[i]);
					HierarchyPosition position = nextItem.GetPosition(m_dataView);
					position.UpdateOrder(i);
				}
			}			
		}
		
		/// <summary>
		/// this method should be overridden by derived classes if there are some view specific children
		/// </summary>
		/// <param name="dataItem"></param>
		/// <returns></returns>
		public virtual int GetViewDependentParent(DataItem dataItem)
		{
			throw new NotImplementedException("Derived class must implement this function");
		}

		public virtual DataItem[] QueryForDataItems(IDataItemQueryGenerator exampleDataItem)
		{
			String xpathQuery = exampleDataItem.GenerateQuery();
			// The query generator is expected to produce XPath over this view's document; each
			// match must carry an item id attribute.
			XmlNodeList resultNodes = m_XmlDoc.SelectNodes(xpathQuery);

			DataItem[] dataItemCollection = new DataItem[resultNodes.Count];
			int i = 0;
			foreach (XmlNode matchingNode in resultNodes)
			{
				int dataItemId = GetDataItemIdFromXMLNode(matchingNode);
				DataItem dataItem = m_dataStore.GetDataItem(dataItemId);
				dataItemCollection[i++] = dataItem;
			}
			return dataItemCollection;
		}

		public virtual bool SetViewSpecificDisplay(DataItem dataItem)
		{		
				throw new NotImplementedException("This function must be overriden by base class");			
		}

        /// <summary>
        /// Updates the queryresult data if it was obsolete after loading
        /// </summary>
        /// <param name="dataItem">DataItem to update</param>
        /// <param name="resultFileVersion">Version of the Result file</param>        
        /// <param name="actions">Action item</param>
        public virtual void UpdateAfterLoadingResult(DataItem dataItem, int resultFileVersion, ActionItemCollection actions)
        {
                          
        }
	}
	
}
