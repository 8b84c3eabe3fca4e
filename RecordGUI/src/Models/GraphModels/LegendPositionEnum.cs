/*
 * Legend placement options, combining inside or outside with left, center or right.
 */
namespace Melvitia.Record.RecordGUI.Models.GraphModels
{
    public enum LegendPositionEnum : int
    {
        insideLeft,
        insideCenter,
        insideRight,
        outsideLeft,
        outsideCenter,
        outsideRight,
    }
}
