/*
 * Holds one desktop card's data, set once in the constructor and read-only afterwards: its hosted
 * content, toolbar tools, two icon paths and hint.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Melvitia.Turtle.ControlLibrary.Wrappers;

namespace Melvitia.GUICompoment.GUICompomentBasic.DesktopAndPanel
{
    /// <summary>
    /// A card of the desktop: its content, its toolbar, its icons and its hint.
    /// </summary>
    public class DesktopItem
    {
        /// <summary>
        /// The tools collection is kept as the same object the caller passes, so later changes to
        /// it show in this card's toolbar.
        /// </summary>
        public DesktopItem(UserControl content, ObservableCollection<ToolItemViewModel> tools, string iconPath, string iconSelPath, string hint)
        {
            CurrentContent = content;
            Tools = tools;
            IconPath = iconPath;
            IconSelPath = iconSelPath;
            Hint = hint;
        }

        public UserControl CurrentContent { get; }
        public ObservableCollection<ToolItemViewModel> Tools { get; }
        public string IconPath { get; }
        public string IconSelPath { get; }
        public string Hint { get; }
    }
}
