/*
 * Turns a chosen legend position into the three values the chart legend binds to: placement,
 * orientation and horizontal alignment. LegendPositionList supplies the localized names shown for
 * the choices. Setting LegendPosition runs ChangeLegendPosition, which writes the three bound
 * values through their setters. Each of those setters skips an unchanged value, so only the
 * properties that really change raise a notification.
 */
using Abt.Controls.SciChart.ChartModifiers;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Resources;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.Models.GraphModels
{
    /// <summary>
    /// Model dla legend settings
    /// </summary>
    public class LegendPositionModel : ModelBase
    {
        /// <summary>
        /// Maps each position to its localized label text. It is built once per instance and has
        /// four entries, one for each case handled in ChangeLegendPosition.
        /// </summary>
        private readonly Dictionary<LegendPositionEnum, string> legendPositionList = new Dictionary<LegendPositionEnum, string>()
        {
            { LegendPositionEnum.insideLeft, StrLocal.FixRecGUILegendInsideLeft },
            { LegendPositionEnum.insideRight, StrLocal.FixRecGUILegendInsideRight },
            { LegendPositionEnum.outsideLeft, StrLocal.FixRecGUILegendOutsideLeft },
            { LegendPositionEnum.outsideRight, StrLocal.FixRecGUILegendOutsideRight },
        };
        /// <summary>
        /// Lista wartości dla wyboru pozycji legend na UI
        /// </summary>
        public Dictionary<LegendPositionEnum, string> LegendPositionList => legendPositionList;

        private LegendPositionEnum legendPosition;
        /// <summary>
        /// Lista pozycji tłumaczonych na potrzeby LegendPlacement bindowania w XAML
        /// </summary>
        public LegendPositionEnum LegendPosition
        {
            get
            {
                return legendPosition;
            }
            set
            {
                if (legendPosition == value)
                {
                    return;
                }

                // The field is set before ChangeLegendPosition because that method switches on the
                // LegendPosition property, which reads this field.
                legendPosition = value;
                ChangeLegendPosition();
                OnPropertyChanged(nameof(LegendPosition));
            }
        }


        private LegendPlacement placement;
        /// <summary>
        /// LegendPlacement UI binding
        /// </summary>
        public LegendPlacement Placement
        {
            get => placement;
            set
            {
                if (placement == value)
                {
                    return;
                }
                placement = value;
                OnPropertyChanged(nameof(Placement));
            }
        }

        private Orientation orientation;
        /// <summary>
        /// Orientation UI binding
        /// </summary>
        public Orientation Orientation
        {
            get => orientation;
            set
            {
                if (orientation == value)
                {
                    return;
                }
                orientation = value;
                OnPropertyChanged(nameof(Orientation));
            }
        }

        private HorizontalAlignment horizontalAlignment;
        /// <summary>
        /// HorizontalAlignment UI binding
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get => horizontalAlignment;
            set
            {
                if (horizontalAlignment == value)
                {
                    return;
                }
                horizontalAlignment = value;
                OnPropertyChanged(nameof(HorizontalAlignment));
            }
        }

        /// <summary>
        /// Konstructor
        /// </summary>
        public LegendPositionModel()
        {
            // Set on the field and then mapped, so a new model starts with inside-left bindings.
            // The three mapped setters still raise their notifications.
            legendPosition = LegendPositionEnum.insideLeft;
            ChangeLegendPosition();
        }

        /// <summary>
        /// Konstructor
        /// </summary>
        /// <param name="aPlacement"></param>
        /// <param name="aOrientation"></param>
        /// <param name="aHorizontalAlignment"></param>
        public LegendPositionModel(LegendPlacement aPlacement, Orientation aOrientation, HorizontalAlignment aHorizontalAlignment)
        {
            // This overload sets the bound values directly and leaves legendPosition at its enum
            // default. LegendPosition and these three values therefore stay unrelated until
            // LegendPosition is assigned a value different from that default.
            Placement = aPlacement;
            Orientation = aOrientation;
            HorizontalAlignment = aHorizontalAlignment;
        }

        private void ChangeLegendPosition()
        {
            // Every case sets a vertical orientation. Inside-left and inside-right share placement
            // 8 and differ only in alignment, while the outside cases use 6 and 7. A value
            // matching no case leaves all three properties as they were. Example: moving from
            // insideLeft to insideRight changes only HorizontalAlignment, so only that property
            // raises a change.
            switch (LegendPosition)
            {
                case LegendPositionEnum.insideLeft:
                    {
                        Placement = (LegendPlacement)8;
                        Orientation = Orientation.Vertical;
                        HorizontalAlignment = HorizontalAlignment.Left;
                        break;
                    }
                case LegendPositionEnum.insideRight:
                    {
                        Placement = (LegendPlacement)8;
                        Orientation = Orientation.Vertical;
                        HorizontalAlignment = HorizontalAlignment.Right;
                        break;
                    }
                case LegendPositionEnum.outsideLeft:
                    {
                        Placement = (LegendPlacement)6;
                        Orientation = Orientation.Vertical;
                        HorizontalAlignment = HorizontalAlignment.Left;
                        break;
                    }
                case LegendPositionEnum.outsideRight:
                    {
                        Placement = (LegendPlacement)7;
                        Orientation = Orientation.Vertical;
                        HorizontalAlignment = HorizontalAlignment.Right;
                        break;
                    }
            }
        }
    }
}
