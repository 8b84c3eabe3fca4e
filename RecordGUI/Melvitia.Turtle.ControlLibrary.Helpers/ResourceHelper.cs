using System;
using System.Windows;

namespace Melvitia.Turtle.ControlLibrary.Helpers
{
    /// <summary>
    /// Finds the paths of icon resources by their keys.
    /// Called on and off the UI thread: the icon dictionary is loaded once and read under a lock.
    /// </summary>
    public static class ResourceHelper
    {
        private static readonly Uri IconsUri = new Uri("/RecordGUI;component/Resources/Icons.xaml", UriKind.Relative);
        private static readonly object iconsLock = new object();
        private static ResourceDictionary icons;

        /// <summary>The pack URI of the icon with this key; null when there is no such key.</summary>
        public static string FindPathFromResources(string key)
        {
            // The read is inside the lock too, since the dictionary is shared between threads.
            lock (iconsLock)
            {
                if (icons == null)
                {
                    // Loaded on the first call only; every later call reuses it.
                    icons = (ResourceDictionary)Application.LoadComponent(IconsUri);
                }
                // A missing key and an entry that is not a string both give null.
                return icons[key] as string;
            }
        }
    }
}
