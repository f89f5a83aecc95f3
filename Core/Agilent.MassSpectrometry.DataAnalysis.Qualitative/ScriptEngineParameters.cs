/*
 * Carries everything ScriptEngine needs. That includes the environment and application-manager
 * objects passed to the generated proxy, the command assembly name, the debug switch and the
 * script text reader. It also holds optional references and imports, plus a suggested output path
 * worked out from the script's file name.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  public class ScriptEngineParameters
  {

    private object m_qualEnvironmentReference;
    private object m_appManagerReference;
    private string m_commandAssembly;
    private bool m_debug;
    private string m_language;
    private TextReader m_scriptCode;
    private string[] m_referenceAssemblies;
    private string[] m_imports;
    private string m_commandProxyAssemblyName;
    private string m_SuggestedOutputAssembly;

    public ScriptEngineParameters(
      object qualEnvironmentReference,
      object appManagerReference,
      string commandAssembly,
      bool debug,
      string language,
      TextReader scriptCode)
    {
      m_qualEnvironmentReference= qualEnvironmentReference;
      m_appManagerReference = appManagerReference;
      m_commandAssembly = commandAssembly;
      m_debug = debug;
      m_language = language;
      m_scriptCode = scriptCode;
      // SuggestedOutputAssembly is set only when scriptCode is a StreamReader over a FileStream
      // whose name ends in .txt, in any case. Otherwise it stays null and the compiler chooses the
      // output path.
      if (scriptCode != null)
      {
        StreamReader sr = scriptCode as StreamReader;
        if (sr != null)
        {
          FileStream fs = sr.BaseStream as FileStream;
          if (fs != null)
          {
            string scriptFile = fs.Name;
            if (!string.IsNullOrEmpty(scriptFile) &&
                scriptFile.EndsWith(".txt", StringComparison.OrdinalIgnoreCase))
            {
              // Removes the text from the last .txt onward and appends .dll; for example,
              // scripts/peak.TXT gives scripts/peak.dll.
              m_SuggestedOutputAssembly = scriptFile.Remove(scriptFile.LastIndexOf(".txt", StringComparison.OrdinalIgnoreCase)) + ".dll";
            }
          }
        }
      }
    }
    
    public object QualEnvironmentReference
    {
      get { return m_qualEnvironmentReference; }
    }

    public object AppManagerReference
    {
      get { return m_appManagerReference; }
    }

    public bool Debug 
    {
      get { return m_debug;}
    }

    public string Language
    {
      get { return m_language;}
    }

    public TextReader ScriptCode 
    {
      get { return m_scriptCode; }
      // Settable so that a fresh reader can be supplied; ScriptEngine reads it to its end when it
      // builds the proxy.
      set { m_scriptCode = value;}
    }

    public string[] ReferenceAssemblies
    {
      get { return m_referenceAssemblies; }
      // This may stay null, and ScriptEngine then adds only its own required references; Imports
      // may likewise be null.
      set { m_referenceAssemblies = value;}
    }

    public string[] Imports
    {
      get { return m_imports; }
      set { m_imports = value; }
    }

    public string CommandAssembly
    {
      get { return m_commandAssembly;}
    }

    public string CommandProxyAssemblyName
    {
      get { return m_commandProxyAssemblyName; }
    }
    public string SuggestedOutputAssembly
    {
      get
      {
        return m_SuggestedOutputAssembly;
      }
    }
  }
}
