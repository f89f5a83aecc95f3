using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ENT = Agilent.MassSpectrometry.Enterprise.Interfaces;
using Agilent.MassSpectrometry.DataAnalysis.Common;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.UI;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.DataAnalysis.Common.StdCmd;
using Tallalor.PeakList;
using Agilent.MassSpectrometry.Workflow.Engine;
using Agilent.MassSpectrometry.Workflow.UI;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.UI;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal partial class QualForm : Form  
    {


        #region View Menu Settings

        /// <summary>
        /// Assigns a new image to a specified toolbar
        /// 
        /// if the format of the image is wrong, throws an exception
        /// </summary>
        /// <param name="toolBase">Toolbar to modify</param>
        /// <param name="resourceName">Resource to use</param>
        private void AssignBitmap
                (List<System.Reflection.Assembly> usefulAssemblies,
                List<System.Resources.ResourceManager> usefulResourceManagers,
                 Infragistics.Win.UltraWinToolbars.ToolBase toolBase,
                 string resourceName)
        {
            object result = null;
            try
            {
                result = QualUtilities.DetectAndConvertToResourceObject
                    (resourceName, usefulAssemblies, usefulResourceManagers);
            }
            catch (Exception)
            {
                // The rethrow keeps the original stack trace, and nothing is assigned when the
                // image cannot be loaded, so the tool keeps its previous image.
                throw;
            }

            // assign it
            // Note the Infragistics extreme gymnastics to set the image
            // look like a no-op, but they really wrote efficient code in
            // which this pattern triggers the right effect
            ((Infragistics.Win.UltraWinToolbars.ToolPropsBase)toolBase.SharedProps).AppearancesSmall.Appearance.Image = result;

            // remember the resource we used
            IUIMenuTag myTag = (IUIMenuTag)toolBase.SharedProps.Tag;
            // Storing the name on the tag lets later code see which resource the tool's image came
            // from; this assumes every tool passed in carries an IUIMenuTag, otherwise the cast
            // throws.
            myTag.BitmapResourceName = resourceName;
        }



        #endregion

        #region Assembly-Resolution for Resources
        /// <summary>
        /// Assigns a new image to a specified dockable pane
        /// </summary>
        /// <param name="pane">pane to modify</param>
        /// <param name="resourceName">name of the resource to add
        /// </param>
        private void AssignBitmap
                (List<System.Reflection.Assembly> usefulAssemblies,
                List<System.Resources.ResourceManager> usefulResourceManagers,
                DockableControlPane pane, 
                string resourceName)
        {
            object result = null;
            try
            {
                result = QualUtilities.DetectAndConvertToResourceObject
                    (resourceName, usefulAssemblies, usefulResourceManagers);
            }
            catch (Exception)
            {
                // The rethrow keeps the original stack trace, and the pane keeps its previous
                // appearance when the resource cannot be loaded.
                throw;
            }

            // set it
            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            appearance.Image = result;
            // Each pane gets its own new Appearance, so changing one pane's image does not affect
            // any other pane.
            pane.Settings.Appearance = appearance;
        }

        #endregion Assembly-Resolution for Resources

        private void OnFeatureConfigurationChanges()
        {
            SaveQualWindowLayoutSettings();

            // Rebuilding the workflow replaces menus and panes, so the current layout has to be
            // saved first or the user's arrangement would be lost.
            ChangeWorkflow(null, false);
        }

        /// <summary>
        /// Reset all menus and toolbars to comply with current feature configuration
        /// </summary>
        private void OnFeatureConfigurationChanges_AdjustAllMenus()
        {
            // Every toolbar manager is handled on its own, each with its own removal list.
            foreach (UltraToolbarsManager toolbarMgr in m_toolbars)
            {
                List<ToolBase> removeList = new List<ToolBase>();

                // loop through each tool on a toolbar - removing a tool while
                // enumerating breaks, hence the List
                foreach (ToolBase toolBase in toolbarMgr.Tools)
                {
                    try
                    {
                        // Tools whose tag is missing or is not an IUIMenuTag are left alone; any
                        // exception for one tool is swallowed so the rest of the toolbar is still
                        // processed.
                        if (toolBase.SharedProps.Tag != null && toolBase.SharedProps.Tag is IUIMenuTag)
                        {
                            IUIMenuTag _tag = toolBase.SharedProps.Tag as IUIMenuTag;

                            // Tools flagged for deletion are dropped, and every other tagged tool
                            // has its enabled state recomputed.
                            if (_tag.DeleteOnFeatureConfigChange)
                            {
                                removeList.Add(toolBase);
                            }
                            else
                                m_PLState.EnableGenericMenuItem(toolBase);
                        }
                    }
                    catch { }
                }

                // Removal happens only after enumeration finishes, because changing Tools during
                // the foreach would invalidate the enumerator.
                foreach (ToolBase toolBase in removeList)
                {
                    toolbarMgr.Tools.Remove(toolBase);
                }
            }

            // the presentation tool menus need to be refreshed, forcefully. When we
            // deleted the ones that don't apply, and updated the rest, we may have
            // missed some presentation menu items that the joint state indicated should be
            // on screen.
            UpdateToolsPerNavigation
                    ((m_PLState as PLState).PresentationNavigationType);
        }
    }
}
