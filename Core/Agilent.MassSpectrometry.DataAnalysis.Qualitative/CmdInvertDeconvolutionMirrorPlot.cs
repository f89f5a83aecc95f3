using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Invert a deconvolution mirror plot.
    /// </summary>
    [CommandClass( "CmdInvertDeconvolutionMirrorPlot" )]
    public class CmdInvertDeconvolutionMirrorPlot : QualCommandBase
    {
        /// <summary>
        /// Only the item ID is stored, so the command can be replayed from GetParameters.
        /// </summary>
        private int m_childPlotDataItemId;
        /// <summary>
        /// Shared across instances and created lazily by the first constructor.
        /// </summary>
        private static IObjectMath2D m_math2d;

        /// <summary>
        /// The child plot data item specified by this parameter must be directly below
        /// the mirror plot parent and will be used as a reference and selected for operation.
        /// </summary>
        public CmdInvertDeconvolutionMirrorPlot(AppManager appManager, int childPlotDataItemId )
            : base(appManager)
        {
            m_childPlotDataItemId = childPlotDataItemId;
            if (m_math2d == null)
            {
                m_math2d = new ObjMath2D();
            }
        }

        public override object[] GetParameters()
        {
            return new object[]
                   {
                       m_childPlotDataItemId
                   };
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;

            if (!IsCommandAllowed(m_AppManager, m_childPlotDataItemId, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            var parentItem = data as DataItem;

            // Every child is negated, including plots other than top, bottom and overlay.
            List<DataItem> childrenPlots = m_AppManager.DataHeirarchy.GetChildDataItems( parentItem.ItemID, new List<int>() );

            DataItem topPlot = null;
            DataItem bottomPlot = null;
            DataItem overlayPlot = null;
            foreach (DataItem childItem in childrenPlots)
            {
                InvertPlot(childItem);

                if (childItem.ItemType == ItemType.MirrorPlotTop)
                {
                    // keep track of some child items - we will need to reference them later
                    topPlot = childItem;
                }
                else if (childItem.ItemType == ItemType.MirrorPlotBottom)
                {
                    bottomPlot = childItem;
                }
                else if (childItem.ItemType == ItemType.MirrorPlotOverlay)
                {
                    overlayPlot = childItem;
                }
            }

            if (topPlot != null && bottomPlot != null)
            {
                // After negation the former top data sits below the axis, so top and bottom swap
                // their data and preferences to keep their roles consistent.
                SwapTopAndBottom(topPlot, bottomPlot, GeneratedActions);
            }

            // we need to make sure the overlay plot has a chance to recalculate itself, so we start the convoluted process of fooling the system that it has changed
            if (overlayPlot != null)
            {
                DataActionItem overlayFakeDataAction;
                overlayFakeDataAction = GeneratedActions.StartDataItemUpdate( DataAction.UndoRedo, overlayPlot );
                GeneratedActions.EndDataItemUpdate( overlayFakeDataAction );
            }

            // the last step is to invert the parent plot, which contains the parameters that control how the mirror plot is rendered
            {
                var parentMirrorPlotObj = parentItem.DataObj as MirrorPlotParent;

                if (parentMirrorPlotObj != null)
                {
                    var dataAction1 = GeneratedActions.StartDataItemUpdate( DataAction.UndoRedo, parentItem );
                    InvertParentItem(parentMirrorPlotObj);
                    // The description is refreshed from the parent object, so it reflects the
                    // swapped ranges.
                    parentItem.SetDescription(parentItem.ActiveDataView, parentMirrorPlotObj.ToString());
                    GeneratedActions.EndDataItemUpdate( dataAction1 );
                }

                parentItem.SetSaveNeeded(true, GeneratedActions);

                Description = string.Format( AppLogic.Resources.CommandDescriptions.InvertDeconvolutionMirrorPlot_0, parentItem.ItemID );
            }
        }

        protected void InvertPlot(DataItem plotItem)
        {
            var data = plotItem.DataObj as IFXData;

            // Flips the sign of every Y value. Peak maxima and annotations are negated separately
            // to stay aligned with the data.
            m_math2d.Multiply(ref data, -1);

            IPeakList dataPeakList = data.PeakList;
            if (dataPeakList != null)
            {
                for (int index = 0; index < dataPeakList.Count; index++)
                {
                    dataPeakList[index].MaxY *= -1;
                }
            }

            var prefs = plotItem.DisplayPreferences as IPlotPreferences;
            // prefs is dereferenced unchecked, so the display preferences must be
            // IPlotPreferences.
            if (prefs.AnnotationList != null)
            {
                QualMirrorPlotControl.InvertAnnotations( prefs.AnnotationList );
            }
        }

        protected void SwapTopAndBottom(DataItem topPlot, DataItem bottomPlot, ActionItemCollection actions)
        {
            var prevTopData = topPlot.DataObj as IFXData;
            var prevTopDisplayPreferences = topPlot.DisplayPreferences as IPlotPreferences;

            var prevBottomData = bottomPlot.DataObj as IFXData;
            var prevBottomDisplayPreferences = bottomPlot.DisplayPreferences as IPlotPreferences;

            // Data objects go into GeneratedActions while preferences go into the passed
            // collection. These are the same collection from DoSpecialized.
            topPlot.SetDataObj(prevBottomData, GeneratedActions);
            topPlot.SetDisplayPreferences(prevBottomDisplayPreferences, actions);

            bottomPlot.SetDataObj(prevTopData, GeneratedActions);
            bottomPlot.SetDisplayPreferences(prevTopDisplayPreferences, actions);
        }

        protected void InvertParentItem(MirrorPlotParent parentItem)
        {
            IRange tempRange;

            // the ranges control what data is extracted from the deconvoluted spectrum (which should be in profile)
            // if the sign of the top is changed, we need to switch the top and bottom ranges
            tempRange = parentItem.TopTimeRange;
            parentItem.TopTimeRange = parentItem.BottomTimeRange;
            parentItem.BottomTimeRange = tempRange;

            // Offsets can be changed if the two plots overlay the same X-Axis.
            // Cycle them through to maintain the right alignment.
            if (parentItem.OffsetXAxes)
            {
                double tempOffset = parentItem.TopOffset;
                // Each offset is negated as it moves. For example, top 2 and bottom -3 become top
                // 3 and bottom -2.
                parentItem.TopOffset = -parentItem.BottomOffset;
                parentItem.BottomOffset = -tempOffset;
            }
        }

        /// <summary>
        /// Allowed only when the item is a plot whose direct parent is a mirror plot. The parent is
        /// returned in data.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, int childPlotDataItemId, out IUserMessage reasonIfNotAllowed, out object data )
        {
            data = null;

            DataItem childItem = appState.DataHeirarchy.GetDataItem(childPlotDataItemId);
            if (childItem != null && childItem.ItemGroup == ItemGroup.Plot)
            {
                DataItem parentItem = appState.DataHeirarchy.GetDataItem(childItem.ParentID);
                if (parentItem != null && parentItem.ItemGroup == ItemGroup.Plot &&
                    parentItem.ItemType == ItemType.MirrorPlot)
                {
                    data = parentItem;
                    reasonIfNotAllowed = null;
                    return true;
                }
            }

            reasonIfNotAllowed = new QualUserMessage(QualMessage.MustBeDeconMirrorPlotDataItem);
            return false;
        }
    }
}
