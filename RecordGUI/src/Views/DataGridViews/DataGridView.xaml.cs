/*
 * Switches the filter panel's grid rows between two layouts as the panel is resized. When the
 * inner part plus the visibility button no longer fits, row 0 takes the spare space and row 3
 * collapses. Once the panel is tall enough again, row 0 shrinks to its content and row 3 takes the
 * rest.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Views.DataGridViews
{
    /// <summary>
    /// Interaction logic for DataGridView.xaml
    /// </summary>
    public partial class DataGridView : UserControl
    {
        private double MaxFilterPanelHeight;


        public DataGridView()
        {
            InitializeComponent();

            filterFindPanel.SizeChanged += new SizeChangedEventHandler(filterFindPanel_SizeChanged);

        }

        private void filterFindPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (filterFindPanelPart.ActualHeight + FilterVisibilityButton.ActualHeight > filterFindPanel.ActualHeight)
            {
                MaxFilterPanelHeight = filterFindPanelPart.ActualHeight + FilterVisibilityButton.ActualHeight;

                filterFindPanelPart.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                filterFindPanelPart.RowDefinitions[3].Height = new GridLength(0);
            }
            else
            {
                // MaxFilterPanelHeight holds the content height seen at the last overflow. It
                // starts at 0, so before any overflow this test passes.
                if (filterFindPanel.ActualHeight >= MaxFilterPanelHeight)
                {
                    filterFindPanelPart.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Auto);
                    filterFindPanelPart.RowDefinitions[3].Height = new GridLength(1, GridUnitType.Star);
                }
            }
        }
    }
}
