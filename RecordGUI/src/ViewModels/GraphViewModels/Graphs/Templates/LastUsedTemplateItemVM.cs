/*
 * One entry in a list of recently used all-in-one templates. It keeps the template file's path, a
 * display name and the loaded template, and exposes a command that hands the template and name to
 * whoever subscribed to UseTemplateEvent.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.Models.GraphModels;
using Melvitia.Record.RecordGUI.Resources;
using Melvitia.Record.RecordGUI.Views.GraphViews.Graphs;
using Melvitia.Turtle.ControlLibrary.Colors.Graph;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs.Templates
{
    public class LastUsedTemplateItemVM
    {
        public Action<AllInOneTemplateModel, string> UseTemplateEvent;

        public string FilePath { get; set; }
        public string FileName { get; set; }

        public RelayCommand UsedTemplateCommand { get; set; }
        public AllInOneTemplateModel AllInOneTemplate { get; set; }

        public LastUsedTemplateItemVM(string filePath, AllInOneTemplateModel allInOneTemplate)
        {
            this.FilePath = filePath;
            // The display name drops directory and extension, e.g. templates/night.xml gives
            // night.
            this.FileName = System.IO.Path.GetFileNameWithoutExtension(filePath);
            this.AllInOneTemplate = allInOneTemplate;
            // The event is read when the command runs, so subscribers may attach after
            // construction; with none attached, the command does nothing.
            this.UsedTemplateCommand = new RelayCommand(o => { this.UseTemplateEvent?.Invoke(this.AllInOneTemplate, this.FileName); });
        }
    }
}
