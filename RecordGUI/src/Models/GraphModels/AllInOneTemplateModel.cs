using Melvitia.Record.RecordGUI.Resources;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvitia.Record.RecordGUI.Models.GraphModels
{
    /// <summary>
    /// Template dla widku all in one
    /// </summary>
    [Serializable]
    public class AllInOneTemplateModel
    {
        /// <summary>
        /// Od którego czasu pokazywać
        /// </summary>
        [OptionalField]
        public DateTime? FromDt;

        /// <summary>
        /// Do którego czasu pokazywać
        /// </summary>
        [OptionalField]
        public DateTime? ToDt;

        /// <summary>
        /// Ustawienia analg channels
        /// </summary>
        [OptionalField]
        public List<ChannelTemplateModel> AnalogChannelTemplates;

        /// <summary>
        /// Ustawienia binary channels
        /// </summary>
        [OptionalField]
        public List<ChannelTemplateModel> BinaryChannelTemplates;


        /// <summary>
        /// Czy legenda ma być widoczna
        /// </summary>
        [OptionalField]
        public bool? IsLegendVisible;


        /// <summary>
        /// Czy automatyczny zakres dla wybranych channel dla Y1
        /// </summary>
        [OptionalField]
        public bool? Y1AutoRange;

        /// <summary>
        /// Dolna wartość dla wybranych channel dla Y1
        /// </summary>
        [OptionalField]
        public double? Y1From;

        /// <summary>
        /// Górna wartość dla wybranych channel dla Y1
        /// </summary>
        [OptionalField]
        public double? Y1To;



        /// <summary>
        /// Czy automatyczny zakres dla wybranych channel dla Y2
        /// </summary>
        [OptionalField]
        public bool? Y2AutoRange;

        /// <summary>
        /// Dolna wartość dla wybranych channel dla Y2
        /// </summary>
        [OptionalField]
        public double? Y2From;

        /// <summary>
        /// Górna wartość dla wybranych channel dla Y2
        /// </summary>
        [OptionalField]
        public double? Y2To;







        /// <summary>
        /// Od którego czasu pokazywać sformatowany string
        /// </summary>
        public string From
        {
            get
            {
                // Every stored field is nullable and marked OptionalField, so data serialized
                // without a field still loads. Null means "not set", and each formatted property
                // here falls back to StrLocal.NotSet.
                if (!FromDt.HasValue)
                {
                    return StrLocal.NotSet;
                }

                // Uses the current culture's default date format, so the text differs between
                // machines with different regional settings.
                return FromDt.Value.ToString();
            }
        }

        /// <summary>
        /// Do którego czasu pokazywać sformatowany string
        /// </summary>
        public string To
        {
            get
            {
                if (!ToDt.HasValue)
                {
                    return StrLocal.NotSet;
                }

                return ToDt.Value.ToString();
            }
        }

        /// <summary>
        /// Czy legenda jest widoczna
        /// </summary>
        public bool IsLegend
        {
            get
            {
                // A template that never stored the flag shows the legend. This matches the true
                // default in GraphAllInOneSettingsModel.
                return IsLegendVisible.GetValueOrDefault(true);
            }
        }

        /// <summary>
        /// Zakres dla wybranych channel dla Y1 sformatowany string
        /// </summary>
        public string Y1Range
        {
            get
            {
                // NotSet covers two cases: the mode was never stored, or fixed mode was stored
                // with either bound missing.
                if (Y1AutoRange.HasValue)
                {
                    if (Y1AutoRange.Value)
                    {
                        return StrLocal.Auto;
                    }
                    else if (Y1From.HasValue && Y1To.HasValue)
                    {
                        // Example: Y1From 0 and Y1To 50 give the localized Fixed label followed by
                        // "0-50". The bounds use the current culture's number format.
                        return $"{StrLocal.Fixed} {Y1From.Value}-{Y1To.Value}";
                    }
                }

                return StrLocal.NotSet;
            }
        }


        /// <summary>
        /// Zakres dla wybranych channel dla Y2 sformatowany string
        /// </summary>
        public string Y2Range
        {
            get
            {
                // Same rules as Y1Range, applied to the Y2 fields.
                if (Y2AutoRange.HasValue)
                {
                    if (Y2AutoRange.Value)
                    {
                        return StrLocal.Auto;
                    }
                    else if (Y2From.HasValue && Y2To.HasValue)
                    {
                        return $"{StrLocal.Fixed} {Y2From.Value}-{Y2To}";
                    }
                }

                return StrLocal.NotSet;
            }
        }
    }
}
