/*
 * Extends the CoreDATable grid into a qualitative results table: it registers named cell
 * appearances, colours bands, builds header captions and tooltips, styles and launches URL
 * columns, shows or hides empty columns, and keeps several saved grid layouts keyed by a usage
 * key. ColKeyTranslator adds an entity suffix to column keys and SimplifiedColKey strips it, which
 * lets per-entity columns map back to ResultAttribute names, URL settings and export names. The
 * explicit IUIUpdateDisplay members forward to protected virtual V-methods and raise the backing
 * events through the On... methods. Call order matters: InitializeAppearances must run before
 * SetColumn_Formats looks up its appearances, InitializeUrlDictionary before UpdateUrlKeyValues,
 * and m_LastLayout must hold a stream before LoadCurrentLayoutFromPSet runs. Grid events are
 * switched off through EnableAllEvents(false) around layout work and switched back on in finally
 * blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;
using System.IO;

using Agilent.MassSpectrometry.DataAnalysis;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;

using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	// qual version of core
    public class QualTable : CoreDATable, IUIUpdateDisplay
	{
        // splitter region constants
        protected const int COMPARE_SPLITTER_REGION = 0;
        /// <summary>
        /// ColKeyTranslator hands these out by entity: Comparison gets 0, Reference 1 and Sample 2.
        /// A None translator also reports 0, because its constructor leaves the field at its
        /// default, so it shares the comparison region value unless SplitterRegion is set later.
        /// </summary>
        protected const int REFERENCE_SPLITTER_REGION = 1;
        protected const int SAMPLE_SPLITTER_REGION = 2;

        /// <summary>
        /// Each string is both the key used to add an appearance to the grid layout's Appearances
        /// collection and the key used to look it up later, so every name must be unique within
        /// that collection.
        /// </summary>
        protected const string APPEARANCE_CELL_WARNING = "APPEARANCE_CELL_WARNING";
        protected const string APPEARANCE_CELL_WARNINGSELECTION = "APPEARANCE_CELL_WARNINGSELECTION";
        protected const string APPEARANCE_CELL_PURITYPASS = "APPEARANCE_CELL_PURITYPASS";
        protected const string APPEARANCE_CELL_PURITYFAIL = "APPEARANCE_CELL_PURITYFAIL";
        protected const string APPEARANCE_CELL_PURITYCANTMEASURE = "APPEARANCE_CELL_PURITYCANTMEASURE";
        protected const string APPEARANCE_CELL_PURITYPASSSELECTED = "APPEARANCE_CELL_PURITYPASSSELECTED";
        protected const string APPEARANCE_CELL_PURITYFAILSELECTED = "APPEARANCE_CELL_PURITYFAILSELECTED";
        protected const string APPEARANCE_CELL_PURITYCANTMEASURESELECTED = "APPEARANCE_CELL_PURITYCANTMEASURESELECTED";

        /// <summary>
        /// The two matched-none appearances differ mainly in alignment: CA centres its text and
        /// SetColumn_Formats gives it to bool columns, while RA right-aligns and goes to every
        /// other column that is not already ellipsis-trimmed.
        /// </summary>
        protected const string APPEARANCE_CELL_MATCHED_NONE_CA = "APPEARANCE_CELL_MATCHED_NONE_CA";
        protected const string APPEARANCE_CELL_MATCHED_NONE_RA = "APPEARANCE_CELL_MATCHED_NONE_RA";

        /// <summary>
        /// Each FBF state comes as a plain and a selected pair; the selected one keeps the system
        /// highlight background and shows the state colour as its text colour.
        /// </summary>
        protected const string APPEARANCE_CELL_FBF_PASS = "APPEARANCE_CELL_FBF_PASS";
        protected const string APPEARANCE_CELL_FBF_INFO = "APPEARANCE_CELL_FBF_INFO";
        protected const string APPEARANCE_CELL_FBF_WARN = "APPEARANCE_CELL_FBF_WARN";
        protected const string APPEARANCE_CELL_FBF_FAIL = "APPEARANCE_CELL_FBF_FAIL";
        protected const string APPEARANCE_CELL_FBF_PASSSELECTED = "APPEARANCE_CELL_FBF_PASSSELECTED";
        protected const string APPEARANCE_CELL_FBF_INFOSELECTED = "APPEARANCE_CELL_FBF_INFOSELECTED";
        protected const string APPEARANCE_CELL_FBF_WARNSELECTED = "APPEARANCE_CELL_FBF_WARNSELECTED";
        protected const string APPEARANCE_CELL_FBF_FAILSELECTED = "APPEARANCE_CELL_FBF_FAILSELECTED";

        /// <summary>
        /// The same table name forms the child part of two preset band keys in SetBand_Formats.
        /// </summary>
        protected const string FRAGMENTION_TABLE = "ChromPeakInfoPerFragIon";

        #region Events
        // define event signatures

        protected event UIUpdateContextMenuEventHandler m_ShowContextMenuEvent;
        /// <summary>
        /// Each backing event is exposed only through an explicit IUIUpdateDisplay event accessor
        /// further down and is raised by the matching protected On... method with this control as
        /// sender.
        /// </summary>
        protected event UIUpdateHighlightPeaksEventHandler m_HighlightPeaksEvent;
        protected event UIUpdateHighlightEventHandler m_ChangeHighlightEvent;
        protected event UIUpdateHighlightManyEventHandler m_ChangeHighlightManyEvent;
        protected event UIUpdateMarkEventHandler m_ChangeMarkEvent;
        protected event UIUpdateDeleteEventHandler m_DeleteEvent;

        #endregion

        #region control data
        /// <summary>
        /// When false, the VTableLayout property defers to the base class and the layout methods
        /// skip the per-key parameter set, using only m_LastLayout. This class does not assign it,
        /// so it stays false unless a subclass sets it.
        /// </summary>
        protected bool m_SupportMultipleLayouts;
        #endregion

        /// <summary>
        /// Keys are combined column keys registered by InitializeUrlDictionary; values start empty
        /// and become abbreviated names in UpdateUrlKeyValues. A column is treated as a URL column
        /// when its key matches either a key or a value in this dictionary.
        /// </summary>
        protected Dictionary<string, string> m_dictAbrvKeys = new Dictionary<string, string>();
        /// <summary>
        /// Holds one string parameter per layout usage key, each value being a serialized grid
        /// layout. The VTableLayout getter writes this whole set out as XML and the setter reads it
        /// back.
        /// </summary>
        protected PSetDynamicStrings m_LayoutPSet = new PSetDynamicStrings();
        /// <summary>
        /// A single shared editor instance, set up in the constructor, is attached to the
        /// UserResponse column of each band that has one.
        /// </summary>
        protected UltraCheckEditor m_UltraCheckEditorStandard = new UltraCheckEditor();

        /// <summary>
        /// Chooses which suffix and splitter region a ColKeyTranslator applies; None stands for
        /// plain, unsuffixed column keys.
        /// </summary>
        protected enum ColEntity
        {
            None,
            Comparison,
            Reference,
            Sample,
        }

        /// <summary>
        /// Maps a column entity to the key suffix and splitter region used for that entity's
        /// columns. For ColEntity.None the suffix stays empty and the splitter region stays 0.
        /// </summary>
        protected class ColKeyTranslator
        {
            /// <summary>
            /// Any entity other than the three named ones leaves the suffix empty and the splitter
            /// region at 0, which is how the None translator gets plain keys.
            /// </summary>
            public ColKeyTranslator(QualTable.ColEntity cpdEntity)
            {
                this.m_colEntity = cpdEntity;

                if (this.m_colEntity == ColEntity.Comparison)
                {
                    this.m_suffix = "__Comparison";
                    this.m_splitterRegion = COMPARE_SPLITTER_REGION;
                }
                else if (this.m_colEntity == ColEntity.Reference)
                {
                    this.m_suffix = "__Reference";
                    this.m_splitterRegion = REFERENCE_SPLITTER_REGION;
                }
                else if (this.m_colEntity == ColEntity.Sample)
                {
                    this.m_suffix = "__Sample";
                    this.m_splitterRegion = SAMPLE_SPLITTER_REGION;
                }
            }

            public ColEntity ColEntity
            {
                get
                {
                    return m_colEntity;
                }
            }

            /// <summary>
            /// The setter lets a caller replace the region the constructor chose; since the
            /// translators are shared, the change shows for every column tagged with that
            /// translator.
            /// </summary>
            public int SplitterRegion
            {
                get
                {
                    return m_splitterRegion;
                }
                set
                {
                    m_splitterRegion = value;
                }
            }

            /// <summary>
            /// The constructor does not set this, so it stays null until a caller assigns it.
            /// </summary>
            public IResultAttributeDefinitions ResultAttributeDefinitions
            {
                get
                {
                    return m_resultAttributeDefinitions;
                }
                set
                {
                    m_resultAttributeDefinitions = value;
                }
            }

            /// <summary>
            /// The None translator has an empty suffix, so its combined key is just the attribute
            /// name.
            /// </summary>
            public string CombinedColKey(ResultAttribute attribute)
            {
                // Example: ResultAttribute.Formula with the Reference translator gives
                // "Formula__Reference", and with the None translator just "Formula".
                return attribute.ToString() + m_suffix;
            }

            /// <summary>
            /// Strips the entity suffix that CombinedColKey appends, so a per-entity column can be
            /// matched against enum names and settings keys.
            /// </summary>
            public static string SimplifiedColKey(string key)
            {
                var simpleKey = key;
                try
                {
                    // The search needs an index above zero, so a key that starts with "__" or has
                    // no "__" comes back unchanged. Example: "Formula__Sample" gives "Formula".
                    var suffxOffset = key.IndexOf("__");
                    if (suffxOffset > 0)
                    {
                        // Only the first "__" counts, so a key such as "A__B__Sample" comes back
                        // as "A", not "A__B".
                        simpleKey = key.Substring(0, suffxOffset);
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                return simpleKey;
            }


            private ColEntity m_colEntity;
            private int m_splitterRegion;
            private IResultAttributeDefinitions m_resultAttributeDefinitions;
            /// <summary>
            /// Starts empty so that the None translator, whose constructor assigns nothing, appends
            /// no suffix at all.
            /// </summary>
            private string m_suffix = string.Empty;

        }

        /// <summary>
        /// Adds to the base column tag a category, which VHideColumnsByCategory compares against,
        /// and the translator of the column's entity.
        /// </summary>
        protected class QualColumnTag : CoreColumnTag
        {
            public string Category
            {
                get
                {
                    return m_Category;
                }
                set
                {
                    m_Category = value;
                }
            }

            public ColKeyTranslator ColKeyTranslator
            {
                get
                {
                    return m_colKeyTranslator;
                }
                set
                {
                    m_colKeyTranslator = value;
                }
            }

            private string m_Category;
            private ColKeyTranslator m_colKeyTranslator;
        }

        /// <summary>
        /// One translator per entity, shared by every column and by the URL dictionary; a column
        /// tagged in SetColumn_Formats holds this same None instance, not a copy, so setting a
        /// property on it affects all such columns.
        /// </summary>
        protected ColKeyTranslator m_KeyTranslator_None = new ColKeyTranslator(ColEntity.None);
        protected ColKeyTranslator m_KeyTranslator_Compar = new ColKeyTranslator(ColEntity.Comparison);
        protected ColKeyTranslator m_KeyTranslator_Ref = new ColKeyTranslator(ColEntity.Reference);
        protected ColKeyTranslator m_KeyTranslator_Samp = new ColKeyTranslator(ColEntity.Sample);

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public QualTable()
            : base()
        {
            // Name is read once here, so renaming the control later does not change the usage key
            // of the layout set.
            this.m_LayoutPSet.UsageKey = this.Name;
            // The layout set is marked as not reportable, so it is kept out of reports.
            this.m_LayoutPSet.IsReportable = false; // QUALUI-1078

            // The editor shows no caption, is five pixels wide and draws the standard radio-button
            // glyph without OS themes.
            this.m_UltraCheckEditorStandard.Text = string.Empty;
            this.m_UltraCheckEditorStandard.Width = 5;
            this.m_UltraCheckEditorStandard.UseOsThemes = DefaultableBoolean.False; // QUALUI-1076
            this.m_UltraCheckEditorStandard.GlyphInfo = Infragistics.Win.UIElementDrawParams.StandardRadioButtonGlyphInfo;// QUALUI-1076
            // The cast needs the editor's appearance to be the concrete Infragistics Appearance
            // type, since appr is used on the next line without a null check; the centred image
            // alignment is written back to the editor.
            Infragistics.Win.Appearance appr = this.m_UltraCheckEditorStandard.Appearance as Infragistics.Win.Appearance;
            appr.ImageHAlign = HAlign.Center;
            this.m_UltraCheckEditorStandard.Appearance = appr;
        }

        /// <summary>
        /// Preset colours per band key; SetBand_Formats fills both dictionaries on its first call
        /// and reads them on every call.
        /// </summary>
        private Dictionary<string, Color> m_preassignedRowBackColors = new Dictionary<string, Color>();
        private Dictionary<string, Color> m_preassignedHeaderForeColors = new Dictionary<string, Color>();
        /// <summary>
        /// The two dynamic palettes are parallel: row colour i pairs with header colour i, and both
        /// hold six entries, which is the limit at which SetBand_Formats stops colouring further
        /// bands.
        /// </summary>
        private Color[] m_dynamicRowBackColors = {
            Color.FromArgb(225, 255, 225),
            Color.LightCyan, 
			Color.FromArgb(255, 229, 255),
			Color.LightYellow,
			Color.FromArgb(225, 225, 255),
			Color.FromArgb(253, 226, 203)
        };
        private Color[] m_dynamicHeaderForeColors = {
            Color.Green,
            Color.DarkCyan,
            Color.PaleVioletRed,
            Color.DarkGoldenrod,
            Color.Purple,
            Color.FromArgb(192, 91, 8),
        };

        /// <summary>
        /// Registers the named cell appearances on the layout that later code looks up by key, and
        /// permanently hides the DeconId column.
        /// </summary>
        protected virtual void InitializeAppearances()
        {
            try
            {
                // The band 0 row background is reset to white on every call, even when the
                // appearances already exist and the rest is skipped.
                this.m_TableGrid.DisplayLayout.Bands[0].Override.RowAppearance.BackColor = System.Drawing.Color.White;

                // if we already added show custom appearance stuff, don't do it again
                if (this.m_TableGrid.DisplayLayout.Appearances.Count < 18)
                {
                    // An alpha of 255 * 0.63 truncates to 160. The orange below uses 255 * 0.707,
                    // which truncates to 180.
                    System.Drawing.Color semiTransparentCaribbeanGreen = System.Drawing.Color.FromArgb((int)(255 * 0.63), System.Drawing.Color.LimeGreen);
                    System.Drawing.Color semiTransparentYellow = System.Drawing.Color.FromArgb((int)(255 * 0.63), 255, 255, 45);
                    System.Drawing.Color semiTransparentRed = System.Drawing.Color.FromArgb(200, 234, 17, 0);

                    // The inner block adds ten names (two warning, six purity, two matched-none)
                    // and the FBF block below adds eight, so a layout holding only these reaches
                    // the eighteen the outer check tests and later calls skip both blocks.
                    if (this.m_TableGrid.DisplayLayout.Appearances.Count < 10)
                    {
                        // The warning pair shares right alignment, orange-red text and ellipsis
                        // trimming; the selection variant swaps the light yellow background for
                        // the system highlight colour.
                        this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_WARNING);
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_WARNING].TextHAlign = HAlign.Right;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_WARNING].ForeColor = System.Drawing.Color.OrangeRed;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_WARNING].BackColor = System.Drawing.Color.LightYellow;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_WARNING].TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
                        this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_WARNINGSELECTION);
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_WARNINGSELECTION].TextHAlign = HAlign.Right;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_WARNINGSELECTION].ForeColor = System.Drawing.Color.OrangeRed;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_WARNINGSELECTION].BackColor = System.Drawing.SystemColors.Highlight;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_WARNINGSELECTION].TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;


                        // All six purity names are added before any is configured, because the
                        // indexer lookups that follow need every key to exist first.
                        this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_PURITYPASS);
                        this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_PURITYFAIL);
                        this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_PURITYCANTMEASURE);
                        this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_PURITYPASSSELECTED);
                        this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_PURITYFAILSELECTED);
                        this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_PURITYCANTMEASURESELECTED);

                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYPASS].TextHAlign = HAlign.Right;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYFAIL].TextHAlign = HAlign.Right;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYCANTMEASURE].TextHAlign = HAlign.Right;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYPASSSELECTED].TextHAlign = HAlign.Right;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYFAILSELECTED].TextHAlign = HAlign.Right;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYCANTMEASURESELECTED].TextHAlign = HAlign.Right;

                        // Unselected purity cells show their state through the background colour;
                        // the selected variants keep the highlight background and carry the state
                        // colour in the text instead, so the state stays visible on a selected
                        // row.
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYPASS].BackColor = semiTransparentCaribbeanGreen;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYPASSSELECTED].ForeColor = System.Drawing.Color.LimeGreen;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYPASSSELECTED].BackColor = System.Drawing.SystemColors.Highlight;

                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYFAIL].BackColor = semiTransparentYellow;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYFAILSELECTED].ForeColor = System.Drawing.Color.Yellow;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYFAILSELECTED].BackColor = System.Drawing.SystemColors.Highlight;

                        // The can't-measure pair uses the red with alpha 200, as background when
                        // unselected and as text colour when selected.
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYCANTMEASURE].BackColor = semiTransparentRed;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYCANTMEASURESELECTED].ForeColor = semiTransparentRed;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_PURITYCANTMEASURESELECTED].BackColor = System.Drawing.SystemColors.Highlight;

                        // CA only centres and trims. RA right-aligns and trims, and paints an
                        // opaque horizontal gradient from white to white, while its foreground is
                        // drawn at the AlphaLevel of 100.
                        this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_MATCHED_NONE_CA);
                        this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_MATCHED_NONE_RA);
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_CA].TextHAlign = HAlign.Center;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_CA].TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_RA].TextHAlign = HAlign.Right;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_RA].TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_RA].AlphaLevel = 100;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_RA].BackColor = Color.White;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_RA].BackColor2 = Color.White;

                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_RA].BackColorAlpha = Alpha.Opaque;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_RA].BackGradientStyle = GradientStyle.Horizontal;
                        this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_RA].ForegroundAlpha = Alpha.UseAlphaLevel;
                    }

                    // QUALUI-519
                    this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_FBF_PASS);
                    this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_FBF_INFO);
                    this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_FBF_WARN);
                    this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_FBF_FAIL);
                    this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_FBF_PASSSELECTED);
                    this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_FBF_INFOSELECTED);
                    this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_FBF_WARNSELECTED);
                    this.m_TableGrid.DisplayLayout.Appearances.Add(APPEARANCE_CELL_FBF_FAILSELECTED);

                    // The FBF names follow the purity pattern: all eight are added, each is
                    // right-aligned, then each state gets a semi-transparent background and a
                    // selected variant with highlight background and state-coloured text.
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_PASS].TextHAlign = HAlign.Right;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_INFO].TextHAlign = HAlign.Right;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_WARN].TextHAlign = HAlign.Right;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_FAIL].TextHAlign = HAlign.Right;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_PASSSELECTED].TextHAlign = HAlign.Right;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_INFOSELECTED].TextHAlign = HAlign.Right;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_WARNSELECTED].TextHAlign = HAlign.Right;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_FAILSELECTED].TextHAlign = HAlign.Right;

                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_PASS].BackColor = semiTransparentCaribbeanGreen;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_PASSSELECTED].ForeColor = System.Drawing.Color.LimeGreen;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_PASSSELECTED].BackColor = System.Drawing.SystemColors.Highlight;

                    // Sky blue takes the same alpha, 255 * 0.63 truncated to 160, as the green
                    // used for passing cells.
                    System.Drawing.Color semiTransparentSkyBlue = System.Drawing.Color.FromArgb((int)(255 * 0.63), System.Drawing.Color.SkyBlue);
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_INFO].BackColor = semiTransparentSkyBlue;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_INFOSELECTED].ForeColor = System.Drawing.Color.SkyBlue;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_INFOSELECTED].BackColor = System.Drawing.SystemColors.Highlight;

                    // orange
                    System.Drawing.Color semiTransparentDarkOrange = System.Drawing.Color.FromArgb((int)(255 * 0.707), System.Drawing.Color.DarkOrange);
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_WARN].BackColor = semiTransparentDarkOrange;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_WARNSELECTED].ForeColor = System.Drawing.Color.DarkOrange;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_WARNSELECTED].BackColor = System.Drawing.SystemColors.Highlight;

                    // The failing FBF pair reuses the same red as the purity can't-measure pair.
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_FAIL].BackColor = semiTransparentRed;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_FAILSELECTED].ForeColor = semiTransparentRed;
                    this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_FBF_FAILSELECTED].BackColor = System.Drawing.SystemColors.Highlight;

                    // hide isolated ID columns
                    string DeconIdKey = ResultAttribute.DeconId.ToString();
                    // The guard keeps repeated initialization from adding the key to the
                    // hidden-column list twice.
                    if (!this.m_PermenentlyHiddenColumnNames.Contains(DeconIdKey))
                    {
                        this.m_PermenentlyHiddenColumnNames.Add(DeconIdKey);
                    }

                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        // QUALUI-425
        protected virtual void OnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            // Only the Delete key raises the delete event.
            if (keyEventArgs.KeyCode == Keys.Delete)
            {
                // The KeyEventArgs itself is passed as the delete event's EventArgs, so delete
                // handlers receive the key data.
                OnDeleteEvent(keyEventArgs);
            }
        }

        /// <summary>
        /// After a sort change the scroll-tip fields are rebuilt; a call from another thread is
        /// posted to the UI thread, where this same method runs again and takes the else branch.
        /// </summary>
        protected virtual void Grid_AfterSortChange(object sender, BandEventArgs bandEventArgs)
        {
            try
            {
                if (this.m_TableGrid.InvokeRequired)
                {
                    // we are not running on the GUI thread, so we need to marshal ensure the callback
                    // happens on the GUI thread.
                    BandEventHandler bandEventHandler = new BandEventHandler(this.Grid_AfterSortChange);
                    // BeginInvoke queues the call on the UI thread without blocking the caller.
                    this.BeginInvoke(bandEventHandler, new object[] { sender, bandEventArgs });
                }
                else
                {
                    // we are already running in the correct GUI thread so just process normally
                    this.SetScrollTipFields();
                }
            }
            catch (Exception exception)
            {
                // Errors are only traced here and not rethrown, so a failure while rebuilding
                // scroll tips does not reach the grid's event dispatch.
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
            }
        }

        #endregion

        /// <summary>
        /// After a resize the whole grid layout is snapshotted into m_LastLayout, so a later
        /// LoadCurrentLayoutFromPSet or base load reapplies the new column widths.
        /// </summary>
        protected virtual void Grid_AfterResize(object sender, object e)
        {
            try
            {

                if (this.m_TableGrid.InvokeRequired)
                {
                    // we are not running on the GUI thread, so we need to marshal ensure the callback
                    // happens on the GUI thread.
                    System.EventHandler eventHandler = new System.EventHandler(this.Grid_AfterResize);
                    // The finally block below also runs on this branch and calls
                    // EnableAllEvents(true).
                    this.BeginInvoke(eventHandler, new object[] { sender, e });
                }
                else
                {
                    // we are already running in the correct GUI thread so just process normally
                    base.EnableAllEvents(false);
                    try
                    {
                        // Nothing is saved while the table has no data, and any error during the
                        // save is dropped by the empty catch, which leaves m_LastLayout as it was.
                        if (this.VHasData())
                        {
                            // this preserves the resize for us, but it will also preserve things like sorts
                            MemoryStream xmlStream = new MemoryStream();
                            // The saved layout includes sorts as well as sizes, so restoring it
                            // also restores sorting.
                            this.m_TableGrid.DisplayLayout.SaveAsXml(xmlStream, PropertyCategories.All);
                            this.m_LastLayout = xmlStream;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors raised outside the inner save, for example from BeginInvoke, are traced
                // and then rethrown to the caller.
                System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                throw;
            }
            finally
            {
                base.EnableAllEvents(true);
            }
        }

        #region IUIUpdateDisplay methods
        /// <summary>
        /// Add and remove go straight to the protected backing event, so subscribers attach through
        /// the interface while only this class and its subclasses can raise it.
        /// </summary>
        event UIUpdateContextMenuEventHandler IUIUpdateDisplay.ShowContextMenuEvent
        {
            add
            {
                this.m_ShowContextMenuEvent += value;
            }
            remove
            {
                this.m_ShowContextMenuEvent -= value;
            }
        }

        /// <summary>
        /// Display context Menu event
        /// </summary>
        /// <param name="e"></param>
        protected void OnShowContextMenuEvent(UIDisplayContextMenuEventArgs e)
        {
            // The backing delegate is null when nobody has subscribed; it is handed to EventHelper
            // together with this control as sender and the event arguments.
            EventHelper.FireEventSynchronously(this.m_ShowContextMenuEvent, new object[] { this, e });
        }
        event Agilent.MassSpectrometry.DataAnalysis.UIUpdateHighlightPeaksEventHandler IUIUpdateDisplay.HighlightPeaksEvent
        {
            add
            {
                this.m_HighlightPeaksEvent += value;
            }
            remove
            {
                this.m_HighlightPeaksEvent -= value;
            }
        }

        /// <summary>
        /// Highlight Peaks event
        /// </summary>
        /// <param name="e"></param>
        protected void OnHighlightPeaksEvent(UIDisplayHighlightPeaksEventArgs e)
        {
            // Same pattern as the context-menu event: the backing delegate, this control and the
            // arguments go to EventHelper, with no tracing or exception handling around the call.
            EventHelper.FireEventSynchronously(this.m_HighlightPeaksEvent, new object[] { this, e });
        }
        event UIUpdateHighlightEventHandler IUIUpdateDisplay.ChangeHighlightEvent
        {
            add
            {
                this.m_ChangeHighlightEvent += value;
            }
            remove
            {
                this.m_ChangeHighlightEvent -= value;
            }
        }

        /// <summary>
        /// Deal with changing the selected status of an item
        /// </summary>
        /// <param name="e"></param>
        protected void OnChangeHighlightEvent(UIUpdateHighlightEventArgs e)
        {
            try
            {
                // Start and Finish trace lines bracket the raise; an exception thrown by a handler
                // is traced and then rethrown to the caller, so the caller still sees the failure.
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                EventHelper.FireEventSynchronously(this.m_ChangeHighlightEvent, new object[] { this, e });
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }
        event UIUpdateHighlightManyEventHandler IUIUpdateDisplay.ChangeHighlightManyEvent
        {
            add
            {
                this.m_ChangeHighlightManyEvent += value;
            }
            remove
            {
                this.m_ChangeHighlightManyEvent -= value;
            }
        }

        /// <summary>
        /// Deal with the selected (array of same type) ids
        /// </summary>
        /// <param name="e"></param>
        protected void OnChangeHighlightManyEvent(UIUpdateHighlightManyEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // LaunchUrlFromCellClick raises this with a single parent item marked selected;
                // ConvertDictionaryToItemStateArray builds arrays whose cleared items come first.
                EventHelper.FireEventSynchronously(this.m_ChangeHighlightManyEvent, new object[] { this, e });
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        event UIUpdateMarkEventHandler IUIUpdateDisplay.ChangeMarkEvent
        {
            add
            {
                this.m_ChangeMarkEvent += value;
            }
            remove
            {
                this.m_ChangeMarkEvent -= value;
            }
        }

        protected void OnChangeMarkEvent(UIUpdateMarkEventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // Follows the same trace-and-rethrow pattern as the highlight events, with Finish
                // traced even on failure.
                EventHelper.FireEventSynchronously(this.m_ChangeMarkEvent, new object[] { this, e });
            }

            catch (Exception exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        event UIUpdateDeleteEventHandler IUIUpdateDisplay.DeleteEvent
        {
            add
            {
                this.m_DeleteEvent += value;
            }
            remove
            {
                this.m_DeleteEvent -= value;
            }
        }

        protected void OnDeleteEvent(EventArgs e)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // OnKeyDown reaches this with the Delete key's KeyEventArgs as e.
                EventHelper.FireEventSynchronously(this.m_DeleteEvent, new object[] { this, e });
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        /// <summary>
        /// Each IUIUpdateDisplay member is implemented explicitly and forwards to a protected
        /// virtual V-method; most of those are empty here, so the call has no effect unless a
        /// subclass overrides it.
        /// </summary>
        void IUIUpdateDisplay.AddItem(IDataItem dataItem, bool initiatedHere)
        {
            this.VAddItem(dataItem, initiatedHere);
        }

        /// <summary>
        /// Empty here; an override receives the item and the initiatedHere flag exactly as the
        /// interface caller passed them.
        /// </summary>
        protected virtual void VAddItem(IDataItem dataItem, bool initiatedHere)
        {
        }

        void IUIUpdateDisplay.ChangeDisplayState(IDataItem dataItem, bool initiatedHere)
        {
            this.VChangeDisplayState(dataItem, initiatedHere);
        }

        protected virtual void VChangeDisplayState(IDataItem dataItem, bool initiatedHere)
        {
        }

        void IUIUpdateDisplay.ChangeHighlight(IDataItem dataItem, bool initiatedHere)
        {
            this.VChangeHighlight(dataItem, initiatedHere);
        }

        protected virtual void VChangeHighlight(IDataItem dataItem, bool initiatedHere)
        {
        }

        void IUIUpdateDisplay.UpdateItem(IDataActionItem dataActionItem, bool initiatedHere)
        {
            this.VUpdateItem(dataActionItem, initiatedHere);
        }

        protected virtual void VUpdateItem(IDataActionItem dataActionItem, bool initiatedHere)
        {
        }

        void IUIUpdateDisplay.DeleteItem(IDataItem dataItem)
        {
            this.VDeleteItem(dataItem);
        }

        protected virtual void VDeleteItem(IDataItem dataItem)
        {
        }

        string IUIUpdateDisplay.GetTitle()
        {
            return this.VGetTitle();
        }

        /// <summary>
        /// The default title is an empty string.
        /// </summary>
        protected virtual string VGetTitle()
        {
            return string.Empty;
        }

        bool IUIUpdateDisplay.HasData()
        {
            return this.VHasData();
        }

        /// <summary>
        /// Reports whether the base table holds any data. Any exception is traced and treated as no
        /// data, which makes StoreCurrentLayoutToPSet and Grid_AfterResize skip saving the layout.
        /// </summary>
        protected virtual bool VHasData()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return base.HasAnyData();
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                return false;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        bool IUIUpdateDisplay.HasHighlightedData()
        {
            return this.VHasHighlightedData();
        }

        /// <summary>
        /// Asks the base table whether any rows are highlighted; like VHasData, an exception is
        /// traced and reported as false.
        /// </summary>
        protected virtual bool VHasHighlightedData()
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                return base.HasAnyHighlightedData();
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                return false;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
            }
        }

        void IUIUpdateDisplay.Pause()
        {
            this.VPause();
        }

        /// <summary>
        /// Empty here; VResume below is equally empty, so pausing has no effect unless both are
        /// overridden.
        /// </summary>
        protected virtual void VPause()
        {
        }

        void IUIUpdateDisplay.Reset()
        {
            this.VReset();
        }

        /// <summary>
        /// Empty here; the reset request is ignored unless a subclass overrides it.
        /// </summary>
        protected virtual void VReset()
        {
        }

        void IUIUpdateDisplay.Resume()
        {
            this.VResume();
        }

        protected virtual void VResume()
        {
        }

        void IUIUpdateDisplay.Reorder(IDataItem[] items)
        {
            this.VReorder(items);
        }

        /// <summary>
        /// The default ignores the requested order and leaves the rows as they are.
        /// </summary>
        protected virtual void VReorder(IDataItem[] items)
        {
        }
        #endregion

        #region Table specific methods

        // copied from CoreDATable with minor modifications
        protected string FormatResultAttributeTooltip(ResultAttribute key, IResultAttributeDefinitions attrDefs)
        {
            // The result is the upper-case display name, then the SemicolanSpace separator string,
            // then the description. Each half prefers the attribute definitions and falls back to
            // the enum strings when the definitions are null or throw ArgumentOutOfRangeException
            // for this attribute.
            StringBuilder tooltip = new StringBuilder(string.Empty);

            // QUALUI-795
            try
            {
                if (attrDefs == null)
                {
                    tooltip.Append(BaseUtilities.GetEnumString(key, DataValueType.UnknownDV, StringType.Current, StringCasing.Upper));
                }
                else
                {
                    tooltip.Append(attrDefs.DisplayName(key, StringCasing.Upper));
                }
            }
            catch (System.ArgumentOutOfRangeException)
            {
                // Only ArgumentOutOfRangeException is caught; any other exception from the
                // definitions leaves this method.
                tooltip.Append(BaseUtilities.GetEnumString(key, DataValueType.UnknownDV, StringType.Current, StringCasing.Upper));
            }

            tooltip.Append(BaseUtilities.GetEnumString(QualTableStrings.SemicolanSpace));

            // QUALUID-667
            try
            {
                if (attrDefs == null)
                {
                    tooltip.Append(BaseUtilities.GetEnumString(key, DataValueType.UnknownDV, StringType.Description, StringCasing.First));
                }
                else
                {
                    tooltip.Append(attrDefs.Description(key));
                }
            }
            catch (System.ArgumentOutOfRangeException)
            {
                tooltip.Append(BaseUtilities.GetEnumString(key, DataValueType.UnknownDV, StringType.Description, StringCasing.First));
            }

            return tooltip.ToString();
        }

        // copied from CoreDATable with minor modifications
        protected string FormatResultAttributeTooltip(string columnName, string columnDescription)
        {
            // Same name, separator, description layout as the attribute overload, but the caller
            // supplies both texts and they are used as given.
            StringBuilder tooltip = new StringBuilder(columnName);

            // QUALUI-795
            tooltip.Append(BaseUtilities.GetEnumString(QualTableStrings.SemicolanSpace));

            // QUALUID-667
            tooltip.Append(columnDescription);

            return tooltip.ToString();
        }

        /// <summary>
        /// Utility function to create a array of states from a dictionary
        /// </summary>
        /// <param name="itemDictionary"></param>
        /// <returns></returns>
        protected ItemStateChange[] ConvertDictionaryToItemStateArray(Dictionary<int, bool> itemDictionary)
        {
            // iterate through dictionary and put it in this class's struct format
            List<ItemStateChange> itemStateList = new List<ItemStateChange>();
            ItemStateChange currItemState;
            foreach (int key in itemDictionary.Keys)
            {
                currItemState = new ItemStateChange();
                currItemState.itemId = key;
                // TryGetValue writes straight into the struct's newState field; the key comes from
                // Keys, so the lookup always finds it.
                itemDictionary.TryGetValue(key, out currItemState.newState);

                if (currItemState.newState == true)
                {
                    itemStateList.Add(currItemState);
                }
                else
                {
                    // Items being cleared go to the front and items being set go to the back, so
                    // listeners apply all deselections before any selection. Example: {5:true,
                    // 7:false, 9:true} gives 7, 5, 9.
                    itemStateList.Insert(0, currItemState);
                }
            }

            // Among cleared items the order reverses: keys 7 then 8, both false, come out as 8, 7.
            // An empty dictionary gives an empty array.
            return itemStateList.ToArray();
        }
        #endregion

        /// <summary>
        /// Sets the control name while layout is suspended.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // QualTable
            // 
            this.Name = "QualTable";
            this.ResumeLayout(false);

        }

        private static Dictionary<string, string> m_cachedLocalizedEnumStrings = new Dictionary<string, string>();

        #region Table-specific display utilities
        /// <summary>
        /// Applies row-select clicking, plain active and selected row appearance, URL styling and
        /// per-type cell formatting to every column in every band.
        /// </summary>
        protected virtual void SetColumn_Formats()
        {
            // Clicking any cell selects its whole row, except in bool columns, which are switched
            // to cell selection further down.
            this.m_TableGrid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;

            this.m_TableGrid.DisplayLayout.Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.None;
            this.m_TableGrid.DisplayLayout.Override.SelectedRowAppearance.BackGradientStyle = GradientStyle.None;

            // Scroll-tip fields are rebuilt before the per-column pass.
            this.SetScrollTipFields();

            QualColumnTag qualColumntag;
            foreach (UltraGridBand gridBand in this.m_TableGrid.DisplayLayout.Bands)
            {
                foreach (UltraGridColumn gridColumn in gridBand.Columns)
                {
                    // Any column without a tag gets a QualColumnTag with the no-suffix translator,
                    // so later code that casts the tag finds one.
                    if (gridColumn.Tag == null)
                    {
                        qualColumntag = new QualColumnTag();
                        qualColumntag.ColKeyTranslator = this.m_KeyTranslator_None;
                        gridColumn.Tag = qualColumntag;
                    }

                    // Columns already set to ellipsis trimming keep their appearance. Others get
                    // the matched-none appearance, centred for bool columns and right-aligned for
                    // all others. This lookup depends on InitializeAppearances having added those
                    // names first.
                    if (gridColumn.CellAppearance.TextTrimming != Infragistics.Win.TextTrimming.EllipsisCharacter)
                    {
                        if (this.m_TableGrid.DisplayLayout.Appearances.Count > 0)
                        {
                            if (gridColumn.DataType == typeof(bool))
                            {
                                gridColumn.CellAppearance = this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_CA];
                            }
                            else
                            {
                                gridColumn.CellAppearance = this.m_TableGrid.DisplayLayout.Appearances[APPEARANCE_CELL_MATCHED_NONE_RA];
                            }
                        }
                    }

                    // Bool columns get cell selection, so a click lands on the individual cell
                    // rather than selecting the row.
                    if (gridColumn.DataType == typeof(bool))
                    {
                        gridColumn.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
                        // Only the UserResponse bool column is drawn with the shared radio-style
                        // check editor.
                        if (gridColumn.Key == ((ResultAttribute.UserResponse).ToString()))
                        {
                            gridColumn.EditorControl = m_UltraCheckEditorStandard;
                            gridColumn.CellDisplayStyle = Infragistics.Win.UltraWinGrid.CellDisplayStyle.PlainText;
                        }
                    }
                    else
                    {
                        // for URL columns
                        this.FormatURLColumn(gridColumn);
                        // The sequence-location comparer is attached once and is never replaced if
                        // one already exists.
                        if (QualTable.ColKeyTranslator.SimplifiedColKey(gridColumn.Key) == (ResultAttribute.SequenceLocation.ToString())
                            && gridColumn.SortComparer == null)
                        {
                            gridColumn.SortComparer = new SequenceLocationColumnComparer();
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Starts at band 0 and uses the None translator, so only unsuffixed URL keys get their
        /// abbreviations refreshed.
        /// </summary>
        protected void SetColumn_HeaderCaptionAndTooltips_AttributeDefinitions(IResultAttributeDefinitions attributeDefinitions)
        {
            this.SetColumn_HeaderCaptionAndTooltips_AttributeDefinitions(attributeDefinitions, 0, m_KeyTranslator_None);
        }

        /// <summary>
        /// Sets header captions, tooltips and categories from attribute definitions, matched to
        /// each band by its parent depth. Null definitions leave the grid untouched.
        /// </summary>
        protected void SetColumn_HeaderCaptionAndTooltips_AttributeDefinitions(IResultAttributeDefinitions attribDefs, int initialBandIndex, ColKeyTranslator colTagTranslator)
        {
            if (attribDefs == null)
            {
                return;
            }

            // URL abbreviations are refreshed before SetColumn_Formats, which uses them to decide
            // URL styling.
            this.UpdateUrlKeyValues(attribDefs, colTagTranslator);
            // SetColumn_Formats runs on every call here and gives untagged columns a
            // QualColumnTag, so the tag check in the loop below normally finds one.
            this.SetColumn_Formats();

            // iterate through the results definitions message to get the correct column attributes
            List<IResultAttributeDefinitions> attribToIndexDictionary = new List<IResultAttributeDefinitions>();
            // Padding with nulls makes list index equal to band depth, so bands above
            // initialBandIndex get no definitions.
            for (int atttribIndex = 0; atttribIndex < initialBandIndex; atttribIndex++)
            {
                attribToIndexDictionary.Add(null);
            }
            // Each NextLevel in the chain supplies definitions for one deeper band level.
            while (attribDefs != null)
            {
                attribToIndexDictionary.Add(attribDefs);
                attribDefs = attribDefs.NextLevel;
            }

            // find column headings, replace with our columns
            for (int bandIndex = initialBandIndex; bandIndex < this.m_TableGrid.DisplayLayout.Bands.Count; bandIndex++)
            {
                UltraGridBand gridBand = this.m_TableGrid.DisplayLayout.Bands[bandIndex];

                // Depth, not band index, selects the definitions. Example: initialBandIndex 1 and
                // a chain of two definitions give the list [null, D0, D1]; a band at depth 1 gets
                // D0, depth 2 gets D1, and depth 3 gets null.
                int numberOfDefinitionsParentBands = this.CalculateNumberOfParentBands(gridBand);

                IResultAttributeDefinitions attribDefsAtBand = null;
                // Bands deeper than the definitions chain get null and fall back to enum-based
                // captions.
                if (numberOfDefinitionsParentBands < attribToIndexDictionary.Count)
                {
                    attribDefsAtBand = attribToIndexDictionary[numberOfDefinitionsParentBands];
                }

                foreach (UltraGridColumn gridColumn in gridBand.Columns)
                {
                    try
                    {
                        // A tag that is not a QualColumnTag, such as a plain CoreColumnTag, is
                        // replaced by a new empty QualColumnTag, and its earlier contents are no
                        // longer on the column.
                        QualColumnTag currentColumnTag = gridColumn.Tag as QualColumnTag;

                        if (currentColumnTag == null)
                        {
                            currentColumnTag = new QualColumnTag();
                            gridColumn.Tag = currentColumnTag;
                        }

                        string simplifiedColKey = ColKeyTranslator.SimplifiedColKey(gridColumn.Key);
                        // Enum.IsDefined is case-sensitive while Parse is called with ignoreCase
                        // true, so only keys that match an enum name exactly in case reach the
                        // parse.
                        if (Enum.IsDefined(typeof(ResultAttribute), simplifiedColKey))
                        {
                            ResultAttribute attribute = (ResultAttribute)Enum.Parse(typeof(ResultAttribute), simplifiedColKey, true);

                            // Caption and tooltip both fall back to enum strings when
                            // attribDefsAtBand is null, as happens for bands deeper than the
                            // definitions chain.
                            gridColumn.Header.Caption = this.FormatResultAttributeCaption(attribute, attribDefsAtBand);
                            gridColumn.Header.ToolTipText = this.FormatResultAttributeTooltip(attribute, attribDefsAtBand);

                            if (attribDefsAtBand != null)
                            {
                                // A category is written only when definitions exist, so a column
                                // in a band without definitions keeps whatever category its tag
                                // already held.
                                currentColumnTag.Category = attribDefsAtBand.Category(attribute);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // A failure on one column is traced and the loop continues with the next
                        // column.
                        System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                    }
                }

                if (gridBand.Columns.Count > 0)
                {
                    // Only the band's first column carries the definitions, and only when its tag
                    // is a CoreColumnTag and definitions exist for that depth.
                    UltraGridColumn gridColumn = gridBand.Columns[0];
                    if (gridColumn.Tag != null
                        && gridColumn.Tag is CoreColumnTag
                        && attribDefsAtBand != null)
                    {
                        // definitions must be stored on the first occurance of a column of a particular type in a band
                        (gridColumn.Tag as CoreColumnTag).ResultAttributeDefinitions = attribDefsAtBand;
                    }
                }
            }
        }

        /// <summary>
        /// Counts ancestors by walking ParentBand up to the root: band 0 gives 0 and a child of
        /// band 0 gives 1.
        /// </summary>
        private int CalculateNumberOfParentBands(UltraGridBand band)
        {
            int numberOfParentBands = 0;
            while (band.ParentBand != null)
            {
                numberOfParentBands++;
                band = band.ParentBand;
            }
            return numberOfParentBands;
        }

        /// <summary>
        /// Returns the abbreviated name from the definitions, or the upper-case enum abbreviation
        /// when there are no definitions or they throw ArgumentOutOfRangeException.
        /// </summary>
        protected string FormatResultAttributeCaption(ResultAttribute attribute, IResultAttributeDefinitions attributeDefinitions)
        {
            // if no definitions, return default
            try
            {
                if (attributeDefinitions == null)
                {
                    return BaseUtilities.GetEnumString(attribute, DataValueType.UnknownDV, StringType.Abbrev, StringCasing.Upper);
                }
                else
                {
                    return attributeDefinitions.AbbreviatedName(attribute);
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                return BaseUtilities.GetEnumString(attribute, DataValueType.UnknownDV, StringType.Abbrev, StringCasing.Upper);
            }
        }

        protected void SetColumn_HeaderCaptionAndTooltips_QualTableStrings()
        {
            this.SetColumn_HeaderCaptionAndTooltips_QualTableStrings(m_KeyTranslator_None);
        }

        /// <summary>
        /// Unlike the definitions overload, this version reads captions and tooltips from the
        /// QualTableStrings enum and processes every band from the first.
        /// </summary>
        protected void SetColumn_HeaderCaptionAndTooltips_QualTableStrings(ColKeyTranslator colTagTranslator)
        {
            this.SetColumn_Formats();

            // look in enum to locate the header text and tooltip text
            string ENUM_TOOLTIP_TEXT = BaseUtilities.GetEnumString(QualTableStrings.Tooltip, false);

            foreach (UltraGridBand gridBand in this.m_TableGrid.DisplayLayout.Bands)
            {
                foreach (UltraGridColumn gridColumn in gridBand.Columns)
                {
                    string simplifiedColKey = ColKeyTranslator.SimplifiedColKey(gridColumn.Key);

                    try
                    {
                        // SimplifiedColKey() is for columns with names like: attribute.ToString() + suffix

                        if (Enum.IsDefined(typeof(QualTableStrings), simplifiedColKey))
                        {
                            QualTableStrings headerText = (QualTableStrings)Enum.Parse(typeof(QualTableStrings), simplifiedColKey, true);
                            // Columns whose simplified key is not a QualTableStrings name keep
                            // their current caption.
                            gridColumn.Header.Caption = BaseUtilities.GetEnumString(headerText);
                        }

                        // A tooltip is looked up as the enum name formed from the column key
                        // followed by the tooltip suffix string.
                        string simplifiedColKeyTooltip = simplifiedColKey + ENUM_TOOLTIP_TEXT;

                        if (Enum.IsDefined(typeof(QualTableStrings), simplifiedColKeyTooltip))
                        {
                            QualTableStrings tooltipText = (QualTableStrings)Enum.Parse(typeof(QualTableStrings), simplifiedColKeyTooltip, true);
                            gridColumn.Header.ToolTipText = BaseUtilities.GetEnumString(tooltipText);
                        }
                    }
                    catch (Exception exception)
                    {
                        System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Colours each band's header text and rows, from band-key presets or else from the dynamic
        /// palette. When colorFirstBand is false, band 0 is skipped.
        /// </summary>
        protected void SetBand_Formats(bool colorFirstBand)
        {
            // only organized return types
            if (this.m_preassignedHeaderForeColors.Count == 0)
            {
                // row colors for each table
                this.m_preassignedRowBackColors.Add("Compound_to_MergedIdHit", Color.FromArgb(225, 255, 225));
                // Both dictionaries receive the same nine band keys; the fill runs only while the
                // header dictionary is still empty, so later calls reuse the presets.
                this.m_preassignedRowBackColors.Add("CombinedIDResults_to_MergedIDHitPlus", Color.FromArgb(225, 255, 225));
                this.m_preassignedRowBackColors.Add("Compound_to_ChromPeakInfoPerFragIon", Color.Bisque);
                this.m_preassignedRowBackColors.Add("CombinedIDResults_to_ChromPeakInfoPerFragIon", Color.Bisque);
                this.m_preassignedRowBackColors.Add("MergedIDHitPlus_to_IonSpeciesPlus", Color.LightCyan);
                this.m_preassignedRowBackColors.Add("IonSpeciesPlus_to_IsotopePlus", Color.FromArgb(255, 229, 255));
                this.m_preassignedRowBackColors.Add("MergedIDHitPlus_to_LibHitPerCE", Color.LightYellow);
                this.m_preassignedRowBackColors.Add("MergedIDHitPlus_to_BioMatchMSMSDetailsPlus", Color.FromArgb(225, 225, 255));
                this.m_preassignedRowBackColors.Add("BioMatchMSMSDetailsPlus_to_BioMatchProductIonPlus", Color.FromArgb(253, 226, 203));


                // header forecolors
                this.m_preassignedHeaderForeColors.Add("Compound_to_MergedIdHit", Color.Green);
                this.m_preassignedHeaderForeColors.Add("CombinedIDResults_to_MergedIDHitPlus", Color.Green);
                this.m_preassignedHeaderForeColors.Add("Compound_to_ChromPeakInfoPerFragIon", Color.Chocolate);
                this.m_preassignedHeaderForeColors.Add("CombinedIDResults_to_ChromPeakInfoPerFragIon", Color.Chocolate);
                this.m_preassignedHeaderForeColors.Add("MergedIDHitPlus_to_IonSpeciesPlus", Color.DarkCyan);
                this.m_preassignedHeaderForeColors.Add("IonSpeciesPlus_to_IsotopePlus", Color.PaleVioletRed);
                this.m_preassignedHeaderForeColors.Add("MergedIDHitPlus_to_LibHitPerCE", Color.DarkGoldenrod);
                this.m_preassignedHeaderForeColors.Add("MergedIDHitPlus_to_BioMatchMSMSDetailsPlus", Color.Purple);
                this.m_preassignedHeaderForeColors.Add("BioMatchMSMSDetailsPlus_to_BioMatchProductIonPlus", Color.FromArgb(192, 91, 8));
            }

            // dynamicColorIndex is recomputed from the band position for every band that has no
            // preset colours.
            int dynamicColorIndex = 0;
            int bandIdx = 0;

            // if there are two bands, don't color the first one
            if (!colorFirstBand)
            {
                bandIdx = 1;
            }

            // These starting colours are only placeholders: each TryGetValue below overwrites
            // them, with the default colour on a miss.
            Color headerForeColor = Color.AliceBlue;
            Color rowBackColor = Color.AntiqueWhite;
            for (; bandIdx < this.m_TableGrid.DisplayLayout.Bands.Count; bandIdx++)
            {
                bool foundPreassignedColors = false;
                UltraGridBand currentBand = this.m_TableGrid.DisplayLayout.Bands[bandIdx];
                // Preassigned colours are used only when both the header and the row colour exist
                // for the band key.
                foundPreassignedColors = m_preassignedHeaderForeColors.TryGetValue(currentBand.Key, out headerForeColor);
                // The row lookup runs even when the header lookup failed, since &= does not
                // short-circuit; both must succeed for the presets to apply.
                foundPreassignedColors &= m_preassignedRowBackColors.TryGetValue(currentBand.Key, out rowBackColor);
                if (foundPreassignedColors)
                {
                    // Preset colours are written on every call, so a band keeps its preset even
                    // when the set of bands changes.
                    currentBand.Override.HeaderAppearance.ForeColor = headerForeColor;
                    currentBand.Override.RowAppearance.BackColor = rowBackColor;
                }
                else
                {
                    if (colorFirstBand)
                    {
                        // A dynamic colour is picked by band position, not by how many bands used
                        // dynamic colours. Example: with colorFirstBand false, band 3 takes entry
                        // 2. Once the index passes the six entries, the method returns and later
                        // bands stay uncoloured, even ones with preassigned colours.
                        dynamicColorIndex = bandIdx;
                        if (dynamicColorIndex >= this.m_dynamicRowBackColors.Length)
                        {
                            return;
                        }
                    }
                    else
                    {
                        dynamicColorIndex = bandIdx - 1;
                        if (dynamicColorIndex >= this.m_dynamicRowBackColors.Length)
                        {
                            return;
                        }
                    }
                    // Header and row colours are taken from the same palette position. Example:
                    // with colorFirstBand true, band 2 gets DarkCyan headers and LightCyan rows.
                    currentBand.Override.HeaderAppearance.ForeColor = this.m_dynamicHeaderForeColors[dynamicColorIndex];
                    currentBand.Override.RowAppearance.BackColor = this.m_dynamicRowBackColors[dynamicColorIndex];
                }

            }
        }

        /// <summary>
        /// ShowOrHideColumnsContainingData
        /// </summary>
        /// <param name="show">bool show; true for show</param>
        protected void ShowOrHideColumnsContainingData(bool show)
        {
            // Only a grid bound to a DataSet is handled; any other data source returns at once,
            // before ReapplyAutoFit is reached.
            DataSet ds = this.m_TableGrid.DataSource as DataSet;
            if (ds == null)
            {
                return;
            }

            int i = 0;
            foreach (DataTable table in ds.Tables)
            {
                // Null tables, empty tables and the CombinedIDResults table never take a band slot
                // here.
                if (table == null || table.TableName == "CombinedIDResults" || table.Rows.Count == 0)
                {
                    continue;
                }

                // The band index advances only for tables that are not skipped. This assumes the
                // grid's band order matches the DataSet's table order after skipped tables are
                // removed.
                UltraGridBand band = this.m_TableGrid.DisplayLayout.Bands[i++];
                foreach (UltraGridColumn col in band.Columns)
                {
                    // Permanently hidden columns, such as DeconId from InitializeAppearances, are
                    // hidden in both show and hide modes.
                    if (m_PermenentlyHiddenColumnNames.Contains(col.Key))
                    {
                        col.Hidden = true;
                    }
                    else
                    {
                        // Find row index of first non-hidden row within the band
                        DataTable tableCopy = table.Copy();
                        try
                        {
                            List<int> hiddenRowIndices = new List<int>();
                            // Each hidden grid row is mapped to its data row's index in the table,
                            // so grid sorting or grouping does not affect which rows are removed.
                            // Removal runs from the highest index down so earlier indices stay valid.
                            foreach (UltraGridRow row in this.m_TableGrid.DisplayLayout.Bands[band.Key].GetRowEnumerator(GridRowType.DataRow))
                            {
                                DataRowView rowView = row.ListObject as DataRowView;
                                if (row.Hidden == true && rowView != null)
                                {
                                    // IndexOf gives -1 for a row not in this table; the filter
                                    // below drops those, and Distinct keeps an index from being
                                    // removed twice. Example: hidden rows at 1 and 4 remove 4
                                    // first, then 1.
                                    hiddenRowIndices.Add(table.Rows.IndexOf(rowView.Row));
                                }
                            }
                            foreach (int hiddenIdx in hiddenRowIndices.Where(x => x >= 0).Distinct().OrderByDescending(x => x))
                            {
                                tableCopy.Rows.RemoveAt(hiddenIdx);
                            }

                            // Grid columns with no matching data column, such as unbound ones,
                            // keep their current visibility.
                            if (tableCopy.Columns.Contains(col.Key))
                            {
                                // A column counts as empty only when every visible row holds null
                                // for it. The Field<object> accessor maps DBNull to null, so
                                // database nulls count as empty too.
                                bool isAllNull = !tableCopy.AsEnumerable().Where(r => r.Field<object>(col.Key) != null).Any();

                                // Showing only un-hides columns that have data. An all-null column
                                // keeps whatever hidden state it already had.
                                if (show == true && isAllNull == false)
                                {
                                    col.Hidden = false;
                                }

                                // QUALUI-1079 this condition implicitly checks if it was "AutoShow" and now it is "AutoHide"
                                // it was "AutoHide" and now it is "AutoShow" (so do nothing because it never got hidden to begin with)
                                if (show == false)
                                {
                                    if (isAllNull == true)
                                    {
                                        col.Hidden = true;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (tableCopy != null)
                                tableCopy.Dispose();
                        }
                    }
                }
            }

            // Column widths are recomputed after visibility changes so the remaining columns fill
            // the grid.
            this.ReapplyAutoFit();
        }

        #endregion

        #region Url Launching methods
        /// <summary>
        /// Registers the URL-capable columns for each entity suffix, with empty abbreviations that
        /// UpdateUrlKeyValues fills later. Calling it twice throws on duplicate keys.
        /// </summary>
        protected void InitializeUrlDictionary()
        {
            // None
            m_dictAbrvKeys.Add(m_KeyTranslator_None.CombinedColKey(ResultAttribute.Compound), string.Empty);
            m_dictAbrvKeys.Add(m_KeyTranslator_None.CombinedColKey(ResultAttribute.Formula), string.Empty);
            m_dictAbrvKeys.Add(m_KeyTranslator_None.CombinedColKey(ResultAttribute.DBLinks), string.Empty);
            m_dictAbrvKeys.Add(m_KeyTranslator_None.CombinedColKey(ResultAttribute.Sequence), string.Empty);

            // Compare
            m_dictAbrvKeys.Add(m_KeyTranslator_Compar.CombinedColKey(ResultAttribute.Compound), string.Empty);
            m_dictAbrvKeys.Add(m_KeyTranslator_Compar.CombinedColKey(ResultAttribute.Formula), string.Empty);
            m_dictAbrvKeys.Add(m_KeyTranslator_Compar.CombinedColKey(ResultAttribute.DBLinks), string.Empty);
            m_dictAbrvKeys.Add(m_KeyTranslator_Compar.CombinedColKey(ResultAttribute.Sequence), string.Empty);

            // Ref
            m_dictAbrvKeys.Add(m_KeyTranslator_Ref.CombinedColKey(ResultAttribute.Compound), string.Empty);
            m_dictAbrvKeys.Add(m_KeyTranslator_Ref.CombinedColKey(ResultAttribute.Formula), string.Empty);
            m_dictAbrvKeys.Add(m_KeyTranslator_Ref.CombinedColKey(ResultAttribute.DBLinks), string.Empty);
            m_dictAbrvKeys.Add(m_KeyTranslator_Ref.CombinedColKey(ResultAttribute.Sequence), string.Empty);

            // Sample
            m_dictAbrvKeys.Add(m_KeyTranslator_Samp.CombinedColKey(ResultAttribute.Compound), string.Empty);
            m_dictAbrvKeys.Add(m_KeyTranslator_Samp.CombinedColKey(ResultAttribute.Formula), string.Empty);
            m_dictAbrvKeys.Add(m_KeyTranslator_Samp.CombinedColKey(ResultAttribute.DBLinks), string.Empty);
            m_dictAbrvKeys.Add(m_KeyTranslator_Samp.CombinedColKey(ResultAttribute.Sequence), string.Empty);

        }

        /// <summary>
        /// Walks the whole definitions chain and overwrites the abbreviation for every registered
        /// URL key. It does nothing until InitializeUrlDictionary has filled the dictionary.
        /// </summary>
        protected void UpdateUrlKeyValues(IResultAttributeDefinitions attributeDefinitions, ColKeyTranslator colTagTranslator)
        {
            // A null chain or an empty dictionary does nothing. Every level overwrites earlier
            // ones, so when two levels support the same attribute the abbreviation from the
            // deepest level wins.
            if (attributeDefinitions != null && this.m_dictAbrvKeys.Count > 0)
            {
                do
                {
                    // Only keys built with the given translator are touched; abbreviations
                    // registered under other entity suffixes stay as they were.
                    foreach (ResultAttribute attribute in attributeDefinitions.SupportedAttributes)
                    {
                        string key = colTagTranslator.CombinedColKey(attribute);
                        if (this.m_dictAbrvKeys.ContainsKey(key))
                        {
                            // update the abreviation for the custom settings editor
                            this.m_dictAbrvKeys[key] = attributeDefinitions.AbbreviatedName(attribute);
                        }

                    }
                    if (attributeDefinitions != null)
                    {
                        attributeDefinitions = attributeDefinitions.NextLevel;
                    }
                }
                while (attributeDefinitions != null);

            }
        }

        /// <summary>
        /// A column that matches neither a key nor an abbreviation keeps its current style; nothing
        /// here resets a URL style set on an earlier pass.
        /// </summary>
        protected void FormatURLColumn(UltraGridColumn column)
        {
            // for URL columns

            if (this.m_dictAbrvKeys.ContainsKey(column.Key))
            {
                column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.URL;
                return;
            }
            // A column keyed by an attribute's abbreviation is also treated as a URL column.
            if (this.m_dictAbrvKeys.ContainsValue(column.Key))
            {
                column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.URL;
            }
        }

        /// <summary>
        /// Opens the lookup URL for a clicked URL column cell. Nothing happens without URL
        /// settings, for columns that are not URL columns, or for empty cell text.
        /// </summary>
        protected void LaunchUrlFromCellClick(UltraGridCell cell)
        {
            if (this.m_psetURLSettings != null)
            {
                if (this.m_dictAbrvKeys.ContainsKey(cell.Column.Key) ||
                    this.m_dictAbrvKeys.ContainsValue(cell.Column.Key))
                {
                    if (cell.Text != null && cell.Text != string.Empty)
                    {
                        // construct the url to use
                        string urlPath = string.Empty;
                        try
                        {
                            // user-specified
                            urlPath = this.m_psetURLSettings[QualTable.ColKeyTranslator.SimplifiedColKey(cell.Column.Key)].ToString();
                        }
                        catch (Exception exception)
                        {
                            System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                        }
                        // When no setting exists under the column key, the setting of the
                        // attribute whose abbreviation equals the column key is used.
                        if (urlPath == string.Empty)
                        {
                            // fall back to the setting of the column whose abbreviation matches this column key
                            foreach (KeyValuePair<string, string> entry in this.m_dictAbrvKeys)
                            {
                                // The first entry in the dictionary's enumeration order whose
                                // abbreviation equals the column key wins. If none matches,
                                // urlPath stays empty and the cell text alone becomes the launched
                                // target.
                                if (entry.Value == cell.Column.Key)
                                {
                                    urlPath = this.m_psetURLSettings[QualTable.ColKeyTranslator.SimplifiedColKey(entry.Key)].ToString();
                                    break;
                                }
                            }
                        }

                        // update the urlStem, if we have a format variable in the URL override
                        // QUALUI-1199
                        if (urlPath.Contains("{0}"))
                        {
                            // Example: a setting ending in "?q={0}" with cell text ABC gives
                            // "?q=ABC", while a setting without {0} gets ABC appended at its end.
                            // Other brace patterns make string.Format throw, and that exception is
                            // not caught in this method.
                            urlPath = string.Format(urlPath, cell.Text);
                        }
                        else
                        {
                            urlPath += cell.Text;
                        }

                        // show the page
                        try
                        {
                            // Need to use new Process start info to work with Vista on 64 bit windows
                            ProcessStartInfo info = new ProcessStartInfo(urlPath);
                            // The URL is opened through the shell so the default handler is used.
                            info.UseShellExecute = true;
                            Process.Start(info);
                        }
                        catch (Exception exception)
                        {
                            // A failed launch is traced together with the URL and does not stop
                            // the selection update below.
                            System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, string.Format("URL='{0}'; Exception='{1}'", urlPath, exception.Message));
                        }

                        // Now that we have launched the URL, update our selection if this is a cell "below" the base table
                        if (cell.Band.Index > 0 && cell.Row.ParentRow != null)
                        {
                            try
                            {
                                ItemStateChange[] itemStates = new ItemStateChange[1];
                                // The parent row's ItemID cell is read as an int; a missing column
                                // or a value of another type throws, the empty catch swallows it,
                                // and no highlight event is raised.
                                itemStates[0].itemId = (int)cell.Row.ParentRow.Cells[BaseUtilities.GetEnumString(QualTableStrings.ItemID, false)].Value;
                                itemStates[0].newState = true;

                                // Create and set event arguments to desired item state
                                UIUpdateHighlightManyEventArgs e = new UIUpdateHighlightManyEventArgs(itemStates);
                                if (e != null)
                                {
                                    // fire change
                                    this.OnChangeHighlightManyEvent(e);
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// A level at or beyond the list's count leaves sorting as it is but still rebuilds the
        /// scroll tips. Events are off during the work and come back on in finally, even when an
        /// exception is rethrown.
        /// </summary>
        protected void UnsortAllColumns_Utility(int level, List<SortedTableColumns> sortedTableColumns)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                base.EnableAllEvents(false);

                if (level < sortedTableColumns.Count)
                {
                    base.UnsortAllOurColumns(level, sortedTableColumns[level]);
                }
                this.SetScrollTipFields();
            }
            catch (Exception exception)
            {
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                throw;
            }
            finally
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                base.EnableAllEvents(true);
            }
        }
        #region Table Layout
        protected override MemoryStream VTableLayout
        {
            set
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                // With single-layout support the base class owns layout storage entirely.
                if (!m_SupportMultipleLayouts)
                {
                    base.VTableLayout = value;
                    return;
                }

                try
                {
                    base.EnableAllEvents(false);

                    // A null or empty stream is ignored, which leaves the stored layouts and the
                    // grid unchanged.
                    if (value != null && value.Length > 0)
                    {
                        XmlReader xmlReader = XmlReader.Create(value);
                        try
                        {
                            // An error while moving to content is ignored, so ReadXml receives the
                            // reader wherever it stands.
                            xmlReader.MoveToContent();
                        }
                        catch (Exception)
                        {
                        }
                        // The stream holds a set of layouts keyed by usage key. When that set is
                        // empty, the raw stream is kept as the last layout to restore.
                        this.m_LayoutPSet.ReadXml(xmlReader);

                        // blow away the last layout if we have deleted the parameter as we storre this
                        // to update the grid when we hide columns.
                        if (this.m_LayoutPSet.Count == 0)
                        {
                            this.m_LastLayout = value;

                        }
                        // The layout for the current usage key is then chosen and applied to the
                        // grid; this needs m_LastLayout to hold a stream.
                        this.LoadCurrentLayoutFromPSet();
                    }


                }
                catch (Exception)
                {
                    System.Diagnostics.Trace.WriteLineIf(ts.TraceInfo, Tm.Caught);
                    throw;
                }
                finally
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                    base.EnableAllEvents(true);
                }
            }

            get
            {
                if (!m_SupportMultipleLayouts)
                {
                    return base.VTableLayout;
                }

                try
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
                    base.EnableAllEvents(false);
                    // The current grid layout is saved under the active usage key before
                    // serializing, so the returned set includes it.
                    this.StoreCurrentLayoutToPSet();

                    // A new stream is built on every read, so callers do not share one instance
                    // with this control.
                    MemoryStream returnStream = new MemoryStream();

                    // When no layouts are stored, the returned stream is empty rather than an
                    // empty XML document.
                    if (this.m_LayoutPSet.Count > 0)
                    {
                        XmlWriter writer = XmlWriter.Create(returnStream);
                        this.m_LayoutPSet.WriteXml(writer);
                        // An XmlWriter created with default settings does not close its output, so
                        // closing it flushes the XML into returnStream and leaves the stream open
                        // for the caller.
                        writer.Close();
                    }
                    return returnStream;
                }
                catch (Exception exception)
                {
                    Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                    throw;
                }
                finally
                {
                    Trace.WriteLineIf(ts.TraceInfo, Tm.Finish);
                    base.EnableAllEvents(true);
                }
            }
        }

        /// <summary>
        /// Saves the current layout into m_LastLayout and, in multi-layout mode, under the active
        /// usage key. Nothing is saved while the grid has no data.
        /// </summary>
        protected virtual void StoreCurrentLayoutToPSet()
        {
            try
            {
                // When VHasData is false, including after an error inside it, nothing is saved and
                // m_LastLayout keeps its previous value.
                if (this.VHasData())
                {
                    System.IO.MemoryStream xmlStream = new System.IO.MemoryStream();
                    this.m_TableGrid.DisplayLayout.SaveAsXml(xmlStream, PropertyCategories.All);
                    this.m_LastLayout = xmlStream;

                    if (this.m_SupportMultipleLayouts)
                    {
                        // The saved XML is turned into a string and stored under the key from
                        // VDetermineLayoutUsageKey, which is empty unless a subclass overrides it.
                        string currentLayout = CoreUtilities.StreamToString(xmlStream);
                        string layoutUsageKey = this.VDetermineLayoutUsageKey();
                        IStringParameter parm = this.m_LayoutPSet.GetParameter(layoutUsageKey) as IStringParameter;
                        // A new key gets a non-reportable string parameter whose usage key and
                        // display name are the key itself; an existing key has its value replaced.
                        if (parm == null)
                        {
                            StringParameter customAppearanceParm = new StringParameter(currentLayout);
                            customAppearanceParm.UsageKey = layoutUsageKey;
                            customAppearanceParm.DisplayName = layoutUsageKey;
                            customAppearanceParm.IsReportable = false;
                            this.m_LayoutPSet.AddParameter(layoutUsageKey, customAppearanceParm);
                        }
                        else
                        {
                            parm.Value = currentLayout;
                        }
                    }

                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected virtual void LoadCurrentLayoutFromPSet()
        {
            try
            {
                if (this.m_SupportMultipleLayouts)
                {
                    string currentLayout = string.Empty;
                    // m_LastLayout must already be non-null here, since its Length is read without
                    // a check.
                    if (m_LastLayout.Length > 0)
                    {
                        currentLayout = CoreUtilities.StreamToString(m_LastLayout);
                    }
                    string layoutUsageKey = this.VDetermineLayoutUsageKey();
                    IStringParameter parm = this.m_LayoutPSet.GetParameter(layoutUsageKey) as IStringParameter;
                    // When the active key has no saved layout, the first stored layout is used
                    // instead.
                    if (parm == null)
                    {
                        if (this.m_LayoutPSet.Count > 0)
                        {
                            IEnumerator itor = this.m_LayoutPSet.GetEnumerator();
                            itor.Reset();
                            // Count above zero ensures there is a first parameter for MoveNext to
                            // reach.
                            itor.MoveNext();

                            IStringParameter firstInPSet = itor.Current as IStringParameter;
                            // The comparison ignores case; only when the first stored layout
                            // differs from the current one is m_LastLayout replaced by a stream
                            // built from it.
                            bool same = currentLayout.Equals(firstInPSet.Value, StringComparison.InvariantCultureIgnoreCase);
                            if (!same)
                            {
                                this.m_LastLayout = CoreUtilities.StringToStream(firstInPSet.Value);
                            }
                        }
                    }
                    else
                    {
                        // Same rule for the active key: m_LastLayout is rebuilt from the stored
                        // parameter only when its text differs from the current layout.
                        bool same = currentLayout.Equals(parm.Value, StringComparison.InvariantCultureIgnoreCase);
                        if (!same)
                        {
                            this.m_LastLayout = CoreUtilities.StringToStream(parm.ValueString);
                        }
                    }
                }

                int appearanceCount = this.m_TableGrid.DisplayLayout.Appearances.Count;
                // Loading runs even when no stored layout differed, which reapplies the last
                // layout as it stands.
                base.LoadFromXml(m_LastLayout);
                int appearanceCount2 = this.m_TableGrid.DisplayLayout.Appearances.Count;
                // Fixed headers are turned back on after loading.
                this.m_TableGrid.DisplayLayout.UseFixedHeaders = true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Empty by default, so in multi-layout mode every layout is stored under the single empty
        /// key unless a subclass overrides this.
        /// </summary>
        protected virtual string VDetermineLayoutUsageKey()
        {
            return string.Empty; ;
        }
        #endregion

        #region Show/Hide empty columns

        protected override bool VAutoShowColumns
        {
            get
            {
                return base.VAutoShowColumns;
            }
            set
            {
                // Only a switch from hiding to showing triggers a re-show. A switch to hiding is
                // handled through VHideEmptyColumns.
                if (value != base.VAutoShowColumns)
                {
                    // if we have gone from hiding empty columns to showing them
                    if (value == true)
                    {
                        ShowOrHideColumnsContainingData(true);
                    }
                }

                // keep a reference to the setting
                base.VAutoShowColumns = value;
            }
        }

        /// <summary>
        /// Every column in every band whose category equals the argument, compared ordinally and
        /// case-sensitively, is shown or hidden.
        /// </summary>
        protected override void VHideColumnsByCategory(string category, bool isVisible)
        {
            foreach (UltraGridBand gridBand in this.m_TableGrid.DisplayLayout.Bands)
            {
                foreach (UltraGridColumn gridColumn in gridBand.Columns)
                {
                    try
                    {
                        QualColumnTag currentColumnTag = gridColumn.Tag as QualColumnTag;
                        string updatedCategory = string.Empty;

                        if (currentColumnTag != null)
                        {
                            // A tag whose Category was never set holds null and therefore matches
                            // only a null argument, not an empty one.
                            updatedCategory = currentColumnTag.Category;
                        }

                        // Columns with no tag have an empty category, so they match only an empty
                        // category argument.
                        if (string.Equals(updatedCategory, category))
                        {
                            gridColumn.Hidden = !isVisible;
                        }
                    }
                    catch (Exception exception)
                    {
                        System.Diagnostics.Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Hides only; columns that have regained data are not shown again here, which the
        /// VAutoShowColumns setter handles.
        /// </summary>
        protected override void VHideEmptyColumns()
        {
            this.ShowOrHideColumnsContainingData(false);
        }

        #endregion

        protected override void VExportTable(IPSetReportCommand psetReportCommand)
        {
            try
            {
                Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

                // apply any additional column naming conventions
                CoreColumnTag qualColumntag;
                foreach (UltraGridBand gridBand in this.m_TableGrid.DisplayLayout.Bands)
                {
                    foreach (UltraGridColumn gridColumn in gridBand.Columns)
                    {
                        // A tag that is not a CoreColumnTag is replaced by a new QualColumnTag
                        // before an export name is chosen.
                        qualColumntag = gridColumn.Tag as CoreColumnTag;
                        if (qualColumntag == null)
                        {
                            gridColumn.Tag = new QualColumnTag();
                            qualColumntag = gridColumn.Tag as CoreColumnTag;
                        }

                        // A localized-independent export name is set only when none exists. The
                        // fallbacks run in order: the enum abbreviation, the enum string, a string
                        // lookup on the key, and finally the raw simplified key.
                        if (string.IsNullOrEmpty(qualColumntag.ColumnName_InvariantCulture))
                        {
                            string simplifiedColKey = ColKeyTranslator.SimplifiedColKey(gridColumn.Key);
                            if (Enum.IsDefined(typeof(ResultAttribute), simplifiedColKey))
                            {
                                ResultAttribute attribute = (ResultAttribute)Enum.Parse(typeof(ResultAttribute), simplifiedColKey, true);

                                try
                                {
                                    // Each fallback step swallows its own exception, so a failure
                                    // in one step lets the next one try.
                                    qualColumntag.ColumnName_InvariantCulture = BaseUtilities.GetEnumString(attribute, DataValueType.UnknownDV, StringType.Abbrev, StringCasing.Upper, false);
                                }
                                catch { }

                                if (string.IsNullOrEmpty(qualColumntag.ColumnName_InvariantCulture))
                                {
                                    try
                                    {
                                        qualColumntag.ColumnName_InvariantCulture = BaseUtilities.GetEnumString(attribute, false);
                                    }
                                    catch { }
                                }
                            }

                            if (string.IsNullOrEmpty(qualColumntag.ColumnName_InvariantCulture))
                            {
                                try
                                {
                                    qualColumntag.ColumnName_InvariantCulture = BaseUtilities.GetEnumString(simplifiedColKey, false);
                                }
                                catch { }
                            }

                            if (string.IsNullOrEmpty(qualColumntag.ColumnName_InvariantCulture))
                            {
                                try
                                {
                                    // simplifiedColKey is already a string, so this last step uses
                                    // the key text itself as the export name.
                                    qualColumntag.ColumnName_InvariantCulture = simplifiedColKey.ToString();
                                }
                                catch { }
                            }
                        }
                    }
                }

                // callback
                base.VExportTable(psetReportCommand);
            }
            catch (Exception exception)
            {
                // Errors while naming columns or during the base export are traced and then
                // rethrown to the caller.
                Trace.WriteLineIf(ts.TraceError, Tm.Caught, exception.Message);
                throw;
            }
        }

        /// <summary>
        /// The switch gates this class's tracing: info level for the Start and Finish lines, error
        /// level for caught exceptions.
        /// </summary>
        protected static TraceSwitch ts = new TraceSwitch("QualTable", "Debugging");
        protected static readonly string CrossThreadError = "Qual Table component hit cross-thread access error situation.";
    }
}
