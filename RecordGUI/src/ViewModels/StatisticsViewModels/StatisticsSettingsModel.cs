namespace Melvitia.Record.RecordGUI.ViewModels.StatisticsViewModels
{
    public class StatisticsSettingsModel
    {
        #region Constants
        /// <summary>
        /// Kelvin = Celsius + 273.15, e.g. 25 °C is 298.15 K.
        /// </summary>
        private const double C_CELSIUS_TO_KELVIN_SHIFT = 273.15;
        public double CelsiusToKelvinShift { get { return C_CELSIUS_TO_KELVIN_SHIFT; } }


        private const double MKT_GAS_CONSTANT = 0.0083144;       // Ideal gas constant in kJK^-1mol^-1.
        public double MKTGasConstant { get { return MKT_GAS_CONSTANT; } }

        #endregion

        // This is the value of activation energy predetermined by kinetic studies for each product
        // Value is kJ/mol
        public double MKTActivationEnergy { get; set; }

        public bool MKTMeasInFahrenheit { get; set; }

        public StatisticsSettingsModel()
        {
            // 83 kJ/mol matches the gas constant's units, so Ea/R = 83 / 0.0083144 ≈ 9983 K.
            MKTActivationEnergy = 83;
            MKTMeasInFahrenheit = false;
        }

        public StatisticsSettingsModel(double MKTActivationEnergy, bool MKTMeasInFahrenheit)
        {
            this.MKTActivationEnergy = MKTActivationEnergy;
            this.MKTMeasInFahrenheit = MKTMeasInFahrenheit;
        }

    }
}
