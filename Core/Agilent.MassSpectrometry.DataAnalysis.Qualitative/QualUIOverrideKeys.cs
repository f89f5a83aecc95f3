namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Since DisplayPreferences in Qual shouldn't be persisted, then they can't be persisted 
    /// as part of the window layout method since that method is shared.
    /// </summary>
    public class QualUIOverrideKeys
    {
        public QualUIOverrideKeys()
            : base()
        {
        }

        /// <summary>
        /// Key under which display-preference overrides are kept apart from the shared window
        /// layout. It is a static field that is not readonly, so any code can reassign it.
        /// </summary>
        public static string DisplayPreferenceOverride = "Qual_DisplayPreferencesOverride";
    }
}
