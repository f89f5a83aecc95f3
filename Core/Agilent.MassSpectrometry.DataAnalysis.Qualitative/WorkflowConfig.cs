/*
 * Builds the list of workflow menu entries from the application configuration file. A list section
 * names other sections, and each named section supplies the default method and layout file names,
 * menu text, description, examples and config tags of one workflow. The constructor only sets up
 * the feature-config registry. The list is read lazily, the first time WorkflowItems is read, and
 * is then cached. Display texts may be resource references, which are resolved while reading.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Resources;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
  {
  public class WorkflowConfig
    {
    /// <summary>
    /// Name of the config section whose keys are the names of the individual workflow sections.
    /// </summary>
    private const string	NAMEsc_WorkflowConfigurationList = "WorkflowConfigurationList";
    
    private static TraceSwitch ts = new TraceSwitch("QualDefinitions", "WorkflowConfig");

    /// <summary>
    /// Set only after a read succeeds. A failed read leaves it false, so the next access tries
    /// again.
    /// </summary>
    private bool m_Initialized = false;
    private WorkflowItem[] m_WorkflowItems = new WorkflowItem[0];

    /// <summary>
    /// Constructor
    /// </summary>
    public WorkflowConfig() 
      {
      try                 
        {
        Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
        QualFeatureConfig.InitRegistryFromAppConfig();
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
    /// Properties
    /// </summary>
    public WorkflowItem[] WorkflowItems 
      {
      get 
        {
        try                 
          {
          Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
          // Later accesses return the cached array without reading the configuration again.
          if( !m_Initialized ) 
            Initialize();
          return m_WorkflowItems;
          }
        catch( Exception ex )
          {
          Trace.WriteLineIf(ts.TraceError, Tm.Caught, ex.Message);
          throw;
          }
        finally
          {
          Trace.WriteLineIf( ts.TraceInfo, Tm.Finish );
          }
        }
      }

    /// <summary>
    /// Initialize
    /// </summary>
    private void Initialize() 
      {
      try                 
        {
        Trace.WriteLineIf( ts.TraceInfo, Tm.Start );
				// First, get the List of WorkflowConfiguration section names specified in App.Config file
        NameValueCollection customConfig = ConfigurationManager.GetSection( NAMEsc_WorkflowConfigurationList ) as NameValueCollection;

        // These lists are shared across all sections, so the assemblies and resource managers
        // found while resolving one text can be reused for the next.
        List<Assembly> usefulAssemblies = new List<Assembly>();
        List<ResourceManager> usefulResourceManagers = new List<ResourceManager>();

        // Next, populate the m_WorkflowItems object according to those section names
        m_WorkflowItems =  ReadSectionNameList( customConfig, usefulAssemblies, usefulResourceManagers );

        usefulAssemblies.Clear();

        m_Initialized = true;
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

    private WorkflowItem[] ReadSectionNameList(NameValueCollection sectionNameList, List<Assembly> usefulAssemblies, List<ResourceManager> usefulResourceManagers)
      {
      try                 
        {
        Trace.WriteLineIf( ts.TraceInfo, Tm.Start );

        string[] sectionNames = sectionNameList.AllKeys;
        List<WorkflowItem> workflowItems = new List<WorkflowItem>();

        // Placeholder {1} gets the section name and {0} gets the offending key. Example: section W
        // without a DefaultLayoutFilename value gives "...section W contains an incorrect value:
        // DefaultLayoutFilename".
        string errorString = "Invalid WorkflowConfiguration entry in App.Config file: section {1} contains an incorrect value: {0}";

				// The sections are iterated from last to first and each item is inserted at the front of the list -
				// this keeps the items in the order defined in the App.Config
        for( int c = sectionNames.Length; c > 0; c-- ) 
          {
          NameValueCollection section = ConfigurationManager.GetSection(sectionNames[ c-1 ]) as NameValueCollection;

          if( section == null )
            throw new Exception(string.Format(errorString, "Section not found", sectionNames[ c - 1 ]));

          string methodFilename = section["DefaultMethodFilename"];
          // The method, layout, CDN layout and menu-name values must be non-empty. The other keys
          // only have to be present and may be empty.
          if( methodFilename == null || methodFilename.Length==0 )
            throw new Exception(string.Format(errorString, "DefaultMethodFilename", sectionNames[ c - 1 ]));

          string layoutFilename = section["DefaultLayoutFilename"];
          if( layoutFilename == null || layoutFilename.Length==0 )
            throw new Exception(string.Format(errorString, "DefaultLayoutFilename", sectionNames[ c - 1 ]));

          string cdnlayoutFilename = section["CDNLayoutFilename"];
          if( cdnlayoutFilename == null || cdnlayoutFilename.Length == 0 )
            throw new Exception( string.Format(errorString, "CDNLayoutFilename", sectionNames[ c - 1 ]) );

          string methodExplorerSectionKey = section["AppConfigFileSectionKey"];
          if( methodExplorerSectionKey == null )	// could be string.Empty
            throw new Exception(string.Format(errorString, "AppConfigFileSectionKey", sectionNames[ c - 1 ]));

          string menuDisplayName = section["MenuItemDisplayName"];
          if( menuDisplayName == null || menuDisplayName.Length == 0 )
            throw new Exception( string.Format(errorString, "MenuItemDisplayName", sectionNames[ c - 1 ] ) );
          // Menu name, description and examples are passed through resource detection, so each one
          // may name a localized resource instead of holding literal text.
          menuDisplayName = QualUtilities.DetectAndConvertToResourceString( menuDisplayName, usefulAssemblies, usefulResourceManagers );

          string workflowDescription = section["WorkflowDescription"];
          if( workflowDescription == null )
            throw new Exception( string.Format(errorString, "WorkflowDescription", sectionNames[ c - 1 ]) );
          workflowDescription = QualUtilities.DetectAndConvertToResourceString( workflowDescription, usefulAssemblies, usefulResourceManagers );

          string workflowExamples = section["WorkflowExamples"];
          if( workflowExamples == null )
            throw new Exception( string.Format(errorString, "WorkflowExamples", sectionNames[ c - 1 ]) );
          workflowExamples = QualUtilities.DetectAndConvertToResourceString( workflowExamples, usefulAssemblies, usefulResourceManagers );

          // ConfigTag must be present but may be empty. It is stored as given.
          string configTags = section["ConfigTag"];
          if( configTags == null )
            throw new Exception( string.Format(errorString, "ConfigTag", sectionNames[ c - 1 ]) );

          // The section's own name becomes the item's workflow config key.
          WorkflowItem wfItem = new WorkflowItem(methodFilename, layoutFilename, cdnlayoutFilename, methodExplorerSectionKey, sectionNames[c - 1], 
                                                menuDisplayName, workflowDescription, workflowExamples, configTags );

          workflowItems.Insert( 0, wfItem );
          }
        return workflowItems.ToArray();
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
    }
  }
