/*
 * Saves the current data analysis method, either in place or under a new name, optionally with its
 * acquisition method. It then records the method's folder as the last loaded method in the
 * file-location settings. Undo is turned off for this command, and IsCommandNeeded reports whether
 * the current method has unsaved changes.
 */
using System.Xml.Serialization;
using System.Diagnostics;

using Agilent.MassSpectrometry.CommandModel;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdSaveDAMethod")]
    public class CmdSaveDAMethod : QualCommandBase
    {
        string m_saveAsFileName;
        AppManager m_appManager;
        bool m_saveAcqMethod;

        public CmdSaveDAMethod (AppManager appManager, string filePath, bool saveAcqMethod) : base(appManager)
        {
            m_saveAsFileName = filePath;
            m_appManager = appManager;
            m_saveAcqMethod = saveAcqMethod;
            // Saving is not undoable, so this command adds no undo step.
            m_enableUndo = false;
        }

        public override object[] GetParameters()
        {
            return new object[] { m_saveAsFileName, m_saveAcqMethod};
        }

        internal override void DoSpecialized()
        {
            QualDAMethod method = m_AppManager.GetCurrentQualDAMethod();
            // A null or empty path saves the method where it already is. The acquisition-method
            // flag only applies to Save As.
            if (m_saveAsFileName == null || m_saveAsFileName.Length <= 0)
            {
                method.Save();
            }
            else
            {
                // A missing acquisition method only produces a trace warning. Save As still runs
                // with the flag as given.
                if (m_saveAcqMethod && !method.DoesAcqMethodExists())
                {
                    string msg = @"Method does not contain acq method";
                    Trace.WriteLineIf(Ts.TraceWarning, msg);
                }
                method.SaveAs(m_saveAsFileName, m_saveAcqMethod);                
            }

            OnSaveDAMethod(method, GeneratedActions);

            IPSetFileLocations fileSettings = m_AppManager[QualAppSettingsMethod.ParamKeyFileLocations] as IPSetFileLocations;
            // Updated after every save, in place or Save As, so the next load starts from this
            // method's folder.
            fileSettings.LastLoadedMethod = method.MethodDirectoryPath;
            m_AppManager.SetParameterSet(fileSettings, GeneratedActions);
        }

        public static bool IsCommandNeeded(AppManager appManager)
        {
            return appManager.IsCurrentMethodDirty();
        }
    }
}
