/*
 * Builds a deconvolution "difference" plot under a composite deconvolution mirror-plot item.
 * IsCommandAllowed maps the given plot id to its composite parent, and DoSpecialized passes that
 * parent to CreateDifferencePlotItem. That method looks through the parent's children for the
 * highlight and mirror plots, rescales the mirrored spectrum when the data is normalized, adds the
 * two spectra with the shared 2D math object and wraps the result in a temporary item.
 * DoSpecialized then turns that into a real child item through the command's generated actions,
 * or, when a difference child already exists, only names it in the description.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdAddDeconvolutionMirrorPlotDifference")]
    public class CmdAddDeconvolutionMirrorPlotDifference : QualCommandBase
    {
        public CmdAddDeconvolutionMirrorPlotDifference(AppManager appManager, int childPlotDataItemId)
            : base(appManager)
        {
            m_childPlotDataItemId = childPlotDataItemId;
            // m_math2d is static, so the first command constructed creates it and every later
            // instance reuses the same object.
            if (m_math2d == null)
            {
                m_math2d = new ObjMath2D();
            }
        }

        public override object[] GetParameters()
        {
            return new object[] { m_childPlotDataItemId };
        }

        internal override void DoSpecialized()
        {

            object data;
            IUserMessage reasonIfNotAllowed;
            // On success, data holds the composite parent item, not the item named by
            // m_childPlotDataItemId, so childPlot below refers to that parent.
            if (!CmdAddDeconvolutionMirrorPlotDifference.IsCommandAllowed(m_AppManager, m_childPlotDataItemId, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            // Data Items are of type DataItem
            DataItem childPlot = data as DataItem;

            DataItem existingDifferencePlotItem;

            // There are three outcomes. A new temporary item comes back with existing left null.
            // Null comes back with existing set when a difference child is already present. Null
            // comes back with both null when either the highlight or the mirror child is missing.
            IDataItem differencePlotItem = CreateDifferencePlotItem(childPlot, out existingDifferencePlotItem);

            if (differencePlotItem != null)
            {
                // Only the data source id, data object and display preferences of the temporary
                // item are carried over. The new child is hidden, takes the parent's highlight
                // state and is recorded in GeneratedActions.
                existingDifferencePlotItem = CreateChildDataItem(
                    childPlot.ItemID,
                    differencePlotItem.DataSourceID,
                    ItemType.CREATED_PLOT_DECON_DIFFERENCE,
                    ItemGroup.DECON_MIRROR_PLOT,
                    childPlot.Highlighted,
                    CheckMarkStatus.HIDE,
                    differencePlotItem.DataObj,
                    base.GeneratedActions);
                existingDifferencePlotItem.SetDisplayPreferences(differencePlotItem.DisplayPreferences.Clone(), base.GeneratedActions);
            }

            // The description names the new or existing difference item, and falls back to the
            // parent id when nothing was created or found.
            Description = String.Format(AppLogic.Resources.CommandDescriptions.AddDeconvolutionMirrorPlotDifference_0,
                existingDifferencePlotItem != null ? existingDifferencePlotItem.ItemID : childPlot.ItemID);
        }

        /// <summary>
        /// Create a new data item that is the difference between its two children. 
        /// </summary>
        protected IDataItem CreateDifferencePlotItem(IDataItem parentDataItem, out DataItem existingDifferencePlot)
        {
            existingDifferencePlot = null;
            if (parentDataItem != null)
            {
                DataItem highlightedSource = null;
                DataItem mirroredSource = null;
                // If several children share a type, the last one seen wins for highlight and
                // mirror, while the first difference child ends the search at once.
                List<DataItem> children = m_DataHierarchy.GetChildDataItems(parentDataItem.ItemID, new List<int>());
                foreach (DataItem child in children)
                {
                    if (child.ItemType == ItemType.CREATED_PLOT_DECON_HIGHLIGHT)
                    {
                        highlightedSource = child;
                    }
                    else if (child.ItemType == ItemType.CREATED_PLOT_DECON_MIRROR)
                    {
                        mirroredSource = child;
                    }
                    else if (child.ItemType == ItemType.CREATED_PLOT_DECON_DIFFERENCE)
                    {
                        existingDifferencePlot = child;
                        return null;
                    }
                }

                // don't try unless we have both children
                if (highlightedSource != null 
                    && mirroredSource != null)
                {
                    IFXData highlightedSpec = highlightedSource.DataObj as IFXData;
                    IFXData mirroredSpec = mirroredSource.DataObj as IFXData;

                    // if the spectra were normalized, we need to divide out their scale factors
                    // and normalize
                    if (highlightedSpec.NormalizationInfo.NormalizationMode == NormalizationModes.NORMALIZED)
                    {
                        double factor = mirroredSpec.NormalizationInfo.ScaleFactor /
                            highlightedSpec.NormalizationInfo.ScaleFactor;
                        // Multiply works on the reference it is given, so the clone keeps the
                        // mirrored item's own data unchanged.
                        IFXData tmp = mirroredSpec.Clone();
                        m_math2d.Multiply(ref tmp, (float)factor);
                        mirroredSpec = tmp;
                    }

                    // The result is what Add returns for the highlighted spectrum and the mirrored
                    // spectrum, rescaled or not.
                    IFXData resultData = (IFXData) m_math2d.Add(
                        highlightedSpec,
                        mirroredSpec);

                    // removed the referenced peak list just to be safe
                    resultData.PeakList = null;

                    // add the preferences
                    PlotPreferences plotPref = new PlotPreferences();
                    // These preferences use the class defaults: a red dotted line of weight 1.0,
                    // negatives not suppressed, no structure shown.
                    plotPref.SuppressNegative = false;
                    plotPref.ShowStructure = false;
                    plotPref.LineDefinition.Color = CmdAddDeconvolutionMirrorPlotDifference.DifferencePlotDefaultColor;
                    plotPref.LineDefinition.Pattern = CmdAddDeconvolutionMirrorPlotDifference.DifferencePlotDefaultPattern;
                    plotPref.LineDefinition.Weight = CmdAddDeconvolutionMirrorPlotDifference.DifferencePlotDefaultWeight;
                    ((IXYData)resultData).InitializePlotPreferences(plotPref);

                    // This item only wraps the result; DoSpecialized reads back its DataSourceID,
                    // DataObj and DisplayPreferences to build the real child.
                    DataItem diffPlot = new DataItem(
                        parentDataItem.ItemID,
                        3,
                        parentDataItem.DataSourceID,
                        ItemType.CREATED_PLOT_DECON_DIFFERENCE,
                        ItemGroup.DECON_MIRROR_PLOT,
                        false,
                        CheckMarkStatus.HIDE,
                        null);

                    IQualPlotDataItem _itemResults = new QualPlotDataItem(diffPlot);
                    _itemResults.ItemId = 3;
                    _itemResults.DataObj = resultData;
                    _itemResults.DisplayPreferences = plotPref;
                    _itemResults.DisplayPreferences.DisplayGroup = 1;

                    return _itemResults as IDataItem;
                }
            }
            return null;
        }

        public static bool IsCommandAllowed(AppManager appState, int childPlotDataItemId, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // Only allow if the data item is a deconvolve child plot.
            data = null;
            reasonIfNotAllowed = null;

            DataItem plotDataItem = appState.DataHeirarchy.GetDataItem(childPlotDataItemId);
            if (plotDataItem != null
                && plotDataItem.ItemGroup == ItemGroup.DECON_MIRROR_PLOT)
            {
                // The plot must sit directly under a composite spectrum item of the same
                // mirror-plot group, and that parent is what the command works on.
                DataItem parent = appState.DataHeirarchy.GetDataItem(plotDataItem.ParentID);
                if (parent != null
                    && parent.ItemGroup == ItemGroup.DECON_MIRROR_PLOT
                    && parent.ItemType == ItemType.CREATED_SPEC_COMPOSITE)
                {
                    data = parent;
                    reasonIfNotAllowed = null;
                    return true;
                }
            }
            // Reached for an unknown id, a plot outside the mirror-plot group, or a parent that is
            // not a composite in that group.
            reasonIfNotAllowed = new QualUserMessage(QualMessage.MustBeDeconMirrorPlotDataItem);
            return false;
        }

        /// <summary>
        /// These defaults are applied by CreateDifferencePlotItem to the difference plot's line.
        /// </summary>
        public const LinePattern DifferencePlotDefaultPattern = LinePattern.DOT;
        public static readonly Color DifferencePlotDefaultColor = Color.Red;
        public const double DifferencePlotDefaultWeight = 1.0;

        /// <summary>
        /// This id is the plot item given at construction and the only value GetParameters returns.
        /// </summary>
        private int m_childPlotDataItemId;
        private static IObjectMath2D m_math2d;
    }
}
