using System;
using System.Runtime.InteropServices;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// ITranslateDataFile
    /// Defined guid to create a fixed Clsid.
    /// </summary>
    [ComVisible(true), Guid("CA3F4895-BE10-4e78-BD99-4B608A14D70D")]
    public interface ITranslateDataFile
    {
        /// <summary>
        /// Receives setup data before any translation; the argument's type is up to the
        /// implementer.
        /// </summary>
        void Initialize(object additionalInfo);
        void DoTranslation(object translationParams);
        bool IsFileValid(string filePath);
    }
}
