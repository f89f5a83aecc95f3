using System;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// A class that holds the progress of a task in a task category.
    /// The ProgressEventArgs is usually passed as an event parameter, as
    /// one would find with the traditional "progress" mechanism in "CoreDefinitions.dll".
    ///
    /// But this event parameter may be posted to another event so that a given user interface
    /// can handle updating the display and result/file-logging
    ///
    /// </summary>
    public class AppProgressItem : ProgressEventArgs
    {
        /// <summary>
        /// Stage, message, percent and cancel flag go to the base class; only the category is
        /// stored here.
        /// </summary>
        public AppProgressItem(ProgressCategory category, ProgressStage stage, string stageMessage, int percentComplete, bool canCancelTask)
            :base (stage, stageMessage, percentComplete, canCancelTask)
        {
            m_progressCategory = category;
        }

        /// <summary>
        /// The category of task being performed. Tasks can be grouped into
        /// progress categories. For example, "Open Data File" could be a progress category.
        /// </summary>
        public ProgressCategory ProgressCategory
        {
            get { return m_progressCategory; }
        }

        /// <summary>
        /// Builds "category ; stage ; message ; percent%", for example "OpenDataFile ; Started ;
        /// Reading ; 40%" for logs and display. A null StageMessage adds nothing, so the separators
        /// stay in place.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("");
            sb.Append(this.ProgressCategory);
            sb.Append(" ; ");
            sb.Append(this.ProgressStage);
            sb.Append(" ; ");
            sb.Append(this.StageMessage);
            sb.Append(" ; ");
            sb.Append(this.PercentComplete);
            sb.Append("%");
            return sb.ToString();
        }

        #region Private Member Variables

        private ProgressCategory m_progressCategory;

        #endregion
    }

    /// <summary>
    /// Provides values to callers of the QualAppProxy.AppProgress event. This
    /// event provides progress to the UI of the application.
    /// </summary>
    public class AppProgressEventArgs : EventArgs
    {
        /// <summary>
        /// The array is stored as given, not copied, so a later change made by the caller shows
        /// through AppProgressItems. Null is accepted and is handed back as null.
        /// </summary>
        public AppProgressEventArgs(AppProgressItem[] progressItems)
        {
            m_progressItems = progressItems;
        }

        public AppProgressItem[] AppProgressItems
        {
            get { return m_progressItems; }
        }

        /// <summary>
        /// This event parameter is a member of  the QualAppProxy.AppProgress event raised
        /// by a given underlying algorithm processor.
        /// </summary>
        #region Private Member Variables
        private AppProgressItem[] m_progressItems;
        #endregion
    }
}
