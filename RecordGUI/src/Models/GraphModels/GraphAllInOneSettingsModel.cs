using Melvitia.GUICompoment.MVVMCommon;
using System.Windows;

namespace Melvitia.Record.RecordGUI.Models.GraphModels
{
    /// <summary>
    /// Settings dla All in One mode
    /// </summary>
    public class GraphAllInOneSettingsModel : ModelBase
    {
        /// <summary>
        /// Model dla legend settings
        /// </summary>
        public LegendPositionModel LegendPosition { get; set; }

        /// <summary>
        /// Model dla Axis Y settings
        /// </summary>
        public AxisYSettingsModel AxisYSettings { get; set; }

        /// <summary>
        /// Model dla Axis Y2 settings
        /// </summary>
        public AxisYSettingsModel AxisY2Settings { get; set; }

        /// <summary>
        /// Model dla Axes X settings
        /// </summary>
        public AxesXSettingsModel AxesXSettings { get; set; }

        private Visibility sharedSecondYAxisVisibility;
        /// <summary>
        /// Czy możliwe jest włączenie lub wyłącznie widoczności drugiej osi Y
        /// </summary>
        public Visibility SharedSecondYAxisVisibility
        {
            get => sharedSecondYAxisVisibility;
            set
            {
                if (sharedSecondYAxisVisibility == value)
                {
                    return;
                }

                sharedSecondYAxisVisibility = value;
                OnPropertyChanged(nameof(SharedSecondYAxisVisibility));
            }
        }

        private bool analogScrollBarVisible;

        /// <summary>
        /// Czy pokazywać pasek skrolowania dla analg dataset
        /// </summary>
        public bool AnalogScrollBarVisible
        {
            get => analogScrollBarVisible;
            set
            {
                if (analogScrollBarVisible == value)
                {
                    return;
                }

                analogScrollBarVisible = value;
                OnPropertyChanged(nameof(AnalogScrollBarVisible));
            }
        }

        private bool isLegendVisible;
        /// <summary>
        /// Czy pokazywać Legend
        /// </summary>
        public bool IsLegendVisible
        {
            get => isLegendVisible;
            set
            {
                if (isLegendVisible == value)
                {
                    return;
                }

                isLegendVisible = value;
                OnPropertyChanged(nameof(IsLegendVisible));
            }
        }


        /// <summary>
        /// Konstructor
        /// </summary>
        public GraphAllInOneSettingsModel()
        {
            // The legend starts visible, matching the template default. The analog scroll bar
            // starts hidden.
            isLegendVisible = true;
            LegendPosition = new LegendPositionModel();
            // Y and Y2 get separate instances, so their ranges and modes are set independently.
            // The sub-model properties are plain auto-properties, so replacing one later raises no
            // PropertyChanged and bindings keep the old instance.
            AxisYSettings = new AxisYSettingsModel();
            AxisY2Settings = new AxisYSettingsModel();
            AxesXSettings = new AxesXSettingsModel();
            // The option to toggle the second Y axis starts hidden.
            SharedSecondYAxisVisibility = Visibility.Collapsed;
        }
    }


}
