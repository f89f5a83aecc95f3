/*
 * Supplies a built-in default layout for a grid of sample information as text, or an empty string
 * when the class's bypass check says to skip hardcoded layouts. The text is a SOAP-encoded object
 * graph in the Infragistics UltraWinGrid serialization format. In that graph a display layout
 * points to an override block, an appearance holder and a collection of three bands, and each band
 * points to its own column collection. Objects are written once with an id and linked by href, so
 * several elements can share one object or one string. Each call rebuilds the text and keeps no
 * state between calls.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Text;
using System.Security.Permissions;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public partial class PSetQualWindowLayout : ParameterSet, IPSetQualWindowLayout
    {
        /// <summary>
        /// Returns either an empty string or the complete envelope, and nothing else. Three bands
        /// are described. Filenames has the columns ID, Filenames, MapByID and MapByID2. MapByID
        /// has FileName, DisplayName, InternalName, DataValue, DisplayValue and FileID. MapByID2
        /// has FileID2 and DisplayName2. Both MapByID and MapByID2 carry ParentIndex 0, which
        /// points at the first band. The columns marked Hidden are ID, FileName, InternalName,
        /// DataValue and FileID, so the middle band shows only DisplayName, captioned Name, and
        /// DisplayValue, captioned Value.
        /// </summary>
        private string DefaultSampleInfoTableLayout()
        {
            // The bypass check runs on every call before any text is built. When it returns true,
            // the caller receives String.Empty. When it returns false, the fixed layout below
            // comes back unchanged. An empty result therefore signals the bypass, not a failed
            // build.
            if (BypassHardcodedLayouts())
                return String.Empty;
            // The builder starts empty and receives exactly one Append, so the returned text is
            // the concatenated literal below with nothing before or after it. The text is one XML
            // document whose root is SOAP-ENV:Envelope, so any further Append must keep it well
            // formed.
            System.Text.StringBuilder str = new System.Text.StringBuilder(String.Empty);
            // Objects carry an id such as ref-13 and are referenced by an href such as #ref-13, so
            // every href must match one id and every id must stay unique. Each collection's Count
            // must equal its numbered children; for example, ColumnsCollection ref-16 says 6 and
            // lists _x0030_ through _x0035_. The DisplayName string, ref-15, serves as band
            // MapByID's ScrollTipField, column ref-26's Key and sort entry ref-31's Key, so
            // editing that one text changes all three. The sort entry's RelativeIndex 1 matches
            // DisplayName's slot _x0031_ in ref-16.
            str.Append("<SOAP-ENV:Envelope " +
            "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
            "xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" " +
            "xmlns:SOAP-ENC=\"http://schemas.xmlsoap.org/soap/encoding/\" " +
            "xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
            "xmlns:clr=\"http://schemas.microsoft.com/soap/encoding/clr/1.0\" " +
            "SOAP-ENV:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"> " +
            "<SOAP-ENV:Body> " +
            "<a1:UltraGridDisplayLayout id=\"ref-1\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<_x0030_ href=\"#ref-4\"/> " +
            "<Override href=\"#ref-5\"/> " +
            "<Bands href=\"#ref-6\"/> " +
            "<ScrollBounds>0</ScrollBounds> " +
            "</a1:UltraGridDisplayLayout> " +
            "<a2:AppearanceHolder id=\"ref-4\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<Appearance href=\"#ref-7\"/> " +
            "</a2:AppearanceHolder> " +
            "<a1:UltraGridOverride id=\"ref-5\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<AllowAddNew>2</AllowAddNew> " +
            "<AllowDelete>2</AllowDelete> " +
            "<AllowUpdate>2</AllowUpdate> " +
            "<BorderStyleHeader>6</BorderStyleHeader> " +
            "<CellClickAction>2</CellClickAction> " +
            "<HeaderClickAction>3</HeaderClickAction> " +
            "<SelectTypeCell>1</SelectTypeCell> " +
            "<SelectTypeCol>1</SelectTypeCol> " +
            "<AllowRowFiltering>2</AllowRowFiltering> " +
            "<AllowRowSummaries>2</AllowRowSummaries> " +
            "<HeaderStyle>3</HeaderStyle> " +
            "<RowSelectorStyle>3</RowSelectorStyle> " +
            "</a1:UltraGridOverride> " +
            "<a1:BandsCollection id=\"ref-6\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<Count>3</Count> " +
            "<_x0030_ href=\"#ref-8\"/> " +
            "<_x0031_ href=\"#ref-9\"/> " +
            "<_x0032_ href=\"#ref-10\"/> " +
            "</a1:BandsCollection> " +
            "<a2:Appearance id=\"ref-7\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<Cursor xsi:type=\"a3:CursorWrapper\" xmlns:a3=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Shared.Serialization/Infragistics2.Shared.v7.1\"> " +
            "<objectValue xsi:type=\"xsd:int\">1</objectValue> " +
            "</Cursor> " +
            "<Id>0</Id> " +
            "</a2:Appearance> " +
            "<a1:UltraGridBand id=\"ref-8\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<Key id=\"ref-12\">Filenames</Key> " +
            "<ScrollTipField href=\"#ref-12\"/> " +
            "<Columns href=\"#ref-13\"/> " +
            "</a1:UltraGridBand> " +
            "<a1:UltraGridBand id=\"ref-9\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<Key id=\"ref-14\">MapByID</Key> " +
            "<ScrollTipField id=\"ref-15\">DisplayName</ScrollTipField> " +
            "<ParentIndex>0</ParentIndex> " +
            "<Columns href=\"#ref-16\"/> " +
            "<SortedCols href=\"#ref-17\"/> " +
            "</a1:UltraGridBand> " +
            "<a1:UltraGridBand id=\"ref-10\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<Key id=\"ref-18\">MapByID2</Key> " +
            "<ScrollTipField id=\"ref-19\">FileID2</ScrollTipField> " +
            "<ParentIndex>0</ParentIndex> " +
            "<Columns href=\"#ref-20\"/> " +
            "</a1:UltraGridBand> " +
            "<a1:ColumnsCollection id=\"ref-13\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<Count>4</Count> " +
            "<_x0030_ href=\"#ref-21\"/> " +
            "<_x0031_ href=\"#ref-22\"/> " +
            "<_x0032_ href=\"#ref-23\"/> " +
            "<_x0033_ href=\"#ref-24\"/> " +
            "</a1:ColumnsCollection> " +
            "<a1:ColumnsCollection id=\"ref-16\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<Count>6</Count> " +
            "<_x0030_ href=\"#ref-25\"/> " +
            "<_x0031_ href=\"#ref-26\"/> " +
            "<_x0032_ href=\"#ref-27\"/> " +
            "<_x0033_ href=\"#ref-28\"/> " +
            "<_x0034_ href=\"#ref-29\"/> " +
            "<_x0035_ href=\"#ref-30\"/> " +
            "</a1:ColumnsCollection> " +
            "<a1:SortedColumnsCollection id=\"ref-17\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<Count>1</Count> " +
            "<_x0030_ href=\"#ref-31\"/> " +
            "</a1:SortedColumnsCollection> " +
            "<a1:ColumnsCollection id=\"ref-20\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<Count>2</Count> " +
            "<_x0030_ href=\"#ref-32\"/> " +
            "<_x0031_ href=\"#ref-33\"/> " +
            "</a1:ColumnsCollection> " +
            "<a1:UltraGridColumn id=\"ref-21\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<CellAppearanceHolder href=\"#ref-34\"/> " +
            "<Header href=\"#ref-35\"/> " +
            "<Hidden>true</Hidden> " +
            "<Key id=\"ref-36\">ID</Key> " +
            "<IsBound>true</IsBound> " +
            "</a1:UltraGridColumn> " +
            "<a1:UltraGridColumn id=\"ref-22\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<CellAppearanceHolder href=\"#ref-37\"/> " +
            "<Header href=\"#ref-38\"/> " +
            "<Key href=\"#ref-12\"/> " +
            "<IsBound>true</IsBound> " +
            "</a1:UltraGridColumn> " +
            "<a1:UltraGridColumn id=\"ref-23\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<CellAppearanceHolder href=\"#ref-39\"/> " +
            "<Header href=\"#ref-40\"/> " +
            "<Key href=\"#ref-14\"/> " +
            "<IsBound>true</IsBound> " +
            "</a1:UltraGridColumn> " +
            "<a1:UltraGridColumn id=\"ref-24\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<CellAppearanceHolder href=\"#ref-41\"/> " +
            "<Header href=\"#ref-42\"/> " +
            "<Key href=\"#ref-18\"/> " +
            "<IsBound>true</IsBound> " +
            "</a1:UltraGridColumn> " +
            "<a1:UltraGridColumn id=\"ref-25\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<CellAppearanceHolder href=\"#ref-43\"/> " +
            "<Header href=\"#ref-44\"/> " +
            "<Hidden>true</Hidden> " +
            "<Key id=\"ref-45\">FileName</Key> " +
            "<IsBound>true</IsBound> " +
            "</a1:UltraGridColumn> " +
            "<a1:UltraGridColumn id=\"ref-26\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<CellAppearanceHolder href=\"#ref-46\"/> " +
            "<Header href=\"#ref-47\"/> " +
            "<Key href=\"#ref-15\"/> " +
            "<IsBound>true</IsBound> " +
            "</a1:UltraGridColumn> " +
            "<a1:UltraGridColumn id=\"ref-27\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<CellAppearanceHolder href=\"#ref-48\"/> " +
            "<Header href=\"#ref-49\"/> " +
            "<Hidden>true</Hidden> " +
            "<Key id=\"ref-50\">InternalName</Key> " +
            "<IsBound>true</IsBound> " +
            "</a1:UltraGridColumn> " +
            "<a1:UltraGridColumn id=\"ref-28\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<CellAppearanceHolder href=\"#ref-51\"/> " +
            "<Header href=\"#ref-52\"/> " +
            "<Hidden>true</Hidden> " +
            "<Key id=\"ref-53\">DataValue</Key> " +
            "<IsBound>true</IsBound> " +
            "</a1:UltraGridColumn> " +
            "<a1:UltraGridColumn id=\"ref-29\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<CellAppearanceHolder href=\"#ref-54\"/> " +
            "<Header href=\"#ref-55\"/> " +
            "<Key id=\"ref-56\">DisplayValue</Key> " +
            "<IsBound>true</IsBound> " +
            "</a1:UltraGridColumn> " +
            "<a1:UltraGridColumn id=\"ref-30\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<CellAppearanceHolder href=\"#ref-57\"/> " +
            "<Header href=\"#ref-58\"/> " +
            "<Hidden>true</Hidden> " +
            "<Key id=\"ref-59\">FileID</Key> " +
            "<IsBound>true</IsBound> " +
            "</a1:UltraGridColumn> " +
            "<a1:SerializedColumnID id=\"ref-31\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<Key href=\"#ref-15\"/> " +
            "<RelativeIndex>1</RelativeIndex> " +
            "<Bound>true</Bound> " +
            "<SortIndicator>1</SortIndicator> " +
            "<IsGroupByColumn>false</IsGroupByColumn> " +
            "</a1:SerializedColumnID> " +
            "<a1:UltraGridColumn id=\"ref-32\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<CellAppearanceHolder href=\"#ref-60\"/> " +
            "<Header href=\"#ref-61\"/> " +
            "<Key href=\"#ref-19\"/> " +
            "<IsBound>true</IsBound> " +
            "</a1:UltraGridColumn> " +
            "<a1:UltraGridColumn id=\"ref-33\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<CellAppearanceHolder href=\"#ref-62\"/> " +
            "<Header href=\"#ref-63\"/> " +
            "<Key id=\"ref-64\">DisplayName2</Key> " +
            "<IsBound>true</IsBound> " +
            "</a1:UltraGridColumn> " +
            "<a2:AppearanceHolder id=\"ref-34\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<Appearance href=\"#ref-65\"/> " +
            "</a2:AppearanceHolder> " +
            "<a1:ColumnHeader id=\"ref-35\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<VisiblePosition>0</VisiblePosition> " +
            "</a1:ColumnHeader> " +
            "<a2:AppearanceHolder id=\"ref-37\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<Appearance href=\"#ref-65\"/> " +
            "</a2:AppearanceHolder> " +
            "<a1:ColumnHeader id=\"ref-38\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<VisiblePosition>1</VisiblePosition> " +
            "</a1:ColumnHeader> " +
            "<a2:AppearanceHolder id=\"ref-39\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<Appearance href=\"#ref-65\"/> " +
            "</a2:AppearanceHolder> " +
            "<a1:ColumnHeader id=\"ref-40\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<VisiblePosition>2</VisiblePosition> " +
            "</a1:ColumnHeader> " +
            "<a2:AppearanceHolder id=\"ref-41\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<Appearance href=\"#ref-65\"/> " +
            "</a2:AppearanceHolder> " +
            "<a1:ColumnHeader id=\"ref-42\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<VisiblePosition>3</VisiblePosition> " +
            "</a1:ColumnHeader> " +
            "<a2:AppearanceHolder id=\"ref-43\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<Appearance href=\"#ref-65\"/> " +
            "</a2:AppearanceHolder> " +
            "<a1:ColumnHeader id=\"ref-44\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<VisiblePosition>0</VisiblePosition> " +
            "<ToolTipText id=\"ref-66\">Name of the Data file</ToolTipText> " +
            "</a1:ColumnHeader> " +
            "<a2:AppearanceHolder id=\"ref-46\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<Appearance href=\"#ref-65\"/> " +
            "</a2:AppearanceHolder> " +
            "<a1:ColumnHeader id=\"ref-47\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<Caption id=\"ref-67\">Name</Caption> " +
            "<VisiblePosition>1</VisiblePosition> " +
            "<ToolTipText id=\"ref-68\">Name of the value</ToolTipText> " +
            "</a1:ColumnHeader> " +
            "<a2:AppearanceHolder id=\"ref-48\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<Appearance href=\"#ref-65\"/> " +
            "</a2:AppearanceHolder> " +
            "<a1:ColumnHeader id=\"ref-49\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<VisiblePosition>2</VisiblePosition> " +
            "</a1:ColumnHeader> " +
            "<a2:AppearanceHolder id=\"ref-51\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<Appearance href=\"#ref-65\"/> " +
            "</a2:AppearanceHolder> " +
            "<a1:ColumnHeader id=\"ref-52\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<VisiblePosition>3</VisiblePosition> " +
            "</a1:ColumnHeader> " +
            "<a2:AppearanceHolder id=\"ref-54\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<Appearance href=\"#ref-65\"/> " +
            "</a2:AppearanceHolder> " +
            "<a1:ColumnHeader id=\"ref-55\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<Caption id=\"ref-69\">Value</Caption> " +
            "<VisiblePosition>4</VisiblePosition> " +
            "<ToolTipText id=\"ref-70\">The value</ToolTipText> " +
            "</a1:ColumnHeader> " +
            "<a2:AppearanceHolder id=\"ref-57\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<Appearance href=\"#ref-65\"/> " +
            "</a2:AppearanceHolder> " +
            "<a1:ColumnHeader id=\"ref-58\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<VisiblePosition>5</VisiblePosition> " +
            "</a1:ColumnHeader> " +
            "<a2:AppearanceHolder id=\"ref-60\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<Appearance href=\"#ref-65\"/> " +
            "</a2:AppearanceHolder> " +
            "<a1:ColumnHeader id=\"ref-61\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<VisiblePosition>0</VisiblePosition> " +
            "</a1:ColumnHeader> " +
            "<a2:AppearanceHolder id=\"ref-62\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<Appearance href=\"#ref-65\"/> " +
            "</a2:AppearanceHolder> " +
            "<a1:ColumnHeader id=\"ref-63\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v7.1\"> " +
            "<VisiblePosition>1</VisiblePosition> " +
            "</a1:ColumnHeader> " +
            "<a2:Appearance id=\"ref-65\" xmlns:a2=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v7.1\"> " +
            "<TextHAlign>3</TextHAlign> " +
            "<Id>0</Id> " +
            "</a2:Appearance> " +
            "</SOAP-ENV:Body> " +
            "</SOAP-ENV:Envelope>");
            // The returned text shares one appearance object, ref-65, across the cell appearance
            // holders of all twelve columns (4 + 6 + 2), so changing that object's values affects
            // every column at once. The band keys Filenames, MapByID and MapByID2 are reused as
            // the keys of the first band's columns ref-22, ref-23 and ref-24 through the shared
            // references ref-12, ref-14 and ref-18. Renaming a band key therefore also renames the
            // matching column in the first band.
            return str.ToString();
        }

    }
}
