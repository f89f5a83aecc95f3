using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Where a node goes relative to the sibling returned by GetInsertionPosition; the first and
    /// last child values place it by parent alone.
    /// </summary>
    internal enum InsertPosition
    {
        InsertBeforeSibling,
        InsertAfterSibling,
        LastChild,
        FirstChild,
    }

    /// <summary>
    /// Public interface to the UI view for qual.
    /// </summary>
    internal interface IDataView
    {
        /// <summary>
        /// Specifies the type of OBDataView that has been created, see DataView.cs for details.
        /// </summary>
        DataView ViewType
        {
            // Fixed for each view object, which also uses it to key the per-view parents,
            // descriptions and check mark states of an item.
            get;
        }

        /// <summary>
        /// Initializes a DataView object as per category. It creates all GLOBAL data items that all analysis share
        /// </summary>
        /// <param name="dataStore">Object that manages the hierarchy</param>
        void InitializeDataView(DataHierarchy dataStore, ActionItemCollection actions);

        /// <summary>
        /// When a new anlaysis is create or opened, the view adds some system defined child data items to the analysis data item
        /// </summary>
        /// <param name="analysis"></param>
        void AnalysisFileOpen(Analysis analysis, ActionItemCollection actions);

        /// <summary>
        /// Adds a new data item to parent, if data item is to be added as a sibling then pass in the siblingId's parent as parent id
        /// Raises a data changed event when all goes well
        /// </summary>
        void DataAdded(int parentItemId, DataItem dataItem, bool undoOperation);

        /// <summary>
        /// Appplications such as QualUI need an efficient method to access all data items of a given sub-tree
        /// </summary>
        /// <param name="iParentID"> Datasource id of subtree to be fetched</param>
        /// <param name="subtreeToExclude">The iParentId of the subtree node that needs to be excluded while searching for that parent node itself</param>
        /// <returns></returns>
        List<DataItem> GetSubtreeDataItems(int iParentID, List<int> subtreeToExclude);

        /// <summary>
        /// Removes the DataItem from this view. This will also delete all children that are dependent on the property
        /// If another data item is dependent on a chidl that is dependent, that data item will also be deleted.
        /// ex of #2, a compound is deleted. That compund has a target or sequence result dependent on it, 
        /// hence target is deleted too. Chromatogram for bpc is dependent on this target and is dependent but will not be 
        /// deleted because it is not dependent on the property being deleted but because another data item was deleted.
        /// </summary>
        /// <param name="dataItem"></param>
        void DataDeleted(DataItem dataItem);

        /// <summary>
        /// The dataitem defines fields on which must be queried
        /// </summary>
        /// <param name="exampleDataItem"></param>
        DataItem[] QueryForDataItems(IDataItemQueryGenerator exampleDataItem);

        /// <summary>
        /// Called when a data item is added from another source. This function helps the receiving view to resolve
        /// the hierarchy as per its own view
        /// </summary>
        /// <param name="dataItem"></param>
        /// <returns></returns>
        int GetViewDependentParent(DataItem dataItem);

        /// <summary>
        /// Sets the display name for the node based on the view
        /// </summary>
        bool SetViewSpecificDisplay(DataItem dataItem);

        /// <summary>
        /// Retrieve a list of children for the given Parent id
        /// </summary>
        List<DataItem> GetChildDataItems(int iParentID, List<int> childrenToExclude);

        /// <summary>
        /// Returns whether the given parent has children
        /// </summary>
        /// <param name="parentId"></param>
        /// <returns></returns>
        bool HasChildren(int parentId);

        /// <summary>
        /// Determine the position of insertion of this new node based on it siblings and its parents
        /// and what view it is going to
        /// </summary>
        /// <param name="dataItemToInsert">New dataItem to insert</param>
        /// <param name="undoOperation">Is it an undo Operation</param>
        /// <param name="siblingNode">sibling node to insert in reference to</param>
        /// <param name="whereToInsert">where to insert</param>
        void GetInsertionPosition(DataItem dataItemToInsert, bool undoOperation, out DataItem siblingNode, out InsertPosition whereToInsert);

        /// <summary>
        /// Updates the DataItem after a file is opened up if there is any need for the updates
        /// </summary>
        /// <param name="dataItem"></param>
        void UpdateAfterLoadingResult(DataItem dataItem, int resultFileVersion, ActionItemCollection actions);
    }
}
