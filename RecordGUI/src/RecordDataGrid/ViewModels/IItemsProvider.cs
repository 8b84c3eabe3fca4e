/*
 * Contract for a source that reports its item count and returns requested ranges of items.
 */
using System.Collections.Generic;

namespace Melvitia.Record.RecordGUI.RecordDataGrid.ViewModels
{
    public interface IItemsProvider<T>
    {
        int FetchCount();
        IList<T> FetchRange(int startIndex, int count);
    }
}
