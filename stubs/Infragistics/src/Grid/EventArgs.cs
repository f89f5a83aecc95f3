// Stand-in for the third-party data grid (namespace Infragistics.Win.UltraWinGrid): the arguments and
// handlers of its events. Written from the program's callers only.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>Arguments when the grid binds data.</summary>
    public class InitializeLayoutEventArgs : EventArgs
    {
        /// <summary>Arguments for a layout.</summary>
        public InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }
        /// <summary>The layout.</summary>
        public UltraGridLayout Layout { get; private set; }
    }
    /// <summary>Handler when the grid binds data.</summary>
    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);

    /// <summary>Arguments for a new (or re-initialized) row.</summary>
    public class InitializeRowEventArgs : EventArgs
    {
        /// <summary>Arguments for a row.</summary>
        public InitializeRowEventArgs(UltraGridRow row, bool reInitialize) { Row = row; ReInitialize = reInitialize; }
        /// <summary>The row.</summary>
        public UltraGridRow Row { get; private set; }
        /// <summary>Whether the row was initialized before.</summary>
        public bool ReInitialize { get; private set; }
    }
    /// <summary>Handler for a new row.</summary>
    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);

    /// <summary>Arguments about a row.</summary>
    public class RowEventArgs : EventArgs
    {
        /// <summary>Arguments for a row.</summary>
        public RowEventArgs(UltraGridRow row) { Row = row; }
        /// <summary>The row.</summary>
        public UltraGridRow Row { get; private set; }
    }
    /// <summary>Handler about a row.</summary>
    public delegate void RowEventHandler(object sender, RowEventArgs e);

    /// <summary>Arguments about a row that the handler may cancel.</summary>
    public class CancelableRowEventArgs : CancelEventArgs
    {
        /// <summary>Arguments for a row.</summary>
        public CancelableRowEventArgs(UltraGridRow row) { Row = row; }
        /// <summary>The row.</summary>
        public UltraGridRow Row { get; private set; }
    }
    /// <summary>Handler about a row that may cancel.</summary>
    public delegate void CancelableRowEventHandler(object sender, CancelableRowEventArgs e);

    /// <summary>Arguments about a double-clicked row.</summary>
    public class DoubleClickRowEventArgs : EventArgs
    {
        /// <summary>Arguments for a row.</summary>
        public DoubleClickRowEventArgs(UltraGridRow row) { Row = row; }
        /// <summary>The row.</summary>
        public UltraGridRow Row { get; private set; }
    }
    /// <summary>Handler of a double-clicked row.</summary>
    public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);

    /// <summary>Arguments about a cell.</summary>
    public class CellEventArgs : EventArgs
    {
        /// <summary>Arguments for a cell.</summary>
        public CellEventArgs(UltraGridCell cell) { Cell = cell; }
        /// <summary>The cell.</summary>
        public UltraGridCell Cell { get; private set; }
    }
    /// <summary>Handler about a cell.</summary>
    public delegate void CellEventHandler(object sender, CellEventArgs e);

    /// <summary>Arguments about a clicked cell.</summary>
    public class ClickCellEventArgs : CellEventArgs
    {
        /// <summary>Arguments for a cell.</summary>
        public ClickCellEventArgs(UltraGridCell cell) : base(cell) { }
    }
    /// <summary>Handler of a clicked cell.</summary>
    public delegate void ClickCellEventHandler(object sender, ClickCellEventArgs e);

    /// <summary>Arguments about a cell that the handler may cancel.</summary>
    public class CancelableCellEventArgs : CancelEventArgs
    {
        /// <summary>Arguments for a cell.</summary>
        public CancelableCellEventArgs(UltraGridCell cell) { Cell = cell; }
        /// <summary>The cell.</summary>
        public UltraGridCell Cell { get; private set; }
    }
    /// <summary>Handler about a cell that may cancel.</summary>
    public delegate void CancelableCellEventHandler(object sender, CancelableCellEventArgs e);

    /// <summary>Arguments before a cell's value is written.</summary>
    public class BeforeCellUpdateEventArgs : CancelableCellEventArgs
    {
        /// <summary>Arguments for a cell and its new value.</summary>
        public BeforeCellUpdateEventArgs(UltraGridCell cell, object newValue) : base(cell) { NewValue = newValue; }
        /// <summary>The new value.</summary>
        public object NewValue { get; private set; }
    }
    /// <summary>Handler before a cell's value is written.</summary>
    public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);

    /// <summary>Arguments when an edited value cannot be written.</summary>
    public class CellDataErrorEventArgs : EventArgs
    {
        /// <summary>Whether the Error event follows.</summary>
        public bool RaiseErrorEvent { get; set; } = true;
        /// <summary>Whether the cell gets its old value back.</summary>
        public bool RestoreOriginalValue { get; set; } = true;
        /// <summary>Whether the cell stays in edit mode.</summary>
        public bool StayInEditMode { get; set; } = true;
        /// <summary>Whether edit mode is left anyway.</summary>
        public bool ForceExit { get; set; }
    }
    /// <summary>Handler when an edited value cannot be written.</summary>
    public delegate void CellDataErrorEventHandler(object sender, CellDataErrorEventArgs e);

    /// <summary>Arguments of an error; Cancel keeps the grid's message from showing.</summary>
    public class ErrorEventArgs : CancelEventArgs
    {
        /// <summary>Arguments for an error.</summary>
        public ErrorEventArgs(ErrorType errorType, string errorText) { ErrorType = errorType; ErrorText = errorText; }
        /// <summary>The kind of error.</summary>
        public ErrorType ErrorType { get; private set; }
        /// <summary>The message.</summary>
        public string ErrorText { get; set; }
    }
    /// <summary>Handler of errors.</summary>
    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

    /// <summary>Arguments before a cell leaves edit mode.</summary>
    public class BeforeExitEditModeEventArgs : CancelEventArgs
    {
        /// <summary>Arguments.</summary>
        public BeforeExitEditModeEventArgs(bool forceExit, bool cancellingEditOperation) { ForceExit = forceExit; CancellingEditOperation = cancellingEditOperation; }
        /// <summary>Whether edit mode must end.</summary>
        public bool ForceExit { get; private set; }
        /// <summary>Whether the edit is being cancelled.</summary>
        public bool CancellingEditOperation { get; private set; }
    }
    /// <summary>Handler before a cell leaves edit mode.</summary>
    public delegate void BeforeExitEditModeEventHandler(object sender, BeforeExitEditModeEventArgs e);

    /// <summary>Arguments before the selection changes: the proposed selection.</summary>
    public class BeforeSelectChangeEventArgs : CancelEventArgs
    {
        /// <summary>Arguments for a kind of items and the proposed selection.</summary>
        public BeforeSelectChangeEventArgs(Type type, Selected newSelections) { Type = type; NewSelections = newSelections; }
        /// <summary>The kind of items selected (rows, cells or columns).</summary>
        public Type Type { get; private set; }
        /// <summary>The proposed selection.</summary>
        public Selected NewSelections { get; private set; }
    }
    /// <summary>Handler before the selection changes.</summary>
    public delegate void BeforeSelectChangeEventHandler(object sender, BeforeSelectChangeEventArgs e);

    /// <summary>Arguments after the selection changed.</summary>
    public class AfterSelectChangeEventArgs : EventArgs
    {
        /// <summary>Arguments for a kind of items.</summary>
        public AfterSelectChangeEventArgs(Type type) { Type = type; }
        /// <summary>The kind of items selected.</summary>
        public Type Type { get; private set; }
    }
    /// <summary>Handler after the selection changed.</summary>
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);

    /// <summary>Arguments before rows are deleted.</summary>
    public class BeforeRowsDeletedEventArgs : CancelEventArgs
    {
        /// <summary>Arguments for rows.</summary>
        public BeforeRowsDeletedEventArgs(UltraGridRow[] rows, bool displayPromptMsg) { Rows = rows; DisplayPromptMsg = displayPromptMsg; }
        /// <summary>The rows.</summary>
        public UltraGridRow[] Rows { get; private set; }
        /// <summary>Whether the grid asks the user.</summary>
        public bool DisplayPromptMsg { get; set; }
    }
    /// <summary>Handler before rows are deleted.</summary>
    public delegate void BeforeRowsDeletedEventHandler(object sender, BeforeRowsDeletedEventArgs e);

    /// <summary>Arguments about a band.</summary>
    public class BandEventArgs : EventArgs
    {
        /// <summary>Arguments for a band.</summary>
        public BandEventArgs(UltraGridBand band) { Band = band; }
        /// <summary>The band.</summary>
        public UltraGridBand Band { get; private set; }
    }
    /// <summary>Handler about a band.</summary>
    public delegate void BandEventHandler(object sender, BandEventArgs e);

    /// <summary>What happened to columns.</summary>
    public enum PosChanged { Moved = 0, Swapped = 1, Sized = 2 }

    /// <summary>Arguments after columns moved or were sized.</summary>
    public class AfterColPosChangedEventArgs : EventArgs
    {
        /// <summary>Arguments.</summary>
        public AfterColPosChangedEventArgs(PosChanged posChanged, ColumnHeader[] columnHeaders) { PosChanged = posChanged; ColumnHeaders = columnHeaders; }
        /// <summary>What happened.</summary>
        public PosChanged PosChanged { get; private set; }
        /// <summary>The headers.</summary>
        public ColumnHeader[] ColumnHeaders { get; private set; }
    }
    /// <summary>Handler after columns moved or were sized.</summary>
    public delegate void AfterColPosChangedEventHandler(object sender, AfterColPosChangedEventArgs e);

    /// <summary>Arguments about a column scroll region.</summary>
    public class ColScrollRegionEventArgs : EventArgs
    {
        /// <summary>Arguments for a region.</summary>
        public ColScrollRegionEventArgs(ColScrollRegion region) { ColScrollRegion = region; }
        /// <summary>The region.</summary>
        public ColScrollRegion ColScrollRegion { get; private set; }
    }
    /// <summary>Handler about a column scroll region.</summary>
    public delegate void ColScrollRegionEventHandler(object sender, ColScrollRegionEventArgs e);

    /// <summary>Arguments about a row scroll region.</summary>
    public class RowScrollRegionEventArgs : EventArgs
    {
        /// <summary>Arguments for a region.</summary>
        public RowScrollRegionEventArgs(RowScrollRegion region) { RowScrollRegion = region; }
        /// <summary>The region.</summary>
        public RowScrollRegion RowScrollRegion { get; private set; }
    }
    /// <summary>Handler about a row scroll region.</summary>
    public delegate void RowScrollRegionEventHandler(object sender, RowScrollRegionEventArgs e);

    /// <summary>Arguments before a column region is split.</summary>
    public class BeforeColRegionSplitEventArgs : CancelEventArgs { }
    /// <summary>Handler before a column region is split.</summary>
    public delegate void BeforeColRegionSplitEventHandler(object sender, BeforeColRegionSplitEventArgs e);

    /// <summary>Arguments before a column region is removed.</summary>
    public class BeforeColRegionRemovedEventArgs : CancelEventArgs { }
    /// <summary>Handler before a column region is removed.</summary>
    public delegate void BeforeColRegionRemovedEventHandler(object sender, BeforeColRegionRemovedEventArgs e);
}
