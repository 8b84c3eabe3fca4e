/*
 * Builds a read-only WPF DataGrid at run time from a CommonModel. Render clears mainPnl and builds
 * a column-header style from the two header brushes. It then walks Header.Device.Columns and
 * chooses a cell panel and a header panel for each column by its type, before adding the finished
 * grid to mainPnl. The model can only be supplied through the second constructor, so a control
 * built with the parameterless constructor renders nothing. TableSelectionEventArgs simply wraps a
 * DateTime; no member of RecordDataGrid raises it.
 */
using Melvitia.Record.RecordDataTypes.DataGridModels;
using Melvitia.Record.RecordDataTypes.DataGridModels.Columns;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;
using Melvitia.Record.RecordGUI.RecordDataGrid.ViewModels;
using Melvitia.Record.RecordGUI.Views.DataGridViews.HelpViews;
using Melvitia.Record.RecordGUI.Views.DataGridViews.ItemGridPnls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Drawing;
using System.Windows.Data;
using System.Windows.Controls.Primitives;

namespace Melvitia.Record.RecordGUI.Views.DataGridViews
{
    public class TableSelectionEventArgs : EventArgs
    {
        public DateTime DateTime { get; set; }

        public TableSelectionEventArgs(DateTime aDateTime)
        {
            this.DateTime = aDateTime;
        }
    }

    /// <summary>
    /// Интерактивная логика для RecordDataGrid.xaml
    /// </summary>
    public partial class RecordDataGrid : UserControl
    {
        /// <summary>
        /// Set only by the model constructor and exposed read-only through DataOfDataGrid. When it
        /// is null, Render does nothing.
        /// </summary>
        private CommonModel dataOfDataGrid = null;
        /// <summary>
        /// Replaced by a new instance on every Render call and holds the grid currently shown in
        /// mainPnl.
        /// </summary>
        private System.Windows.Controls.DataGrid dataGrid = null;

        /// <summary>
        /// Render copies the current header brushes into a new style. Assigning different brushes
        /// afterwards has no visible effect until Render runs again.
        /// </summary>
        public System.Windows.Media.Brush HeaderForeground
        {
            get;
            set;
        }

        public System.Windows.Media.Brush HeaderBackground
        {
            get;
            set;
        }

        public CommonModel DataOfDataGrid
        {
            get
            {
                return this.dataOfDataGrid;
            }
        }

        /// <summary>
        /// No model is stored here, and nothing can set one later, so Render stays a no-op for
        /// controls built this way.
        /// </summary>
        public RecordDataGrid()
        {
            InitializeComponent();

            HeaderBackground = GetHeaderBackground();
            HeaderForeground = System.Windows.Media.Brushes.White;
        }

        public RecordDataGrid(CommonModel dataOfDataGrid)
        {
            InitializeComponent();

            HeaderBackground = GetHeaderBackground();
            HeaderForeground = System.Windows.Media.Brushes.White;

            this.dataOfDataGrid = dataOfDataGrid;
        }

        /// <summary>
        /// Requires a running WPF Application, because Application.Current is dereferenced
        /// directly. If a "LightGrey2" resource exists but is not a SolidColorBrush, the cast
        /// throws InvalidCastException. Otherwise the fallback is a light grey of RGB 224,224,224.
        /// </summary>
        private System.Windows.Media.Brush GetHeaderBackground()
        {
            Application curApp = Application.Current;

            if (curApp.Resources.Contains("LightGrey2"))
            {
                return (System.Windows.Media.SolidColorBrush)curApp.Resources["LightGrey2"];
            }
            else
            {
                return new SolidColorBrush(System.Windows.Media.Color.FromRgb(224, 224, 224));
            }
        }

        /// <summary>
        /// Can be called repeatedly: mainPnl is cleared first, so each call replaces the previous
        /// grid with a freshly built one.
        /// </summary>
        public void Render()
        {
            if (DataOfDataGrid != null)
            {
                this.mainPnl.Children.Clear();

                var style = new Style();
                style.TargetType = typeof(DataGridColumnHeader);

                style.Setters.Add(new Setter(DataGridColumnHeader.BackgroundProperty, this.HeaderBackground));

                style.Setters.Add(new Setter(DataGridColumnHeader.ForegroundProperty, this.HeaderForeground));

                style.Setters.Add(new Setter(DataGridColumnHeader.PaddingProperty, new Thickness(3)));

                // The border uses the foreground brush with only a 1-pixel right edge, which draws
                // a vertical separator after each header.
                style.Setters.Add(new Setter(DataGridColumnHeader.BorderBrushProperty, this.HeaderForeground));

                style.Setters.Add(new Setter(DataGridColumnHeader.BorderThicknessProperty, new Thickness(0, 0, 1, 0)));

                new AsyncVirtualizingCollection<IDictionary<string, object>>(
                    new CellProvider(DataOfDataGrid.Data), 500, 60000);

                // TryFindResource returns null when the key is missing, which selects the RGB
                // 120,161,205 fallback. A resource of any other type than SolidColorBrush makes
                // the cast throw.
                object obj = System.Windows.Application.Current.TryFindResource("BaseColor");

                SolidColorBrush scb = null;
                if (null == obj)
                {
                    scb = new SolidColorBrush(System.Windows.Media.Color.FromRgb(120, 161, 205));
                }
                else
                {
                    scb = (SolidColorBrush)obj;
                }

                this.dataGrid = new DataGrid()
                {
                    Background = scb,
                    HeadersVisibility = DataGridHeadersVisibility.Column,
                    IsReadOnly = true,
                    CanUserReorderColumns = true,

                    EnableColumnVirtualization = true,
                    EnableRowVirtualization = true,

                    BorderThickness = new Thickness(0),
                    
                    AutoGenerateColumns = false,
                    ColumnHeaderStyle = style,
                    SelectionMode = DataGridSelectionMode.Single,
                    ItemsSource = this.DataOfDataGrid.Data,
                    RowHeaderWidth = 0,
                    FrozenColumnCount = 1
                };

                // Grid columns follow the order of Device.Columns. Any column that is neither a
                // DateTimeColumn nor a Channel produces no grid column.
                foreach (RecordDataTypes.DataGridModels.Columns.ColumnDataGrid column in DataOfDataGrid.Header.Device.Columns)
                {
                    if (column is DateTimeColumn)
                    {
                        DataTemplate dataCellPnl = new DataTemplate();
                        var factoryDateTimePnl = new FrameworkElementFactory(typeof(DateTimePnl));
                        // The binding path is the column's PropertyNameColumn, so each cell
                        // panel's DataContext is that property of the row item, not the row
                        // itself.
                        factoryDateTimePnl.SetBinding(FrameworkElement.DataContextProperty, new Binding(column.PropertyNameColumn));
                        dataCellPnl.VisualTree = factoryDateTimePnl;

                        DataTemplate headerTemplate = new DataTemplate();
                        var factoryHeaderPnl = new FrameworkElementFactory(typeof(ChannelHeaderTemplate));
                        // SetValue assigns the column object itself as the header's DataContext,
                        // with no binding involved.
                        factoryHeaderPnl.SetValue(FrameworkElement.DataContextProperty, column);
                        headerTemplate.VisualTree = factoryHeaderPnl;

                        this.dataGrid.Columns.Add(new DataGridTemplateColumn()
                        {
                            HeaderTemplate = headerTemplate,
                            CellTemplate = dataCellPnl,
                            MinWidth = 70
                        });
                    }
                    else if (column is Channel)
                    {
                        // A Channel that matches neither type test below is still added, with
                        // empty templates.
                        DataGridTemplateColumn dataGridTemplateColumn = new DataGridTemplateColumn();
                        DataTemplate dataCellPnl = new DataTemplate();

                        DataTemplate headerTemplate = new DataTemplate();
                        if (column is BinaryChannel || column is AnalogChannel)
                        {
                            var factoryDataChannelCellPnl = new FrameworkElementFactory(typeof(ChannelCellPnl));
                            factoryDataChannelCellPnl.SetBinding(FrameworkElement.DataContextProperty, new Binding(column.PropertyNameColumn));
                            dataCellPnl.VisualTree = factoryDataChannelCellPnl;

                            var factoryHeaderChannelPnl = new FrameworkElementFactory(typeof(ChannelHeaderTemplate));
                            factoryHeaderChannelPnl.SetValue(FrameworkElement.DataContextProperty, column);
                            headerTemplate.VisualTree = factoryHeaderChannelPnl;

                            dataGridTemplateColumn.HeaderTemplate = headerTemplate;
                            dataGridTemplateColumn.MinWidth = 70;
                            dataGridTemplateColumn.CellTemplate = dataCellPnl;
                        }

                        // This is checked independently of the test above, so if a column
                        // satisfied both tests, these templates would replace the earlier ones.
                        if (column is MultiloggerSpecialChannel)
                        {
                            var factoryDataChannelCellPnl = new FrameworkElementFactory(typeof(AlarmChannelCellPnl));
                            factoryDataChannelCellPnl.SetBinding(FrameworkElement.DataContextProperty, new Binding(column.PropertyNameColumn));
                            dataCellPnl.VisualTree = factoryDataChannelCellPnl;

                            var factoryHeaderChannelPnl = new FrameworkElementFactory(typeof(AlarmChannelHeaderTemplate));
                            // Unlike the other header factories, no DataContext is set on this
                            // one.
                            headerTemplate.VisualTree = factoryHeaderChannelPnl;

                            dataGridTemplateColumn.HeaderTemplate = headerTemplate;
                            dataGridTemplateColumn.MinWidth = 70;
                            dataGridTemplateColumn.CellTemplate = dataCellPnl;
                        }

                        this.dataGrid.Columns.Add(dataGridTemplateColumn);
                    }
                }



                // The grid is added only after all of its columns are in place.
                this.mainPnl.Children.Add(this.dataGrid);
                
            }
        }
    }
}
