/*
 * Builds, as one string, a SOAP-formatted serialized layout for an Infragistics UltraWinGrid that
 * shows MS/MS fragment details, or returns an empty string when BypassHardcodedLayouts() reports
 * true. The XML is a flat list of objects linked by id and href attributes. The root display
 * layout points to a group-by box, an appearance, an override and a bands collection. The single
 * band points to eleven column objects and a sort list, and each column has its own appearance
 * holder and header. Every column's cell appearance resolves to the same shared appearance object,
 * so edits must keep each href aimed at an existing id and each Count equal to its entries.
 */
using System.Runtime.Serialization.Formatters;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Diagnostics.CodeAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    #region PSetQualWindowLayout
    public partial class PSetQualWindowLayout : ParameterSet, IPSetQualWindowLayout
    {
        /// <summary>
        /// Returns the default layout text, so a caller can receive either a full SOAP document or
        /// an empty string.
        /// </summary>
        private string DefaultMSMSDetailsLayout()
        {
            // The check runs before any building, so with the bypass on no XML is produced at all.
            if (BypassHardcodedLayouts())
                return string.Empty;

            // This is Soap version of the serialized windows layout. Note: If you change the display style the
            // controls the grid, this will need to be re-created.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Empty);
            // The opening envelope declares the xsi, xsd, SOAP-ENC, SOAP-ENV and clr prefixes used
            // by later elements. Most Append pieces end with a space, so element boundaries stay
            // separated when the pieces are joined.
            sb.Append("<SOAP-ENV:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:SOAP-ENC=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:clr=\"http://schemas.microsoft.com/soap/encoding/clr/1.0\" SOAP-ENV:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"> ");
            // All serialized objects sit directly under the body as siblings; structure is
            // expressed only through href references, not by nesting one object element inside
            // another.
            sb.Append("<SOAP-ENV:Body> ");
            // This is the root object ref-1. Its four href children name the objects with ids
            // ref-4 through ref-7 further down. The _x0030_ element is the XML-escaped form of the
            // name 0, since an element name cannot start with a digit.
            sb.Append("<a1:UltraGridDisplayLayout id=\"ref-1\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <GroupByBox href=\"#ref-4\"/> <_x0030_ href=\"#ref-5\"/> <Override href=\"#ref-6\"/> <Bands href=\"#ref-7\"/> <ScrollBounds>0</ScrollBounds> ");
            sb.Append("</a1:UltraGridDisplayLayout> ");
            // The group-by box ref-4 is serialized only with Hidden set to true.
            sb.Append("<a1:GroupByBox id=\"ref-4\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Hidden>true</Hidden> ");
            sb.Append("</a1:GroupByBox> ");
            // Appearance holder ref-5 just forwards to appearance ref-8 below; every holder in
            // this document pairs with an appearance object in this way.
            sb.Append("<a2:AppearanceHolder id=\"ref-5\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-8\"/> ");
            sb.Append("</a2:AppearanceHolder> ");
            // Override ref-6 stores grid-wide behaviour settings as raw integer enum values rather
            // than member names. Changing one means writing the numeric value of the wanted enum
            // member.
            sb.Append("<a1:UltraGridOverride id=\"ref-6\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <AllowAddNew>2</AllowAddNew> <AllowDelete>2</AllowDelete> <AllowUpdate>2</AllowUpdate> <BorderStyleHeader>6</BorderStyleHeader> <CellClickAction>2</CellClickAction> <HeaderClickAction>3</HeaderClickAction> <SelectTypeCell>1</SelectTypeCell> <SelectTypeCol>1</SelectTypeCol> <AllowRowFiltering>2</AllowRowFiltering> <AllowRowSummaries>2</AllowRowSummaries> <HeaderStyle>3</HeaderStyle> <RowSelectorStyle>3</RowSelectorStyle> ");
            sb.Append("</a1:UltraGridOverride> ");
            // Bands collection ref-7 has Count 1 and one positional entry, ref-9. Count and the
            // positional entries are kept equal here, as in the columns and sorted-columns
            // collections.
            sb.Append("<a1:BandsCollection id=\"ref-7\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Count>1</Count> <_x0030_ href=\"#ref-9\"/> ");
            sb.Append("</a1:BandsCollection> ");
            // Appearance ref-8 carries only a cursor. It is wrapped in a serialization helper type
            // whose objectValue is typed as xsd:int.
            sb.Append("<a2:Appearance id=\"ref-8\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Cursor xsi:type=\"a3:CursorWrapper\" xmlns:a3=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Shared.Serialization/Infragistics2.Shared.v7.1\"> <objectValue xsi:type=\"xsd:int\">1</objectValue> ");
            sb.Append("</Cursor> ");
            sb.Append("<Id>0</Id> ");
            sb.Append("</a2:Appearance> ");
            // The only band, keyed FormulaMsMsDetail, links its column list ref-12 and its sort
            // list ref-13. The key's own id, ref-11, is not referenced elsewhere in this text.
            sb.Append("<a1:UltraGridBand id=\"ref-9\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Key id=\"ref-11\">FormulaMsMsDetail</Key> <Columns href=\"#ref-12\"/> <SortedCols href=\"#ref-13\"/> ");
            sb.Append("</a1:UltraGridBand> ");
            // Eleven positional entries, named 0 through 10 in escaped form, point to column
            // objects ref-14 through ref-24 in order. Only a leading digit needs escaping, hence
            // _x0031_0 for 10. The column keys are listed alphabetically, so position 8 is Mz.
            sb.Append("<a1:ColumnsCollection id=\"ref-12\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Count>11</Count> <_x0030_ href=\"#ref-14\"/> <_x0031_ href=\"#ref-15\"/> <_x0032_ href=\"#ref-16\"/> <_x0033_ href=\"#ref-17\"/> <_x0034_ href=\"#ref-18\"/> <_x0035_ href=\"#ref-19\"/> <_x0036_ href=\"#ref-20\"/> <_x0037_ href=\"#ref-21\"/> <_x0038_ href=\"#ref-22\"/> <_x0039_ href=\"#ref-23\"/> <_x0031_0 href=\"#ref-24\"/> ");
            sb.Append("</a1:ColumnsCollection> ");
            // There is a single sorted column, described by ref-25.
            sb.Append("<a1:SortedColumnsCollection id=\"ref-13\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Count>1</Count> <_x0030_ href=\"#ref-25\"/> ");
            sb.Append("</a1:SortedColumnsCollection> ");
            // Each column object links a cell appearance holder and a header. CalculatedMz,
            // ChargeState, Difference, Height and ID carry Hidden true, so FormulaDifference,
            // HeightPercent, IonFormula, Mz, NeutralLossMass and RelativeDifference stay visible.
            // Each Key has its own id so another object can refer to it by href.
            sb.Append("<a1:UltraGridColumn id=\"ref-14\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-26\"/> <Header href=\"#ref-27\"/> <Hidden>true</Hidden> <Key id=\"ref-28\">CalculatedMz</Key> <IsBound>true</IsBound> ");
            sb.Append("</a1:UltraGridColumn> ");
            sb.Append("<a1:UltraGridColumn id=\"ref-15\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-29\"/> <Header href=\"#ref-30\"/> <Hidden>true</Hidden> <Key id=\"ref-31\">ChargeState</Key> <IsBound>true</IsBound> ");
            sb.Append("</a1:UltraGridColumn> ");
            sb.Append("<a1:UltraGridColumn id=\"ref-16\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-32\"/> <Header href=\"#ref-33\"/> <Hidden>true</Hidden> <Key id=\"ref-34\">Difference</Key> <IsBound>true</IsBound> ");
            sb.Append("</a1:UltraGridColumn> ");
            // FormulaDifference has no Hidden element and is therefore shown; its header, ref-36,
            // has the caption Loss Formula.
            sb.Append("<a1:UltraGridColumn id=\"ref-17\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-35\"/> <Header href=\"#ref-36\"/> <Key id=\"ref-37\">FormulaDifference</Key> <IsBound>true</IsBound> ");
            sb.Append("</a1:UltraGridColumn> ");
            sb.Append("<a1:UltraGridColumn id=\"ref-18\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-38\"/> <Header href=\"#ref-39\"/> <Hidden>true</Hidden> <Key id=\"ref-40\">Height</Key> <IsBound>true</IsBound> ");
            sb.Append("</a1:UltraGridColumn> ");
            sb.Append("<a1:UltraGridColumn id=\"ref-19\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-41\"/> <Header href=\"#ref-42\"/> <Key id=\"ref-43\">HeightPercent</Key> <IsBound>true</IsBound> ");
            sb.Append("</a1:UltraGridColumn> ");
            sb.Append("<a1:UltraGridColumn id=\"ref-20\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-44\"/> <Header href=\"#ref-45\"/> <Hidden>true</Hidden> <Key id=\"ref-46\">ID</Key> <IsBound>true</IsBound> ");
            sb.Append("</a1:UltraGridColumn> ");
            // The IonFormula element is split across two Append calls; the joined text is the same
            // as if it were written in one piece.
            sb.Append("<a1:UltraGridColumn id=\"ref-21\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-47\"/> <Header href=\"#ref-48\"/> <Key id=\"ref-49\">IonFormula</Key> ");
            sb.Append("<IsBound>true</IsBound> ");
            sb.Append("</a1:UltraGridColumn> ");
            sb.Append("<a1:UltraGridColumn id=\"ref-22\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-50\"/> <Header href=\"#ref-51\"/> <Key id=\"ref-52\">Mz</Key> <IsBound>true</IsBound> ");
            sb.Append("</a1:UltraGridColumn> ");
            // The opening tag of this column is split mid-attribute-list; the space at the end of
            // this piece keeps the id and xmlns attributes apart.
            sb.Append("<a1:UltraGridColumn id=\"ref-23\" ");
            sb.Append("xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-53\"/> <Header href=\"#ref-54\"/> <Key id=\"ref-55\">NeutralLossMass</Key> <IsBound>true</IsBound> ");
            sb.Append("</a1:UltraGridColumn> ");
            sb.Append("<a1:UltraGridColumn id=\"ref-24\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <CellAppearanceHolder href=\"#ref-56\"/> <Header href=\"#ref-57\"/> <Key id=\"ref-58\">RelativeDifference</Key> <IsBound>true</IsBound> ");
            sb.Append("</a1:UltraGridColumn> ");
            // The sort entry's Key href ref-52 reuses the Mz column's key string. RelativeIndex 8
            // matches Mz's zero-based place in the columns collection. Reordering or renaming
            // columns means keeping both in step.
            sb.Append("<a1:SerializedColumnID id=\"ref-25\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Key href=\"#ref-52\"/> <RelativeIndex>8</RelativeIndex> <Bound>true</Bound> <SortIndicator>1</SortIndicator> <IsGroupByColumn>false</IsGroupByColumn> ");
            sb.Append("</a1:SerializedColumnID> ");
            // From ref-26 on, holders and headers follow in pairs, one pair for each column that
            // referenced them. Every holder points to appearance ref-59, so all cells share one
            // alignment setting.
            sb.Append("<a2:AppearanceHolder id=\"ref-26\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-59\"/> ");
            sb.Append("</a2:AppearanceHolder> ");
            // Headers set the caption, tooltip and VisiblePosition, with positions 0 to 10
            // covering all eleven columns, hidden ones included. In position order: Mz,
            // CalculatedMz, IonFormula, HeightPercent, Height, RelativeDifference, Difference,
            // NeutralLossMass, FormulaDifference, ChargeState, ID. Skipping the hidden columns
            // leaves m/z, Formula, Abund%, Difference (ppm), Loss Mass and Loss Formula on screen.
            sb.Append("<a1:ColumnHeader id=\"ref-27\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Caption id=\"ref-60\">Calc m/z</Caption> <VisiblePosition>1</VisiblePosition> <ToolTipText id=\"ref-61\">Calculated m/z: the m/z of the MS/MS fragment ion predicted from the proposed formula for that fragment</ToolTipText> ");
            sb.Append("</a1:ColumnHeader> ");
            sb.Append("<a2:AppearanceHolder id=\"ref-29\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-59\"/> ");
            sb.Append("</a2:AppearanceHolder> ");
            // The ChargeState header has caption z at position 9, though its column is hidden.
            sb.Append("<a1:ColumnHeader id=\"ref-30\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Caption id=\"ref-62\">z</Caption> <VisiblePosition>9</VisiblePosition> <ToolTipText id=\"ref-63\">Charge State: the charge state assigned to the ion in the MS/MS spectrum</ToolTipText> ");
            sb.Append("</a1:ColumnHeader> ");
            sb.Append("<a2:AppearanceHolder id=\"ref-32\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-59\"/> ");
            sb.Append("</a2:AppearanceHolder> ");
            // The mDa difference belongs to the hidden Difference column. The visible ppm variant
            // is RelativeDifference, whose header is ref-57.
            sb.Append("<a1:ColumnHeader id=\"ref-33\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Caption id=\"ref-64\">Difference (mDa)</Caption> <VisiblePosition>6</VisiblePosition> <ToolTipText id=\"ref-65\">m/z Difference (mDa): the difference between the calculated and observed ion m/z values</ToolTipText> ");
            sb.Append("</a1:ColumnHeader> ");
            sb.Append("<a2:AppearanceHolder id=\"ref-35\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-59\"/> ");
            sb.Append("</a2:AppearanceHolder> ");
            sb.Append("<a1:ColumnHeader id=\"ref-36\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Caption id=\"ref-66\">Loss Formula</Caption> <VisiblePosition>8</VisiblePosition> <ToolTipText id=\"ref-67\">Neutral Loss Formula: the formula of the neutral loss from the proposed precursor formula that would yield this fragment formula</ToolTipText> ");
            sb.Append("</a1:ColumnHeader> ");
            sb.Append("<a2:AppearanceHolder id=\"ref-38\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-59\"/> ");
            sb.Append("</a2:AppearanceHolder> ");
            // Abund belongs to the hidden Height column; Abund% (ref-42) belongs to the visible
            // HeightPercent column.
            sb.Append("<a1:ColumnHeader id=\"ref-39\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Caption id=\"ref-68\">Abund</Caption> <VisiblePosition>4</VisiblePosition> <ToolTipText id=\"ref-69\">Abundance: the abundance of the ion in the MS/MS spectrum</ToolTipText> ");
            sb.Append("</a1:ColumnHeader> ");
            sb.Append("<a2:AppearanceHolder id=\"ref-41\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-59\"/> ");
            sb.Append("</a2:AppearanceHolder> ");
            sb.Append("<a1:ColumnHeader id=\"ref-42\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Caption id=\"ref-70\">Abund%</Caption> <VisiblePosition>3</VisiblePosition> <ToolTipText id=\"ref-71\">Abundance%: the abundance as a percentage of all reported MS/MS ions</ToolTipText> ");
            sb.Append("</a1:ColumnHeader> ");
            sb.Append("<a2:AppearanceHolder id=\"ref-44\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-59\"/> ");
            sb.Append("</a2:AppearanceHolder> ");
            // This is the Group header of the hidden ID column; its tooltip continues in the next
            // Append.
            sb.Append("<a1:ColumnHeader id=\"ref-45\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Caption id=\"ref-72\">Group</Caption> <VisiblePosition>10</VisiblePosition> ");
            sb.Append("<ToolTipText id=\"ref-73\">Formula Group ID: Entries with alternative formulas consistent with a given m/z are assigned to the same group</ToolTipText> ");
            sb.Append("</a1:ColumnHeader> ");
            sb.Append("<a2:AppearanceHolder id=\"ref-47\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-59\"/> ");
            sb.Append("</a2:AppearanceHolder> ");
            // The Formula caption belongs to IonFormula, placed at position 2.
            sb.Append("<a1:ColumnHeader id=\"ref-48\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Caption id=\"ref-74\">Formula</Caption> <VisiblePosition>2</VisiblePosition> <ToolTipText id=\"ref-75\">Ion Formula: an ion formula consistent with both the mass of the MS/MS fragment and the proposed precursor ion formula</ToolTipText> ");
            sb.Append("</a1:ColumnHeader> ");
            sb.Append("<a2:AppearanceHolder id=\"ref-50\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-59\"/> ");
            sb.Append("</a2:AppearanceHolder> ");
            // Header ref-51 belongs to Mz. The trailing spaces in this piece are only whitespace
            // between elements, and VisiblePosition 0 puts m/z first.
            sb.Append("<a1:ColumnHeader id=\"ref-51\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\">      ");
            sb.Append("<Caption id=\"ref-76\">m/z</Caption> <VisiblePosition>0</VisiblePosition> <ToolTipText id=\"ref-77\">Observed m/z: the m/z value observed in the MS/MS spectrum</ToolTipText> ");
            sb.Append("</a1:ColumnHeader> ");
            sb.Append("<a2:AppearanceHolder id=\"ref-53\" ");
            sb.Append("xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-59\"/> ");
            sb.Append("</a2:AppearanceHolder> ");
            sb.Append("<a1:ColumnHeader id=\"ref-54\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Caption id=\"ref-78\">Loss Mass</Caption> <VisiblePosition>7</VisiblePosition> <ToolTipText id=\"ref-79\">Neutral Loss Mass: the mass corresponding to the proposed neutral loss formula, and the difference between the observed precursor and fragment m/z values.</ToolTipText> ");
            sb.Append("</a1:ColumnHeader> ");
            sb.Append("<a2:AppearanceHolder id=\"ref-56\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <Appearance href=\"#ref-59\"/> ");
            sb.Append("</a2:AppearanceHolder> ");
            sb.Append("<a1:ColumnHeader id=\"ref-57\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> <Caption id=\"ref-80\">Difference (ppm)</Caption> <VisiblePosition>5</VisiblePosition> <ToolTipText id=\"ref-81\">m/z Difference (ppm): the difference between the calculated and observed ion m/z values</ToolTipText> ");
            sb.Append("</a1:ColumnHeader> ");
            // Shared appearance ref-59 is referenced by all eleven cell appearance holders, so
            // changing TextHAlign here changes cell alignment for every column at once. Like the
            // override settings, its value is a raw integer.
            sb.Append("<a2:Appearance id=\"ref-59\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> <TextHAlign>3</TextHAlign> <Id>0</Id> ");
            sb.Append("</a2:Appearance> ");
            // Closing body and envelope. The last piece has no trailing space, so the result ends
            // exactly at the envelope's close tag.
            sb.Append("</SOAP-ENV:Body> ");
            sb.Append("</SOAP-ENV:Envelope>");

            // Each call builds a new string from scratch; nothing is cached between calls.
            return sb.ToString();
        }
    }
    #endregion
}
