/*
 * Changes the content of mainGrid to match the control's data context. When the context becomes a
 * SpecialMLSample, a new AlarmChannelCellPnl replaces whatever was there. Any other non-null
 * context leaves the grid empty.
 */
using System.Windows;
using System.Windows.Controls;
using Melvitia.Record.RecordDataTypes.DataGridModels.Samples;

namespace Melvitia.Record.RecordGUI.Views.DataGridViews.ItemGridPnls
{
    /// <summary>
    /// Логика взаимодействия для CellTemplateWrapper.xaml
    /// </summary>
    public partial class CellTemplateWrapper : UserControl
    {
        public CellTemplateWrapper()
        {
            InitializeComponent();

            // The handler is attached after InitializeComponent, so mainGrid exists whenever the
            // handler runs.
            this.DataContextChanged += CellTemplateWrapper_DataContextChanged;
        }

        private void CellTemplateWrapper_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // When the context changes to null, nothing is cleared and the grid keeps its previous
            // child.
            if (this.DataContext != null)
            {
                if (this.DataContext is SpecialMLSample)
                {
                    this.mainGrid.Children.Clear();
                    this.mainGrid.Children.Add(new AlarmChannelCellPnl());
                }
                else
                {
                    this.mainGrid.Children.Clear();
                }
            }
        }

    }
}
