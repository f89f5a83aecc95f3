/*
 * Holds the values of one workflow entry that WorkflowConfig has read and checked from the
 * application configuration. The values are set once in the constructor and are then only read
 * through the IWorkflowItem interface.
 */
using System;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
  {
  public class WorkflowItem : IWorkflowItem
    {
    private static TraceSwitch ts = new TraceSwitch("QualDefinitions", "Workflow Item");

    private string m_DefaultMethodFilename;
    private string m_DefaultLayoutFilename;
    private string m_CDNDefaultLayoutFilename;
    private string m_AppConfigMethodExplorerSectionKey;
    private string m_AppConfigWorkflowConfigSectionKey;
    private string m_MenuItemDisplayName;
    private string m_WorkflowDescription;
    private string m_WorkflowExamples;
    private string m_ConfigTags;

    /// <summary>
    /// Stores the values as given, without checking them. WorkflowConfig rejects missing or empty
    /// required values before it calls this constructor.
    /// </summary>
    public WorkflowItem(string defaultMethodFilename, string defaultLayoutFilename, string cdndefaultLayoutFilename, string appConfigMethodExplorerSectionKey, string appConfigWorkflowConfigSectionKey,
                        string menuItemDisplayName, string workflowDescription, string workflowExamples, string configTags )
      {
      try                 
        {
        Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
        m_DefaultMethodFilename = defaultMethodFilename;
        m_DefaultLayoutFilename = defaultLayoutFilename;
        m_CDNDefaultLayoutFilename = cdndefaultLayoutFilename;
        m_AppConfigMethodExplorerSectionKey = appConfigMethodExplorerSectionKey;
        m_AppConfigWorkflowConfigSectionKey = appConfigWorkflowConfigSectionKey;
        m_MenuItemDisplayName = menuItemDisplayName;
        m_WorkflowDescription = workflowDescription;
        m_WorkflowExamples = workflowExamples;
        m_ConfigTags = configTags;
        }
      catch( Exception ex )
        {
        Trace.WriteLineIf( ts.TraceError, Tm.Caught, ex.Message );
        throw;
        }
      finally
        {
        Trace.WriteLineIf( ts.TraceInfo, Tm.Finish );
        }
      }

    /// <summary>
    /// The getters are explicit interface implementations, so they can only be reached through an
    /// IWorkflowItem reference, not through a WorkflowItem variable.
    /// </summary>
    string IWorkflowItem.DefaultMethodFilename
      {
      get { return m_DefaultMethodFilename; }
      }

    string IWorkflowItem.DefaultLayoutFilename
      {
      get { return m_DefaultLayoutFilename; }
      }

    string IWorkflowItem.CDNDefaultLayoutFilename
      {
      get { return m_CDNDefaultLayoutFilename; }
      }

    string IWorkflowItem.AppConfigMethodExplorerSectionKey
      {
      get { return m_AppConfigMethodExplorerSectionKey; }
      }

    /// <summary>
    /// Returns the name of the configuration section the item was read from.
    /// </summary>
    string IWorkflowItem.AppConfigWorkflowConfigKey
      {
      get { return m_AppConfigWorkflowConfigSectionKey; }
      }

    string IWorkflowItem.MenuItemDisplayName
      {
      get { return m_MenuItemDisplayName; }
      }

    string IWorkflowItem.WorkflowDescription
      {
      get { return m_WorkflowDescription; }
      }

    string IWorkflowItem.WorkflowExamples
      {
      get { return m_WorkflowExamples; }
      }

    string IWorkflowItem.ConfigTags
      {
      get { return m_ConfigTags; }
      }
    }

  }
