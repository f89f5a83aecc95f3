namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The recalibration tool window: Initialize takes the TOF spectrum to recalibrate (after the
    /// parameter sets are given), Apply recalibrates it with the chosen reference masses.
    /// </summary>
    public interface IRecalibrationUI
    {
        void Initialize(ITofSpectrum tofSpectrum);

        void Apply();
    }

    /// <summary>
    /// The "none" entry of a list of choices: an object of its own, so it never equals a real
    /// choice of the same text; shows as its text.
    /// </summary>
    public class NoneOptionClass
    {
        private readonly string m_text;

        public NoneOptionClass(string text)
        {
            m_text = text ?? string.Empty;
        }

        public override string ToString()
        {
            return m_text;
        }
    }
}
