/*
 * Edits the statistics settings, activation energy and the Fahrenheit flag, on a fresh
 * StatisticsSettingsModel that starts with its defaults rather than on the model the
 * StatisticsViewModel already uses. Apply hands this model to the statistics view model, reloads
 * it and hides the settings panel. Cancel only hides the panel, so the edits stay here but are not
 * applied.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.ViewModels;
using System;

namespace Melvitia.Record.RecordGUI.ViewModels.StatisticsViewModels
{
    public class StatisticsSettingsViewModel : ViewModelBase
    {
        public RelayCommand ApplyCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        private StatisticsSettingsModel statisticsSettingsModel;
        private StatisticsViewModel statisticsViewModel;

        public double MKTActivationEnergy
        {
            get { return statisticsSettingsModel.MKTActivationEnergy; }
            set { statisticsSettingsModel.MKTActivationEnergy = value;
                OnPropertyChanged("MKTActivationEnergy");
            }
        }

        public bool MKTMeasInFahrenheit
        {
            get { return statisticsSettingsModel.MKTMeasInFahrenheit; }
            set { statisticsSettingsModel.MKTMeasInFahrenheit = value;
                OnPropertyChanged("MKTMeasInFahrenheit");
            }
        }

        public StatisticsSettingsViewModel(StatisticsViewModel statisticsViewModel)
        {
            this.statisticsViewModel = statisticsViewModel;
            statisticsSettingsModel = new StatisticsSettingsModel();
            initCommands();
        }

        private void initCommands()
        {
            ApplyCommand = new RelayCommand((Object o) => {
                // The same model instance is passed on, so later edits made here also change the
                // statistics view model's settings before Apply is pressed again.
                statisticsViewModel.StatisticsSettingsModel = statisticsSettingsModel;
                statisticsViewModel.Load();
                statisticsViewModel.IsSettingsVisible = false;
            });
            CancelCommand = new RelayCommand((Object o) => { statisticsViewModel.IsSettingsVisible = false; });
        }


    }
}
