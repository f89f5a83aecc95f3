/*
 * Supplies a built-in layout for the spectrum identification grid as one SOAP-encoded Infragistics
 * UltraGridDisplayLayout document held in a verbatim string. DefaultSpectrumIdTableLayout first
 * asks BypassHardcodedLayouts whether to skip the preset and returns an empty string if so;
 * otherwise it returns the full text. The layout describes three nested bands: MergedIDHitPlus,
 * MergedIDHitPlus_to_IonSpeciesPlus and IonSpeciesPlus_to_IsotopePlus, each linked to the band
 * before it through ParentIndex. Objects inside the text refer to each other by id and href, so
 * the string is one linked object graph, not a list of independent settings.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

using Agilent.MassSpectrometry.DataAnalysis.Library;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.Util.Scripting;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinChart;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.Forms;
using Agilent.MassSpectrometry.GUI;
using Agilent.MassSpectrometry.DataAnalysis.Drawing;
using Agilent.MassSpectrometry.DataAnalysis.GenericIO;
using Agilent.MassSpectrometry.DataAnalysis.UserInterface;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;
using Agilent.MassSpectrometry.PropertyGridCommon;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    // spectrum id grid layout presets
    public partial class PSetQualWindowLayout : ParameterSet, IPSetQualWindowLayout
    {
        #region default spectrum is grid layout

        /// <summary>
        /// Returns the hardcoded grid layout text, or string.Empty when BypassHardcodedLayouts
        /// returns true. The text never varies between calls, so any two calls that pass the bypass
        /// check yield equal strings. The top band holds 55 columns and each child band holds 14.
        /// The first two bands are each sorted on one column, and the third has no sorted columns.
        /// Each band's ScrollTipField names one of that band's own column keys. For example, band
        /// 2's CalculatedHeight (ref-28) is also the key of its column ref-111.
        /// </summary>
        private string DefaultSpectrumIdTableLayout()
        {
            // The bypass check runs before any text is built. When it is true, no part of the
            // layout is produced, and the caller gets an empty string instead of a partial
            // document.
            if (BypassHardcodedLayouts())
            {
                // An empty string, not null, signals that no preset applies, so a caller can test
                // the length of the result without a null check.
                return string.Empty;
            }

            // The builder starts empty and receives a single Append of the whole literal, so the
            // returned text is exactly that literal.
            StringBuilder sb = new StringBuilder(string.Empty);

                     // In this verbatim literal each doubled quote stands for one quote in the
                     // XML, and the line breaks are part of the text. Every id must stay unique
                     // and every href must name an existing id. Shared strings such as ref-125,
                     // ref-204, ref-208 and ref-210 are defined once and reused by child-band
                     // columns. Each Count must equal the number of children listed, whose element
                     // names _x0030_ onward are XML-escaped digits. Sort entries locate columns by
                     // RelativeIndex. Band 0 index 45 is ref-78 (ref-33 plus 45),
                     // MergedIDOverallMatchScore, and band 1 index 6 is ref-97, OverallMatchScore.
                     sb.Append(@"<SOAP-ENV:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:SOAP-ENC=""http://schemas.xmlsoap.org/soap/encoding/"" xmlns:SOAP-ENV=""http://schemas.xmlsoap.org/soap/envelope/"" xmlns:clr=""http://schemas.microsoft.com/soap/encoding/clr/1.0"" SOAP-ENV:encodingStyle=""http://schemas.xmlsoap.org/soap/encoding/"">
<SOAP-ENV:Body>
<a1:UltraGridDisplayLayout id=""ref-1"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<GroupByBox href=""#ref-4""/>
<_x0030_ href=""#ref-5""/>
<Override href=""#ref-6""/>
<Bands href=""#ref-7""/>
<ScrollBounds>0</ScrollBounds>
</a1:UltraGridDisplayLayout>
<a1:GroupByBox id=""ref-4"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Hidden>true</Hidden>
</a1:GroupByBox>
<a2:AppearanceHolder id=""ref-5"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<Appearance href=""#ref-8""/>
</a2:AppearanceHolder>
<a1:UltraGridOverride id=""ref-6"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<AllowAddNew>2</AllowAddNew>
<AllowDelete>2</AllowDelete>
<AllowUpdate>2</AllowUpdate>
<BorderStyleHeader>6</BorderStyleHeader>
<CellClickAction>2</CellClickAction>
<HeaderClickAction>3</HeaderClickAction>
<SelectTypeCell>1</SelectTypeCell>
<SelectTypeCol>1</SelectTypeCol>
<AllowRowFiltering>1</AllowRowFiltering>
<AllowRowSummaries>2</AllowRowSummaries>
<FilterUIType>1</FilterUIType>
<HeaderStyle>3</HeaderStyle>
<RowSelectorStyle>3</RowSelectorStyle>
<_x0030_ href=""#ref-9""/>
<_x0038_ href=""#ref-10""/>
</a1:UltraGridOverride>
<a1:BandsCollection id=""ref-7"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Count>3</Count>
<_x0030_ href=""#ref-11""/>
<_x0031_ href=""#ref-12""/>
<_x0032_ href=""#ref-13""/>
</a1:BandsCollection>
<a2:Appearance id=""ref-8"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<Cursor xsi:type=""a3:CursorWrapper"" xmlns:a3=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Shared.Serialization/Infragistics2.Shared.v9.1"">
<objectValue xsi:type=""xsd:int"">1</objectValue>
</Cursor>
<Id>0</Id>
</a2:Appearance>
<a2:AppearanceHolder id=""ref-9"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<Appearance href=""#ref-15""/>
</a2:AppearanceHolder>
<a2:AppearanceHolder id=""ref-10"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<Appearance href=""#ref-16""/>
</a2:AppearanceHolder>
<a1:UltraGridBand id=""ref-11"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Key id=""ref-17"">MergedIDHitPlus</Key>
<ScrollTipField id=""ref-18"">MergedIDOverallMatchScore</ScrollTipField>
<Override href=""#ref-19""/>
<Columns href=""#ref-20""/>
<SortedCols href=""#ref-21""/>
</a1:UltraGridBand>
<a1:UltraGridBand id=""ref-12"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Key id=""ref-22"">MergedIDHitPlus_to_IonSpeciesPlus</Key>
<ScrollTipField id=""ref-23"">OverallMatchScore</ScrollTipField>
<Override href=""#ref-24""/>
<ParentIndex>0</ParentIndex>
<Columns href=""#ref-25""/>
<SortedCols href=""#ref-26""/>
</a1:UltraGridBand>
<a1:UltraGridBand id=""ref-13"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Key id=""ref-27"">IonSpeciesPlus_to_IsotopePlus</Key>
<ScrollTipField id=""ref-28"">CalculatedHeight</ScrollTipField>
<Override href=""#ref-29""/>
<ParentIndex>1</ParentIndex>
<Columns href=""#ref-30""/>
</a1:UltraGridBand>
<a2:Appearance id=""ref-15"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<BackGradientStyle>1</BackGradientStyle>
<Id>0</Id>
</a2:Appearance>
<a2:Appearance id=""ref-16"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<BackGradientStyle>1</BackGradientStyle>
<Id>0</Id>
</a2:Appearance>
<a1:UltraGridOverride id=""ref-19"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<_x0034_ href=""#ref-31""/>
<_x0035_ href=""#ref-32""/>
</a1:UltraGridOverride>
<a1:ColumnsCollection id=""ref-20"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Count>55</Count>
<_x0030_ href=""#ref-33""/>
<_x0031_ href=""#ref-34""/>
<_x0032_ href=""#ref-35""/>
<_x0033_ href=""#ref-36""/>
<_x0034_ href=""#ref-37""/>
<_x0035_ href=""#ref-38""/>
<_x0036_ href=""#ref-39""/>
<_x0037_ href=""#ref-40""/>
<_x0038_ href=""#ref-41""/>
<_x0039_ href=""#ref-42""/>
<_x0031_0 href=""#ref-43""/>
<_x0031_1 href=""#ref-44""/>
<_x0031_2 href=""#ref-45""/>
<_x0031_3 href=""#ref-46""/>
<_x0031_4 href=""#ref-47""/>
<_x0031_5 href=""#ref-48""/>
<_x0031_6 href=""#ref-49""/>
<_x0031_7 href=""#ref-50""/>
<_x0031_8 href=""#ref-51""/>
<_x0031_9 href=""#ref-52""/>
<_x0032_0 href=""#ref-53""/>
<_x0032_1 href=""#ref-54""/>
<_x0032_2 href=""#ref-55""/>
<_x0032_3 href=""#ref-56""/>
<_x0032_4 href=""#ref-57""/>
<_x0032_5 href=""#ref-58""/>
<_x0032_6 href=""#ref-59""/>
<_x0032_7 href=""#ref-60""/>
<_x0032_8 href=""#ref-61""/>
<_x0032_9 href=""#ref-62""/>
<_x0033_0 href=""#ref-63""/>
<_x0033_1 href=""#ref-64""/>
<_x0033_2 href=""#ref-65""/>
<_x0033_3 href=""#ref-66""/>
<_x0033_4 href=""#ref-67""/>
<_x0033_5 href=""#ref-68""/>
<_x0033_6 href=""#ref-69""/>
<_x0033_7 href=""#ref-70""/>
<_x0033_8 href=""#ref-71""/>
<_x0033_9 href=""#ref-72""/>
<_x0034_0 href=""#ref-73""/>
<_x0034_1 href=""#ref-74""/>
<_x0034_2 href=""#ref-75""/>
<_x0034_3 href=""#ref-76""/>
<_x0034_4 href=""#ref-77""/>
<_x0034_5 href=""#ref-78""/>
<_x0034_6 href=""#ref-79""/>
<_x0034_7 href=""#ref-80""/>
<_x0034_8 href=""#ref-81""/>
<_x0034_9 href=""#ref-82""/>
<_x0035_0 href=""#ref-83""/>
<_x0035_1 href=""#ref-84""/>
<_x0035_2 href=""#ref-85""/>
<_x0035_3 href=""#ref-86""/>
<_x0035_4 href=""#ref-87""/>
</a1:ColumnsCollection>
<a1:SortedColumnsCollection id=""ref-21"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Count>1</Count>
<_x0030_ href=""#ref-88""/>
</a1:SortedColumnsCollection>
<a1:UltraGridOverride id=""ref-24"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<_x0034_ href=""#ref-89""/>
<_x0035_ href=""#ref-90""/>
</a1:UltraGridOverride>
<a1:ColumnsCollection id=""ref-25"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Count>14</Count>
<_x0030_ href=""#ref-91""/>
<_x0031_ href=""#ref-92""/>
<_x0032_ href=""#ref-93""/>
<_x0033_ href=""#ref-94""/>
<_x0034_ href=""#ref-95""/>
<_x0035_ href=""#ref-96""/>
<_x0036_ href=""#ref-97""/>
<_x0037_ href=""#ref-98""/>
<_x0038_ href=""#ref-99""/>
<_x0039_ href=""#ref-100""/>
<_x0031_0 href=""#ref-101""/>
<_x0031_1 href=""#ref-102""/>
<_x0031_2 href=""#ref-103""/>
<_x0031_3 href=""#ref-104""/>
</a1:ColumnsCollection>
<a1:SortedColumnsCollection id=""ref-26"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Count>1</Count>
<_x0030_ href=""#ref-105""/>
</a1:SortedColumnsCollection>
<a1:UltraGridOverride id=""ref-29"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<_x0034_ href=""#ref-106""/>
<_x0035_ href=""#ref-107""/>
</a1:UltraGridOverride>
<a1:ColumnsCollection id=""ref-30"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Count>14</Count>
<_x0030_ href=""#ref-108""/>
<_x0031_ href=""#ref-109""/>
<_x0032_ href=""#ref-110""/>
<_x0033_ href=""#ref-111""/>
<_x0034_ href=""#ref-112""/>
<_x0035_ href=""#ref-113""/>
<_x0036_ href=""#ref-114""/>
<_x0037_ href=""#ref-115""/>
<_x0038_ href=""#ref-116""/>
<_x0039_ href=""#ref-117""/>
<_x0031_0 href=""#ref-118""/>
<_x0031_1 href=""#ref-119""/>
<_x0031_2 href=""#ref-120""/>
<_x0031_3 href=""#ref-121""/>
</a1:ColumnsCollection>
<a2:AppearanceHolder id=""ref-31"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<Appearance href=""#ref-122""/>
</a2:AppearanceHolder>
<a2:AppearanceHolder id=""ref-32"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<Appearance href=""#ref-123""/>
</a2:AppearanceHolder>
<a1:UltraGridColumn id=""ref-33"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-124""/>
<Hidden>true</Hidden>
<Key id=""ref-125"">PCombinedIDResults0_ID</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-34"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-126""/>
<Hidden>true</Hidden>
<Key id=""ref-127"">AcqMethodMatchScore</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-35"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-128""/>
<Key id=""ref-129"">AcqMethodPrecursor</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-36"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-130""/>
<Key id=""ref-131"">AcqMethodProduct</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-37"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-132""/>
<Hidden>true</Hidden>
<Key id=""ref-133"">BioCombinedScore</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-38"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-134""/>
<Hidden>true</Hidden>
<Key id=""ref-135"">BioMatchDeltaPPM</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-39"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-136""/>
<Hidden>true</Hidden>
<Key id=""ref-137"">Description</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-40"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-138""/>
<Hidden>true</Hidden>
<Key id=""ref-139"">DigestEnzyme</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-41"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-140""/>
<Hidden>true</Hidden>
<Key id=""ref-141"">Links</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-42"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-142""/>
<Hidden>true</Hidden>
<Key id=""ref-143"">Location</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-43"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-144""/>
<Hidden>true</Hidden>
<Key id=""ref-145"">MissedCleavages</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-44"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-146""/>
<Hidden>true</Hidden>
<Key id=""ref-147"">Modifications</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-45"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-148""/>
<Hidden>true</Hidden>
<Key id=""ref-149"">PredictedModifications</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-46"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-150""/>
<Hidden>true</Hidden>
<Key id=""ref-151"">Sequence</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-47"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-152""/>
<Hidden>true</Hidden>
<Key id=""ref-153"">SequenceName</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-48"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-154""/>
<Hidden>true</Hidden>
<Key id=""ref-155"">SequenceType</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-49"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-156""/>
<Hidden>true</Hidden>
<Key id=""ref-157"">TargetMassToMatch</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-50"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-158""/>
<Hidden>true</Hidden>
<Key id=""ref-159"">CasId</Key>
<Style>38</Style>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-51"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-160""/>
<Hidden>true</Hidden>
<Key id=""ref-161"">CompoundId</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-52"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-162""/>
<Hidden>true</Hidden>
<Key id=""ref-163"">ReferenceMass</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-53"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-164""/>
<Key id=""ref-165"">ReferenceRetentionTime</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-54"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-166""/>
<Hidden>true</Hidden>
<Key id=""ref-167"">HmpId</Key>
<Style>38</Style>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-55"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-168""/>
<Hidden>true</Hidden>
<Key id=""ref-169"">KeggId</Key>
<Style>38</Style>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-56"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-170""/>
<Hidden>true</Hidden>
<Key id=""ref-171"">LipidId</Key>
<Style>38</Style>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-57"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-172""/>
<Hidden>true</Hidden>
<Key id=""ref-173"">MetlinId</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-58"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-174""/>
<Key id=""ref-175"">Notes</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-59"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-176""/>
<Key id=""ref-177"">NumSpectra</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-60"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-178""/>
<Key id=""ref-179"">RtMatchProbability</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-61"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-180""/>
<Hidden>true</Hidden>
<Key id=""ref-181"">ReferenceRetentionTimeAvailable</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-62"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-182""/>
<Key id=""ref-183"">DbMatchScore</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-63"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-184""/>
<Hidden>true</Hidden>
<Key id=""ref-185"">SwissProtID</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-64"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-186""/>
<Hidden>true</Hidden>
<Key id=""ref-187"">DoubleBondEquivalent</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-65"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-188""/>
<Hidden>true</Hidden>
<Key id=""ref-189"">CalculatedMass</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-66"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-190""/>
<Key id=""ref-191"">MfgMatchScore</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-67"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-192""/>
<Hidden>true</Hidden>
<Key id=""ref-193"">AbsoluteValue</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-68"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-194""/>
<Key id=""ref-195"">Best</Key>
<CellDisplayStyle>3</CellDisplayStyle>
<Width>108</Width>
<IsBound>true</IsBound>
<EditorControlName id=""ref-196""></EditorControlName>
<CellClickAction>3</CellClickAction>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-69"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-197""/>
<Key id=""ref-198"">CompoundName</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-70"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-199""/>
<Hidden>true</Hidden>
<Key id=""ref-200"">Difference</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-71"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-201""/>
<Key id=""ref-202"">SummaryMolecularFormula</Key>
<Width>102</Width>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-72"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-203""/>
<Hidden>true</Hidden>
<Key id=""ref-204"">ID</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-73"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-205""/>
<Key id=""ref-206"">IdentificationSource</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-74"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-207""/>
<Key id=""ref-208"">IonSpecies</Key>
<Width>126</Width>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-75"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-209""/>
<Key id=""ref-210"">Mz</Key>
<Width>112</Width>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-76"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-211""/>
<Hidden>true</Hidden>
<Key id=""ref-212"">ManualIDScore</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-77"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-213""/>
<Hidden>true</Hidden>
<Key id=""ref-214"">Mass</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-78"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-215""/>
<Key id=""ref-216"">MergedIDOverallMatchScore</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-79"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-217""/>
<Key id=""ref-218"">RelativeDifference</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-80"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-219""/>
<Hidden>true</Hidden>
<Key id=""ref-220"">RetentionTime</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-81"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-221""/>
<Key id=""ref-222"">RetentionTimeDifference</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-82"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-223""/>
<Key id=""ref-224"">LibMatchScore</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-83"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-225""/>
<Hidden>true</Hidden>
<Key id=""ref-226"">TargetFormulaMass</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-84"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-227""/>
<Hidden>true</Hidden>
<Key id=""ref-228"">TgtMatchScore</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-85"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-229""/>
<Key id=""ref-230"">TgtRetentionTime</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-86"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-231""/>
<Hidden>true</Hidden>
<Key id=""ref-232"">UniqueHitCount</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-87"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-233""/>
<Key id=""ref-234"">MergedIDHitPlus_to_IonSpeciesPlus</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:SerializedColumnID id=""ref-88"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Key href=""#ref-216""/>
<RelativeIndex>45</RelativeIndex>
<Bound>true</Bound>
<SortIndicator>2</SortIndicator>
<IsGroupByColumn>false</IsGroupByColumn>
</a1:SerializedColumnID>
<a2:AppearanceHolder id=""ref-89"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<Appearance href=""#ref-235""/>
</a2:AppearanceHolder>
<a2:AppearanceHolder id=""ref-90"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<Appearance href=""#ref-236""/>
</a2:AppearanceHolder>
<a1:UltraGridColumn id=""ref-91"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-237""/>
<Hidden>true</Hidden>
<Key id=""ref-238"">PMergedIDHitPlus1_ID</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-92"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-239""/>
<Hidden>true</Hidden>
<Key href=""#ref-125""/>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-93"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-240""/>
<Key id=""ref-241"">IsotopeAbundanceMatchProbability</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-94"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-242""/>
<Key id=""ref-243"">MassMatchProbability</Key>
<Width>102</Width>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-95"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-244""/>
<Key id=""ref-245"">FragmentMatchScore</Key>
<Width>126</Width>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-96"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-246""/>
<Key id=""ref-247"">MatchScore</Key>
<Width>112</Width>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-97"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-248""/>
<Key href=""#ref-23""/>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-98"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-249""/>
<Key id=""ref-250"">IsotopeSpacingMatchProbability</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-99"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-251""/>
<Key id=""ref-252"">Abundance</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-100"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-253""/>
<Hidden>true</Hidden>
<Key href=""#ref-204""/>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-101"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-254""/>
<Key id=""ref-255"">IonFormula</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-102"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-256""/>
<Key href=""#ref-208""/>
<Width>89</Width>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-103"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-257""/>
<Key href=""#ref-210""/>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-104"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-258""/>
<Key id=""ref-259"">IonSpeciesPlus_to_IsotopePlus</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:SerializedColumnID id=""ref-105"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Key href=""#ref-23""/>
<RelativeIndex>6</RelativeIndex>
<Bound>true</Bound>
<SortIndicator>2</SortIndicator>
<IsGroupByColumn>false</IsGroupByColumn>
</a1:SerializedColumnID>
<a2:AppearanceHolder id=""ref-106"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<Appearance href=""#ref-260""/>
</a2:AppearanceHolder>
<a2:AppearanceHolder id=""ref-107"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<Appearance href=""#ref-261""/>
</a2:AppearanceHolder>
<a1:UltraGridColumn id=""ref-108"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-262""/>
<Hidden>true</Hidden>
<Key id=""ref-263"">PIonSpeciesPlus2_ID</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-109"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-264""/>
<Hidden>true</Hidden>
<Key href=""#ref-238""/>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-110"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-265""/>
<Hidden>true</Hidden>
<Key href=""#ref-125""/>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-111"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-266""/>
<Key href=""#ref-28""/>
<Width>70</Width>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-112"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-267""/>
<Key id=""ref-268"">CalculatedHeightSumPercent</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-113"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-269""/>
<Key id=""ref-270"">CalculatedHeightPercent</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-114"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-271""/>
<Key id=""ref-272"">CalculatedMz</Key>
<Width>102</Width>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-115"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-273""/>
<Key href=""#ref-200""/>
<Width>126</Width>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-116"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-274""/>
<Key id=""ref-275"">Height</Key>
<Width>112</Width>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-117"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-276""/>
<Key id=""ref-277"">HeightPercent</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-118"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-278""/>
<Key id=""ref-279"">HeightSumPercent</Key>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-119"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-280""/>
<Hidden>true</Hidden>
<Key href=""#ref-204""/>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-120"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-281""/>
<Key href=""#ref-210""/>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a1:UltraGridColumn id=""ref-121"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<Header href=""#ref-282""/>
<Key href=""#ref-218""/>
<IsBound>true</IsBound>
</a1:UltraGridColumn>
<a2:Appearance id=""ref-122"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<ForeColor xsi:type=""a4:Color"" xmlns:a4=""http://schemas.microsoft.com/clr/nsassem/System.Drawing/System.Drawing"">
<name xsi:null=""1""/>
<value>0</value>
<knownColor>79</knownColor>
<state>1</state>
</ForeColor>
<Id>0</Id>
</a2:Appearance>
<a2:Appearance id=""ref-123"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<BackColor xsi:type=""a4:Color"" xmlns:a4=""http://schemas.microsoft.com/clr/nsassem/System.Drawing/System.Drawing"">
<name xsi:null=""1""/>
<value>4293001185</value>
<knownColor>0</knownColor>
<state>2</state>
</BackColor>
<Id>0</Id>
</a2:Appearance>
<a1:ColumnHeader id=""ref-124"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>0</VisiblePosition>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-126"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>19</VisiblePosition>
<ToolTipText id=""ref-284"">Find by MRM Match Score: a score (0 - 100%) based on how well the transition matched the Acquistion method target</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-128"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>26</VisiblePosition>
<ToolTipText id=""ref-285"">Find by MRM Precursor Ion: the m/z of the transition precursor specified in the Acquisition method</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-130"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>27</VisiblePosition>
<ToolTipText id=""ref-286"">Product (Acq): the m/z of the transition product ion specified in the Acquisition method</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-132"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>41</VisiblePosition>
<ToolTipText id=""ref-287"">BioConfirm Combined Score: the combined match score for a BioConfirm hit</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-134"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>42</VisiblePosition>
<ToolTipText id=""ref-288"">BioConfirm Match Relative Difference: the difference between the observed mass and the mass of the BioConfirm match (in parts per million)</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-136"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>46</VisiblePosition>
<ToolTipText id=""ref-289"">Description: Description</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-138"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>48</VisiblePosition>
<ToolTipText id=""ref-290"">Digest Enzyme: the name of the enzyme used to do the digestion</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-140"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>53</VisiblePosition>
<ToolTipText id=""ref-291"">Links: chemical linkages between peptides</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-142"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>45</VisiblePosition>
<ToolTipText id=""ref-292"">Location: sequence location</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-144"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>50</VisiblePosition>
<ToolTipText id=""ref-293"">Missed Cleavages: the number of missed proteolytic cleavage sites in the matched peptide</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-146"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>52</VisiblePosition>
<ToolTipText id=""ref-294"">Modifications: user-specified modifications</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-148"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>51</VisiblePosition>
<ToolTipText id=""ref-295"">Predicted Modifications: the predicted peptide or protein modification</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-150"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>49</VisiblePosition>
<ToolTipText id=""ref-296"">Sequence: the amino acid sequence of the matched peptide or protein</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-152"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>44</VisiblePosition>
<ToolTipText id=""ref-297"">Sequence Name: the name of the matched sequence</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-154"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>47</VisiblePosition>
<ToolTipText id=""ref-298"">Sequence Type: the type of the matched sequence</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-156"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>43</VisiblePosition>
<ToolTipText id=""ref-299"">Target Sequence Mass: the predicted mass of the matched peptide or protein sequence</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-158"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>34</VisiblePosition>
<ToolTipText id=""ref-300"">CAS: the Chemical Abstracts Service identifier for the compound</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-160"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>40</VisiblePosition>
<ToolTipText id=""ref-301"">Compound ID: a value that uniquely identifies the compound within the database</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-162"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>30</VisiblePosition>
<ToolTipText id=""ref-302"">Database Mass: the mass recorded in the database for this compound</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-164"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>24</VisiblePosition>
<ToolTipText id=""ref-303"">Database Retention Time: the retention time recorded in the database for this compound</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-166"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>35</VisiblePosition>
<ToolTipText id=""ref-304"">HMP: the Human Metabolomics Project identifier for the compound</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-168"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>36</VisiblePosition>
<ToolTipText id=""ref-305"">KEGG: the Kyoto Encyclopedia of Genes and Genomes identifier for the compound</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-170"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>37</VisiblePosition>
<ToolTipText id=""ref-306"">LMP: the Lipid MAPS identifier for the compound</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-172"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>38</VisiblePosition>
<ToolTipText id=""ref-307"">METLIN ID: METLIN ID</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-174"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>21</VisiblePosition>
<ToolTipText id=""ref-308"">Notes: any additional notes or comments for this compound in the database</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-176"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>20</VisiblePosition>
<ToolTipText id=""ref-309"">Num Spectra: the number of MS/MS spectra available for this compound in the library</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-178"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>9</VisiblePosition>
<ToolTipText id=""ref-310"">Retention Time Match: a measure of the probability that the RT value of this database entry matches the measured data</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-180"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>25</VisiblePosition>
<ToolTipText id=""ref-311"">RT Available: Indicate whether retention time is available in the database</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-182"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>16</VisiblePosition>
<ToolTipText id=""ref-312"">Score (DB): database search match score</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-184"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>39</VisiblePosition>
<ToolTipText id=""ref-313"">Swiss-Prot ID: Uniprot/Swiss-Prot accession number</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-186"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>32</VisiblePosition>
<ToolTipText id=""ref-314"">Double Bond Equivalents: the calculated number of rings and double bonds in the formula</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-188"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>31</VisiblePosition>
<ToolTipText id=""ref-315"">MFG Calculated Mass: the mass (of ""M"") calculated from the proposed formula</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-190"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>17</VisiblePosition>
<ToolTipText id=""ref-316"">MFG Overall Match Score: an overall score (0 - 100%) combining the MS and MS/MS scores</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-192"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>12</VisiblePosition>
<ToolTipText id=""ref-317"">Absolute Relative Difference: the absolute value of the difference between the observed mass and the theoretical mass of the compound (in parts per million)</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-194"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>1</VisiblePosition>
<ToolTipText id=""ref-318"">Best: Best</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-197"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>4</VisiblePosition>
<ToolTipText id=""ref-319"">Compound Name: the name assigned to a compound</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-199"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>13</VisiblePosition>
<ToolTipText id=""ref-320"">Difference: the difference between the observed mass and the theoretical mass of the compound (in milliDaltons)</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-201"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>5</VisiblePosition>
<ToolTipText id=""ref-321"">Formula: the molecular formula of the compound</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-203"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>3</VisiblePosition>
<ToolTipText id=""ref-322"">ID: ID</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-205"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>2</VisiblePosition>
<ToolTipText id=""ref-323"">ID Source: ID techniques that have contributed to identifying the hit</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-207"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>6</VisiblePosition>
<ToolTipText id=""ref-324"">Ion Species: the ion species (i.e. adduct/deduct)</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-209"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>7</VisiblePosition>
<ToolTipText id=""ref-325"">m/z: the mass-to-charge ratio, in Thompsons</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-211"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>18</VisiblePosition>
<ToolTipText id=""ref-326"">Manual ID Match Score: manual identification match score</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-213"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>28</VisiblePosition>
<ToolTipText id=""ref-327"">Mass: the mass in units of Daltons</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-215"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>8</VisiblePosition>
<ToolTipText id=""ref-328"">Overall ID Score: overall match score weighted by different ID techniques that have contributed to the identification of the hit</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-217"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>11</VisiblePosition>
<ToolTipText id=""ref-329"">Relative Difference: the difference between the observed mass and the theoretical mass of the compound (in parts per million)</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-219"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>22</VisiblePosition>
<ToolTipText id=""ref-330"">Retention Time: the observed retention time of a compound</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-221"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>10</VisiblePosition>
<ToolTipText id=""ref-331"">Retention Time Difference: the difference between the measured and reference retention times</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-223"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>14</VisiblePosition>
<ToolTipText id=""ref-332"">Spectral Library Match Score: best library score over different CE spectra of the same compound</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-225"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>29</VisiblePosition>
<ToolTipText id=""ref-333"">Target Formula Mass: the mass of the target compound (computed from its formula or specified directly)</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-227"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>15</VisiblePosition>
<ToolTipText id=""ref-334"">Target Match Score: Find by Formula target match score</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-229"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>23</VisiblePosition>
<ToolTipText id=""ref-335"">Target Retention Time: the expected retention time for the target compound</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-231"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>33</VisiblePosition>
<ToolTipText id=""ref-336"">Unique DB Hit Count: the number of uniquely different DB hits</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-233"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>54</VisiblePosition>
</a1:ColumnHeader>
<a2:Appearance id=""ref-235"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<ForeColor xsi:type=""a4:Color"" xmlns:a4=""http://schemas.microsoft.com/clr/nsassem/System.Drawing/System.Drawing"">
<name xsi:null=""1""/>
<value>0</value>
<knownColor>50</knownColor>
<state>1</state>
</ForeColor>
<Id>0</Id>
</a2:Appearance>
<a2:Appearance id=""ref-236"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<BackColor xsi:type=""a4:Color"" xmlns:a4=""http://schemas.microsoft.com/clr/nsassem/System.Drawing/System.Drawing"">
<name xsi:null=""1""/>
<value>0</value>
<knownColor>93</knownColor>
<state>1</state>
</BackColor>
<Id>0</Id>
</a2:Appearance>
<a1:ColumnHeader id=""ref-237"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>0</VisiblePosition>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-239"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>1</VisiblePosition>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-240"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>4</VisiblePosition>
<ToolTipText id=""ref-337"">Isotopic Abundance Distribution Match: a measure of the probability that the distribution of isotope abundance ratios calculated for the formula matches the measured data</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-242"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>5</VisiblePosition>
<ToolTipText id=""ref-338"">Mass Match: a measure of the probability that the mass calculated from this formula matches the measured data</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-244"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>6</VisiblePosition>
<ToolTipText id=""ref-339"">MFG MS/MS Match Score: a score (0 - 100%) based on how well the MS/MS fragment data support the proposed precursor ion formula</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-246"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>7</VisiblePosition>
<ToolTipText id=""ref-340"">MFG MS-only Match Score: a score (0 - 100%) based on how well the masses (and isotope abundances, when available) predicted from this formula match the MS data</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-248"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>8</VisiblePosition>
<ToolTipText id=""ref-341"">MFG Overall Match Score: an overall score (0 - 100%) combining the MS and MS/MS scores</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-249"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>9</VisiblePosition>
<ToolTipText id=""ref-342"">Spacing Match: a measure of the probability that the isotope spacing predicted forthis formula matches the measured data</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-251"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>10</VisiblePosition>
<ToolTipText id=""ref-343"">Base Peak Height: the height of the most abundant peak within the isotope cluster</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-253"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>11</VisiblePosition>
<ToolTipText id=""ref-344"">ID: ID</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-254"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>12</VisiblePosition>
<ToolTipText id=""ref-345"">Ion Formula: the formula for the ion</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-256"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>2</VisiblePosition>
<ToolTipText id=""ref-346"">Ion Species: the ion species (i.e. adduct/deduct)</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-257"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>3</VisiblePosition>
<ToolTipText id=""ref-347"">m/z: the lowest isotope m/z for the isotope cluster</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-258"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>13</VisiblePosition>
</a1:ColumnHeader>
<a2:Appearance id=""ref-260"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<ForeColor xsi:type=""a4:Color"" xmlns:a4=""http://schemas.microsoft.com/clr/nsassem/System.Drawing/System.Drawing"">
<name xsi:null=""1""/>
<value>0</value>
<knownColor>133</knownColor>
<state>1</state>
</ForeColor>
<Id>0</Id>
</a2:Appearance>
<a2:Appearance id=""ref-261"" xmlns:a2=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win/Infragistics2.Win.v9.1"">
<BackColor xsi:type=""a4:Color"" xmlns:a4=""http://schemas.microsoft.com/clr/nsassem/System.Drawing/System.Drawing"">
<name xsi:null=""1""/>
<value>4294960639</value>
<knownColor>0</knownColor>
<state>2</state>
</BackColor>
<Id>0</Id>
</a2:Appearance>
<a1:ColumnHeader id=""ref-262"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>0</VisiblePosition>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-264"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>1</VisiblePosition>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-265"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>2</VisiblePosition>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-266"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>3</VisiblePosition>
<ToolTipText id=""ref-348"">Calculated Abundance: the isotope abundance predicted from the molecular formula</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-267"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>4</VisiblePosition>
<ToolTipText id=""ref-349"">Calculated Abundance Sum Percent: the isotope abundance predicted from the formula, as a percentage of the total predicted abundance for the isotope cluster</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-269"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>5</VisiblePosition>
<ToolTipText id=""ref-350"">Calculated Height Percent: the isotope abundance predicted from the formula, as a percentage of the largest predicted abundance for the isotope cluster</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-271"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>6</VisiblePosition>
<ToolTipText id=""ref-351"">Calculated m/z: the mass-to-charge ratio of an isotope calculated from a molecular formula, in Thompsons</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-273"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>7</VisiblePosition>
<ToolTipText id=""ref-352"">Difference: the difference between the observed mass and the theoretical mass of the compound (in milliDaltons)</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-274"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>8</VisiblePosition>
<ToolTipText id=""ref-353"">Height: the observed isotope abundance</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-276"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>9</VisiblePosition>
<ToolTipText id=""ref-354"">Height Percent: the observed isotope abundance, as a percentage of the largest observed abundance for the isotope cluster</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-278"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>10</VisiblePosition>
<ToolTipText id=""ref-355"">Height Sum Percent: the observed isotope abundance predicted from the formula, as a percentage of the total observed abundance for the isotope cluster</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-280"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>11</VisiblePosition>
<ToolTipText id=""ref-356"">ID: ID</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-281"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>12</VisiblePosition>
<ToolTipText id=""ref-357"">m/z: the mass-to-charge ratio, in Thompsons</ToolTipText>
</a1:ColumnHeader>
<a1:ColumnHeader id=""ref-282"" xmlns:a1=""http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinGrid/Infragistics2.Win.UltraWinGrid.v9.1"">
<VisiblePosition>13</VisiblePosition>
<ToolTipText id=""ref-358"">Relative Difference: the difference between the observed mass and the theoretical mass of the compound (in parts per million)</ToolTipText>
</a1:ColumnHeader>
</SOAP-ENV:Body>
</SOAP-ENV:Envelope>");

            // ToString copies out the builder's content. The literal begins at the envelope's
            // opening tag and ends at its closing tag, so the result has no leading or trailing
            // whitespace.
            return sb.ToString();
        }
        #endregion
    }
}
