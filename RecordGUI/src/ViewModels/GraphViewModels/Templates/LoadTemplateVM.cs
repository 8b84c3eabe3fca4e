/*
 * Drives the load-template dialog for a recorded chart view. The constructor finds the template
 * folder, deserializes up to three of the most recently written templates into LastUsedTemplates,
 * and wires each entry's UseTemplateEvent. Browse loads a file the user picks. Setting
 * AllInOneTemplateModel or FileName runs RefreshAfterLoaded, which raises the derived flags,
 * rebuilds the per-channel preview from the current analog and binary series, and checks the
 * template's time span against the record. Apply closes the dialog and hands the current template
 * to LoadedTemplateEvent; Close only closes the dialog.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.Models.GraphModels;
using Melvitia.Record.RecordGUI.Resources;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Diagnostics.Eventing.Reader;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs.Templates;
using Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs;
using Melvitia.GUICompoment.GUICompomentBasic.Menu;
using Melvitia.GUICompoment.GUICompomentBasic;
using System.Windows;
using Melvitia.Record.RecordGUI.Views.GraphViews.Settings;
using Melvitia.Turtle.ControlLibrary.Graphs;
using Abt.Controls.SciChart;
using System.Windows.Media;
using Melvitia.Record.RecordGUI.Constants;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Templates
{
    public class LoadTemplateVM : ViewModelBase
    {
        #region ////////// Constants ///////////////////////////////////////////////////////////////////

        /// <summary>
        /// Name of the subfolder under the data folder that holds templates; when the subfolder
        /// does not exist, the data folder itself is used.
        /// </summary>
        public const string TEMPLATES = "Templates";

        #endregion ////////// Constants ///////////////////////////////////////////////////////////////////

        #region ////////// Events ///////////////////////////////////////////////////////////////////

        /// <summary>
        /// Public delegate fields set by the dialog's owner: one closes the window, and the other
        /// receives the chosen template.
        /// </summary>
        public System.Action CloseLoadTemplateDialogEvent;
        public System.Action<AllInOneTemplateModel> LoadedTemplateEvent;

        #endregion ////////// Events ///////////////////////////////////////////////////////////////////

        #region ////////// Vars ///////////////////////////////////////////////////////////////////
        /// <summary>
        /// Start folder for both the recent-template scan and the browse dialog.
        /// </summary>
        private string initDir;

        private string fileName;
        private AllInOneTemplateModel allInOneTemplateModel;
        private bool isTimeRangeOut;

        public RecordModel RecordData { get; private set; }
        public AllInOneItemViewModel AnalogViewModel { get; private set; }
        public AllInOneItemViewModel BinarViewModel { get; private set; }

        #endregion ////////// Vars ///////////////////////////////////////////////////////////////////
        #region ////////// Properties ///////////////////////////////////////////////////////////////////

        /// <summary>
        /// LastUsedTemplates is filled only in the constructor, so this flag is fixed after
        /// construction and raises no notification.
        /// </summary>
        public bool IsTemplatesAvailable => LastUsedTemplates.Count > 0;
        public AllInOneTemplateModel AllInOneTemplateModel
        {
            get => allInOneTemplateModel;
            set
            {
                allInOneTemplateModel = value;
                OnPropertyChanged(nameof(AllInOneTemplateModel));
                // Every model assignment refreshes; assigning the model and then the file name, as
                // both load paths do, refreshes twice.
                RefreshAfterLoaded();
            }
        }
        public bool IsTimeRangeOut
        {
            get => isTimeRangeOut;
            set
            {
                isTimeRangeOut = value;
                OnPropertyChanged(nameof(IsTimeRangeOut));
            }
        }
        public ObservableCollection<ChannelTemplateVM> TemplateAnalogChannels { get; private set; }
        public ObservableCollection<ChannelTemplateVM> TemplateBinaryChannels { get; private set; }
        /// <summary>
        /// False while the collection is still null, because a null Count compares false against
        /// zero.
        /// </summary>
        public bool HasBinaryChannels => TemplateBinaryChannels?.Count > 0;
        public bool IsLoadedFile => !string.IsNullOrEmpty(FileName);
        public bool IsLoadedTemplate => AllInOneTemplateModel != null;
        /// <summary>
        /// True after a file was chosen but could not be deserialized, because Browse still stores
        /// the file name while clearing the model.
        /// </summary>
        public bool IsErrorTemplate => IsLoadedFile && !IsLoadedTemplate;
        public string FileName
        {
            get => fileName;
            set
            {
                fileName = value;
                OnPropertyChanged(nameof(FileName));
                RefreshAfterLoaded();
            }
        }

        private void RefreshAfterLoaded()
        {
            // These flags are computed properties without setters, so their change notifications
            // are raised here on every refresh.
            OnPropertyChanged(nameof(IsLoadedFile));
            OnPropertyChanged(nameof(IsLoadedTemplate));
            OnPropertyChanged(nameof(IsErrorTemplate));

            FillChannels();
            OnPropertyChanged(nameof(TemplateAnalogChannels));
            OnPropertyChanged(nameof(TemplateBinaryChannels));
            OnPropertyChanged(nameof(HasBinaryChannels));
            // Skipped when there is no template, which leaves IsTimeRangeOut at its last value.
            if (IsLoadedTemplate)
            {
                // The range counts as out unless both ends are present and lie strictly inside the
                // record's prepared data bounds. A missing FromDt or ToDt is out, and a FromDt
                // equal to MinDateTime is also out because the comparison is strictly
                // greater-than.
                IsTimeRangeOut = (!AllInOneTemplateModel.FromDt.HasValue || 
                                  !(AllInOneTemplateModel.FromDt.Value > RecordData.PreparedRecordData.MinDateTime)) ||
                                 (!AllInOneTemplateModel.ToDt.HasValue ||
                                  !(AllInOneTemplateModel.ToDt.Value < RecordData.PreparedRecordData.MaxDateTime));
            }
        }
        #endregion ////////// Properties ///////////////////////////////////////////////////////////////////
        #region ////////// Commands ///////////////////////////////////////////////////////////////////

        public RelayCommand ApplyCommnad { get; private set; }
        public RelayCommand CloseDialogCommnad { get; private set; }
        public RelayCommand BrowseCommnad { get; private set; }

        #endregion ////////// Commands ///////////////////////////////////////////////////////////////////

        public ObservableCollection<LastUsedTemplateItemVM> LastUsedTemplates { get; } = new ObservableCollection<LastUsedTemplateItemVM>();

        public LoadTemplateVM(string dataFolderPath,
                              RecordModel recordData,
                              AllInOneItemViewModel analogViewModel,
                              AllInOneItemViewModel binarViewModel)
        {
            // The dialog is closed before the template is handed on; AllInOneTemplateModel is
            // passed as it is, so it is null if nothing loaded.
            ApplyCommnad = new RelayCommand(o =>
            {
                CloseLoadTemplateDialogEvent?.Invoke();
                LoadedTemplateEvent?.Invoke(AllInOneTemplateModel);
            });
            CloseDialogCommnad = new RelayCommand(o =>
            {
                CloseLoadTemplateDialogEvent?.Invoke();
            });
            BrowseCommnad = new RelayCommand(Browse);

            RecordData = recordData;
            AnalogViewModel = analogViewModel;
            BinarViewModel = binarViewModel;


            initDir = Path.Combine(dataFolderPath, TEMPLATES);
            if (!Directory.Exists(initDir))
            {
                initDir = dataFolderPath;
            }

            //Here take the last used templates
            DirectoryInfo directory = new DirectoryInfo(initDir);
            int maxLastFilesCount = 3;
            // Files are tried newest first by last write time, so the list holds the most recently
            // written readable templates.
            foreach (FileInfo file in directory.GetFiles().OrderByDescending(f => f.LastWriteTime))
            {
                // Any file that does not deserialize as an AllInOneTemplateModel, whatever its
                // extension, is skipped silently and does not count toward the limit.
                try
                {
                    AllInOneTemplateModel template;

                    var serializer = new XmlSerializer(typeof(AllInOneTemplateModel));
                    using (StreamReader reader = new StreamReader(file.FullName))
                    {
                        template = (AllInOneTemplateModel)serializer.Deserialize(reader);
                        LastUsedTemplateItemVM lastUsedTemplate = new LastUsedTemplateItemVM(file.FullName, template);
                        // Picking a recent entry assigns the model before the file name, so both
                        // values are set when the second refresh runs.
                        lastUsedTemplate.UseTemplateEvent += (allInOneTemplateModelParam, fileNameParam) =>
                        {
                            AllInOneTemplateModel = allInOneTemplateModelParam;
                            FileName = fileNameParam;
                        };
                        LastUsedTemplates.Add(lastUsedTemplate);
                        // Stops after three successful loads; with fewer readable files, the whole
                        // folder is scanned.
                        if (LastUsedTemplates.Count >= maxLastFilesCount)
                        {
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private void FillChannels()
        {
            // With no template, the collections keep whatever they held before, so the preview is
            // not cleared.
            if (!IsLoadedTemplate)
                return;
            TemplateAnalogChannels = new ObservableCollection<ChannelTemplateVM>();
            int index = 0;
            // Analog series and AnalogChannelTemplates are paired by position, not by name.
            // Example: four series and two channel templates give two channels from the templates
            // and two from the series' own settings.
            foreach (var renderSeriesViewModel in AnalogViewModel.ItemVM.SeriesViewModels)
            {
                //Here fill with Template settings
                ChannelTemplateVM chanTemplVM = new ChannelTemplateVM();
                chanTemplVM.Name = renderSeriesViewModel.DataSeries.SeriesName;
                if (AllInOneTemplateModel.AnalogChannelTemplates != null &&
                    index < AllInOneTemplateModel.AnalogChannelTemplates.Count)
                {
                    var currentChannelTemplate = AllInOneTemplateModel.AnalogChannelTemplates[index];
                    // Each template field left null falls back to the live series value. The
                    // second-axis flag defaults to whether the series uses a Y axis other than the
                    // main line axis id.
                    chanTemplVM.HasSecondYAxis = currentChannelTemplate.HasSecondYAxis ??
                                               (renderSeriesViewModel.RenderSeries.YAxisId != StrConst.FixLineYAxisId);
                    chanTemplVM.Color = currentChannelTemplate.GetColor() ?? new SolidColorBrush(renderSeriesViewModel.RenderSeries.SeriesColor);
                    chanTemplVM.Thickness = currentChannelTemplate.Thickness ?? renderSeriesViewModel.RenderSeries.StrokeThickness;
                }
                else
                {
                    chanTemplVM.HasSecondYAxis = (renderSeriesViewModel.RenderSeries.YAxisId != StrConst.FixLineYAxisId);
                    chanTemplVM.Color = new SolidColorBrush(renderSeriesViewModel.RenderSeries.SeriesColor);
                    chanTemplVM.Thickness = renderSeriesViewModel.RenderSeries.StrokeThickness;
                }
                    TemplateAnalogChannels.Add(chanTemplVM);
                index++;
            }

            // Binary channels are rebuilt only when a binary view exists and has series; otherwise
            // TemplateBinaryChannels keeps its prior value, which starts out null.
            if (BinarViewModel != null && BinarViewModel.ItemVM.SeriesViewModels.Count > 0)
            {
                index = 0;
                TemplateBinaryChannels = new ObservableCollection<ChannelTemplateVM>();
                foreach (var renderSeriesViewModel in BinarViewModel.ItemVM.SeriesViewModels)
                {
                    //Here fill with Template settings
                    ChannelTemplateVM chanTemplVM = new ChannelTemplateVM();
                    chanTemplVM.Name = renderSeriesViewModel.DataSeries.SeriesName;
                    // Binary templates are also matched by position, and they carry no second-axis
                    // setting, only color and thickness.
                    if (AllInOneTemplateModel.BinaryChannelTemplates != null &&
                        index < AllInOneTemplateModel.BinaryChannelTemplates.Count)
                    {
                        var currentChannelTemplate = AllInOneTemplateModel.BinaryChannelTemplates[index];
                        chanTemplVM.Color = currentChannelTemplate.GetColor() ?? new SolidColorBrush(renderSeriesViewModel.RenderSeries.SeriesColor);
                        chanTemplVM.Thickness = currentChannelTemplate.Thickness ?? renderSeriesViewModel.RenderSeries.StrokeThickness;
                    }
                    else
                    {
                        chanTemplVM.Color = new SolidColorBrush(renderSeriesViewModel.RenderSeries.SeriesColor);
                        chanTemplVM.Thickness = renderSeriesViewModel.RenderSeries.StrokeThickness;
                    }
                    TemplateBinaryChannels.Add(chanTemplVM);
                    index++;
                }
            }
        }

        private void Browse(object obj)
        {
            var fileDialog = new OpenFileDialog();
            fileDialog.Filter = "xml files (*.xml)|*.xml";
            fileDialog.InitialDirectory = initDir;

            // ShowDialog returns a nullable bool, so cancelling or closing the dialog skips
            // loading.
            if (fileDialog.ShowDialog() == true)
            {
                var filePath = fileDialog.FileName;
                try
                {


                    AllInOneTemplateModel tempModel;

                    var serializer = new XmlSerializer(typeof(AllInOneTemplateModel));
                    using (StreamReader reader = new StreamReader(filePath))
                    {
                        tempModel = (AllInOneTemplateModel)serializer.Deserialize(reader);
                        AllInOneTemplateModel = tempModel;
                        // Browse stores only the bare file name, without folder or extension.
                        FileName = Path.GetFileNameWithoutExtension(filePath);
                    }
                }
                catch (Exception)
                {
                    // On failure the model is cleared but the file name is still set, which makes
                    // IsErrorTemplate true.
                    AllInOneTemplateModel = null;
                    FileName = Path.GetFileNameWithoutExtension(filePath);
                }

            }

        }

    }
}
