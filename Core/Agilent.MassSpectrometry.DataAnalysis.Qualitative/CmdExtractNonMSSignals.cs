/*
 * Extracts chromatograms from the non-MS parts of acquisition files. ExtractAllSignals takes
 * analog signals and time-window contours, and ExtractAllCurves takes status-log curves.
 * DoSpecialized resolves the ids to analyses and, for each, checks that file information exists
 * and reports non-MS data before reading the stored device tables. Each device row yields a name
 * and ordinal number, which GetDevNameAndSignalNames joins into the key of that device's signal
 * table. One chromatogram is extracted per signal name and added under the analysis's data source.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using System;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.CommandModel;
using System.Data;
using Agilent.MassSpectrometry.DataAnalysis.CoreDataAccess;
using System.Collections.Generic;
using QualAppLogic;
using QualAppLogic.BusinessObjects.UI;
using Agilent.MassSpectrometry.DataAnalysis.BaseCommon;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Extract Analog Signals, Instrument Status,...
    /// </summary>
    [CommandClass("CmdExtractNonMSSignals")]
    public class CmdExtractNonMSSignals : QualCommandBase
    {       
        #region Member Variables
        /// <summary>
        /// extraction type
        /// </summary>
        private AppOperations m_extractionType;

        /// <summary>
        /// list of analysis to extract on
        /// </summary>
        private int[] m_analysisIds;

        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="analysisIds">Id of analyses which to extract the non MS data</param>
        /// <param name="extractionType"></param>
        public CmdExtractNonMSSignals(AppManager appManager, int[] analysisIds, AppOperations extractionType)
            : base(appManager)
        {
            m_extractionType = extractionType;
            m_analysisIds = analysisIds;
        }

        #region CommandBase methods

        public override object[] GetParameters()
        {
            return new object[] { m_extractionType, m_analysisIds };
        }

        #endregion

        #region CommandBase virtual methods

        internal override void DoSpecialized()
        {
            // Analyses are handled one by one in list order. There is no progress reporting or
            // cancel check in this loop.
            List<Analysis> analysisList = GetAnalysisListToOperate(m_analysisIds);

            for (int i = 0; i < analysisList.Count; i++)
            {
                ExtractNonMSSignalsForAnalysis(analysisList[i]);
            }
        }
        
        /// <summary>
        /// Extract Non Ms Signals for analysis
        /// </summary>
        /// <param name="analysis">An analysis for which to extract the data</param>
        private void ExtractNonMSSignalsForAnalysis(Analysis analysis)
        {
            // A null analysis or missing file information skips that analysis silently instead of
            // failing the whole command.
            if (analysis == null)
            {
                return;
            }

            IBDAFileInformation fileInfo = analysis.DataAccess.FileInformation;
            if (fileInfo == null)
            {
                return;
            }

            // Files without non-MS data are skipped for both extraction types.
            if (fileInfo.IsNonMSDataPresent())
            {
                // The two ifs are independent, but because m_extractionType holds a single value,
                // at most one branch runs.
                if(m_extractionType == AppOperations.ExtractAllSignals)
                {
                    ExtractDeviceSignals(analysis, fileInfo);
                    ExtractTWC(analysis, fileInfo);
                }

                if (m_extractionType == AppOperations.ExtractAllCurves)
                {
                    ExtractDeviceCurves(analysis, fileInfo);
                }
            }
        }

        /// <summary>
        /// ExtractDeviceChromatogram
        /// </summary>
        /// <param name="analysis"></param>
        /// <param name="fileInfo"></param>
        private void ExtractDeviceSignals(Analysis analysis, IBDAFileInformation fileInfo)
        {
            //Analog Signals extraction
            DataTable analogSignalsDevTable = fileInfo.GetDeviceTable(StoredDataType.AnalogSignals);
            // One outer pass per analog-signal device row; each device's signal names come from
            // its own signal table.
            for (int i = 0; i < analogSignalsDevTable.Rows.Count; i++)
            {
                string deviceName;
                string[] signalName;

                string ordinalNum = GetDevNameAndSignalNames(fileInfo, analogSignalsDevTable, i, out deviceName, 
                    out signalName, StoredDataType.AnalogSignals);

                // A null signalName (no signal table for the device) runs no iterations. A null
                // chromatogram for one signal is skipped, and the remaining signals still run.
                for (int j = 0; signalName != null && j < signalName.Length; j++)
                {
                    IChromatogram chromatogram = ExtractNonMSChromFromGivenDevice(ChromType.AnalogSignal,
                           signalName[j], deviceName, ordinalNum, analysis.DataBusinessManager);

                    if (chromatogram != null)
                    {
                        // Each chromatogram is added on its own, so an analysis with 2 devices of
                        // 3 signals each can add up to 6 chromatograms.
                        AddChromatogram(chromatogram, ViewBase.ViewDeterminedParentId, analysis.DataSourceID, ItemGroup.Default, false, GeneratedActions);
                    }
                }
            }
        }

        /// <summary>
        /// ExtractTWC
        /// </summary>
        /// <param name="analysis"></param>
        /// <param name="fileInfo"></param>
        private void ExtractTWC(Analysis analysis, IBDAFileInformation fileInfo)
        {
            DataTable twcDevTable = fileInfo.GetDeviceTable(StoredDataType.TimeWindowContours);
            // Time-window contours are extracted once per device row, with String.Empty passed as
            // the signal name.
            for (int i = 0; i < twcDevTable.Rows.Count; i++)
            {
                //Device name & ordinal number
                string deviceName = twcDevTable.Rows[i]["Name"].ToString();
                // Here the ordinal is the cell's own ToString text, whereas
                // GetDevNameAndSignalNames first converts it to Int64 and formats it in
                // CurrentUICulture.
                string ordinalNum = twcDevTable.Rows[i]["OrdinalNumber"].ToString();

                IChromatogram chromatogram = ExtractNonMSChromFromGivenDevice(ChromType.TWC, String.Empty, deviceName, ordinalNum, analysis.DataBusinessManager);

                if (chromatogram != null)
                {
                    AddChromatogram(chromatogram, ViewBase.ViewDeterminedParentId, analysis.DataSourceID, ItemGroup.Default, false, GeneratedActions);
                }
            }
        }

        /// <summary>
        /// ExtractInstrumentStatus
        /// </summary>
        /// <param name="analysis"></param>
        /// <param name="fileInfo"></param>
        private void ExtractDeviceCurves(Analysis analysis, IBDAFileInformation fileInfo)
        {
            //Instrument Status extraction
            DataTable instrumentStatusDevTable = fileInfo.GetDeviceTable(StoredDataType.StatusLog);
            // Same row-by-row pattern as ExtractDeviceSignals, but on the StatusLog device table
            // and with ChromType.StatusLog.
            for (int i = 0; i < instrumentStatusDevTable.Rows.Count; i++)
            {
                string deviceName;
                string[] signalName;

                string ordinalNum = GetDevNameAndSignalNames(fileInfo, instrumentStatusDevTable, i, out deviceName, out signalName, StoredDataType.StatusLog);
                Agilent.MassSpectrometry.DataAnalysis.IChromatogram chromatogram = null;

                // A device with no signal table, or an empty one, yields no chromatograms.
                if (signalName != null && signalName.Length > 0)
                {
                    for (int j = 0; j < signalName.Length; j++)
                    {
                        chromatogram = ExtractNonMSChromFromGivenDevice(ChromType.StatusLog, signalName[j],
                               deviceName, ordinalNum, analysis.DataBusinessManager);

                        if (chromatogram != null)
                        {
                            AddChromatogram(chromatogram, ViewBase.ViewDeterminedParentId, analysis.DataSourceID, ItemGroup.Default, false, GeneratedActions);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// GetDevNameAndSignalNames
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <param name="devTable"></param>
        /// <param name="index"></param>
        /// <param name="deviceName"></param>
        /// <param name="signalName"></param>
        /// <param name="storedDtType"></param>
        private static string GetDevNameAndSignalNames(IBDAFileInformation fileInfo, DataTable devTable, int index,
            out string deviceName, out string[] signalName, StoredDataType storedDtType)
        {
            // Reads the Name and OrdinalNumber cells of row index, then looks up the signal table
            // under their concatenation. Example: Name "Pump" and OrdinalNumber 2 give ordinal "2"
            // and key "Pump2".
            deviceName = devTable.Rows[index]["Name"].ToString();
            DataTable signalTable = null;
            // Convert.ToInt64 turns whatever numeric type the cell holds into one integer form
            // before formatting; a non-numeric cell makes Convert throw.
            string ordinalNumber = Convert.ToInt64(devTable.Rows[index]["OrdinalNumber"]).ToString(
                            System.Globalization.CultureInfo.CurrentUICulture);

            signalTable = fileInfo.GetSignalTable(deviceName + ordinalNumber, storedDtType);
            // signalName stays null when no table is returned, which both callers treat as no
            // signals. Otherwise it gets one entry per row, in row order, taken from the
            // SignalName column.
            signalName = null;
            if (signalTable != null)
            {
                signalName = new string[signalTable.Rows.Count];
                for (int j = 0; j < signalTable.Rows.Count; j++)
                {
                    DataRow signalRow = signalTable.Rows[j];
                    signalName[j] = signalRow["SignalName"].ToString();
                }
            }
            // The formatted ordinal is returned, so callers pass the same text to the extraction
            // as was used in the lookup key.
            return ordinalNumber;
        }

        /// <summary>
        /// Scans the time-window-contour device table and returns the type of the first row whose
        /// flags mark it as an acquisition device. A null dataAccess, or no such row, gives
        /// DeviceType.Unknown.
        /// </summary>
        private DeviceType NonMsDeviceType(IDataAccess dataAccess)
        {
            if (dataAccess != null)
            {
                IBDAFileInformation fileInfo = dataAccess.FileInformation;
                DataTable twcDevTable = fileInfo.GetDeviceTable(StoredDataType.TimeWindowContours);
                bool isACQ;
                bool isINST;
                foreach (DataRow row in twcDevTable.Rows)
                {
                    DeviceType type = (DeviceType)row["Type"];
                    // isINST is filled but only isACQ decides the result.
                    BaseUtilities.GetDeviceTypeFlags(type, out isACQ, out isINST);
                    if (isACQ)
                    {
                        return type;
                    }
                }
            }
            return DeviceType.Unknown;
        }
        #endregion
    }
}
