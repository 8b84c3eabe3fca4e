using Abt.Controls.SciChart;
using Melvitia.GUICompoment.MVVMCommon;
using System;


namespace Melvitia.Record.RecordGUI.Models.GraphModels
{
    /// <summary>
    /// Settings model dla Axes X
    /// </summary>
    public class AxesXSettingsModel : ModelBase
    {
        private IRange sharedXRange;
        /// <summary>
        /// Zakres wartości dla osi x, czyli czas
        /// </summary>
        public IRange SharedXRange
        {
            get => sharedXRange;
            set
            {
                // Only a different range instance raises a notification.
                if (sharedXRange == value)
                {
                    return;
                }

                sharedXRange = value;
                OnPropertyChanged(nameof(SharedXRange));
            }
        }

        private byte offSetPercent;
        /// <summary>
        /// Procentowy odstep jaki chcemy wymusić przy używaniu SetSharedXRange metod
        /// 0-100, przy zadaniu wiekrzej liczby zostanie zastosowane 100
        /// </summary>
        public byte OffSetPercent
        {
            get => offSetPercent;
            set
            {
                if (offSetPercent == value)
                {
                    return;
                }

                // Clamping happens after the equality check, so assigning 150 stores 100. The new
                // percentage is then applied at once to the bounds stored by
                // InitializeSharedXRange.
                offSetPercent = value > 100 ? (byte)100 : value;
                OnPropertyChanged(nameof(OffSetPercent));
                AutoSharedXRange();
            }
        }

        private DateTime minDateTime;
        private DateTime maxDateTime;



        /// <summary>
        /// Konstructor
        /// </summary>
        public AxesXSettingsModel()
        {
            // The margin defaults to 5%. Both bounds start at DateTime.MinValue, which
            // AutoSharedXRange treats as "not initialized".
            offSetPercent = 5;
            minDateTime = DateTime.MinValue;
            maxDateTime = DateTime.MinValue;
        }


        /// <summary>
        /// Inicjalizacja wartości początkowych dla SharedXRange
        /// </summary>
        /// <param name="MinDateTime"></param>
        /// <param name="MaxDateTime"></param>
        public void InitializeSharedXRange(DateTime MinDateTime, DateTime MaxDateTime)
        {
            minDateTime = MinDateTime;
            maxDateTime = MaxDateTime;
            AutoSharedXRange();
        }



        /// <summary>
        /// Automatyczne powtórzenie ustaleenia range po zmianie offset percent
        /// </summary>
        public void AutoSharedXRange()
        {
            // Does nothing until both bounds have been initialized. A bound that really equals
            // DateTime.MinValue is also treated as unset.
            if (minDateTime.Ticks != DateTime.MinValue.Ticks && maxDateTime.Ticks != DateTime.MinValue.Ticks)
            {
                // Uses the stored bounds, not the last ones passed to SetSharedXRange. Changing
                // OffSetPercent after a direct SetSharedXRange call therefore returns to the
                // initialized range.
                SetSharedXRange(minDateTime, maxDateTime, OffSetPercent);
            }
        }


        /// <summary>
        /// Ustawia SharedXRange z paramltem procentowego
        /// </summary>
        /// <param name="aMinDateTime"></param>
        /// <param name="aMaxDateTime"></param>
        /// <param name="aOffSetPercent"></param>
        public void SetSharedXRange(DateTime aMinDateTime, DateTime aMaxDateTime, byte aOffSetPercent)
        {
            if (aMinDateTime > aMaxDateTime)
            {
                throw new ArgumentException($"{nameof(aMaxDateTime)} must be greater then {nameof(aMinDateTime)}");
            }

            if (0 > aOffSetPercent || aOffSetPercent > 100)
            {
                throw new ArgumentOutOfRangeException($"{nameof(aOffSetPercent)} must be from 0 to 100 (both including)");
            }


            if (aOffSetPercent == 0)
            {
                SharedXRange = new DateRange(aMinDateTime, aMaxDateTime);
                return;
            }

            // Example: min 10:00, max 10:10 and 5% give an offset of 30 seconds, so the range is
            // 09:59:30 to 10:10:30. Equal bounds give zero offset and a zero-width range.
            double procent = aOffSetPercent / 100d;

            long offset = (long)((aMaxDateTime - aMinDateTime).Ticks * procent);
            // AddTicks throws ArgumentOutOfRangeException if a widened bound falls outside the
            // DateTime range.
            SharedXRange = new DateRange(aMinDateTime.AddTicks(-offset), aMaxDateTime.AddTicks(offset));

        }

        /// <summary>
        /// Ustawia SharedXRange
        /// </summary>
        /// <param name="aMinDateTime"></param>
        /// <param name="aMaxDateTime"></param>
        public void SetSharedXRange(DateTime aMinDateTime, DateTime aMaxDateTime)
        {
            SetSharedXRange(aMinDateTime, aMaxDateTime, 0);
        }
    }
}
