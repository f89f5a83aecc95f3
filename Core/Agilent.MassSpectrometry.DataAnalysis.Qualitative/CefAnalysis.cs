/*
 * Marks a serializable analysis as imported and sets its name from the file path it is given.
 */
using System;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative 
{
    [Serializable]
    public class CefAnalysis : Analysis
    {
       
        internal override void SetFilePath(string filePath)
        {
            m_analysisFilePath = filePath;
            // The name drops the directory and the extension, so a path ending in run1.cef gives
            // run1.
            m_analysisName = Path.GetFileNameWithoutExtension(filePath);
        }
        internal override bool IsImportedAnalysis()
        {
            return true;
        }
    }
}
