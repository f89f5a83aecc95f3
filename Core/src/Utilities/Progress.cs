using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Stage an algorithm reports its progress in. Members that callers spell several ways are
    /// members of the same value.
    /// </summary>
    public enum ProgressStage
    {
        Start = 0,
        Starting = Start,
        Started = Start,
        Begin = Start,
        Beginning = Start,
        BeginningOperation = Start,
        OperationStart = Start,
        Initialization = Start,
        Initializing = Start,
        InitStage = Start,
        Preparation = Start,
        InProgress = 1,
        Progress = InProgress,
        Progressing1 = InProgress,
        Running = InProgress,
        Run = InProgress,
        Working = InProgress,
        Processing = InProgress,
        Executing = InProgress,
        Execution = InProgress,
        Continue = InProgress,
        Current = InProgress,
        Ongoing = InProgress,
        Midway = InProgress,
        Normal = InProgress,
        Update = InProgress,
        Updated = InProgress,
        IntermediateComputation = InProgress,
        IntermediateProgress = InProgress,
        SubProgress = InProgress,
        Calculating = InProgress,
        Algorithm = InProgress,
        AlgorithmInProgress = InProgress,
        Extraction = InProgress,
        ReadData = InProgress,
        Loading = InProgress,
        AddingData = InProgress,
        DataArrived = InProgress,
        Background = InProgress,
        AnalysisCommand = InProgress,
        ProcessingMethodResults = InProgress,
        MSReadingModelDataStage = InProgress,
        MixedModificationGeneration = InProgress,
        StagePatternComparison = InProgress,
        StageImportantHit = InProgress,
        INSPECTING_RESULTS = InProgress,
        End = 2,
        Finish = End,
        Batch = End,
        Finished = End,
        Finishing = End,
        Complete = End,
        Completed = End,
        Done = End,
        Stop = End,
        Closing = End,
        TaskFinished = End,
        OperationEnd = End,
        OperationComplete = End,
        AllOperationComplete = End,
        AlgorithmComplete = End,
        Error = 3,
    }

    /// <summary>Progress of an algorithm: its stage, a message and the percent done.</summary>
    public class ProgressEventArgs : EventArgs
    {
        private readonly ProgressStage m_stage;
        private readonly string m_message;
        private readonly int m_percentComplete;
        private readonly bool m_canCancelTask;

        public ProgressEventArgs(ProgressStage stage, string message, int percentComplete)
            : this(stage, message, percentComplete, true)
        {
        }

        public ProgressEventArgs(ProgressStage stage, string message, int percentComplete, bool canCancelTask)
        {
            m_stage = stage;
            m_message = message;
            m_percentComplete = percentComplete;
            m_canCancelTask = canCancelTask;
        }

        /// <summary>Whether the task may be cancelled now.</summary>
        public bool CanCancelTask
        {
            get { return m_canCancelTask; }
        }

        public ProgressStage ProgressStage
        {
            get { return m_stage; }
        }

        public ProgressStage Stage
        {
            get { return m_stage; }
        }

        public string StageMessage
        {
            get { return m_message; }
        }

        public string Message
        {
            get { return m_message; }
        }

        public int PercentComplete
        {
            get { return m_percentComplete; }
        }
    }

    /// <summary>Receives an algorithm's progress.</summary>
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs args);

    /// <summary>
    /// Shared flag by which a caller asks a running algorithm to stop; the algorithm checks it
    /// between steps.
    /// </summary>
    [Serializable]
    public class CancelIndicator
    {
        private volatile bool m_cancel;

        /// <summary>True once cancelling was asked for.</summary>
        public bool Cancel
        {
            get { return m_cancel; }
            set { m_cancel = value; }
        }
    }

    /// <summary>An algorithm that reports progress and can be cancelled.</summary>
    public interface IInterruptAlgorithm
    {
        /// <summary>The flag the algorithm checks for a cancel request.</summary>
        CancelIndicator CancelIndicator { get; set; }

        /// <summary>Raised as the algorithm progresses.</summary>
        event ProgressEventHandler ProgressEvent;
    }
}
