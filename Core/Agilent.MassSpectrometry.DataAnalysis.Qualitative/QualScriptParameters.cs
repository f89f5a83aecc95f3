using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Represents a QualScript Parameters class.
    /// <remarks>
    /// The individual SelectedAnalysis, SelectedMassToCharge and SelectedRetentionTimes will be assigned 
    /// values from TICChrom. So before launching a qualscript, the Chromatogram window should 
    /// be instanced so that the variables will be valid.
    /// A QualScriptParameters instanced by this constructor is supposed to call the function 
    /// SetScriptInformation in QualScriptManager 
    /// </remarks> 
    /// </summary>
    public class QualScriptParameters
    {
        /// <summary>
        /// Holds indices into the data files table, the same values GetFilePath takes as
        /// dataSourceId.
        /// </summary>
        private int[] m_selectedAnalysis;
        /// <summary>
        /// This is a read/write property read/set the data analysis file indices.
        /// </summary>
        public int[] SelectedAnalysis
        {
            get { return m_selectedAnalysis; }

            set { m_selectedAnalysis = value; }
        }

        private RangeCollection m_selectedRetentionTimes;
        /// <summary>
        /// This is a read/write property read/set retention time ranges.
        /// </summary>
        public RangeCollection SelectedRetentionTimes
        {
            get { return m_selectedRetentionTimes; }
            set { m_selectedRetentionTimes = value; }
        }

        /// <summary>
        /// No member of QualScriptEnvironment exposes this value, so scripts can reach it only
        /// through a QualScriptParameters reference.
        /// </summary>
        private double[] m_selectedMassToCharge;
        /// <summary>
        /// This is a read/write property read/set selected mass/toCharge.
        /// </summary>
        public double[] SelectedMassToCharge
        {
            get { return m_selectedMassToCharge; }
            set { m_selectedMassToCharge = value; }
        }

        private string[] m_scriptInputArgs;
        /// <summary>
        /// This is a read/write property read/set arguments for the script.
        /// </summary>
        public string[] ScriptInputArgs
        {
            get { return m_scriptInputArgs; }
            set { m_scriptInputArgs = value; }
        }
    
        /// <summary>
        /// Construction function for QualScriptParameters
        /// </summary>
        /// <remarks>
        /// This constructor will initialize the member variables.
        /// These variables will be initialized by the typical member variables in 
        /// the Chromatogram window such as selected mass, selected ions and Retention 
        /// time. The created QualScriptParameters instance will be called by launching a qualscript.
        /// </remarks>
        public QualScriptParameters()
        {
            // Every selection starts as null, not as an empty array, so readers must allow for
            // null until the chromatogram window fills them in.
            m_selectedAnalysis = null;
            m_selectedRetentionTimes = null;
            m_selectedMassToCharge = null;
            m_scriptInputArgs = null;
        }
    }
}
