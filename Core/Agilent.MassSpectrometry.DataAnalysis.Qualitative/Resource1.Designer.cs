namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative {
    /// <summary>
    ///   A strongly-typed resource class for the texts and images of the qualitative tables, export panels and
    ///   settings controls; the QualTableStrings display texts are read from the same resource set.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource1 {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource1() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Agilent.MassSpectrometry.DataAnalysis.Qualitative.Resource1", typeof(Resource1).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All compounds.
        /// </summary>
        internal static string AllCpds {
            get {
                return ResourceManager.GetString("AllCpds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All results.
        /// </summary>
        internal static string AllRes {
            get {
                return ResourceManager.GetString("AllRes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All spectra.
        /// </summary>
        internal static string AllSpec {
            get {
                return ResourceManager.GetString("AllSpec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At the location of the data file.
        /// </summary>
        internal static string AtDataFileLoc {
            get {
                return ResourceManager.GetString("AtDataFileLoc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At a specified location.
        /// </summary>
        internal static string AtSpecLoc {
            get {
                return ResourceManager.GetString("AtSpecLoc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto-generate file names.
        /// </summary>
        internal static string AutoGenerate {
            get {
                return ResourceManager.GetString("AutoGenerate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the folder to save to..
        /// </summary>
        internal static string BaseExportUI_SaveTo {
            get {
                return ResourceManager.GetString("BaseExportUI_SaveTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap change {
            get {
                object obj = ResourceManager.GetObject("change", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unused.
        /// </summary>
        internal static string ChargeStateTable_Unused {
            get {
                return ResourceManager.GetString("ChargeStateTable_Unused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        internal static string Column_Category {
            get {
                return ResourceManager.GetString("Column_Category", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column Name.
        /// </summary>
        internal static string Column_ColumnName {
            get {
                return ResourceManager.GetString("Column_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string Column_Description {
            get {
                return ResourceManager.GetString("Column_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected.
        /// </summary>
        internal static string Column_Selected {
            get {
                return ResourceManager.GetString("Column_Selected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to , .
        /// </summary>
        internal static string Comma {
            get {
                return ResourceManager.GetString("Comma", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DELETE {
            get {
                object obj = ResourceManager.GetObject("DELETE", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The destination path is empty..
        /// </summary>
        internal static string DestPathIsEmpty {
            get {
                return ResourceManager.GetString("DestPathIsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap downarrow {
            get {
                object obj = ResourceManager.GetObject("downarrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The peak list has invalid entries..
        /// </summary>
        internal static string EditSpectrumPeakListTable_InvalidEntries {
            get {
                return ResourceManager.GetString("EditSpectrumPeakListTable_InvalidEntries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid formula: {0}.
        /// </summary>
        internal static string EditSpectrumPeakListTable_InvalidFormula {
            get {
                return ResourceManager.GetString("EditSpectrumPeakListTable_InvalidFormula", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid ion type: {0}.
        /// </summary>
        internal static string EditSpectrumPeakListTable_InvalidIonType {
            get {
                return ResourceManager.GetString("EditSpectrumPeakListTable_InvalidIonType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid ion species: {0}.
        /// </summary>
        internal static string EditSpectrumPeakListTable_InvalidSpecies {
            get {
                return ResourceManager.GetString("EditSpectrumPeakListTable_InvalidSpecies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This row has invalid entries..
        /// </summary>
        internal static string EditSpectrumPeakListTable_RowError {
            get {
                return ResourceManager.GetString("EditSpectrumPeakListTable_RowError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Original value: empty.
        /// </summary>
        internal static string Empty {
            get {
                return ResourceManager.GetString("Empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entire data file.
        /// </summary>
        internal static string EntireDataFile {
            get {
                return ResourceManager.GetString("EntireDataFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Most abundant m/z.
        /// </summary>
        internal static string ExportAbundanceMZ {
            get {
                return ResourceManager.GetString("ExportAbundanceMZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export contents.
        /// </summary>
        internal static string ExportContents {
            get {
                return ResourceManager.GetString("ExportContents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export destination.
        /// </summary>
        internal static string ExportDest {
            get {
                return ResourceManager.GetString("ExportDest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monoisotopic m/z.
        /// </summary>
        internal static string ExportMonoisotopicMZ {
            get {
                return ResourceManager.GetString("ExportMonoisotopicMZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Original value: .
        /// </summary>
        internal static string ExportSelectionUI_ValueChanged {
            get {
                return ResourceManager.GetString("ExportSelectionUI_ValueChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Original value: no format.
        /// </summary>
        internal static string ExportSelectionUI_ValueChangedNoFormat {
            get {
                return ResourceManager.GetString("ExportSelectionUI_ValueChangedNoFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export to.
        /// </summary>
        internal static string ExportTo {
            get {
                return ResourceManager.GetString("ExportTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ascending.
        /// </summary>
        internal static string ExtendedOptionsControl_Ascending {
            get {
                return ResourceManager.GetString("ExtendedOptionsControl_Ascending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Descending.
        /// </summary>
        internal static string ExtendedOptionsControl_Descending {
            get {
                return ResourceManager.GetString("ExtendedOptionsControl_Descending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extracted spectra.
        /// </summary>
        internal static string ExtractedSpectra {
            get {
                return ResourceManager.GetString("ExtractedSpectra", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Existing files.
        /// </summary>
        internal static string GrpBoxOverwrite {
            get {
                return ResourceManager.GetString("GrpBoxOverwrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Highest abundance charge state.
        /// </summary>
        internal static string HighestAbundanceCS {
            get {
                return ResourceManager.GetString("HighestAbundanceCS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Highlighted results.
        /// </summary>
        internal static string HighlightedRes {
            get {
                return ResourceManager.GetString("HighlightedRes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Highlighted spectra.
        /// </summary>
        internal static string HighSpectra {
            get {
                return ResourceManager.GetString("HighSpectra", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid report destination: {0}.
        /// </summary>
        internal static string InvalidRptDest {
            get {
                return ResourceManager.GetString("InvalidRptDest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ionization type.
        /// </summary>
        internal static string IonizationType {
            get {
                return ResourceManager.GetString("IonizationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move down.
        /// </summary>
        internal static string MoveDown {
            get {
                return ResourceManager.GetString("MoveDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move up.
        /// </summary>
        internal static string MoveUp {
            get {
                return ResourceManager.GetString("MoveUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Original value: not empty.
        /// </summary>
        internal static string NonEmpty {
            get {
                return ResourceManager.GetString("NonEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One export file per data file.
        /// </summary>
        internal static string OneExportFile {
            get {
                return ResourceManager.GetString("OneExportFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open file.
        /// </summary>
        internal static string OpenFile {
            get {
                return ResourceManager.GetString("OpenFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite.
        /// </summary>
        internal static string Overwrite {
            get {
                return ResourceManager.GetString("Overwrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prioritize charge states.
        /// </summary>
        internal static string PrioritizeCS {
            get {
                return ResourceManager.GetString("PrioritizeCS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No data.
        /// </summary>
        internal static string QualTableStrings_NoData {
            get {
                return ResourceManager.GetString("QualTableStrings_NoData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checked.
        /// </summary>
        internal static string QualUIConfigControl_Checked {
            get {
                return ResourceManager.GetString("QualUIConfigControl_Checked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mass accuracy.
        /// </summary>
        internal static string QualUIConfigControl_MassAccuracy {
            get {
                return ResourceManager.GetString("QualUIConfigControl_MassAccuracy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changes take effect the next time the program starts..
        /// </summary>
        internal static string QualUIConfigControl_Message {
            get {
                return ResourceManager.GetString("QualUIConfigControl_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MS levels.
        /// </summary>
        internal static string QualUIConfigControl_MSLevels {
            get {
                return ResourceManager.GetString("QualUIConfigControl_MSLevels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non-MS detectors.
        /// </summary>
        internal static string QualUIConfigControl_NonMSDetectors {
            get {
                return ResourceManager.GetString("QualUIConfigControl_NonMSDetectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optional software features.
        /// </summary>
        internal static string QualUIConfigControl_OptionalSoftwareFeatures {
            get {
                return ResourceManager.GetString("QualUIConfigControl_OptionalSoftwareFeatures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        internal static string QualUIConfigControl_Other {
            get {
                return ResourceManager.GetString("QualUIConfigControl_Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Separation types.
        /// </summary>
        internal static string QualUIConfigControl_SeparationTypes {
            get {
                return ResourceManager.GetString("QualUIConfigControl_SeparationTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unchecked.
        /// </summary>
        internal static string QualUIConfigControl_Unchecked {
            get {
                return ResourceManager.GetString("QualUIConfigControl_Unchecked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove all.
        /// </summary>
        internal static string RemoveAll {
            get {
                return ResourceManager.GetString("RemoveAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap removeallarrow {
            get {
                object obj = ResourceManager.GetObject("removeallarrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove highlighted.
        /// </summary>
        internal static string RemoveHighlighted {
            get {
                return ResourceManager.GetString("RemoveHighlighted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Actions to run.
        /// </summary>
        internal static string ScriptSelectionControl_ActionsToRun {
            get {
                return ResourceManager.GetString("ScriptSelectionControl_ActionsToRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available actions.
        /// </summary>
        internal static string ScriptSelectionControl_AvailableActions {
            get {
                return ResourceManager.GetString("ScriptSelectionControl_AvailableActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected actions differ from the original value..
        /// </summary>
        internal static string ScriptSelectionControl_ValueChanged {
            get {
                return ResourceManager.GetString("ScriptSelectionControl_ValueChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select at least one data file..
        /// </summary>
        internal static string SelectCompareDataFiles_NotEmpty {
            get {
                return ResourceManager.GetString("SelectCompareDataFiles_NotEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a reference data file and at least one sample data file..
        /// </summary>
        internal static string SelectCompareDataFiles_RefAndSampleNotEmpty {
            get {
                return ResourceManager.GetString("SelectCompareDataFiles_RefAndSampleNotEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save As.
        /// </summary>
        internal static string str_SaveAs {
            get {
                return ResourceManager.GetString("str_SaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;{0}&quot;.
        /// </summary>
        internal static string String_FormatTextInQuotes {
            get {
                return ResourceManager.GetString("String_FormatTextInQuotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compound Columns.
        /// </summary>
        internal static string Title_CompoundColumns {
            get {
                return ResourceManager.GetString("Title_CompoundColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap uparrow {
            get {
                object obj = ResourceManager.GetObject("uparrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Original value was {0}.
        /// </summary>
        internal static string ValueChangedOriginalValueWas {
            get {
                return ResourceManager.GetString("ValueChangedOriginalValueWas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Value&gt;{0}&lt;/Value&gt;.
        /// </summary>
        internal static string XML_ColumnDataTerminator {
            get {
                return ResourceManager.GetString("XML_ColumnDataTerminator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Name&gt;{0}&lt;/Name&gt;.
        /// </summary>
        internal static string XML_ColumnNameTerminator {
            get {
                return ResourceManager.GetString("XML_ColumnNameTerminator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;{0}&gt;.
        /// </summary>
        internal static string XML_Element {
            get {
                return ResourceManager.GetString("XML_Element", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;/{0}&gt;.
        /// </summary>
        internal static string XML_ElementTerminator {
            get {
                return ResourceManager.GetString("XML_ElementTerminator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;?xml version=&quot;1.0&quot; encoding=&quot;utf-8&quot;?&gt;.
        /// </summary>
        internal static string XML_FirstLine {
            get {
                return ResourceManager.GetString("XML_FirstLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Title&gt;{0}&lt;/Title&gt;.
        /// </summary>
        internal static string XML_TitleValueTerminator {
            get {
                return ResourceManager.GetString("XML_TitleValueTerminator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cell.
        /// </summary>
        internal static string XMLString_Cell {
            get {
                return ResourceManager.GetString("XMLString_Cell", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Row.
        /// </summary>
        internal static string XMLString_Row {
            get {
                return ResourceManager.GetString("XMLString_Row", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        internal static string XMLString_Table {
            get {
                return ResourceManager.GetString("XMLString_Table", resourceCulture);
            }
        }
    }
}
