using System;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This is the base class from which all ProgessTrackers should derive.  Used to keep track and publish script related progress to AppManager.
    /// </summary>
    public class ProgressTracker
    {
        private AppManager m_appManager = null;
        private ProgressCategory m_progressCategory;
        private bool m_canCancelTask = true;
        private int m_percentComplete;
        private string m_messagePrefix = String.Empty;
        private DateTime m_lastProgressReportTime;

        /// <summary>
        /// Prefix to the message sent as progress.  This prefix will only be added if it has been set.
        /// </summary>
        public string MessagePrefix { get { return m_messagePrefix; } set { m_messagePrefix = value; } }

        /// <summary>
        /// Should the user be allowed to cancel the task this tracker is monitoring.
        /// </summary>
        public bool CanCancelTask { get { return m_canCancelTask; } set { m_canCancelTask = value; } }

        /// <summary>
        /// Gets or sets the time that the last progress message occurred.
        /// </summary>
        public DateTime LastProgressReportTime { get { return m_lastProgressReportTime; } set { m_lastProgressReportTime = value; } }

        /// <summary>
        /// Gets or sets the percent complete for the progress tracker.
        /// </summary>
        public int PercentComplete { get { return m_percentComplete; } set { m_percentComplete = value; } }

        /// <summary>
        /// Initializes a new instance of the ProgressTracker class.
        /// </summary>
        /// <param name="appManager">Manager used to publish progress</param>
        /// <param name="category">Category of progress, generally for cancel purposes.</param>
        public ProgressTracker(AppManager appManager, ProgressCategory category)
        {
            m_appManager = appManager;
            m_progressCategory = category;
            m_percentComplete = 0;
        }

        /// <summary>
        /// Reports progress to the AppManager using the current progress category.
        /// </summary>
        /// <param name="stage">Progress stage.</param>
        /// <param name="percentComplete">Percent complete.</param>
        /// <param name="message">Progress message.</param>
        public virtual void ReportProgress(ProgressStage stage, int percentComplete, IUserMessage message)
        {
            string messageToReport = message.Message;
            ReportProgress(stage, percentComplete, messageToReport);
        }

        /// <summary>
        /// Reports progress to the AppManager.  Derived classes can perform some modification
        /// of the percentComplete, stage, or messageToReport and then call the base class.
        /// </summary>
        /// <param name="stage">Progress stage.</param>
        /// <param name="percentComplete">Percent complete.</param>
        /// <param name="inputMessage">Progress message.</param>
        protected virtual void ReportProgress(ProgressStage stage, int percentComplete, string inputMessage)
        {
            string messageToReport;
            // The prefix is applied only when it is not empty. A null prefix would also count as
            // set.
            if (this.MessagePrefix != String.Empty)
            {
                messageToReport = new QualUserMessage
                    (QualMessage.Prefix_0_Message_1, MessagePrefix, inputMessage).Message;
            }
            else
            {
                messageToReport = inputMessage;
            }
            
            // This stores the percent as it was passed to this method. For limit trackers, that
            // means the already mapped overall percent.
            m_percentComplete = percentComplete;
            m_appManager.NotifyApplicationProgress(new AppProgressItem(m_progressCategory, stage, messageToReport, m_percentComplete, m_canCancelTask));
            
            // The time is stamped after publishing, so it records when the notification returned.
            m_lastProgressReportTime = DateTime.Now;
        }

        /// <summary>
        /// Category for the progress, generally used for cancel purposes.
        /// </summary>
        public ProgressCategory ProgressCategory { get { return m_progressCategory; } }

        /// <summary>
        /// Manager to which progress will be published.
        /// </summary>
        public AppManager AppManager { get { return m_appManager; } }
    }

    /// <summary>
    /// Limits the progress from 0-100% to a range of start-end %.
    /// </summary>
    /// <remarks>
    /// This provides for the situation where progress occurs from 0-100% in one context, and
    /// it is to be part of a higher level progress action.  I.E. Script progress is 0-100%
    /// while it is percolated upward as 80-90% of a scripts return data progress.  This allows
    /// the process to happen in a chain.
    /// </remarks>
    public class LimitProgressTracker : ProgressTracker
    {
        #region Fields
        /// <summary>
        /// Starting percentage of parent limit. 
        /// </summary>
        protected int m_startLimitPercent;
        /// <summary>
        /// Ending percentage of parent limit.
        /// </summary>
        protected int m_endLimitPercent;
        /// <summary>
        /// Upper level limit for the progress process, null if this is the upper most limit.
        /// </summary>
        protected LimitProgressTracker m_upperLevelLimit;
        #endregion

        /// <summary>
        /// Initializes a new instance of the LimitProgressTracker class.
        /// </summary>
        /// <param name="appManager">Manager used to publish progress</param>
        /// <param name="upperLevelLimit">Limit that serves as the parent progress tracking.</param>
        /// <param name="category">Category of progress, generally for cancel purposes.</param>
        /// <param name="startLimitPercent">Start percentage of parent for tracking.</param>
        /// <param name="endLimitPercent">End percentage of parent for tracking.</param>
        public LimitProgressTracker(AppManager appManager, LimitProgressTracker upperLevelLimit, ProgressCategory category, int startLimitPercent = 0, int endLimitPercent = 100)
            : base(appManager, category)
        {
            m_startLimitPercent = startLimitPercent;
            m_endLimitPercent = endLimitPercent;
            m_upperLevelLimit = upperLevelLimit;
        }

        /// <summary>
        /// Determines the absolute starting percentage of this limit.
        /// </summary>
        /// <returns>Starting percentage as a value between 0-100</returns>
        /// <remarks>
        /// Note: Data can be limited up the chain.  This function will determine the starting point of the
        /// treated as 100% of a higher level limit (i.e. this limit is the starting and ending percentages 
        /// of a upper level limit).
        /// </remarks>
        public int GetStartPercentWithinLimits()
        {
            // The start is mapped through each ancestor in turn. For example, a start of 50 under
            // a parent covering 20-60 gives 20+40*50/100=40.
            int startPercent = m_startLimitPercent;
            LimitProgressTracker currentLimit = this;
            while (currentLimit.m_upperLevelLimit != null)
            {
                startPercent = GetPercentWithinLimits(
                    currentLimit.m_upperLevelLimit.m_startLimitPercent,
                    currentLimit.m_upperLevelLimit.m_endLimitPercent,
                    startPercent);
                currentLimit = currentLimit.m_upperLevelLimit;
            }
            return startPercent;
        }

        /// <summary>
        /// Determines the absolute ending percentage of this limit.
        /// </summary>
        /// <returns>Ending percentage as a value between 0-100</returns>
        /// <remarks>
        /// Note: Data can be limited up the chain.  This function will determine the ending point of the
        /// treated as 100% of a higher level limit (i.e. this limit is the starting and ending percentages 
        /// of a upper level limit).
        /// </remarks>
        public int GetEndPercentWithinLimits()
        {
            // The end is mapped the same way as the start, so an end of 100 under a 20-60 parent
            // gives 60.
            int endPercent = m_endLimitPercent;
            LimitProgressTracker currentLimit = this;
            while (currentLimit.m_upperLevelLimit != null)
            {
                endPercent = GetPercentWithinLimits(
                    currentLimit.m_upperLevelLimit.m_startLimitPercent,
                    currentLimit.m_upperLevelLimit.m_endLimitPercent,
                    endPercent);
                currentLimit = currentLimit.m_upperLevelLimit;
            }
            return endPercent;
        }

        /// <summary>
        /// Reports progress to the AppManager using the current limits.
        /// </summary>
        /// <param name="stage">Progress stage.</param>
        /// <param name="percentComplete">Percent complete.</param>
        /// <param name="message">Progress message.</param>
        /// <remarks>
        /// Progress is reported to AppManager using the current limits modifing the stage, overall percent complete,
        /// and generating a message reporting at this level.
        /// </remarks>
        public override void ReportProgress(ProgressStage stage, int percentComplete, IUserMessage message)
        {
            string messageToReport = message.Message;
            ReportProgress(stage, percentComplete, messageToReport);
        }

        /// <summary>
        /// Reports progress to the AppManager using the current limits.
        /// </summary>
        /// <param name="stage">Progress stage.</param>
        /// <param name="percentComplete">Percent complete.</param>
        /// <param name="messageToReport">Progress message.</param>
        /// <remarks>
        /// Progress is reported to AppManager using all limits modifing the stage, overall percent complete,
        /// and generating a message reflecting all.
        /// </remarks>
        protected override void ReportProgress(ProgressStage stage, int percentComplete, string messageToReport)
        {
            // The own limits are applied first, then each ancestor's, innermost to outermost. For
            // example, 50% in 10-20 under a 0-50 parent gives 15, then 7.
            int percentWithinLimits = GetPercentWithinLimits(m_startLimitPercent, m_endLimitPercent, percentComplete);
            ProgressStage stageWithinLimits = GetStageWithinLimits(m_startLimitPercent, m_endLimitPercent, stage);
            LimitProgressTracker currentLimit = this;

            while (currentLimit.m_upperLevelLimit != null)
            {
                // The stage is only kept at Beginning or End while every enclosing range starts at
                // 0 or ends at 100. Otherwise it becomes Midway.
                stageWithinLimits = GetStageWithinLimits(currentLimit.m_upperLevelLimit.m_startLimitPercent, currentLimit.m_upperLevelLimit.m_endLimitPercent, stageWithinLimits);
                percentWithinLimits = GetPercentWithinLimits(
                    currentLimit.m_upperLevelLimit.m_startLimitPercent,
                    currentLimit.m_upperLevelLimit.m_endLimitPercent,
                    percentWithinLimits);
                currentLimit = currentLimit.m_upperLevelLimit;
            }
            base.ReportProgress(stageWithinLimits, percentWithinLimits, messageToReport);
        }

        /// <summary>
        /// Given a limitation, will limit the progress stage.
        /// </summary>
        /// <param name="startLimit">Starting percentage of limit.</param>
        /// <param name="endLimit">Ending percentage of limit.</param>
        /// <param name="stageToLimit">Stage to limit.</param>
        /// <returns>A Limited progress stage.</returns>
        public static ProgressStage GetStageWithinLimits(int startLimit, int endLimit, ProgressStage stageToLimit)
        {
            // If from the beginning to the end, the stage cannot be midway through
            if (startLimit == 0 && stageToLimit == ProgressStage.Beginning)
            {
                return ProgressStage.Beginning;
            }

            // If from the beginning to the end, the stage cannot be midway through
            else if (endLimit == 100 && stageToLimit == ProgressStage.End)
            {
                return ProgressStage.End;
            }

            // We cant have just a partial beginning or ending, so it must be midway
            else
            {
                return ProgressStage.Midway;
            }
        }

        /// <summary>
        /// Given a percentage and limitation, will return a limited percentage
        /// </summary>
        /// <param name="startLimitPercent">Starting percentage of limit.</param>
        /// <param name="endLimitPercent">Ending percentage of limit.</param>
        /// <param name="percentToLimit">Percentage to limit.</param>
        /// <returns>Limited Percentage.</returns>
        public static int GetPercentWithinLimits(int startLimitPercent, int endLimitPercent, int percentToLimit)
        {
            int totalPercent = endLimitPercent - startLimitPercent;
            // Integer division truncates. For example, 33% of a 10-wide slice adds 3, so small
            // steps can report no change. No clamping is done for values outside 0-100.
            int percentOfLimit = (percentToLimit * totalPercent) / 100;
            int percentComplete = percentOfLimit + startLimitPercent;
            return percentComplete;
        }
    }

    /// <summary>
    /// Limits the progress from 0-100% to a range of start-end %.
    /// </summary>
    /// <remarks>
    /// This provides for the situation where progress occurs from 0-100% in one context, and
    /// it is to be part of a higher level progress action.  I.E. Script progress is 0-100%
    /// while it is percolated upward as 80-90% of a scripts return data progress.  This allows
    /// the process to happen in a chain.
    /// </remarks>
    public class AlgorithmProgressTracker : LimitProgressTracker
    {
        #region Fields
        /// <summary>
        /// Algorithm to be tracking progress on.
        /// </summary>
        private IInterruptAlgorithm m_algorithm;
        #endregion

        /// <summary>
        /// Initializes a new instance of the AlgorithmProgressTracker class.
        /// </summary>
        /// <param name="appManager">Manager used to publish progress</param>
        /// <param name="upperLevel">Limit of the upper level for progress.</param>
        /// <param name="algorithm">Algorithm tracking.</param>
        /// <param name="startPercent">Start percentage of parent for tracking.</param>
        /// <param name="endPercent">End percentage of parent for tracking.</param>
        public AlgorithmProgressTracker(AppManager appManager, LimitProgressTracker upperLevel, IInterruptAlgorithm algorithm, int startPercent, int endPercent)
            : base(appManager, upperLevel, ProgressCategory.QualAlgorithm, startPercent, endPercent)
        {
            Initialize(algorithm);
        }

        /// <summary>
        /// Initializes a new instance of the AlgorithmProgressTracker class.
        /// </summary>
        /// <param name="appManager">Manager used to publish progress</param>
        /// <param name="algorithm">Algorithm tracking.</param>
        /// <param name="startPercent">Start percentage of overall progress.</param>
        /// <param name="endPercent">End percentage of overall progress.</param>
        public AlgorithmProgressTracker(AppManager appManager, IInterruptAlgorithm algorithm, int startPercent, int endPercent)
            : base(appManager, null, ProgressCategory.QualAlgorithm, startPercent, endPercent)
        {
            Initialize(algorithm);
        }

        /// <summary>
        /// Initializes the class given an algorithm in place of the constructor.
        /// </summary>
        /// <param name="algorithm">Algorithm being limited.</param>
        private void Initialize(IInterruptAlgorithm algorithm)
        {
            m_algorithm = algorithm;
            // The subscription keeps this tracker reachable from the algorithm until it is
            // removed.
            m_algorithm.ProgressEvent += new ProgressEventHandler(this.OnAlgorithmProgressEvent);
        }

        /// <summary>
        /// Keeps track of algorithm progress.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Progress event args.</param>
        private void OnAlgorithmProgressEvent(object sender, ProgressEventArgs args)
        {
            // The algorithm's cancel flag is copied before reporting, so the published item
            // carries the latest value.
            this.CanCancelTask = args.CanCancelTask;
            ReportProgress(args.ProgressStage, args.PercentComplete, args.StageMessage);
        }

        /// <summary>
        /// Stops progress tracking of the algorithm.
        /// </summary>
        public void StopTrackingProgress()
        {
            // Removing a new delegate for the same method and target detaches the earlier handler.
            m_algorithm.ProgressEvent -= new ProgressEventHandler(this.OnAlgorithmProgressEvent);
        }
    }
}
