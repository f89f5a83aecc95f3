using System;
using System.Collections;
using System.Collections.Generic;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.Utilities;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This interface is the main interface used to access the application state (this interface is defined in 
    /// the shared directory...ACE may need a private version of this interface
    /// </summary>
    public interface IAppState
    {
        /// <summary>
        /// Returns whether a specific operation is allowed in the current state of the application.
        /// </summary>
        /// <param name="operation">The operation to check for as a flag AppOperation enum</param>
        /// <returns>boolean indicating whether or not the operation is available</returns>
        Boolean IsOperationAllowed(AppOperations operation);

        /// <summary>
        /// Returns whether a specific operation is allowed in the current state of the application.
        /// </summary>
        /// <param name="operation">The operation to check for as a flag AppOperation enum</param>
        /// <param name="reasonIfNotAllowed">An IUserMessage indicating why an operation is not allowed in the current state</param>
        /// <returns>boolean indicating whether or not the operation is available</returns>
        Boolean IsOperationAllowed(AppOperations operation, out IUserMessage reasonIfNotAllowed);
        
        /// <summary>
        /// Returns whether a specific operation is allowed in the current state of the application given the selected data.
        /// </summary>
        /// <param name="operation">The operation to check for as a flag AppOperation enum</param>
        /// <param name="reasonIfNotAllowed">An IUserMessage indicating why an operation is not allowed in the given state</param>
        /// <param name="selectedTimeRanges">The time ranges selected</param>
        /// <returns>boolean indicating whether or not the operation is available</returns>
        Boolean IsOperationAllowed(AppOperations operation, RangeCollection selectedTimeRanges, out IUserMessage reasonIfNotAllowed);
        
        /// <summary>
        /// FindPeaks this method returns the information on the specified DataItems.
        /// Uses a tree structure in the implementaion.
        /// </summary>
        /// <param name="queryGenerator">The query generator.</param>
        /// <returns>An DataItem Array</returns>
        IDataItem[] QueryForDataItems(IDataItemQueryGenerator queryGenerator);

        /// <summary>
        /// Returs the current app mode.
        /// </summary>
        /// <returns>AppMode</returns>
        AppMode GetCurrentAppMode();

        /// <summary>
        /// Current navigation mode of the application.
        /// </summary>
        AppNavigationMode CurrentAppNavigationMode { get; }

        /// <summary>
        /// Returns the Validated Current Common ParameterSet for the specified UsageKey represented by the passed in ParameterSetUsageKeys member
        /// </summary>
        /// <param name="usageKey">Desired Common ParameterSet to access as a ParameterSetUsageKeys member</param>
        /// <returns>Current Validated ParameterSet for the DataItem for the specified UsageKey requested, NULL otherwise</returns>
        IParameterSet GetParameterSet(string usageKey);

        /// <summary>
        /// Returns the ParameterSet for the specified UsageKey represented by the passed in ParameterSetUsageKeys member with No Validation!!!
        /// </summary>
        /// <param name="usageKey">Desired Common ParameterSet to access as a ParameterSetUsageKeys member</param>
        /// <returns>Current ParameterSet for the DataItem for the specified UsageKey requested, NULL otherwise</returns>
        IParameterSet GetParameterSetNoValidate(string usageKey);
        
        /// <summary>
        /// Provides access to all analysis files which are open in the MBE Window, accessed by analysis file name
        /// </summary>
        /// <returns>The list containing files as hashtable</returns>
        Hashtable GetOpenedAnalysis();

        /// <summary>
        /// Return the current dataview ( Plots/Results/Report displayed) in the Unknown window.
        /// </summary>
        /// <returns></returns>
        DataView ActiveView  { get; }

        /// <summary>
        ///  get current color mode
        /// </summary>
        AppColorMode AppColorMode { get; }

        /// <summary>
        /// Mass Spec Actuals Extraction Mode informational value
        /// </summary>
        MsActualsExtractionMode MsActualsExtractionMode { get; }

        /// <summary>
        /// Get current acquisition method in use.
        /// </summary>
        IDAMethod CurrentDAMethod { get; }

        /// <summary>
        /// Does the current method need to be saved?
        /// </summary>
        /// <returns></returns>
        bool IsCurrentDAMethodDirty();

        /// <summary>
        /// Messages may be reported here from worker threads.
        /// </summary>
        IMessageReporter ThreadErrorReporter { get; set; } // Simple, messages here are thread safe
        /// <summary>
        /// Returns the children of the data item with the given ID.
        /// </summary>
        List<IDataItem> GetChildDataItems(int iParentID);

        /// <summary>
        /// This method returns the attribute value for a specific DataItem Attribute.
        /// </summary>
        /// <param name="dataItemId">ID of the data-item whose attributes needs to be accessed.</param>
        /// <param name="attribute">The attribute whose value needs to be accessed.</param>
        /// <returns>A string containing the attribte value.</returns>
        string GetAttributeValue(int dataItemId, DataItemXMLAttrs attribute);

        /// <summary>
        /// This method returns the data-item whose id. is passed.
        /// </summary>
        /// <param name="dataItemId">The dataitem-id whose data-item needs to be returned.</param>
        /// <returns>TDataItem[] Array.</returns>
        IDataItem GetDataItem(int dataItemId);
    }
}
