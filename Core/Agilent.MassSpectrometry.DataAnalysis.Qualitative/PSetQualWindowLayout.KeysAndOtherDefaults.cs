/*
 * Names the string keys for the qualitative window-layout settings and builds default layout
 * strings for its grids and toolbars. The table defaults first ask BypassHardcodedLayouts whether
 * the feature configuration turns built-in layouts off, and return an empty string if it does.
 * Only the MS actuals grid has a real default: a SOAP-encoded grid display layout assembled from
 * literal pieces. Every other table and toolbar default shown here returns an empty string. The
 * keys are public static fields, so what a key lookup matches is each field's string value, not
 * its name.
 */
using System.Text;

using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public partial class PSetQualWindowLayout : ParameterSet, IPSetQualWindowLayout
    {
        /// <summary>
        /// Chart-pane options, one key per option for each pane: chromatogram, MS/MS spectra,
        /// spectra, view, UV, deconvolution and difference. Keep the string values stable, because
        /// a respelled key no longer equals the old string and any comparison against it fails.
        /// </summary>
        public static readonly string KeyChromOverlaid = "ChromOverlaid";
        public static readonly string KeyChromMirror = "ChromMirror";
        public static readonly string KeyChromAutoscaleBoxZoom = "ChromAutoscaleBoxZoom";
        public static readonly string KeyChromLinkedYAxis = "ChromLinkedYAxis";
        public static readonly string KeyMsMsSpectraOverlaid = "MsMsSpectraOverlaid";
        public static readonly string KeyMsMsSpectraAutoscaleBoxZoom = "MsMsSpectraAutoscaleBoxZoom";
        public static readonly string KeyMsMsSpectraLinkedYAxis = "MsMsSpectraLinkedYAxis";
        public static readonly string KeyMsMsSpectraIsotopePattern = "MsMsSpectraIsotopePattern";
        public static readonly string KeySpectraOverlaid = "SpectraOverlaid";
        public static readonly string KeySpectraAutoscaleBoxZoom = "SpectraAutoscaleBoxZoom";
        public static readonly string KeySpectraLinkedYAxis = "SpectraLinkedYAxis";
        public static readonly string KeySpectraIsotopePattern = "SpectraIsotopePattern";
        public static readonly string KeyViewOverlaid = "ViewOverlaid";
        public static readonly string KeyViewAutoscaleBoxZoom = "ViewAutoscaleBoxZoom";
        public static readonly string KeyViewLinkedYAxis = "ViewLinkedYAxis";
        public static readonly string KeyUVOverlaid = "UVOverlaid";
        public static readonly string KeyUVAutoscaleBoxZoom = "UVAutoscaleBoxZoom";
        public static readonly string KeyUVLinkedYAxis = "UVLinkedYAxis";
        public static readonly string KeyDeconOverlaid = "DeconOverlaid";
        public static readonly string KeyDeconAutoscaleBoxZoom = "DeconAutoscaleBoxZoom";
        public static readonly string KeyDeconLinkedYAxis = "DeconLinkedYAxis";
        public static readonly string KeyDeconMirrorAutoscaleBoxZoom = "DeconMirrorAutoscaleBoxZoom";
        public static readonly string KeyDifferenceAutoscaleBoxZoom = "DifferenceAutoscaleBoxZoom";
        public static readonly string KeyDifferenceLinkedYAxis = "DifferenceLinkedYAxis";

        /// <summary>
        /// Keys for the overall window arrangement, the status bar and each toolbar. Each toolbar
        /// key has a matching Default...ToolbarLayout method below.
        /// </summary>
        public static readonly string KeyWindowLayout = "WindowLayout";
        public static readonly string KeyStatusBarVisible = "StatusBarVisible";
        public static readonly string KeyMainToolbarLayout = "MainToolbarLayout";
        public static readonly string KeyChromToolbarLayout = "ChromToolbarLayout";
        public static readonly string KeySpectraToolbarLayout = "SpectraToolbarLayout";
        public static readonly string KeyViewToolbarLayout = "ViewToolbarLayout";
        public static readonly string KeyUVToolbarLayout = "UVToolbarLayout";
        public static readonly string KeyDeconToolbarLayout = "DeconToolbarLayout";
        public static readonly string KeySettingsEditorToolbarLayout = "SettingsEditorToolbarLayout";
        public static readonly string KeyTreeviewToolbarLayout = "TreeviewToolbarLayout";
        public static readonly string KeyMethodExplorerToolbarLayout = "MethodExplorerToolbarLayout";
        public static readonly string KeyRecalibrationToolbarLayout = "RecalibrationToolbarLayout";
        public static readonly string KeyFormulaCalculatorToolbarLayout = "FormulaCalculatorToolbarLayout";
        public static readonly string KeyMassCalculatorToolbarLayout = "MassCalculatorToolbarLayout";

        /// <summary>
        /// Keys for the compound windows and for the column layout of each grid. Two values below
        /// differ from their field names, so match against the string value, not the field name.
        /// </summary>
        public static readonly string KeyCpdChromWindowLayout = "CpdChromWindowLayout";
        public static readonly string KeyCpdMSSpectraWindowLayout = "CpdMSSpectraWindowLayout";
        public static readonly string KeyCpdMSMSSpectraWindowLayout = "CpdMSMSSpectraWindowLayout";
        public static readonly string KeyCpdOverAllChromWindowLayout = "CpdOverAllChromWindowLayout";
        public static readonly string KeyIntegrationTableLayout = "IntegrationTableLayout";
        public static readonly string KeyPeakTableOneLayout = "PeakTableOneLayout";
        public static readonly string KeyPeakTableTwoLayout = "PeakTableTwoLayout";
        public static readonly string KeySpectrumIdTableLayout = "SpectrumIdTableLayout";
        public static readonly string KeyMSMSDetailsTableLayout = "MSMSDetailsTableLayout";
        public static readonly string KeyFormulaCalculatorTableLayout = "FormulaCalculatorTableLayout";
        public static readonly string KeyMassCalculatorTableLayout = "MassCalculatorTableLayout";
        public static readonly string KeyCombinedCompoundTableLayout = "CombinedCompoundTableLayout";
        public static readonly string KeyCompoundIdTableLayout = "CompoundIdTableLayout";
        public static readonly string KeyCompareCompoundTableLayout = "CompareCompoundTableLayout";
        public static readonly string KeySampleInfoTableLayout = "SampleInfoTableLayout";
        public static readonly string KeyMSActualsTableLayout = "MSActualsTableLayout";
        /// <summary>
        /// This value and the digest list value on the next line leave out the "Layout" suffix
        /// their field names carry.
        /// </summary>
        public static readonly string KeySequenceMatchTableLayout = "SequenceMatchTable";
        public static readonly string KeyDigestListTableLayout = "DigestList";
        public static readonly string KeySequenceEditorMassSubsequenceTableLayout = "SequenceEditorMassSubsequenceTableLayout";
        public static readonly string KeySequenceViewerMassSubsequenceTableLayout = "SequenceViewerMassSubsequenceTableLayout";
        public static readonly string KeyRecalibrationTableLayout = "RecalibrationTableLayout";
        /// <summary>
        /// Auto-show-columns flags exist for six grids, fewer than the ten grids that have
        /// auto-size keys below.
        /// </summary>
        public static readonly string KeyCombinedCompoundAutoShowColumns = "CombinedCompoundAutoShowColumns";
        public static readonly string KeyCompoundIdAutoShowColumns = "CompoundIdAutoShowColumns";
        public static readonly string KeySpectrumIdAutoShowColumns = "SpectrumIdAutoShowColumns";
        public static readonly string KeyIntegrationAutoShowColumns = "IntegrationAutoShowColumns";
        public static readonly string KeyPeakListOneAutoShowColumns = "PeakListOneAutoShowColumns";
        public static readonly string KeyPeakListTwoAutoShowColumns = "PeakListTwoAutoShowColumns";
        /// <summary>
        /// Auto-size-columns flags for ten grids. The sample information key here spells out
        /// "SampleInformation", while the table layout key above uses "SampleInfo".
        /// </summary>
        public static readonly string KeyCombinedCompoundAutoSizeColumns = "CombinedCompoundAutoSizeColumns";
        public static readonly string KeyCompoundIdAutoSizeColumns = "CompoundIdAutoSizeColumns";
        public static readonly string KeySpectrumIdAutoSizeColumns = "SpectrumIdAutoSizeColumns";
        public static readonly string KeySampleInformationAutoSizeColumns = "SampleInformationAutoSizeColumns";
        public static readonly string KeyIntegrationAutoSizeColumns = "IntegrationAutoSizeColumns";
        public static readonly string KeyPeakListOneAutoSizeColumns = "PeakListOneAutoSizeColumns";
        public static readonly string KeyPeakListTwoAutoSizeColumns = "PeakListTwoAutoSizeColumns";
        public static readonly string KeyMsActualsAutoSizeColumns = "MsActualsAutoSizeColumns";
        public static readonly string KeyMsMsFormulaDetailsAutoSizeColumns = "MsMsFormulaDetailsAutoSizeColumns";
        public static readonly string KeyDigestListAutoSizeColumns = "DigestListAutoSizeColumns";

        /// <summary>
        /// Returns the default MS actuals grid layout, or an empty string when
        /// BypassHardcodedLayouts is true. The layout is one band keyed "Actuals" with six columns:
        /// DisplayName, DataValue (hidden), DisplayValue (width 86), Unit (width 85), Category, and
        /// DisplayEffectType (hidden). The band's scroll tip shows the Category field.
        /// </summary>
        private string DefaultMSActualsTableLayout()
        {
            // The bypass is checked before any text is built. When the configuration turns
            // built-in layouts off, callers get the same empty string that the methods without a
            // layout return.
            if (BypassHardcodedLayouts())
                return string.Empty;

            // Any changes to this default table format require corresponding
            // process of testing and re-hard coding values for maintenance release purpose.
            StringBuilder sb = new StringBuilder(string.Empty);
            // The XML is split across three Append calls and joined with no separator. The pieces
            // must stay in this order, and each break must stay between two tags; the first piece
            // stops inside the sixth column, after its Hidden flag. Objects carry id="ref-N" and
            // are referenced by href="#ref-N". For example, band ref-8 points to columns ref-12
            // and sort list ref-13, and each column points to an appearance holder and a header.
            // Renumbering an id therefore means updating every href to it, and the
            // ColumnsCollection Count of 6 must match its six entries.
            sb.Append("<SOAP-ENV:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:SOAP-ENC=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:clr=\"http://schemas.microsoft.com/soap/encoding/clr/1.0\" SOAP-ENV:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"> <SOAP-ENV:Body> <a1:UltraGridDisplayLayout id=\"ref-1\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <_x0030_ href=\"#ref-4\"/> <Override href=\"#ref-5\"/> <Bands href=\"#ref-6\"/> <ScrollBounds>0</ScrollBounds> </a1:UltraGridDisplayLayout> <a2:AppearanceHolder id=\"ref-4\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-7\"/> </a2:AppearanceHolder> <a1:UltraGridOverride id=\"ref-5\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <AllowAddNew>2</AllowAddNew> <AllowDelete>2</AllowDelete> <AllowUpdate>2</AllowUpdate> <BorderStyleHeader>6</BorderStyleHeader> <CellClickAction>2</CellClickAction> <HeaderClickAction>3</HeaderClickAction> <SelectTypeCell>1</SelectTypeCell> <SelectTypeCol>1</SelectTypeCol> <AllowRowFiltering>2</AllowRowFiltering> <AllowRowSummaries>2</AllowRowSummaries> <HeaderStyle>3</HeaderStyle> <RowSelectorStyle>3</RowSelectorStyle> </a1:UltraGridOverride> <a1:BandsCollection id=\"ref-6\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Count>1</Count> <_x0030_ href=\"#ref-8\"/> </a1:BandsCollection> <a2:Appearance id=\"ref-7\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Cursor xsi:type=\"a3:CursorWrapper\" xmlns:a3=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Shared.Serialization/Infragistics2.Shared.v7.1\"> <objectValue xsi:type=\"xsd:int\">1</objectValue> </Cursor> <Id>0</Id> </a2:Appearance> <a1:UltraGridBand id=\"ref-8\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Key id=\"ref-10\">Actuals</Key> <ScrollTipField id=\"ref-11\">Category</ScrollTipField> <Columns href=\"#ref-12\"/> <SortedCols href=\"#ref-13\"/> </a1:UltraGridBand> <a1:ColumnsCollection id=\"ref-12\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Count>6</Count> <_x0030_ href=\"#ref-14\"/> <_x0031_ href=\"#ref-15\"/> <_x0032_ href=\"#ref-16\"/> <_x0033_ href=\"#ref-17\"/> <_x0034_ href=\"#ref-18\"/> <_x0035_ href=\"#ref-19\"/> </a1:ColumnsCollection> <a1:SortedColumnsCollection id=\"ref-13\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Count>2</Count> <_x0030_ href=\"#ref-20\"/> <_x0031_ href=\"#ref-21\"/> </a1:SortedColumnsCollection> <a1:UltraGridColumn id=\"ref-14\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-22\"/> <Header href=\"#ref-23\"/> <Key id=\"ref-24\">DisplayName</Key> <IsBound>true</IsBound> </a1:UltraGridColumn> <a1:UltraGridColumn id=\"ref-15\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-25\"/> <Header href=\"#ref-26\"/> <Hidden>true</Hidden> <Key id=\"ref-27\">DataValue</Key> <IsBound>true</IsBound> </a1:UltraGridColumn> <a1:UltraGridColumn id=\"ref-16\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-28\"/> <Header href=\"#ref-29\"/> <Key id=\"ref-30\">DisplayValue</Key> <Width>86</Width> <IsBound>true</IsBound> </a1:UltraGridColumn> <a1:UltraGridColumn id=\"ref-17\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-31\"/> <Header href=\"#ref-32\"/> <Key id=\"ref-33\">Unit</Key> <Width>85</Width> <IsBound>true</IsBound> </a1:UltraGridColumn> <a1:UltraGridColumn id=\"ref-18\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-34\"/> <Header href=\"#ref-35\"/> <Key id=\"ref-36\">Category</Key> <IsBound>true</IsBound> </a1:UltraGridColumn> <a1:UltraGridColumn id=\"ref-19\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-37\"/> <Header href=\"#ref-38\"/> <Hidden>true</Hidden>");
            // Finishes the sixth column (DisplayEffectType) and opens sorted-column entry ref-20,
            // whose body starts the next piece.
            sb.Append("<Key id=\"ref-39\">DisplayEffectType</Key> <IsBound>true</IsBound> </a1:UltraGridColumn> <a1:SerializedColumnID id=\"ref-20\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> ");
            // Sorting: ref-20 points to key ref-36 (Category, relative index 4) and ref-21 to key
            // ref-24 (DisplayName, relative index 0). Both use the same sort indicator, so rows
            // sort by Category and then by name, and the SortedColumnsCollection Count of 2
            // matches. Header visible positions are Category 0, Name 1, hidden DataValue 2, Value
            // 3, Unit 4 and hidden DisplayEffectType 5, so Category shows first although it is the
            // fifth column. Every column's appearance holder points to the single shared
            // appearance ref-40, so changing its text alignment changes every column.
            sb.Append("<Key href=\"#ref-36\"/> <RelativeIndex>4</RelativeIndex> <Bound>true</Bound> <SortIndicator>1</SortIndicator> <IsGroupByColumn>false</IsGroupByColumn> </a1:SerializedColumnID> <a1:SerializedColumnID id=\"ref-21\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Key href=\"#ref-24\"/> <RelativeIndex>0</RelativeIndex> <Bound>true</Bound> <SortIndicator>1</SortIndicator> <IsGroupByColumn>false</IsGroupByColumn> </a1:SerializedColumnID> <a2:AppearanceHolder id=\"ref-22\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-40\"/> </a2:AppearanceHolder> <a1:ColumnHeader id=\"ref-23\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Caption id=\"ref-41\">Name</Caption> <VisiblePosition>1</VisiblePosition> <ToolTipText id=\"ref-42\">Name of the value</ToolTipText> </a1:ColumnHeader> <a2:AppearanceHolder id=\"ref-25\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-40\"/> </a2:AppearanceHolder> <a1:ColumnHeader id=\"ref-26\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <VisiblePosition>2</VisiblePosition> </a1:ColumnHeader> <a2:AppearanceHolder id=\"ref-28\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-40\"/> </a2:AppearanceHolder> <a1:ColumnHeader id=\"ref-29\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Caption id=\"ref-43\">Value</Caption> <VisiblePosition>3</VisiblePosition> <ToolTipText id=\"ref-44\">The value</ToolTipText> </a1:ColumnHeader> <a2:AppearanceHolder id=\"ref-31\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-40\"/> </a2:AppearanceHolder> <a1:ColumnHeader id=\"ref-32\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <VisiblePosition>4</VisiblePosition> <ToolTipText id=\"ref-45\">The Units corresponding to the value</ToolTipText> </a1:ColumnHeader> <a2:AppearanceHolder id=\"ref-34\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-40\"/> </a2:AppearanceHolder> <a1:ColumnHeader id=\"ref-35\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <VisiblePosition>0</VisiblePosition> <ToolTipText id=\"ref-46\">Category of the value</ToolTipText> </a1:ColumnHeader> <a2:AppearanceHolder id=\"ref-37\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-40\"/> </a2:AppearanceHolder> <a1:ColumnHeader id=\"ref-38\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <VisiblePosition>5</VisiblePosition> </a1:ColumnHeader> <a2:Appearance id=\"ref-40\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <TextHAlign>3</TextHAlign> <Id>0</Id> </a2:Appearance> </SOAP-ENV:Body> </SOAP-ENV:Envelope>");
            return sb.ToString();
        }

        /// <summary>
        /// Returns an empty string on both paths: after the bypass check, and otherwise because
        /// nothing is appended to the builder. The digest, mass subsequence and recalibration table
        /// defaults below behave the same way.
        /// </summary>
        private string DefaultSequenceMatchTableLayout()
        {
            if (BypassHardcodedLayouts())
                return string.Empty;

            // The builder starts empty and receives no text, so ToString yields an empty string.
            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        private string DefaultDigestTableLayout()
        {
            if (BypassHardcodedLayouts())
                return string.Empty;

            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }
        private string DefaultMassSubsequenceTableLayout()
        {
            if (BypassHardcodedLayouts())
                return string.Empty;

            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        private string DefaultRecalibrationTableLayout()
        {
            if (BypassHardcodedLayouts())
                return string.Empty;

            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        /// <summary>
        /// Unlike the table defaults, the toolbar defaults skip BypassHardcodedLayouts. Each
        /// returns its builder's empty contents, so the result is an empty string whatever the
        /// feature configuration says.
        /// </summary>
        private string DefaultMainToolbarLayout()
        {
            // Any changes to this default toolbar layout require corresponding
            // process of testing and re-hard coding values for maintenance release purpose.
            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        private string DefaultChromToolbarLayout()
        {
            // Any changes to this default toolbar layout require corresponding
            // process of testing and re-hard coding values for maintenance release purpose.
            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        private string DefaultSpectraToolbarLayout()
        {
            // Any changes to this default toolbar layout require corresponding
            // process of testing and re-hard coding values for maintenance release purpose.
            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        private string DefaultViewToolbarLayout()
        {
            // Any changes to this default toolbar layout require corresponding
            // process of testing and re-hard coding values for maintenance release purpose.
            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        private string DefaultUVToolbarLayout()
        {
            // Any changes to this default toolbar layout require corresponding
            // process of testing and re-hard coding values for maintenance release purpose.
            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        private string DefaultDeconToolbarLayout()
        {
            // Any changes to this default toolbar layout require corresponding
            // process of testing and re-hard coding values for maintenance release purpose.
            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        private string DefaultSettingsEditorToolbarLayout()
        {
            // Any changes to this default toolbar layout require corresponding
            // process of testing and re-hard coding values for maintenance release purpose.
            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        private string DefaultTreeviewToolbarLayout()
        {
            // Any changes to this default toolbar layout require corresponding
            // process of testing and re-hard coding values for maintenance release purpose.
            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        private string DefaultMethodExplorerToolbarLayout()
        {
            // Any changes to this default toolbar layout require corresponding
            // process of testing and re-hard coding values for maintenance release purpose.
            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        private string DefaultRecalibrationToolbarLayout()
        {
            // Any changes to this default toolbar layout require corresponding
            // process of testing and re-hard coding values for maintenance release purpose.
            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        private string DefaultFormulaCalculatorToolbarLayout()
        {
            // Any changes to this default toolbar layout require corresponding
            // process of testing and re-hard coding values for maintenance release purpose.
            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        private string DefaultMassCalculatorToolbarLayout()
        {
            // Any changes to this default toolbar layout require corresponding
            // process of testing and re-hard coding values for maintenance release purpose.
            StringBuilder sb = new StringBuilder(string.Empty);
            return sb.ToString();
        }

        // The main window and two compound tables have no built-in layout: they keep the
        // arrangement their designer gives them, as every layout does when the configuration
        // turns the built-in layouts off.
        private string DefaultWindowLayout()
        {
            return string.Empty;
        }

        private string DefaultCombinedCompoundTableLayout()
        {
            return string.Empty;
        }

        private string DefaultCompareCompoundTableLayout()
        {
            return string.Empty;
        }

        /// <summary>
        /// True only when the feature configuration both contains the DisableShowAllWindows key and
        /// reports it applicable. If the key is absent, or present but not applicable, the table
        /// defaults above build their layouts as usual.
        /// </summary>
        private bool BypassHardcodedLayouts()
        {
            // The && short-circuits, so IsApplicable is called only for a key that Contains has
            // already found.
            return AppFeatureConfig.Configuration.Contains(QualFeatureConfig.Key_DisableShowAllWindows) &&
                   AppFeatureConfig.Configuration.IsApplicable(QualFeatureConfig.Key_DisableShowAllWindows);
        }

    }
}
