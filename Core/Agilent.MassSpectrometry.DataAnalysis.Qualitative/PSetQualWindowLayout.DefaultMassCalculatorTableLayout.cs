/*
 * Builds, as a string, a SOAP-encoded serialization of an Infragistics UltraGrid display layout
 * for the mass calculator table. If BypassHardcodedLayouts reports true, it returns an empty
 * string instead. The XML is a graph of objects. Each element carries an id of the form ref-N, and
 * other elements point to it with href="#ref-N". Through these links the layout root reaches a
 * hidden group-by box, an override block and one band holding seven columns, each with its own
 * header and appearance holder. Only the ids tie the pieces together, so every href must match an
 * id written somewhere in the same string.
 */
using System.Text;
using Agilent.MassSpectrometry.UI;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public partial class PSetQualWindowLayout : ParameterSet, IPSetQualWindowLayout
    {
        #region layout constants
        /// <summary>
        /// Returns the whole layout as one string with no line breaks, because each Append adds
        /// only its literal text. The indentation spaces inside the literals become whitespace
        /// between tags. An empty result means no hard-coded layout is supplied, not an empty XML
        /// document.
        /// </summary>
        private string DefaultMassCalculatorTableLayout()
        {
            // Checked before any building, so when the bypass is on, none of the XML below is
            // produced.
            if (BypassHardcodedLayouts()) return string.Empty;
            StringBuilder sb = new StringBuilder(string.Empty);
            // The envelope's opening tag is split over this Append and the next one. This literal
            // ends right after the clr namespace attribute, with no trailing space and no closing
            // bracket.
            sb.Append(@"<SOAP-ENV:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:SOAP-ENC=""http://schemas.xmlsoap.org/soap/encoding/"" xmlns:SOAP-ENV=""http://schemas.xmlsoap.org/soap/envelope/"" xmlns:clr=""http://schemas.microsoft.com/soap/encoding/clr/1.0""");
            // The leading spaces here separate the encodingStyle attribute from the previous
            // attribute in the joined string. Removing them would glue the two attributes together
            // and make the envelope malformed.
            sb.Append(@"    SOAP-ENV:encodingStyle=""http://schemas.xmlsoap.org/soap/encoding/"">");
            sb.Append(@"<SOAP-ENV:Body>");
            // Root object, ref-1. Its children point to the group-by box (ref-4), an appearance
            // holder (ref-5), the override block (ref-6) and the bands collection (ref-7). Element
            // names such as _x0030_ are XML-encoded digits, used because an XML name cannot begin
            // with a digit, so this one stands for index 0.
            sb.Append(@"<a1:UltraGridDisplayLayout id=""ref-1"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <GroupByBox href=""#ref-4"" />");
            sb.Append(@"    <_x0030_ href=""#ref-5"" />");
            sb.Append(@"    <Override href=""#ref-6"" />");
            sb.Append(@"    <Bands href=""#ref-7"" />");
            sb.Append(@"    <ScrollBounds>0</ScrollBounds>");
            sb.Append(@"</a1:UltraGridDisplayLayout>");
            // Hidden is true, so the layout turns the group-by area off.
            sb.Append(@"<a1:GroupByBox id=""ref-4"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <Hidden>true</Hidden>");
            sb.Append(@"</a1:GroupByBox>");
            sb.Append(@"<a2:AppearanceHolder id=""ref-5"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1"">");
            sb.Append(@"    <Appearance href=""#ref-8"" />");
            sb.Append(@"</a2:AppearanceHolder>");
            // Grid-wide defaults for editing, selection, header clicks, filtering and summaries.
            // The values are serialized integer enum values of the grid library and are read by
            // number. Changing a number therefore picks a different member of that property's
            // enum.
            sb.Append(@"<a1:UltraGridOverride id=""ref-6"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <AllowAddNew>2</AllowAddNew>");
            sb.Append(@"    <AllowDelete>2</AllowDelete>");
            sb.Append(@"    <AllowUpdate>2</AllowUpdate>");
            sb.Append(@"    <BorderStyleHeader>6</BorderStyleHeader>");
            sb.Append(@"    <CellClickAction>2</CellClickAction>");
            sb.Append(@"    <HeaderClickAction>3</HeaderClickAction>");
            sb.Append(@"    <SelectTypeCell>1</SelectTypeCell>");
            sb.Append(@"    <SelectTypeCol>1</SelectTypeCol>");
            sb.Append(@"    <AllowRowFiltering>2</AllowRowFiltering>");
            sb.Append(@"    <AllowRowSummaries>2</AllowRowSummaries>");
            sb.Append(@"</a1:UltraGridOverride>");
            // Count must agree with the number of indexed children that follow. Here there is one
            // band, ref-9.
            sb.Append(@"<a1:BandsCollection id=""ref-7"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <Count>1</Count>");
            sb.Append(@"    <_x0030_ href=""#ref-9"" />");
            sb.Append(@"</a1:BandsCollection>");
            // Appearance reached from the root through the holder ref-5. It sets only a cursor,
            // wrapped in a CursorWrapper whose objectValue is typed xsd:int.
            sb.Append(@"<a2:Appearance id=""ref-8"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1"">");
            sb.Append(@"    <Cursor xsi:type=""a3:CursorWrapper"" xmlns:a3=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Shared.Serialization/Infragistics2.Shared.v7.1"">");
            sb.Append(@"        <objectValue xsi:type=""xsd:int"">1</objectValue>");
            sb.Append(@"    </Cursor>");
            sb.Append(@"    <Id>0</Id>");
            sb.Append(@"</a2:Appearance>");
            // The single band, keyed Mass, ties together its seven columns (ref-12) and its sort
            // list (ref-13).
            sb.Append(@"<a1:UltraGridBand id=""ref-9"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <Key id=""ref-11"">Mass</Key>");
            sb.Append(@"    <Columns href=""#ref-12"" />");
            sb.Append(@"    <SortedCols href=""#ref-13"" />");
            sb.Append(@"</a1:UltraGridBand>");
            // Seven entries, _x0030_ to _x0036_ (indexes 0 to 6), each point to one
            // UltraGridColumn from ref-14 to ref-20. Adding or dropping a column means changing
            // Count, the indexed entries, and the matching column, header and appearance-holder
            // elements together.
            sb.Append(@"<a1:ColumnsCollection id=""ref-12"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <Count>7</Count>");
            sb.Append(@"    <_x0030_ href=""#ref-14"" />");
            sb.Append(@"    <_x0031_ href=""#ref-15"" />");
            sb.Append(@"    <_x0032_ href=""#ref-16"" />");
            sb.Append(@"    <_x0033_ href=""#ref-17"" />");
            sb.Append(@"    <_x0034_ href=""#ref-18"" />");
            sb.Append(@"    <_x0035_ href=""#ref-19"" />");
            sb.Append(@"    <_x0036_ href=""#ref-20"" />");
            sb.Append(@"</a1:ColumnsCollection>");
            // One sorted column, ref-21, defined further down as a SerializedColumnID.
            sb.Append(@"<a1:SortedColumnsCollection id=""ref-13"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <Count>1</Count>");
            sb.Append(@"    <_x0030_ href=""#ref-21"" />");
            sb.Append(@"</a1:SortedColumnsCollection>");
            // Each column links an appearance holder and a header by href, and carries a Key. The
            // Key string gets its own id so the sort entry below can point to it instead of
            // repeating the text. IsBound is true on all seven columns.
            sb.Append(@"<a1:UltraGridColumn id=""ref-14"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <CellAppearanceHolder href=""#ref-22"" />");
            sb.Append(@"    <Header href=""#ref-23"" />");
            sb.Append(@"    <Key id=""ref-24"">CalculatedMz</Key>");
            sb.Append(@"    <IsBound>true</IsBound>");
            sb.Append(@"</a1:UltraGridColumn>");
            // Difference, MonoisotopicMz and Mz carry Hidden true, so they start hidden even
            // though their headers still hold visible positions.
            sb.Append(@"<a1:UltraGridColumn id=""ref-15"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <CellAppearanceHolder href=""#ref-25"" />");
            sb.Append(@"    <Header href=""#ref-26"" />");
            sb.Append(@"    <Hidden>true</Hidden>");
            sb.Append(@"    <Key id=""ref-27"">Difference</Key>");
            sb.Append(@"    <IsBound>true</IsBound>");
            sb.Append(@"</a1:UltraGridColumn>");
            sb.Append(@"<a1:UltraGridColumn id=""ref-16"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <CellAppearanceHolder href=""#ref-28"" />");
            sb.Append(@"    <Header href=""#ref-29"" />");
            sb.Append(@"    <Key id=""ref-30"">RelativeDifference</Key>");
            sb.Append(@"    <IsBound>true</IsBound>");
            sb.Append(@"</a1:UltraGridColumn>");
            sb.Append(@"<a1:UltraGridColumn id=""ref-17"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <CellAppearanceHolder href=""#ref-31"" />");
            sb.Append(@"    <Header href=""#ref-32"" />");
            sb.Append(@"    <Key id=""ref-33"">MassDefect</Key>");
            sb.Append(@"    <IsBound>true</IsBound>");
            sb.Append(@"</a1:UltraGridColumn>");
            sb.Append(@"<a1:UltraGridColumn id=""ref-18"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <CellAppearanceHolder href=""#ref-34"" />");
            sb.Append(@"    <Header href=""#ref-35"" />");
            sb.Append(@"    <Hidden>true</Hidden>");
            sb.Append(@"    <Key id=""ref-36"">MonoisotopicMz</Key>");
            sb.Append(@"    <IsBound>true</IsBound>");
            sb.Append(@"</a1:UltraGridColumn>");
            sb.Append(@"<a1:UltraGridColumn id=""ref-19"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@" <CellAppearanceHolder href=""#ref-37"" />");
            sb.Append(@"    <Header href=""#ref-38"" />");
            sb.Append(@"    <Hidden>true</Hidden>");
            sb.Append(@"    <Key id=""ref-39"">Mz</Key>");
            sb.Append(@"    <IsBound>true</IsBound>");
            sb.Append(@"</a1:UltraGridColumn>");
            // IonSpecies is last in the columns collection, but its header gives it visible
            // position 0, so collection order and visible order are set independently.
            sb.Append(@"<a1:UltraGridColumn id=""ref-20"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <CellAppearanceHolder href=""#ref-40"" />");
            sb.Append(@"    <Header href=""#ref-41"" />");
            sb.Append(@"    <Key id=""ref-42"">IonSpecies</Key>");
            sb.Append(@"    <IsBound>true</IsBound>");
            sb.Append(@"</a1:UltraGridColumn>");
            // Sort entry for the band. As with the envelope, the opening tag spans two Appends,
            // and the leading spaces of the next literal keep the id and xmlns attributes apart.
            sb.Append(@"<a1:SerializedColumnID id=""ref-21""");
            sb.Append(@"    xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            // Points to ref-24, the CalculatedMz key string, so the sort applies to the Calc m/z
            // column. RelativeIndex and SortIndicator are stored as numbers, and IsGroupByColumn
            // false keeps this entry out of grouping.
            sb.Append(@"    <Key href=""#ref-24"" />");
            sb.Append(@"    <RelativeIndex>0</RelativeIndex>");
            sb.Append(@"    <Bound>true</Bound>");
            sb.Append(@"    <SortIndicator>1</SortIndicator>");
            sb.Append(@"    <IsGroupByColumn>false</IsGroupByColumn>");
            sb.Append(@"</a1:SerializedColumnID>");
            // All seven appearance holders (ref-22, 25, 28, 31, 34, 37, 40) point to the same
            // Appearance, ref-43. Editing that one block therefore changes the cell text alignment
            // of every column at once.
            sb.Append(@"<a2:AppearanceHolder id=""ref-22"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1"">");
            sb.Append(@"    <Appearance href=""#ref-43"" />");
            sb.Append(@"</a2:AppearanceHolder>");
            // Headers set the caption, visible position and tooltip. Ordering the unhidden columns
            // by position gives Species (0), Calc m/z (1), Difference (ppm) (4) and Defect (6).
            // Positions 2, 3 and 5 belong to the hidden Mono m/z, Ref m/z and Difference (mDa)
            // columns.
            sb.Append(@"<a1:ColumnHeader id=""ref-23"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <Caption id=""ref-44"">Calc m/z</Caption>");
            sb.Append(@"    <VisiblePosition>1</VisiblePosition>");
            sb.Append(@"    <ToolTipText id=""ref-45"">Calculated m/z: the calculated mass or m/z value</ToolTipText>");
            sb.Append(@"</a1:ColumnHeader>");
            sb.Append(@"<a2:AppearanceHolder id=""ref-25"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1"">");
            sb.Append(@"    <Appearance href=""#ref-43"" />");
            sb.Append(@"</a2:AppearanceHolder>");
            // Header for the column keyed Difference, captioned in mDa. The RelativeDifference
            // header at ref-29 is captioned in ppm instead, with the same tooltip wording apart
            // from the unit.
            sb.Append(@"<a1:ColumnHeader id=""ref-26"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <Caption id=""ref-46"">Difference (mDa)</Caption>");
            sb.Append(@"    <VisiblePosition>5</VisiblePosition>");
            sb.Append(@"    <ToolTipText id=""ref-47"">Difference (mDa): the difference between the calculated and references mass or m/z values</ToolTipText>");
            sb.Append(@"</a1:ColumnHeader>");
            sb.Append(@"<a2:AppearanceHolder id=""ref-28"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1"">");
            sb.Append(@"    <Appearance href=""#ref-43"" />");
            sb.Append(@"</a2:AppearanceHolder>");
            sb.Append(@"<a1:ColumnHeader id=""ref-29"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <Caption id=""ref-48"">Difference (ppm)</Caption>");
            sb.Append(@"    <VisiblePosition>4</VisiblePosition>");
            sb.Append(@"    <ToolTipText id=""ref-49"">Difference (ppm): the difference between the calculated and references mass or m/z values</ToolTipText>");
            sb.Append(@"</a1:ColumnHeader>");
            sb.Append(@"<a2:AppearanceHolder id=""ref-31"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1"">");
            sb.Append(@"    <Appearance href=""#ref-43"" />");
            sb.Append(@"</a2:AppearanceHolder>");
            // Caption Defect, tooltip Mass Defect, for the MassDefect column at visible position
            // 6, the highest position used.
            sb.Append(@"<a1:ColumnHeader id=""ref-32"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <Caption id=""ref-50"">Defect</Caption>");
            sb.Append(@"    <VisiblePosition>6</VisiblePosition>");
            sb.Append(@"    <ToolTipText id=""ref-51"">Mass Defect: the difference between the exact m/z or mass and the nominal (integer) m/z or mass for the species</ToolTipText>");
            sb.Append(@"</a1:ColumnHeader>");
            sb.Append(@"<a2:AppearanceHolder id=""ref-34"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1"">");
            sb.Append(@"    <Appearance href=""#ref-43"" />");
            sb.Append(@"</a2:AppearanceHolder>");
            sb.Append(@"<a1:ColumnHeader id=""ref-35"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <Caption id=""ref-52"">Mono m/z</Caption>");
            sb.Append(@"    <VisiblePosition>2</VisiblePosition>");
            sb.Append(@"    <ToolTipText id=""ref-53"">Monoisotopic m/z: the calculated monoisotopic mass or monoisotopic m/z value</ToolTipText>");
            sb.Append(@"</a1:ColumnHeader>");
            sb.Append(@"<a2:AppearanceHolder id=""ref-37"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1"">");
            sb.Append(@"    <Appearance href=""#ref-43"" />");
            sb.Append(@"</a2:AppearanceHolder>");
            // The Ref m/z caption belongs to the column keyed Mz (ref-19). Captions and keys
            // differ here, so follow the href chain from column to header when matching them.
            sb.Append(@"<a1:ColumnHeader id=""ref-38"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <Caption id=""ref-54"">Ref m/z</Caption>");
            sb.Append(@"    <VisiblePosition>3</VisiblePosition>");
            sb.Append(@"    <ToolTipText id=""ref-55"">Reference m/z: the mass or m/z value with which calculated values are to be compared</ToolTipText>");
            sb.Append(@"</a1:ColumnHeader>");
            sb.Append(@"<a2:AppearanceHolder id=""ref-40"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1"">");
            sb.Append(@"    <Appearance href=""#ref-43"" />");
            sb.Append(@"</a2:AppearanceHolder>");
            sb.Append(@"<a1:ColumnHeader id=""ref-41"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1"">");
            sb.Append(@"    <Caption id=""ref-56"">Species</Caption>");
            sb.Append(@"    <VisiblePosition>0</VisiblePosition>");
            sb.Append(@"    <ToolTipText id=""ref-57"">Species: the species for which the mass or m/z was calculated</ToolTipText>");
            sb.Append(@"</a1:ColumnHeader>");
            // Shared appearance ref-43. TextHAlign holds a serialized enum number for the
            // horizontal text alignment of every cell that uses this appearance, and Id is 0 as in
            // ref-8.
            sb.Append(@"<a2:Appearance id=""ref-43"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1"">");
            sb.Append(@"    <TextHAlign>3</TextHAlign>");
            sb.Append(@"    <Id>0</Id>");
            sb.Append(@"</a2:Appearance>");
            // Closes the body and envelope opened at the top. Without these closing tags the
            // returned string would not be well-formed XML.
            sb.Append(@"</SOAP-ENV:Body></SOAP-ENV:Envelope>");
            return sb.ToString();
        }
        #endregion
    }
}
