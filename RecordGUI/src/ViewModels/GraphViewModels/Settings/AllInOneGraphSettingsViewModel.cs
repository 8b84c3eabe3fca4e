/*
 * Builds the settings dialog for one chart as a menu of pages that all edit one shared
 * GraphSettingsModel. The constructor creates each page view, gives it its own GraphSettingsItemVM
 * wrapping that same model, and registers it with the base menu. A general page is always added,
 * and Y-axis and second Y-axis pages are added for every mode except Spectrum. Because the pages
 * share one model instance, edits on any page land in the object the caller passed in. OkCommand
 * does nothing beyond raising OkCommandDelegate, so the caller decides what confirming means.
 */
using Melvitia.GUICompoment.GUICompomentBasic.Menu;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Models.GraphModels;
using Melvitia.Record.RecordGUI.Resources;
using Melvitia.Record.RecordGUI.Views.GraphViews.Settings;
using Melvitia.Turtle.ControlLibrary.Graphs;


namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Settings
{

    public class AllInOneGraphSettingsViewModel : MenuMainViewModel
    {
        #region ////////// Vars ///////////////////////////////////////////////////////////////////

        /// <summary>
        /// Set from the constructor argument and read only in the constructor, where it decides
        /// which pages exist.
        /// </summary>
        private VisualChartMode chartVisualMode;

        #endregion ////////// Vars ///////////////////////////////////////////////////////////////////

        #region ////////// Properties ///////////////////////////////////////////////////////////////////

        public GraphSettingsModel GraphSettingsData { get; private set; }
        #endregion ////////// Properties ///////////////////////////////////////////////////////////////////


        #region ////////// Commands ///////////////////////////////////////////////////////////////////

        public RelayCommand OkCommand { get; private set; }

        #endregion ////////// Commands ///////////////////////////////////////////////////////////////////

        #region ////////// Events ///////////////////////////////////////////////////////////////////
        /// <summary>
        /// Public delegate field that the owner assigns; if it stays null, OkCommand runs without
        /// effect.
        /// </summary>
        public DialogOkDelegate OkCommandDelegate;
        #endregion ////////// Events ///////////////////////////////////////////////////////////////////

        #region ----- Constructors -----

        /// <summary>
        /// Constructor with (mandatory) chart settings data and chart visual mode.
        /// </summary>
        public AllInOneGraphSettingsViewModel(GraphSettingsModel aGraphSettingsData,
                                            VisualChartMode aChartVisualMode)
        {
            GraphSettingsData = aGraphSettingsData;
            chartVisualMode = aChartVisualMode;

            GeneralView generalView = new GeneralView();
            // Each page gets a fresh wrapper, but every wrapper points at the same model, so no
            // page holds a private copy.
            generalView.DataContext = new GraphSettingsItemVM(GraphSettingsData);
            // The general page is the only page created with IsSelected true.
            MenuItemViewModel generalMenuItemVM = new MenuItemViewModel(generalView)
            {
                Title = StrLocal.FixRecGUIItemViewModelTitleTitle,
                Desc = StrLocal.FixRecGUIItemViewModelTitleDesc,
                IsSelected = true
            };
            base.AddMenuItem(generalMenuItemVM);
            
            // Spectrum charts get one page; any other mode gets three: general, Y axis and second
            // Y axis.
            if (chartVisualMode != VisualChartMode.Spectrum)
            {
                YAxisView yAxisView = new YAxisView();
                yAxisView.DataContext = new GraphSettingsItemVM(GraphSettingsData);
                MenuItemViewModel yAxisMenuItemVM = new MenuItemViewModel(yAxisView)
                {
                    Title = StrLocal.FixRecGUIItemViewModelYAxisTitle,
                    Desc = StrLocal.FixRecGUIItemViewModelYAxisDesc,
                    IsSelected = false
                };
                base.AddMenuItem(yAxisMenuItemVM);


                Y2AxisView y2AxisView = new Y2AxisView();
                y2AxisView.DataContext = new GraphSettingsItemVM(GraphSettingsData);

                MenuItemViewModel y2AxisMenuItemVM = new MenuItemViewModel(y2AxisView)
                {
                    Title = StrLocal.FixRecGUIItemViewModelY2AxisTitle,
                    Desc = StrLocal.FixRecGUIItemViewModelY2AxisDesc,
                    IsSelected = false
                };
                base.AddMenuItem(y2AxisMenuItemVM);
            }

            OkCommand = new RelayCommand(o =>
            {
                // The null-conditional call keeps the command from throwing when no handler has
                // been assigned.
                OkCommandDelegate?.Invoke();
            });


        }


        #endregion ----- Constructors -----

        #region ////////// Methods ///////////////////////////////////////////////////////////////////

        #endregion ////////// Methods ///////////////////////////////////////////////////////////////////
    }
}
