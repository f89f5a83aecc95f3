namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The stages passed through while processing find by MSMS
    /// </summary>
    public enum FbfProcessingStage
    {
        /// <summary>
        /// Processing has not started yet
        /// </summary>
        NotStarted = 0,

        /// <summary>
        /// Targets have been prepared
        /// </summary>
        TargetsPrepared = 1,

        /// <summary>
        /// EICs have been extracted
        /// </summary>
        EicsExtracted = 2,

        /// <summary>
        /// Candidate hits have been created
        /// </summary>
        CandidateHitsCreated = 3,

        /// <summary>
        /// Filtering by retention time is done
        /// </summary>
        RtFiltrationDone = 4,

        /// <summary>
        /// MS evidence has been extracted
        /// </summary>
        MsEvidenceExtracted = 5,

        /// <summary>
        /// Hits of positive and negative polarity have been merged
        /// </summary>
        PosNegHitsMerged = 6,

        /// <summary>
        /// Selection of hits is done
        /// </summary>
        HitSelectionDone = 7,

        /// <summary>
        /// Memory no longer used has been released
        /// </summary>
        UnusedMemoryReleased = 8,

        /// <summary>
        /// Compound numbers have been assigned
        /// </summary>
        CpdNumberAssigned = 9,

        /// <summary>
        /// Core objects have been returned
        /// </summary>
        CoreObjectsReturned = 10,

        /// <summary>
        /// Same as TargetsPrepared: the ion species of the targets are set with their preparation.
        /// </summary>
        IonSpeciesChecked = TargetsPrepared,

        /// <summary>
        /// Candidate hits have been identified (the hits of both polarities are merged)
        /// </summary>
        CandidateHitsIdentified = PosNegHitsMerged,

        /// <summary>
        /// The compound results can be made (compound numbers are assigned)
        /// </summary>
        CpdResultComponentsCreated = CpdNumberAssigned,

        /// <summary>
        /// The target is completely processed (its core objects are returned)
        /// </summary>
        CompletelyProcessed = CoreObjectsReturned
    }
}
