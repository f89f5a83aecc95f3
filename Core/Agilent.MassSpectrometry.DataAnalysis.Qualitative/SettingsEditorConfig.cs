/*
 * Builds the lists of dialog definitions for a settings editor, one list for method settings and
 * one for application settings, from named sections of the application configuration file. It also
 * attaches feature expressions to compound result attributes. The constructor calls
 * QualFeatureConfig.InitRegistryFromAppConfig. Either item property then runs Initialize on its
 * first read. Initialize sets the state of each workflow feature key, parses both section-name
 * lists through ReadSectionNameList, and then tags the compound attributes. Each method traces
 * start, finish and caught errors through one shared TraceSwitch, and rethrows any failure.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Resources;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Reads the settings editor dialog definitions from the application configuration file
    /// </summary>
    public class SettingsEditorConfig
    {
        /// <summary>
        /// Asks the shared AppFeatureConfig configuration whether a key applies. The
        /// Functionality_* properties and the FunctionalityFlag filter in ReadSectionNameList both
        /// go through this helper.
        /// </summary>
        static bool KeyEnabled(string key)
        {
            return AppFeatureConfig.Configuration.IsApplicable(key);
        }

        /// <summary>
        /// One static switch named SettingsEditor serves all instances. Its level decides whether
        /// the info lines and the caught-error lines are written.
        /// </summary>
        private static System.Diagnostics.TraceSwitch ts = new System.Diagnostics.TraceSwitch("SettingsEditor", "Settings Editor Configuration");

        /// <summary>
        /// Only prepares the feature keys. Both item arrays stay empty until one of the item
        /// properties first triggers Initialize.
        /// </summary>
        public SettingsEditorConfig()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                
                //Does this for the registry for the configs 
                QualFeatureConfig.InitRegistryFromAppConfig();
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                // A bare throw keeps the original exception and its stack trace after the message
                // has been logged.
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Returns the method-scope dialog definitions and runs Initialize on the first read. If
        /// Initialize throws, m_Initialized stays false, so the next read tries again.
        /// </summary>
        public SettingsEditorItem[] MethodSettingItems
        {
            get {
                try
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                    // This check is not locked, so two threads reading at once can both run
                    // Initialize.
                    if (!m_Initialized) { Initialize(); }

                    return m_MethodSettingItems;
                }
                catch (Exception e)
                {
                    Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                    throw;
                }
                finally
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                }
            }
        }

        /// <summary>
        /// Uses the same lazy pattern as MethodSettingItems. Whichever property is read first pays
        /// for parsing both lists, because Initialize fills both arrays.
        /// </summary>
        public SettingsEditorItem[] ApplicationSettingItems
        {
            get {
                try
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                    if (!m_Initialized) { Initialize(); }

                    return m_AppSettingItems;
                }
                catch (Exception e)
                {
                    Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                    throw;
                }
                finally
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                }
            }
        }

        /// <summary>
        /// Each Functionality_* property asks KeyEnabled again on every read and caches nothing, so
        /// it reports the feature configuration as it stands at that moment.
        /// </summary>
        public bool Functionality_Advanced
        {
            get
            { return KeyEnabled(QualFeatureConfig.Key_AdvancedFeatures);}
        }
        public bool Functionality_Debug
        {
            get
            { return KeyEnabled(AppFeatureConfig.Key_Debug); }
        }
        public bool Functionality_Factory
        {
            get
            { return KeyEnabled(QualFeatureConfig.Key_FactoryOnly); }
        }

        public bool Functionality_DisableAutoShowOfAllWindows
        {
            get
            {
                return KeyEnabled(QualFeatureConfig.Key_DisableShowAllWindows);
            }
        }
        
        

        /// <summary>
        /// Both arrays start empty rather than null. Initialize replaces each one with the array
        /// that ReadSectionNameList returns.
        /// </summary>
        private SettingsEditorItem[] m_MethodSettingItems = new SettingsEditorItem[0];
        private SettingsEditorItem[] m_AppSettingItems = new SettingsEditorItem[0];
        /// <summary>
        /// Set to true only after every step of Initialize has succeeded, including the compound
        /// attribute tagging at the end.
        /// </summary>
        private bool m_Initialized = false;
        

        /// <summary>
        /// initializes the contents of the MethodSettingItems and the ApplicationSettingItems
        /// from the section name lists of the application configuration file
        /// </summary>
        private void Initialize()
        {
            // Runs in a fixed order: pick the selected workflow name, set every workflow feature
            // key from it, parse the method list, parse the application list, then tag the
            // compound attributes.
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // This collection is only a starting value. Each ConfigurationManager.GetSection
                // result below replaces it.
                NameValueCollection sectionNameList =  new NameValueCollection();

                // A non-empty DefaultWorkflowName in appSettings is used as it is. The external
                // workflow file is read only when that entry is missing or empty.
                string workflowName = ConfigurationManager.AppSettings["DefaultWorkflowName"];
                if (string.IsNullOrEmpty(workflowName))
                {
                    //Fallback Value to preserve older behavior 
                    workflowName = "Workflow_PurityAnalysis";
                    try
                    {
                        // Whatever this returns becomes the workflow name, replacing the literal
                        // assigned just above.
                        workflowName = QualUtilities.ReadSelectedAppConfigWorflowListName();
                    }
                    catch (Exception exception)
                    {
                        // A read failure is rethrown as a NullReferenceException. The workflow
                        // file path is in its message and the original exception is its
                        // InnerException.
                        throw new NullReferenceException("Failed to read the Workflow name from the external file at " + QualUtilities.GetQualWorkflowConfigurationPathFilename(), exception);
                    }
                }

                //Returns the NameValueCollection of all the Workflow Names 
                sectionNameList = ConfigurationManager.GetSection(Key_ListOfWorkflowNames) as NameValueCollection;

                // Every key in the WorkflowNamesList section is enabled only if the selected
                // workflow name contains that key as a substring, and is disabled otherwise. For
                // example, with the name Workflow_PurityAnalysis, a key Workflow_PurityAnalysis is
                // enabled and any key not contained in that text is disabled. If the section is
                // missing, the cast yields null and the foreach throws, which is logged and
                // rethrown.
                IAppFeatureConfig features = AppFeatureConfig.Configuration;
                bool enabled = false;
                // Enumerating a NameValueCollection yields its keys, not its values.
                foreach (string key in sectionNameList)
                {
                    //Unlock only the workflow that was chosen using the Custom Config. 
                    if (workflowName.Contains(key))
                    {
                        enabled = true;
                    }
                    else
                    {
                        enabled = false;
                    }
                    // Keys that already exist only change state, and new keys are added with the
                    // computed state, so every workflow key ends up with an explicit value.
                    if (features.Contains(key))
                    {
                        features.SetKeyState(key, enabled);
                    }
                    else
                    {
                        features.AddKey(key, enabled);
                    }
                }

                // The same two lists go to both ReadSectionNameList calls below. Anything the
                // first call adds while resolving resource strings is therefore visible to the
                // second call.
                List<Assembly> usefulAssemblies = new List<Assembly>();
                List<ResourceManager> usefulResourceManagers = new List<ResourceManager>();


                //Returns the NameValueCollection of all the list of Method Settings per workflow 
                sectionNameList = ConfigurationManager.GetSection(Key_ListOfMethodSettingsNames) as NameValueCollection;
                // The method list is parsed before the application list. Each result replaces its
                // array as a whole.
                this.m_MethodSettingItems = ReadSectionNameList(sectionNameList, usefulAssemblies, usefulResourceManagers);

                //Returns the NameValueCollection of all the list of Application Settings per workflow 
                sectionNameList = ConfigurationManager.GetSection(Key_ListOfAppSettingsNames) as NameValueCollection;
                this.m_AppSettingItems = ReadSectionNameList(sectionNameList, usefulAssemblies, usefulResourceManagers);

                // Only the assembly list is cleared here once both lists have been parsed.
                usefulAssemblies.Clear();

                // Runs after both arrays are assigned. If it throws, the arrays are already
                // replaced but m_Initialized stays false.
                InitializeCompoundConfigTags();

                // Setting the flag last means any earlier failure leaves initialization to be
                // repeated on the next property read.
                m_Initialized = true;
            }  
            catch (Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Names of the top-level sections that list the workflow keys, the method dialog sections
        /// and the application dialog sections. They are writable statics, so changing them before
        /// the first property read changes where Initialize looks.
        /// </summary>
        public static string Key_ListOfWorkflowNames = "WorkflowNamesList";
        public static string Key_ListOfMethodSettingsNames = "MethodSettingsSectionNameList";
        public static string Key_ListOfAppSettingsNames = "AppSettingsSectionNameList";
        public static string Assert_ErrorMessageString = "Reading in App.Config file. ConfigurationManager.GetSection({0}) failed.";

        /// <summary>
        /// Overload with no tags to ignore. Its catch only rethrows, so it behaves exactly like the
        /// four-argument form called with null.
        /// </summary>
        public SettingsEditorItem[] ReadSectionNameList(NameValueCollection sectionNameList, List<Assembly> usefulAssemblies,  List<ResourceManager> usefulResourceManagers)
        {
            try
            {
                return this.ReadSectionNameList(sectionNameList, usefulAssemblies, usefulResourceManagers, null);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Turns each section named by a key of sectionNameList into one SettingsEditorItem. The
        /// key names another configuration section, and that section's entries are the dialog's
        /// attributes. Sections can be dropped by their ConfigTag or their FunctionalityFlag. Any
        /// missing required entry, bad value or length mismatch throws, and the message carries the
        /// section key.
        /// </summary>
        public SettingsEditorItem[] ReadSectionNameList(NameValueCollection sectionNameList, List<Assembly> usefulAssemblies, List<ResourceManager> usefulResourceManagers, NameValueCollection ignoreConfigTags)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // A null sectionNameList makes this line throw. The exception is logged and
                // rethrown like any other failure.
                string[] currentKeys = sectionNameList.AllKeys;
                List<SettingsEditorItem> dialogs = new List<SettingsEditorItem>();
                // A null ignore collection is treated as empty, so no text is stripped from any
                // ConfigTag.
                if (ignoreConfigTags == null)
                {
                    ignoreConfigTags = new System.Collections.Specialized.NameValueCollection();
                }
                string[] allIgnoreKeys = ignoreConfigTags.AllKeys;

                
                // Placeholder {0} receives the problem and {1} receives the section key, matching
                // the argument order used in every string.Format call below.
                string errorMessageString = "Invalid application configuration file entry: section {1} contains an incorrect value: {0}";

                // Default menu for ShowOnlyInThisMenu when a section does not set it.
                string methodLiteral = "Method";

                // Walks the keys from last to first and inserts each item at index 0, so the
                // returned array keeps the configuration's key order. For example, keys A, B, C
                // are visited as C, B, A and end as [A, B, C]. Skipped sections leave no gaps.
                for (int i = currentKeys.Length; i > 0; i--)
                {
                    // Every per-section value is reset on each pass, so nothing carries over from
                    // the previous section.
                    string[] helpId = new string[0];
                    string[] paramControlClasses = new string[0];
                    List<AppOperations> appOperations = new List<AppOperations>();
                    List<List<string>> paramSetKeys = new List<List<string>>();
                    string[] paramControlConfigTags = new string[0];
                    string[] paramControlDisplayNames = new string[0];
                    string[] appOperationNames = new string[0];
                    bool showInMenus = true;
                    string menusListStr = methodLiteral;
                    // Buttons used when DialogButtons is absent: OK, Cancel and Apply.
                    DialogButtons buttonsFlags = DialogButtons.OK | DialogButtons.Cancel | DialogButtons.Apply;
                    bool allowInvalidPSetsInDialog = false;
                    // The key itself is a section name. A listed section that cannot be found is
                    // an error, not a skip.
                    NameValueCollection dialogNameValueCollection = ConfigurationManager.GetSection(currentKeys[i - 1]) as NameValueCollection;
                    string wfname = currentKeys[i - 1];

                    if (dialogNameValueCollection == null)
                    {
                        throw new System.Exception(string.Format(errorMessageString, "Section not found", currentKeys[i - 1]));
                    }

                    // An absent ConfigTag becomes an empty string and is tested as such below.
                    string configTagString = dialogNameValueCollection["ConfigTag"];
                    if (configTagString == null)
                    {
                        configTagString = string.Empty;
                    }
                    else
                    {
                        // Each non-empty ignore key is removed wherever it occurs in the tag
                        // before the applicability test. For example, tag AB with ignore key B is
                        // tested as A.
                        foreach (string ignoreKey in allIgnoreKeys)
                        {
                            if ((ignoreKey.Length > 0) && configTagString.Contains(ignoreKey))
                            {
                                configTagString = configTagString.Replace(ignoreKey, string.Empty);
                            }
                        }
                    }
                    // A section whose remaining tag is not applicable is dropped silently, with no
                    // error.
                    if (!AppFeatureConfig.Configuration.IsApplicable(configTagString))
                    {
                      continue;
                    }


                    string strToParse = null;
                    // Only the exact, case-sensitive values Advanced, Debug and Factory can hide a
                    // section, each through its own feature key. Any other value, or no value,
                    // lets the section through.
                    string functionalityFlagStr = dialogNameValueCollection["FunctionalityFlag"];
                    if (functionalityFlagStr == null)
                    {
                        functionalityFlagStr = string.Empty;
                    }
                    else if ((("Advanced" == functionalityFlagStr) && !KeyEnabled(QualFeatureConfig.Key_AdvancedFeatures))
                        || (("Debug" == functionalityFlagStr) && !KeyEnabled(AppFeatureConfig.Key_Debug))
                        || (("Factory" == functionalityFlagStr) && !KeyEnabled(QualFeatureConfig.Key_FactoryOnly)))
                    {
                        continue;
                    }

                    string displayNameStr = dialogNameValueCollection["DisplayName"];
                    // DisplayName is the one attribute that every section must supply, whether or
                    // not it is a child dialog.
                    if ((displayNameStr == null) || (displayNameStr.Length == 0))
                    {
                        throw new System.Exception(string.Format(errorMessageString, "DisplayName", currentKeys[i - 1]));
                    }

                    // The raw text is kept as well, and both the raw and the resolved forms are
                    // passed to the item.
                    string displayName = QualUtilities.DetectAndConvertToResourceString(displayNameStr, usefulAssemblies, usefulResourceManagers);

                    // An absent ShowInMenus means true. Text that bool.Parse rejects is reported
                    // as a configuration error naming the section.
                    strToParse = dialogNameValueCollection["ShowInMenus"];
                    if (strToParse == null)
                    {
                        showInMenus = true;
                    }
                    else
                    {
                        try
                        {
                            showInMenus = bool.Parse(strToParse);
                        }
                        catch (System.Exception)
                        {
                            throw new System.Exception(string.Format(errorMessageString, "ShowInMenus parse failed on " + strToParse, currentKeys[i - 1]));
                        }
                    }

                    // An absent ShowOnlyInThisMenu falls back to the Method literal.
                    menusListStr = dialogNameValueCollection["ShowOnlyInThisMenu"];
                    if (menusListStr == null)
                    {
                        menusListStr = methodLiteral;
                    }

                    // A non-empty ParentKeyName marks a child dialog. A child must supply
                    // TitleName, HelpID and UIParamControlClasses, while a top-level section may
                    // leave them out.
                    string parentKeyName = dialogNameValueCollection["ParentKeyName"];
                    if (parentKeyName == null)
                    {
                        parentKeyName = string.Empty;
                    }

                    string titleName = dialogNameValueCollection["TitleName"];
                    if (titleName == null)
                    {
                        // Because an absent ParentKeyName was already replaced by string.Empty,
                        // this comparison decides the top-level case.
                        if (parentKeyName == string.Empty)
                        {
                            titleName = string.Empty;
                        }
                        else
                        {
                            throw new System.Exception(string.Format(errorMessageString, "TitleName is empty", currentKeys[i - 1]));
                        }
                    }

                    // Every title, including an empty one, passes through the same resource
                    // conversion as the display name.
                    titleName = QualUtilities.DetectAndConvertToResourceString(titleName, usefulAssemblies, usefulResourceManagers);


                    // HelpID entries are QualHelpIds enum names, matched case-insensitively and
                    // replaced in place by their integer value written as text.
                    strToParse = dialogNameValueCollection["HelpID"];
                    helpId = QualUtilities.SplitAndTrimAppConfigString(strToParse);
                    if (helpId.Length == 0)
                    {
                        if (parentKeyName == string.Empty)
                        {
                            helpId = new string[0];
                        }
                        else
                        {
                            throw new System.Exception(string.Format(errorMessageString, "HelpID is empty", currentKeys[i - 1]));
                        }
                    }
                    else
                    {
                        for (int hhh = 0; hhh < helpId.Length; hhh++)
                        {
                            // An unknown name makes Enum.Parse throw ArgumentException here. It is
                            // not wrapped with the section name; it goes straight to the outer
                            // catch.
                            QualHelpIds qhid = (QualHelpIds)Enum.Parse(typeof(QualHelpIds), helpId[hhh], true);
                            int temp = (int)qhid;
                            helpId[hhh] = temp.ToString();
                        }
                    }

                    // we need to know if the ok, cancel, apply, load defaults, etc buttons are
                    // enabled or not.
                    strToParse = dialogNameValueCollection["DialogButtons"];
                    // The first listed button replaces the OK, Cancel, Apply default completely,
                    // and each later name is ORed in. For example, OK, Cancel yields only those
                    // two flags.
                    string[] buttonArray = QualUtilities.SplitAndTrimAppConfigString(strToParse);
                    if (buttonArray.Length != 0)
                    {
                        // Names are matched case-insensitively. A bad name throws unwrapped, just
                        // like a bad HelpID.
                        buttonsFlags = (DialogButtons)Enum.Parse(typeof(DialogButtons), buttonArray[0], true);
                        for (int jjjj = 1; jjjj < buttonArray.Length; jjjj++)
                        {
                            DialogButtons temp = (DialogButtons)Enum.Parse(typeof(DialogButtons), buttonArray[jjjj], true);
                            buttonsFlags = buttonsFlags | temp;
                        }
                    }

                    // An absent AllowInvalidPSetsInDialog means false. Unparsable text is reported
                    // with the section name.
                    strToParse = dialogNameValueCollection["AllowInvalidPSetsInDialog"];
                    if (strToParse == null)
                    {
                        allowInvalidPSetsInDialog = false;
                    }
                    else
                    {
                        try
                        {
                            allowInvalidPSetsInDialog = bool.Parse(strToParse);
                        }
                        catch (System.Exception)
                        {
                            throw new System.Exception(string.Format(errorMessageString, "AllowInvalidPSetsInDialog parse failed on " + strToParse, currentKeys[i - 1]));
                        }
                    }

                    // With no RunButtonOperations the list holds the single value None. The check
                    // below relies on that, because it reads appOperations[0] and that element
                    // therefore always exists.
                    strToParse = dialogNameValueCollection["RunButtonOperations"];
                    string[] operationsStrs = QualUtilities.SplitAndTrimAppConfigString(strToParse);
                    if (operationsStrs.Length == 0)
                    {
                        appOperations.Add(AppOperations.None);
                    }
                    else
                    {
                        foreach (string oo in operationsStrs)
                        {
                            try
                            {
                                // Each operation name is parsed case-insensitively. A failure is
                                // rewrapped with the bad name and the section key.
                                appOperations.Add((AppOperations)Enum.Parse(typeof(AppOperations), oo, true));
                            }
                            catch (System.Exception)
                            {
                                throw new System.Exception(string.Format(errorMessageString, "RunButtonOperations parse failed on " + oo, currentKeys[i - 1]));
                            }
                        }
                    }

                    strToParse = dialogNameValueCollection["RunButtonNames"];
                    appOperationNames = QualUtilities.SplitAndTrimAppConfigString(strToParse);
                    if (appOperationNames.Length == 0)
                    {
                        appOperationNames = new string[0];
                    }

                    // Button names must pair one-to-one with operations unless the first operation
                    // is None. For example, two operations with one name throws, while None with
                    // any number of names passes.
                    if ((appOperations[0] != AppOperations.None) && (appOperations.Count != appOperationNames.Length))
                    {
                        throw new System.Exception(string.Format(errorMessageString, "RunButtonOperations.Length != RunButtonNames.Length", currentKeys[i - 1]));
                    }

                    // Names are converted in place, so the resolved strings are what reach the
                    // item.
                    for (int hh = 0; hh < appOperationNames.Length; hh++)
                    {
                        appOperationNames[hh] = QualUtilities.DetectAndConvertToResourceString(appOperationNames[hh], usefulAssemblies, usefulResourceManagers);
                    }

                    strToParse = dialogNameValueCollection["UIParamControlClasses"];
                    // Control classes define the tabs. Their count drives the HelpID match and the
                    // PSetKeyNames-TabN loop below.
                    paramControlClasses = QualUtilities.SplitAndTrimAppConfigString(strToParse);
                    if (paramControlClasses.Length == 0)
                    {
                        if (parentKeyName == string.Empty)
                        {
                            paramControlClasses = new string[0];
                        }
                        else
                        {
                            throw new System.Exception(string.Format(errorMessageString, "UIParamControlClasses is empty", currentKeys[i - 1]));
                        }
                    }


                    // Config tags are optional. With none, null is passed to the item. Otherwise
                    // there must be exactly one tag per control class.
                    strToParse = dialogNameValueCollection["UIParamControlConfigTags"];
                    paramControlConfigTags = QualUtilities.SplitAndTrimAppConfigString(strToParse);
                    if (paramControlConfigTags.Length == 0)
                    {
                        paramControlConfigTags = null;
                    }
                    else if (paramControlConfigTags.Length != paramControlClasses.Length)
                    {
                        throw new System.Exception(string.Format(errorMessageString, "UIParamControlClasses.Length != UIParamControlConfigTags.Length", currentKeys[i - 1]));
                    }

                    strToParse = dialogNameValueCollection["UIParamControlDisplayNames"];
                    // Display names are resolved in place in the same way as the button names.
                    paramControlDisplayNames = QualUtilities.SplitAndTrimAppConfigString(strToParse);
                    if (paramControlDisplayNames.Length == 0)
                    {
                        paramControlDisplayNames = new string[0];
                    }

                    for (int hh = 0; hh < paramControlDisplayNames.Length; hh++)
                    {
                        paramControlDisplayNames[hh] = QualUtilities.DetectAndConvertToResourceString(paramControlDisplayNames[hh], usefulAssemblies, usefulResourceManagers);
                    }

                    // Display names only have to match the classes when there are two or more
                    // classes. A single-class dialog may give any number of names.
                    if ((paramControlClasses.Length > 1) && (paramControlClasses.Length != paramControlDisplayNames.Length))
                    {
                        throw new System.Exception(string.Format(errorMessageString, "UIParamControlClasses.Length != UIParamControlDisplayNames.Length", currentKeys[i - 1]));
                    }

                    // the help ids have to match the param control classes
                    if (helpId.Length != paramControlClasses.Length)
                    {
                        throw new System.Exception(string.Format(errorMessageString, "HelpID.Length != UIParamControlClasses.Length", currentKeys[i - 1]));
                    }

                    // Parameter-set keys come in two styles that must not be mixed. Either one
                    // PSetKeyNames list, which gives paramSetKeys exactly one inner list, or one
                    // PSetKeyNames-TabN entry per control class.
                    List<string> sectionList = null;

                    // 0 to n sets of lists of strings
                    paramSetKeys = new List<List<string>>();


                    strToParse = dialogNameValueCollection["PSetKeyNames"];
                    sectionList = new List<string>(QualUtilities.SplitAndTrimAppConfigString(strToParse));

                    if (sectionList.Count != 0)
                    {
                        // if we have this, use it,
                        paramSetKeys.Add(sectionList);
                        // A present PSetKeyNames-Tab1 alongside PSetKeyNames is rejected. A Tab1
                        // entry whose value is empty counts as absent and is allowed.
                        try
                        {
                            strToParse = dialogNameValueCollection["PSetKeyNames-Tab1"];
                            if (strToParse == null)
                            {
                                strToParse = string.Empty;
                            }
                        }
                        catch (System.Exception)
                        {
                            strToParse = string.Empty;
                        }
                        if (strToParse.Length > 0)
                        {
                            // this is an error condition, 'cause it exists in both styles.
                            // the style with the number of tabs is the new style, and we should not be mixing
                            // or we cannot be sure of our logic.
                            throw new System.Exception(string.Format(errorMessageString, "PSetKeyNames.Length > 0  &&  PSetKeyNames-Tab1.Length > 0. Only PSetKeyNames will be used!", currentKeys[i - 1]));
                        }
                    }
                    else
                    {
                        // this can have 0 - n entries
                        for (int ntab = 1; ntab <= paramControlClasses.Length; ntab++)
                        {
                            // Tabs are numbered from 1. For example, three control classes require
                            // PSetKeyNames-Tab1, Tab2 and Tab3 to exist, although each may hold an
                            // empty value. With zero classes no tab keys are read and paramSetKeys
                            // stays empty.
                            string tagName = string.Format("PSetKeyNames-Tab{0}", ntab.ToString());

                            strToParse = dialogNameValueCollection[tagName];
                            if (strToParse == null)
                            {
                                throw new System.Exception(string.Format(errorMessageString, tagName + " is missing", currentKeys[i - 1]));
                            }

                            sectionList = new List<string>(QualUtilities.SplitAndTrimAppConfigString(strToParse));
                            paramSetKeys.Add(sectionList);
                        }

                        if (paramControlClasses.Length != paramSetKeys.Count)
                        {
                            throw new System.Exception(string.Format(errorMessageString, "paramControlClasses.Length != PSetKeyName-Tab list length", currentKeys[i - 1]));
                        }
                    }

                    // The item receives the section key as its name, both display-name forms, the
                    // numeric help ids and the parameter-set key lists exactly as built above.
                    SettingsEditorItem newItem = new SettingsEditorItem(wfname, parentKeyName, appOperations.ToArray(),
                        appOperationNames, displayName, displayNameStr, titleName, helpId, paramSetKeys,
                        paramControlClasses, paramControlDisplayNames, paramControlConfigTags, showInMenus, menusListStr, buttonsFlags, allowInvalidPSetsInDialog);

                    // Inserting at the front undoes the reverse walk, so the items keep the order
                    // of the configuration file.
                    dialogs.Insert(0, newItem);
                }

                // The result is an empty array when the list has no keys or every section was
                // skipped.
                return dialogs.ToArray();
            }
            catch (System.Exception e)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, e.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Assigns a feature expression or key to compound result attributes according to each
        /// attribute's localized category. Nothing happens unless the definitions object is the
        /// concrete AttributeDefinitions type, because only that type is called for SetConfigTag.
        /// </summary>
        private void InitializeCompoundConfigTags()
        {
            IResultAttributeDefinitions ad = Compound.ResultAttributeDefinitions;
            AttributeDefinitions ado = ad as AttributeDefinitions;

            if (ado != null)
            {
                List<ResultAttribute> supportedAttributes = ad.SupportedAttributes;
                              
                // Categories are compared as localized strings. A branch matches only if
                // ad.Category returns text localized the same way as these keys.
                string bioC = Compound.LocalizedCategoryString(Compound.Key_Category_BioConfirm);
                string cmpI = Compound.LocalizedCategoryString(Compound.Key_Category_CompoundId);
                string srch = Compound.LocalizedCategoryString(Compound.Key_Category_DatabaseSearch);
                string frm = Compound.LocalizedCategoryString(Compound.Key_Category_FormulaGeneration);
                string gen = Compound.LocalizedCategoryString(Compound.Key_Category_General);
                string molF = Compound.LocalizedCategoryString(Compound.Key_Category_MolecularFeature);
                string purity = Compound.LocalizedCategoryString(Compound.Key_Category_SamplePurity);
                string tgt = Compound.LocalizedCategoryString(Compound.Key_Category_TargetScreening);
                
                // Expressions are built as text. Terms are joined with " & " and the Lite key is
                // prefixed with "!". They are stored through SetConfigTag, not evaluated here. For
                // example, valMs1 is "!" plus Key_Lite, then " & ", then Key_MsLevel1.
                string valMs1 = "!" + QualFeatureConfig.Key_Lite + " & " + AppFeatureConfig.Key_MsLevel1;
                // Appends the accurate-mass key to valMs1, so an attribute tagged with it also
                // needs accurate mass.
                string valMs1ExactRqd = valMs1 + " & " + AppFeatureConfig.Key_AccurateMass;
                string valExactRqd = "!" + QualFeatureConfig.Key_Lite + " & " + AppFeatureConfig.Key_AccurateMass;
                string valMs1Exact = "!" + QualFeatureConfig.Key_Lite + " & " + AppFeatureConfig.Key_MsLevel1;
                string valMs1ExactOrRcExact = valMs1Exact + " & " + AppFeatureConfig.Key_AccurateMass;

                // Instead of the level-1 key, this requires the AnySep key and the
                // MsOrAccurateMass key.
                string valMorE = "!" + QualFeatureConfig.Key_Lite
                    + " & " + QualFeatureConfig.Key_AnySep + " & " + QualFeatureConfig.Key_MsOrAccurateMass;

                string valAny = "!" + QualFeatureConfig.Key_Lite
                    + " & " + QualFeatureConfig.Key_AnyMs + " & " + QualFeatureConfig.Key_AnyNonGcSep;

                // The strictest expression used: level 1, accurate mass, a non-GC separation and
                // soft ionization, all on top of not Lite.
                string valMs1Exact_ES_HM = "!" + QualFeatureConfig.Key_Lite
                    + " & " + AppFeatureConfig.Key_MsLevel1 + " & " + AppFeatureConfig.Key_AccurateMass + " & " + QualFeatureConfig.Key_AnyNonGcSep
                    + " & " + AppFeatureConfig.Key_SoftIonization;

                string valMs1Any_ES = "!" + QualFeatureConfig.Key_Lite
                    + " & " + AppFeatureConfig.Key_MsLevel1 + " & " + QualFeatureConfig.Key_AnySep
                    + " & " + AppFeatureConfig.Key_SoftIonization;

                string valMs1Any = "!" + QualFeatureConfig.Key_Lite
                    + " & " + AppFeatureConfig.Key_MsLevel1 + " & " + QualFeatureConfig.Key_AnySep;

                string valLcOrGc = "!" + QualFeatureConfig.Key_Lite + " & " + QualFeatureConfig.Key_LcOrGc;

                // The two sample-purity variants extend valMs1Any_ES with a single data key each:
                // ADC data here and UV data on the next line.
                string valID_ES_NonGc = valMs1Any_ES + " & " + AppFeatureConfig.Key_AdcData;

                string valID_ES_Lc = valMs1Any_ES + " & " + AppFeatureConfig.Key_UvData;

                // Attributes whose category matches none of the branches below are left unchanged.
                foreach (ResultAttribute ra in supportedAttributes)
                {
                    string category = ad.Category(ra);

                    // Every bio-confirm attribute receives one plain feature key rather than a
                    // compound expression.
                    if (category == bioC)
                    {
                        ado.SetConfigTag(ra, QualFeatureConfig.Key_BioConfirmEnabled);
                    }
                    else if (category == cmpI)
                    {
                        // Only the listed compound-id attributes are tagged. The default branch
                        // leaves the rest of this category unchanged.
                        switch (ra)
                        {
                            case ResultAttribute.CompoundId_DifferenceFeatureScoreRatioUpperLimit:     // BF12488+
                            case ResultAttribute.CompoundId_OmitLatestFeaturePeakDifferenceResults:    // BF12488+
                            case ResultAttribute.CompoundId_ResultsFileWritingAnswerDepth:        // F12442+
                            case ResultAttribute.CompoundId_OmitLatestIdentifyResults:            // F12442+
                            case ResultAttribute.CompoundId_ChlorineMidThresholdForMostAbundant:  // s65+
                            case ResultAttribute.CompoundId_ThresholdForBestScoreOnly:            // s65+
                                ado.SetConfigTag(ra, valMs1);
                                break;
                            case ResultAttribute.CompoundId_UseScMaxDbFormulaS:                   // B10023+
                            case ResultAttribute.CompoundId_ChlorineMaxThresholdForMostAbundant:  // s66+
                            case ResultAttribute.CompoundId_ChlorineMinThresholdForLeastAbundant: // s66+
                                ado.SetConfigTag(ra, valMs1ExactRqd);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (category == srch)
                    {
                        // Every database-search attribute is tagged: two require accurate mass on
                        // top of valMs1, and all the others get valMs1.
                        switch (ra)
                        {
                            case ResultAttribute.DatabaseSearch_UseScMaxDbFormulaS: // B10023+
                            case ResultAttribute.DatabaseSearch_ConversionToMsForLcSpectra: // B10036+
                                ado.SetConfigTag(ra, valMs1ExactRqd);
                                break;
                            default:
                                ado.SetConfigTag(ra, valMs1);
                                break;
                        }                        
                    }
                    else if (category == frm)
                    {
                        // Two formula-generation attributes get the level-1 plus accurate-mass
                        // expression, and every other one needs accurate mass without the level-1
                        // key.
                        switch (ra)
                        {
                            case ResultAttribute.FormulaGenerator_PreferredMeasuredPeakLimit:     // s70+
                            case ResultAttribute.FormulaGenerator_PreferredMeasuredPeaksMinimum:  // s71+
                                ado.SetConfigTag(ra, valMs1ExactOrRcExact);
                                break;
                            default:
                                ado.SetConfigTag(ra, valExactRqd);
                                break;
                        }
                    }
                    else if (category == gen)
                    {
                        // Only the listed general attributes are tagged, each group with its own
                        // expression. The rest keep whatever tag they already had.
                        switch (ra)
                        {
                            case (ResultAttribute.General_FormulaIonState):
                                ado.SetConfigTag(ra, valMorE);
                                break;
                            case (ResultAttribute.General_ChargeStateMaximum):
                            case (ResultAttribute.General_ChargeStateMinimum):
                            case (ResultAttribute.General_HomogeneityPercentage):
                            case (ResultAttribute.General_MsProcessingMode):
                                ado.SetConfigTag(ra, valAny);
                                break;
                            case (ResultAttribute.General_RetentionTimeProcessingMode):
                                ado.SetConfigTag(ra, valMs1Any);
                                break;
                            case (ResultAttribute.General_SpectralLibrarySearchSpecificLibraryFileName):
                                ado.SetConfigTag(ra, valLcOrGc);
                                break;
                            default:
                                break;
                        }                        
                    }
                    else if (category == molF)
                    {
                        // Every molecular-feature attribute shares the strictest expression.
                        ado.SetConfigTag(ra, valMs1Exact_ES_HM);
                    }
                    else if (category == purity)
                    {
                        // Reference-compound entries also need ADC data, and the extraction-signal
                        // and Bsp entries also need UV data. Every other sample-purity attribute
                        // gets valMs1Any_ES.
                        switch (ra)
                        {
                            case ResultAttribute.SamplePurity_GpeReferenceCompound:
                            case ResultAttribute.SamplePurity_GpeReferenceCompoundQuantity:
                                ado.SetConfigTag(ra, valID_ES_NonGc);
                                break;
                            case ResultAttribute.SamplePurity_PurityChromatogramExtractionSignalId:
                            case ResultAttribute.SamplePurity_PurityChromatogramExtractionSignalWavelength:
                            case ResultAttribute.SamplePurity_PurityChromatogramExtractionSignalBandwidth:
                            case ResultAttribute.SamplePurity_BspReferenceCompound:
                            case ResultAttribute.SamplePurity_BspReferenceCompoundQuantity:
                            case ResultAttribute.SamplePurity_BspReferenceRelativeRetentionTime:
                                ado.SetConfigTag(ra, valID_ES_Lc);
                                break;
                            default:
                                ado.SetConfigTag(ra, valMs1Any_ES);
                                break;
                        }
                    }
                    else if (category == tgt)
                    {
                        // Every target-screening attribute needs only not Lite and the level-1
                        // key.
                        ado.SetConfigTag(ra, valMs1Exact);
                    }

                }
            }
        }
    }
}
