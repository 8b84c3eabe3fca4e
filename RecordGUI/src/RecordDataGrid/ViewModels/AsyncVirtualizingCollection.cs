/*
 * Count is fetched from the provider once and then cached. The indexer maps an index to its page,
 * requests that page and then drops stale pages, all under a lock on pages because worker tasks
 * also write to it. While a page's fetch is running, its entry holds null, which both marks the
 * page as requested and makes the indexer return default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Melvitia.Record.RecordGUI.Constants;

namespace Melvitia.Record.RecordGUI.RecordDataGrid.ViewModels
{
    /// <summary>
    /// A read-only list that fetches its items page by page from an <see cref="IItemsProvider{T}"/>.
    /// A missing page is fetched on a worker thread (its items read as default until it is there, then the
    /// list reports a reset on the thread that created it); pages not read for pageTimeout ms are dropped.
    /// </summary>
    public class AsyncVirtualizingCollection<T> : IReadOnlyList<T>, INotifyCollectionChanged
    {
        private readonly IItemsProvider<T> itemsProvider;
        private readonly int pageSize;
        private readonly long pageTimeout;
        private readonly SynchronizationContext synchronizationContext;
        private readonly Dictionary<int, IList<T>> pages = new Dictionary<int, IList<T>>();
        private readonly Dictionary<int, DateTime> pageTouchTimes = new Dictionary<int, DateTime>();
        /// <summary>
        /// -1 means the count has not been fetched yet. Once fetched, it is never refreshed.
        /// </summary>
        private int count = -1;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public AsyncVirtualizingCollection(IItemsProvider<T> itemsProvider, int pageSize, int pageTimeout)
        {
            this.itemsProvider = itemsProvider;
            this.pageSize = pageSize;
            this.pageTimeout = pageTimeout;
            // The constructing thread's context is captured so resets can be posted back to it.
            // Without a context, OnReset raises the event on the worker thread.
            synchronizationContext = SynchronizationContext.Current;
        }

        public int Count
        {
            get
            {
                if (count == -1)
                {
                    count = itemsProvider.FetchCount();
                    Trace.WriteLine(StrConst.FixTraceFetchCount);
                }
                return count;
            }
        }

        public T this[int index]
        {
            get
            {
                // For example, with pageSize 100, index 250 is slot 50 of page 2.
                int pageIndex = index / pageSize;
                RequestPage(pageIndex);
                // Cleanup runs after RequestPage, so the page just touched has a fresh time and is
                // not dropped.
                CleanUpPages();

                lock (pages)
                {
                    // A page that is still loading (null) or has already been dropped reads as
                    // default(T).
                    return pages.TryGetValue(pageIndex, out IList<T> page) && page != null ? page[index % pageSize] : default(T);
                }
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Items on pages that have not loaded yet are yielded as default.
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void RequestPage(int pageIndex)
        {
            lock (pages)
            {
                // The touch time is renewed on every read, which keeps a loaded page alive.
                pageTouchTimes[pageIndex] = DateTime.Now;
                if (pages.ContainsKey(pageIndex))
                {
                    return;
                }
                // The null placeholder stops a second fetch of the same page while the first one
                // is running.
                pages.Add(pageIndex, null);
                Trace.WriteLine(StrConst.FixTraceAddedPage + pageIndex);
            }

            Task.Run(() =>
            {
                // The fetch runs outside the lock, so reads are not blocked while it works.
                IList<T> page = itemsProvider.FetchRange(pageIndex * pageSize, pageSize);
                Trace.WriteLine(StrConst.FixTraceFetchRange + pageIndex);
                lock (pages)
                {
                    // If cleanup dropped the page during the fetch, the result is thrown away, but
                    // a reset is still raised.
                    if (pages.ContainsKey(pageIndex))
                    {
                        pages[pageIndex] = page;
                        Trace.WriteLine(StrConst.FixTracePagePopulated + pageIndex);
                    }
                }
                OnReset();
            });
        }

        private void CleanUpPages()
        {
            lock (pages)
            {
                // The keys are copied first because entries are removed from the dictionary inside
                // the loop.
                foreach (int pageIndex in new List<int>(pageTouchTimes.Keys))
                {
                    // Page 0 is never dropped. For example, with a pageTimeout of 10000, a page
                    // untouched for 12 s is removed.
                    if (pageIndex != 0 && (DateTime.Now - pageTouchTimes[pageIndex]).TotalMilliseconds > pageTimeout)
                    {
                        pages.Remove(pageIndex);
                        pageTouchTimes.Remove(pageIndex);
                        Trace.WriteLine(StrConst.FixTraceRemovedPage + pageIndex);
                    }
                }
            }
        }

        private void OnReset()
        {
            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            if (synchronizationContext != null)
            {
                synchronizationContext.Post(o => CollectionChanged?.Invoke(this, args), null);
            }
            else
            {
                CollectionChanged?.Invoke(this, args);
            }
        }
    }
}
