// Stand-in for the DevExpress WinForms controls (DevExpress.XtraGrid), built on a virtual-mode
// DataGridView: only what the status window uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public enum FormatConditionEnum { None, Equal, NotEqual, Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, Expression }

    public class StyleFormatCondition
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool ApplyToRow { get; set; }
        public GridColumn Column { get; set; }
        public FormatConditionEnum Condition { get; set; }
    }

    /// <summary>
    /// Shows the rows of DataSource (an IList; an IBindingList is followed as it changes) through
    /// its MainView.
    /// </summary>
    public class GridControl : Control, ISupportInitialize
    {
        private object dataSource;

        public GridControl()
        {
            Table = new DataGridView
            {
                Dock = DockStyle.Fill,
                VirtualMode = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                BackgroundColor = SystemColors.Window,
                BorderStyle = BorderStyle.None,
                EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2
            };
            Controls.Add(Table);
        }

        internal DataGridView Table { get; }

        public GridView MainView { get; set; }
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (dataSource is IBindingList oldList)
                    oldList.ListChanged -= OnListChanged;
                dataSource = value;
                if (dataSource is IBindingList newList)
                    newList.ListChanged += OnListChanged;
                RefreshDataSource();
            }
        }

        /// <summary>
        /// Reads the rows of the data source again.
        /// </summary>
        public void RefreshDataSource()
        {
            MainView?.Reload();
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (InvokeRequired)
                BeginInvoke(new Action(RefreshDataSource));
            else
                RefreshDataSource();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            MainView?.Attach(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && dataSource is IBindingList list)
                list.ListChanged -= OnListChanged;
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        /// <summary>
        /// AllowFocus is never read in this stub, so such a column can still take focus, unlike
        /// DevExpress.
        /// </summary>
        public bool AllowFocus { get; set; } = true;
    }

    public class GridColumn : Component
    {
        private ColumnSortOrder sortOrder;

        internal GridView View { get; set; }

        public string Name { get; set; }
        public string Caption { get; set; } = "";
        public string FieldName { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
        public int Width { get; set; } = 75;
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public ColumnSortOrder SortOrder
        {
            get { return sortOrder; }
            set { sortOrder = value; View?.Reload(); }
        }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public GridControl GridControl { get; set; }
        public BorderStyles BorderStyle { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        internal RowCellCustomDrawEventArgs(Graphics graphics, Rectangle bounds, GridColumn column, int rowHandle)
        {
            Graphics = graphics;
            Bounds = bounds;
            Column = column;
            RowHandle = rowHandle;
        }

        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public GridColumn Column { get; }
        public int RowHandle { get; }
        public bool Handled { get; set; }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    public class GridOptionsBehavior
    {
        public bool AutoPopulateColumns { get; set; } = true;
        public bool AutoSelectAllInEditor { get; set; } = true;
        public bool AutoUpdateTotalSummary { get; set; } = true;
        public bool Editable { get; set; } = true;
        public EditorShowMode EditorShowMode { get; set; }
        public bool ReadOnly { get; set; }
        public bool SmartVertScrollBar { get; set; } = true;
    }

    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
    }

    public class GridOptionsDetail
    {
        public bool AllowZoomDetail { get; set; } = true;
        public bool EnableMasterViewMode { get; set; } = true;
        public bool ShowDetailTabs { get; set; } = true;
        public bool SmartDetailExpand { get; set; } = true;
    }

    public class GridOptionsFilter
    {
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool UseIndicatorForSelection { get; set; } = true;
    }

    public class GridOptionsView
    {
        public bool RowAutoHeight { get; set; }
        public bool ShowDetailButtons { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public DefaultBoolean ShowPreviewRowLines { get; set; }
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public DefaultBoolean ShowVerticalLines { get; set; }
    }

    public class RowCellStyleEventArgs : EventArgs
    {
        internal RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            Appearance = appearance;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class CustomRowCellEditEventArgs : EventArgs
    {
        internal CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem repositoryItem)
        {
            RowHandle = rowHandle;
            Column = column;
            RepositoryItem = repositoryItem;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    /// <summary>
    /// Shows the rows in its columns, sorted by SortInfo and by the columns' SortOrder. A row
    /// handle is the row's place in the sorted view.
    /// </summary>
    public class GridView : BaseView
    {
        private readonly RepositoryItemTextEdit defaultEdit = new RepositoryItemTextEdit();
        private DataGridView table;
        private List<GridColumn> shown = new List<GridColumn>();
        private object[] rows = new object[0];
        private int[] order = new int[0];
        private int focusedRowHandle = int.MinValue;

        public List<GridColumn> Columns { get; } = new List<GridColumn>();
        /// <summary>
        /// Conditions added here are never applied in this stub, unlike DevExpress, which styles
        /// the matching cells or whole rows.
        /// </summary>
        public List<StyleFormatCondition> FormatConditions { get; } = new List<StyleFormatCondition>();
        public List<GridColumnSortInfo> SortInfo { get; } = new List<GridColumnSortInfo>();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        /// <summary>
        /// Of these option sets the stub reads only Editable and ReadOnly, RowAutoHeight in
        /// OptionsView and EnableAppearanceFocusedRow in OptionsSelection; the rest are stored
        /// without effect, while DevExpress acts on them.
        /// </summary>
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridColumn FocusedColumn { get; set; }

        public event RowCellStyleEventHandler RowCellStyle;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler HiddenEditor;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event RowCellCustomDrawEventHandler CustomDrawCell;

        public int FocusedRowHandle
        {
            get { return focusedRowHandle; }
            set
            {
                if (table == null || value < 0 || value >= table.RowCount || table.ColumnCount == 0)
                    return;
                int column = table.CurrentCell != null ? table.CurrentCell.ColumnIndex : 0;
                table.CurrentCell = table[column, value];
            }
        }

        /// <summary>
        /// The index in the data source of the row with the given handle; negative for none.
        /// </summary>
        public int GetDataSourceRowIndex(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < order.Length ? order[rowHandle] : -1;
        }

        public void ShowEditor()
        {
            if (table == null || table.CurrentCell == null)
                return;
            if (FocusedColumn != null && shown.Contains(FocusedColumn))
                table.CurrentCell = table[shown.IndexOf(FocusedColumn), table.CurrentCell.RowIndex];
            table.BeginEdit(true);
        }

        /// <summary>
        /// Columns in display order: band by band for a banded view.
        /// </summary>
        protected virtual IEnumerable<GridColumn> VisibleColumns()
        {
            // Columns appear in the order of the Columns list and VisibleIndex is never read in
            // this stub, unlike DevExpress, which orders visible columns by VisibleIndex.
            return Columns.Where(c => c.Visible);
        }

        internal void Attach(GridControl grid)
        {
            // Table columns are built once, at EndInit; columns added, removed or hidden later
            // never reach the table in this stub, whereas DevExpress updates its view.
            if (table != null)
                return;
            table = grid.Table;
            shown = VisibleColumns().ToList();
            foreach (var column in shown)
            {
                column.View = this;
                var tableColumn = new DataGridViewTextBoxColumn
                {
                    HeaderText = column.Caption,
                    FillWeight = Math.Max(1, column.Width),
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                    SortMode = DataGridViewColumnSortMode.NotSortable
                };
                if (column.ColumnEdit is RepositoryItemMemoEdit)
                    tableColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                table.Columns.Add(tableColumn);
            }
            if (OptionsView.RowAutoHeight)
                table.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            table.CellValueNeeded += OnCellValueNeeded;
            table.CellValuePushed += OnCellValuePushed;
            table.CellFormatting += OnCellFormatting;
            table.CellPainting += OnCellPainting;
            table.CellBeginEdit += OnCellBeginEdit;
            table.CellEndEdit += (s, e) => HiddenEditor?.Invoke(this, EventArgs.Empty);
            table.EditingControlShowing += OnEditingControlShowing;
            table.CurrentCellChanged += OnCurrentCellChanged;
            table.DataError += (s, e) => e.ThrowException = false;
            Reload();
        }

        /// <summary>
        /// Takes a snapshot of the data source's rows, sorts it and shows it.
        /// </summary>
        internal void Reload()
        {
            // A source that is not an IList, such as a DataTable bound through IListSource, shows
            // no rows in this stub, unlike DevExpress, which binds it.
            var list = GridControl?.DataSource as IList;
            object[] snapshot;
            if (list == null)
                snapshot = new object[0];
            else
            {
                lock (list.SyncRoot)
                {
                    snapshot = list.Cast<object>().ToArray();
                }
            }
            var keys = SortInfo.Select(s => Tuple.Create(s.Column, s.SortOrder))
                .Concat(Columns.Where(c => c.SortOrder != ColumnSortOrder.None).Select(c => Tuple.Create(c, c.SortOrder)))
                .ToList();
            var sorted = Enumerable.Range(0, snapshot.Length).ToList();
            sorted.Sort((a, b) =>
            {
                foreach (var key in keys)
                {
                    int result = Comparer.Default.Compare(GetValue(snapshot[a], key.Item1), GetValue(snapshot[b], key.Item1));
                    if (result != 0)
                        return key.Item2 == ColumnSortOrder.Descending ? -result : result;
                }
                return a.CompareTo(b);
            });
            rows = snapshot;
            order = sorted.ToArray();
            if (table == null)
                return;
            if (table.IsCurrentCellInEditMode)
            {
                table.Invalidate();
                return;
            }
            if (table.RowCount != rows.Length)
                table.RowCount = rows.Length;
            table.Invalidate();
            OnCurrentCellChanged(table, EventArgs.Empty);
        }

        private static object GetValue(object row, GridColumn column)
        {
            return TypeDescriptor.GetProperties(row)[column.FieldName]?.GetValue(row);
        }

        private bool IsEditable(GridColumn column)
        {
            return OptionsBehavior.Editable && !OptionsBehavior.ReadOnly && column.OptionsColumn.AllowEdit;
        }

        private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= order.Length)
                return;
            var column = shown[e.ColumnIndex];
            var value = GetValue(rows[order[e.RowIndex]], column);
            var editFormat = (column.ColumnEdit as RepositoryItemTextEdit)?.DisplayFormat;
            var format = editFormat != null && editFormat.FormatType != FormatType.None ? editFormat : column.DisplayFormat;
            bool editing = table.IsCurrentCellInEditMode && table.CurrentCell.RowIndex == e.RowIndex && table.CurrentCell.ColumnIndex == e.ColumnIndex;
            e.Value = editing ? value : format.Format(value);
        }

        private void OnCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= order.Length)
                return;
            var column = shown[e.ColumnIndex];
            var row = rows[order[e.RowIndex]];
            var property = TypeDescriptor.GetProperties(row)[column.FieldName];
            if (property == null || property.IsReadOnly)
                return;
            // A value that does not convert is dropped silently in this stub; DevExpress reports
            // it as an invalid value and keeps the editor open.
            try
            {
                object value = e.Value is string text ? property.Converter.ConvertFromString(text) : e.Value;
                var spin = column.ColumnEdit as RepositoryItemSpinEdit;
                if (spin != null)
                    value = Convert.ChangeType(Math.Max(spin.MinValue, Math.Min(spin.MaxValue, Convert.ToDecimal(value))), property.PropertyType);
                property.SetValue(row, value);
            }
            catch (Exception ex) when (ex is FormatException || ex is NotSupportedException || ex is ArgumentException || ex is OverflowException)
            {
                // A value that does not convert leaves the row as it was.
            }
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= order.Length)
                return;
            var column = shown[e.ColumnIndex];
            // Only the ForeColor and horizontal alignment of AppearanceCell reach the cell in this
            // stub; its BackColor and Font are ignored, unlike DevExpress.
            var appearance = new AppearanceObject { ForeColor = column.AppearanceCell.ForeColor };
            appearance.TextOptions.HAlignment = column.AppearanceCell.TextOptions.HAlignment;
            RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(e.RowIndex, column, appearance));
            if (appearance.Font != null)
                e.CellStyle.Font = appearance.Font;
            if (!appearance.ForeColor.IsEmpty)
                e.CellStyle.ForeColor = e.CellStyle.SelectionForeColor = appearance.ForeColor;
            if (!appearance.BackColor.IsEmpty)
                e.CellStyle.BackColor = appearance.BackColor;
            if (!OptionsSelection.EnableAppearanceFocusedRow)
            {
                e.CellStyle.SelectionBackColor = e.CellStyle.BackColor;
                e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
            }
            e.CellStyle.Alignment = appearance.TextOptions.HAlignment == HorzAlignment.Far
                ? DataGridViewContentAlignment.MiddleRight
                : appearance.TextOptions.HAlignment == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
        }

        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || CustomDrawCell == null)
                return;
            e.PaintBackground(e.ClipBounds, (e.State & DataGridViewElementStates.Selected) != 0);
            var args = new RowCellCustomDrawEventArgs(e.Graphics, e.CellBounds, shown[e.ColumnIndex], e.RowIndex);
            CustomDrawCell(this, args);
            e.Handled = args.Handled;
        }

        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (!IsEditable(shown[e.ColumnIndex]))
            {
                e.Cancel = true;
                return;
            }
            var args = new CancelEventArgs();
            ShowingEditor?.Invoke(this, args);
            e.Cancel = args.Cancel;
        }

        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var cell = table.CurrentCell;
            var column = shown[cell.ColumnIndex];
            // Only the Font and ForeColor of the chosen item's Appearance are used; the cell is
            // always edited in a text box, while in DevExpress the item handed back decides the
            // kind of editor.
            var args = new CustomRowCellEditEventArgs(cell.RowIndex, column, column.ColumnEdit ?? defaultEdit);
            CustomRowCellEdit?.Invoke(this, args);
            var appearance = args.RepositoryItem.Appearance;
            if (appearance.Font != null)
                e.Control.Font = appearance.Font;
            if (!appearance.ForeColor.IsEmpty)
                e.Control.ForeColor = appearance.ForeColor;
        }

        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            int handle = table.CurrentCell != null ? table.CurrentCell.RowIndex : int.MinValue;
            if (handle == focusedRowHandle)
                return;
            int previous = focusedRowHandle;
            focusedRowHandle = handle;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, handle));
        }
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class BandedGridColumn : GridColumn
    {
    }

    public class GridBand : Component
    {
        public string Caption { get; set; } = "";
        public int VisibleIndex { get; set; }
        public int Width { get; set; }
        public List<BandedGridColumn> Columns { get; } = new List<BandedGridColumn>();
    }

    public class BandedGridView : GridView
    {
        public List<GridBand> Bands { get; } = new List<GridBand>();

        protected override IEnumerable<GridColumn> VisibleColumns()
        {
            return Bands.OrderBy(b => b.VisibleIndex).SelectMany(b => b.Columns).Where(c => c.Visible);
        }
    }
}
