/*
 * Callback signature that receives a filter model to apply.
 */
using Melvitia.Record.RecordDataTypes.DataGridModels;

namespace Melvitia.Record.RecordGUI.ViewModels
{
    internal delegate void ApplyFilterDelegate(FilterModel param);
}
