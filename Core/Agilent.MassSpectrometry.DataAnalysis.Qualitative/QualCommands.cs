/*
 * Defines four Qual commands: one sets the annotations on a single plot item, one adds the
 * definitions of highlighted extracted chromatograms to the method, one adds highlighted compounds
 * and their spectra to a library, and one builds a deconvolution mirror plot from two highlighted
 * spectra. Each command's DoSpecialized first calls its static IsCommandAllowed. That method
 * queries the data hierarchy and returns either the items to work on through the out data argument
 * or a user message, which DoSpecialized throws as an MSDAApplicationException. Hierarchy and
 * method changes are recorded in GeneratedActions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Agilent.Common.UserFeedback;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using System.Data;
using Microsoft.Win32.SafeHandles;
using Agilent.MassSpectrometry.DataAnalysis.Interfaces;
using Agilent.MassSpectrometry.Framework.Component;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Replaces the annotation list held in the plot preferences of one data item with the list
    /// given to the constructor.
    /// </summary>
    [CommandClass("CmdAddAnnotation")]
    public class CmdAddAnnotation : QualCommandBase
    {
        /// <summary>
        /// Item id and list are stored exactly as passed, and GetParameters returns them in this
        /// order.
        /// </summary>
        int m_dataItemId;
        IAnnotationList m_annotationList;

        public CmdAddAnnotation(AppManager appManager, int dataItemID, IAnnotationList list)
            : base(appManager)
        {
            m_dataItemId = dataItemID;
            m_annotationList = list;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_dataItemId, m_annotationList };

        }

        internal override void DoSpecialized()
        {
            object data;
            IUserMessage reasonIfNotAllowed;
            // The out data argument carries the data item the check resolved from the id, so it
            // needs no second lookup.
            if (!IsCommandAllowed(m_AppManager, m_dataItemId, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            DataItem diProp = (DataItem)data;
            IPlotPreferences pp = diProp.DisplayPreferences as IPlotPreferences;

            // Brackets the change as a PeaksUpdated update of the item; EndDataItemUpdate is
            // called only if an update item was returned.
            DataActionItem dai = GeneratedActions.StartDataItemUpdate(DataAction.PeaksUpdated, diProp);
            
            // The old list is emptied in place before the new list is assigned, so annotations do
            // not pile up across repeated runs.
            if (null != pp.AnnotationList.Annotations)
            {
                // if it already exists, clear annotations each time so we don't acculate annotations
                pp.AnnotationList.Annotations.Clear();
            }
            
            pp.AnnotationList = m_annotationList;
            
            if (dai != null)
            {
                GeneratedActions.EndDataItemUpdate(dai);
            }
            // Description refresh and save flag are recorded in GeneratedActions together with the
            // update.
            m_DataHierarchy.RefreshDescription(diProp, GeneratedActions);
            m_DataHierarchy.SetSaveNeeded(diProp, true, GeneratedActions);
        }

        /// <summary>
        /// Determines if a command is allowed to be run
        /// </summary>
        /// <param name="appState">Active Dataset State</param>
        /// <param name="dataItemId">Item Id of single data item to add the annotation.</param>
        /// <param name="data">output data for command execution.</param>
        /// <param name="reasonIfNotAllowed">Reason if the command is not allowed</param>
        public static bool IsCommandAllowed(AppManager appState, int dataItemId, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Delegates to the shared base-class check; on success data holds the DataItem that
            // DoSpecialized casts.
            return QualCommandBase.IsAnnotationOrMassCaliperCommandAllowed(appState, dataItemId, out reasonIfNotAllowed, out data);
        }
    }


    /// <summary>
    /// Add the definitions of the selected chromatograms to the method
    /// </summary>
    [CommandClass("CmdAddChromDefinitionsToMethod")]
    public class CmdAddChromDefinitionsToMethod : QualCommandBase
    {
        /// <summary>
        /// Takes no arguments, since the chromatograms to add are the highlighted ones found when
        /// the command runs.
        /// </summary>
        public CmdAddChromDefinitionsToMethod(AppManager appManager) : base(appManager) 
        { 
        }
        
        public override object[] GetParameters()
        {
            return new object[] {  };
        }

        internal override void DoSpecialized()
        {
            IUserMessage rean;
            object data;
            if (!IsCommandAllowed(m_AppManager, out rean, out data))
            {
                throw new MSDAApplicationException(rean);
            }
            // The check guarantees at least one highlighted, non-manufactured extracted
            // chromatogram here.
            DataItem[] dtItems = (DataItem[])data;
            
            // add to method
            IPSetChromDefinitions newChromDefs = m_AppManager[QualDAMethod.ParamKeyChromatogramDefinitions] as IPSetChromDefinitions;
            // Tracks whether anything was appended, so the method parameter set is written back
            // only when it actually gained a definition.
            bool methodChanged = false;
            for (int itemIdx = dtItems.GetLowerBound(0); itemIdx <= dtItems.GetUpperBound(0); itemIdx++)
            {
                DataItem plotDataItem = dtItems[itemIdx];
                // Items whose definition cannot be found come back as null and are skipped below.
                IPSetExtractChrom chromDef = GetChromDefinition(plotDataItem);
                // An LW definition is converted to a core parameter set using the file information
                // of the item's own data source, which supplies precursor filters and calibration
                // state.
                if (chromDef is PSetExtractChromLw)
                {
                    // LW chromatograms need more info, 
                    //  1) filters contain precursor
                    //  2) calibrated or not; based on the source
                    Analysis cpdAnalysis = GetAnalysis(plotDataItem.DataSourceID);
                    IDataAccess da = cpdAnalysis.DataAccess;
                    IBDAFileInformation fileInfo = da.FileInformation;
                    chromDef = ((PSetExtractChromLw)chromDef).CorePSet(fileInfo);
                }
                if (null != chromDef)
                {
                    newChromDefs.Append(chromDef);
                    methodChanged = true;
                }
            }
            if (methodChanged)
            {
                // The updated definitions are written once, after all items, as a single recorded
                // change.
                m_AppManager.SetParameterSet(newChromDefs, GeneratedActions);
            }
        }

        /// <summary>
        /// Determines if chromatogram definitions can be added to the method
        /// </summary>
        /// <param name="appState">AppState - dataset</param>
        /// <param name="reasonIfNotAllowed">returned error</param>
        /// <param name="data">returned dataitems</param>
        public static bool IsCommandAllowed(AppManager appState, 
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Two queries are run so the user gets a distinct message for no selection versus a
            // selection made up only of manufactured chromatograms.
            DataItemQueryBuilder queryBuilder= new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.CompareEqual, ItemType.ExtractedChromatogram);
            queryBuilder.AddCondition(DataItemXMLAttrs.IsHighlighted, CompareOptions.CompareEqual, true);
            DataItem[] items = appState.DataHeirarchy.QueryForDataItems(queryBuilder);
            if (items.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoChromatogramsSelected);
                return false;
            }

            // The condition is added to the same builder, so this second query returns highlighted
            // extracted chromatograms that are also not manufactured.
            queryBuilder.AddCondition(DataItemXMLAttrs.IsManufactured, CompareOptions.CompareEqual, false);
            items = appState.DataHeirarchy.QueryForDataItems(queryBuilder);
            if (items.Length <= 0)
            {
                data = null;
                reasonIfNotAllowed = new QualUserMessage(QualMessage.AllHighlightedChromatogramsAreManufactured);
                return false;
            }
            data = items;
            reasonIfNotAllowed = null;
            return true;
        }

        /// <summary>
        /// Returns the extraction definition behind a chromatogram or spectrum item, or null when
        /// none is found; any other item type throws ArgumentException.
        /// </summary>
        public static IPSetExtractChrom GetChromDefinition(DataItem dtItem)
        {
            if (dtItem.ItemType != ItemType.ExtractedChromatogram && 
                dtItem.ItemType != ItemType.Spectrum)
            {
                throw new ArgumentException("Only chromatogram data items expected");
            }

            if (dtItem.ItemType == ItemType.Spectrum)
            {
                // For a spectrum, a chromatogram request is built from a fresh PSetExtractChrom
                // and the filters of that single spectrum.
                FilterPropagator fp = new FilterPropagator();
                IPSetExtractChrom pepc = new PSetExtractChrom();
                pepc = fp.CreateChromatogramRequest(pepc, new ISpectrum[] { dtItem.InnerDataObject as ISpectrum });
                return pepc;
            }
            else // chrom from chrom, or src chrom
            {
                IFXData fxData = dtItem.DataObj as IFXData;
                if (null != fxData)
                {
                    IXYProcessingHistory xyph = fxData.XYProcessingHistory;
                    // Search for left most processing history item
                    IXYProcessingHistory leftMostPH = null;
                    // Follows the first-operand chain to its end; for a history C whose first
                    // operand is B, whose first operand is A, leftMostPH ends as A, the earliest
                    // step.
                    for (; null != xyph; xyph = xyph.FirstOperandProcessingHistory)
                    {
                        leftMostPH = xyph;
                    }
                    if (null != leftMostPH)
                    {
                        // check on parameter sets - look for LC or LW chomatogram extraction parameter set
                        List<IParameterSet> psets = leftMostPH.AlgorithmInfo.ParameterSets;
                        IPSetExtractChrom chromDef = null;
                        // Returns the first parameter set that is an extraction definition; if
                        // none matches, control falls through to the null return.
                        for (int i = 0; i < psets.Count; i++)
                        {
                            chromDef = psets[i] as IPSetExtractChrom;
                            if (null != chromDef)
                            {
                                return chromDef;
                            }
                        }
                    }
                    else
                    {
                        // Missing history or data only writes a trace warning, and the caller
                        // receives null.
                        string errMsg = "Left most processing history null for chromatogram -"
                            + dtItem.Description;
                        Trace.WriteLineIf(Ts.TraceWarning,errMsg);
                    }
                }
                else
                {
                    string errMsg = "FXData null for chromatogram -"
                        + dtItem.Description;

                    Trace.WriteLineIf(Ts.TraceWarning,errMsg);
                }
            }
            return null; 
        }
    }

    /// <summary>
    /// For each highlighted compound, collects its qualifying child spectra, builds a one-row copy
    /// of the dataset for that compound, and passes both to the library.
    /// </summary>
    public class CmdAddCompoundToLibrary : QualCommandBase
    {
        /// <summary>
        /// The dataset is expected to have one row in its first table per compound, in the same
        /// order as the queried compounds.
        /// </summary>
        private QualDataSet m_ds;
        private ISpectrum[] m_spectrum;
        private IPSetAddToLibraryLC m_pset;

        public CmdAddCompoundToLibrary(AppManager appManager, QualDataSet ds, IPSetAddToLibraryLC pset)
            : base(appManager)
        {
            m_ds = ds;
            // Spectra are not known at construction; the field is filled per compound inside
            // DoSpecialized.
            m_spectrum = null;
            m_pset = pset;
        }
       
        internal override void DoSpecialized()
        {
            IUserMessage rean;
            object data;
            if (!IsCommandAllowed(m_AppManager, out rean, out data))
            {
                throw new MSDAApplicationException(rean);
            }
            
            // A single library writer is used for all compounds in this run.
            IAddToLibraryLC addDb = new AddToCDBLibrary();
            DataItem[] diCompounds = (DataItem[])data;
            for (int i = 0; i < diCompounds.Length; i++)
            {
                List<ISpectrum> spectra = new List<ISpectrum>();
                List<DataItem> cpdchildren= m_DataHierarchy.GetChildDataItems(diCompounds[i].ItemID, null);
                foreach(DataItem dip in cpdchildren)
                {
                    ISpectrum spec = dip.InnerDataObject as ISpectrum;
                    if (null != spec)
                    {
                        // Capillary electropherogram and deconvoluted spectra are left out of what
                        // is sent to the library.
                        if (spec.Description.SpecType != SpecType.CapillaryElectropherogram && 
                            spec.Description.SpecType != SpecType.Deconvoluted)
                        {
                            spectra.Add(spec);
                        }
                    }
                }
                // A compound with no qualifying spectra is added with a null array, because the
                // field is reset inside the loop.
                m_spectrum = null;
                if (spectra.Count > 0)
                {
                    m_spectrum = new ISpectrum[spectra.Count];
                    m_spectrum = spectra.ToArray();
                }
                // A full copy is made per compound so that deleting rows leaves the caller's
                // dataset intact.
                DataSet tempDS = ((DataSet)m_ds).Copy();

                int rowCount = ((DataSet)m_ds).Tables[0].Rows.Count;
                // Rows are removed from the end backwards so each RemoveAt leaves the indexes
                // still to be visited unchanged; with three rows and i = 1, rows 2 and 0 go and
                // only the original row 1 remains. If the table has fewer than i + 1 rows, the
                // copy ends with no rows.
                for (int j = rowCount - 1; j >= 0; j--)
                {
                    if (j != i)
                    {
                        tempDS.Tables[0].Rows.RemoveAt(j);
                    }
                }
                addDb.Add(tempDS, m_spectrum, m_pset);
            }
        }

        public override object[] GetParameters()
        {
            // Returns null rather than an array of arguments.
            return null;
        }    

        /// <summary>
        /// Determines which compounds can be added to the library
        /// </summary>
        public static bool IsCommandAllowed(
            AppManager appState,
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Highlighted compound items are the only input; the dataset passed to the constructor
            // is not checked here.
            DataItemQueryBuilder queryBuilder= new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.IsHighlighted, CompareOptions.CompareEqual, true);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.CompareEqual, ItemType.Cpd);
            DataItem[] diItemsSpectra = appState.DataHeirarchy.QueryForDataItems(queryBuilder);
            reasonIfNotAllowed = null;
            data = null;
            if (diItemsSpectra.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoCompoundsSelected);
                return false;
            }
            data = diItemsSpectra;
            return true;
        }
    }

    /// <summary>
    /// Builds a mirror plot from two highlighted deconvoluted result spectra, with the second drawn
    /// inverted below the first.
    /// </summary>
    [CommandClass("CmdAddDeconvolutionMirrorPlot")]
    public class CmdAddDeconvolutionMirrorPlot : QualCommandBase
    {
        bool m_Normalize;
        NormalizationModes m_NormalizeMode;
        /// <summary>
        /// Static, so one math helper is shared by all instances; the first constructor call
        /// creates it.
        /// </summary>
        static IObjectMath2D m_math2d;

        public CmdAddDeconvolutionMirrorPlot(AppManager appManager, bool normalize, NormalizationModes normalizeMode) 
            : base(appManager)
        {
            m_Normalize = normalize;
            m_NormalizeMode = normalizeMode;
            if (null == m_math2d)
            {
                m_math2d = new ObjMath2D();
            }
        }

        public override object[] GetParameters()
        {
            return new object[] {m_Normalize, m_NormalizeMode };
        }

        internal override void DoSpecialized()
        {
            object data;
            IUserMessage rean;
            if (!IsCommandAllowed(m_AppManager, m_Normalize, m_NormalizeMode, out rean, out data))
            {
                throw new MSDAApplicationException(rean);
            }

            IDataItem[] diSelectedItems = data as IDataItem[];

            bool differentFiles;
            // The check guarantees exactly two items, so CreatePlotItems returns plot items here
            // rather than null.
            IDataItem[] plotItems = CreatePlotItems(diSelectedItems, out differentFiles);
            IDataItem newRootItem = CreateMirrorPlotDataItems(diSelectedItems, plotItems);

            // create the mirror plot with top and bottom swapped
            if (differentFiles)
            {
                // When the spectra come from different files, a second mirror plot with top and
                // bottom swapped is added, created unselected; only the first root is used in the
                // description.
                IDataItem[] duplicatedSelectedItems = new IDataItem[] { diSelectedItems[1], diSelectedItems[0] };
                bool different;
                IDataItem[] duplicatedPlotItems = CreatePlotItems(duplicatedSelectedItems, out different);
                CreateMirrorPlotDataItems(duplicatedSelectedItems, duplicatedPlotItems, false);
            }
            // The command description names the item id of the first mirror plot root.
            this.Description = String.Format(AppLogic.Resources.CommandDescriptions.AddDeconvolutionMirrorPlot_0,
                newRootItem.ItemID);
        }
        /// <summary>
        /// create spectra to plot
        /// </summary>
        protected IDataItem[] CreatePlotItems(IDataItem[] selectedDataItems, out bool differentFiles)   
        {
            differentFiles = false;
            // Any count other than two yields null with differentFiles left false.
            if (null != selectedDataItems && selectedDataItems.Length == 2)
            {
                List<FXDataBase> fxBaseArray = new List<FXDataBase>();
                // Works on clones, so normalizing and flipping never change the spectra held by
                // the selected items.
                IFXData topFX = (selectedDataItems[0].DataObj as IFXData).Clone();
                if (m_Normalize)
                {
                    // Normalization is first computed for the top alone, then again for top and
                    // bottom together, so the second call covers both spectra.
                    fxBaseArray.Add(topFX as FXDataBase);
                    FXDataBase.ComputeAndSetNormalizationInfo(m_NormalizeMode, fxBaseArray.ToArray(), null);
                }
                IFXData bottomFX = (selectedDataItems[1].DataObj as IFXData).Clone();
                if (m_Normalize)
                {
                    fxBaseArray.Add(bottomFX as FXDataBase);
                    FXDataBase.ComputeAndSetNormalizationInfo(m_NormalizeMode, fxBaseArray.ToArray(), null);
                }
                // The bottom is flipped by multiplying the clone by -1 and negating each peak's
                // MaxY; a peak at 1200 becomes -1200 so its label sits with the inverted trace.
                IFXData flippedBottomFX = bottomFX.Clone();
                m_math2d.Multiply(ref flippedBottomFX, -1);
                IPeakList peaks = flippedBottomFX.PeakList;
                for (int i = 0; i < peaks.Count; i++)
                {
                    peaks[i].MaxY *= -1;
                }
                IQualPlotDataItem top1 = new QualPlotDataItem(selectedDataItems[0]);
                // Local ids 1 and 2 only distinguish the two plot items; they are not hierarchy
                // ids.
                top1.ItemId = 1;
                top1.DataObj = topFX;
                QualMirrorPlotControl.FormatPlotPreferences_MirrorPlot(selectedDataItems[0], top1, false);
                
                IQualPlotDataItem bottom1 = new QualPlotDataItem(selectedDataItems[1]);
                bottom1.ItemId = 2;
                bottom1.DataObj = flippedBottomFX;
                // The true argument marks this item as the bottom trace for formatting.
                QualMirrorPlotControl.FormatPlotPreferences_MirrorPlot(selectedDataItems[1], bottom1, true);

                DirectoryInfo dir1 = new DirectoryInfo(topFX.Description.DataSource.SourcePath);
                DirectoryInfo dir2 = new DirectoryInfo(bottomFX.Description.DataSource.SourcePath);
                // Files are compared by the full directory path of each spectrum's data source, so
                // two spectra from the same data file count as the same file.
                differentFiles = (dir1.FullName != dir2.FullName);
                return new IDataItem[] { top1 as IDataItem, bottom1 as IDataItem };
            }
            return null;
        }

        /// <summary>
        /// Create mirror plot data items 
        /// </summary>
        protected IDataItem CreateMirrorPlotDataItems(IDataItem[] selectedDataItems, IDataItem[] plotDataItems, bool selected=true)
        {
            // Acquisition time ranges come from the hierarchy items, not from the cloned plot
            // data, and are stored on the parent object.
            DataItem diTopSpecData = m_AppManager.DataHeirarchy.GetDataItem(selectedDataItems[0].ItemID);
            IRange topTimeRange = ((diTopSpecData.DataObj as IFXData).Description as IMassSpecDescription).OverallAcqTimeRange;
            
            DataItem diBottomSpecData = m_AppManager.DataHeirarchy.GetDataItem(selectedDataItems[1].ItemID);
            IRange bottomTimeRange = ((diBottomSpecData.DataObj as IFXData).Description as IMassSpecDescription).OverallAcqTimeRange;
            
            MirrorPlotParent mpp = new MirrorPlotParent();
            mpp.TopTimeRange = topTimeRange;
            mpp.BottomTimeRange = bottomTimeRange;

            // create the combined mirror plot data Items (children) 
            DataItem newRootItem = CreateChildDataItem(selectedDataItems[0].ItemID, diTopSpecData.DataSourceID, ItemType.MirrorPlotParent,
                ItemGroup.MirrorPlot, selected, CheckMarkStatus.Invisible, mpp, GeneratedActions);
            // The root's display description is whatever MirrorPlotParent renders from its two
            // time ranges.
            newRootItem.DisplayPreferences.Description = mpp.ToString();

            // Top and bottom become uncheckable children of the new root, each holding the plot
            // data and a clone of the prepared display preferences.
            DataItem firstItem = CreateChildDataItem(newRootItem.ItemID, plotDataItems[0].DataSourceID, ItemType.MirrorPlotSpectrumTop,
                ItemGroup.MirrorPlot, selected, CheckMarkStatus.Uncheckable, plotDataItems[0].DataObj, GeneratedActions);
            firstItem.SetDisplayPreferences(plotDataItems[0].DisplayPreferences.Clone(), GeneratedActions);     

            DataItem secondItem = CreateChildDataItem(newRootItem.ItemID, plotDataItems[1].DataSourceID, ItemType.MirrorPlotSpectrumBottom,
                ItemGroup.MirrorPlot, selected, CheckMarkStatus.Uncheckable, plotDataItems[1].DataObj, GeneratedActions);
            secondItem.SetDisplayPreferences(plotDataItems[1].DisplayPreferences.Clone(), GeneratedActions);
            return newRootItem;
        }

        /// <summary>
        /// Determines if command is allowed
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState,
            bool normalize, NormalizationModes normalizeMode,
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;
            reasonIfNotAllowed = null;
            DataItemQueryBuilder queryBuilder= new DataItemQueryBuilder();
            // Only highlighted deconvoluted spectra in a result group qualify; the item group is
            // matched with a bitwise AND.
            queryBuilder.AddCondition(DataItemXMLAttrs.BaseItemGroup, CompareOptions.CompareBitwiseAnd, ItemGroup.Result);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.CompareEqual, ItemType.Spectrum);
            queryBuilder.AddCondition(DataItemXMLAttrs.IsHighlighted, CompareOptions.CompareEqual, true);
            queryBuilder.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.CompareEqual, SpecType.Deconvoluted);
            IDataItem[] diSelectedItems = appState.DataHeirarchy.QueryForDataItems(queryBuilder);
            // Exactly two must match; one, three or more all produce the same message.
            if ((null != diSelectedItems) && (diSelectedItems.Length == 2))
            {
                data = diSelectedItems;
                reasonIfNotAllowed = null;
                return true;
            }
            reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectTwoSpectraForDeconMirrorPlot);
            return false;
        }
    }
}
