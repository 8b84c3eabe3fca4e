/*
 * Builds a scaled on-screen preview of the analog and binary charts plus a header block, then
 * prints it to a chosen print queue or exports it to a PDF. One constructor sets up printing and
 * loads the local and connected print queues; the other sets up PDF export on a fixed page. Both
 * hide the chart scroll bars, create a print view bound to an info model, and then call
 * SetupRangeInfo and UpdatePreview. UpdatePreview sizes the view to the page and scales it down
 * for display. The scroll bars are restored after output or on close.
 */
using System;
using System.Collections;
using System.Printing;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using Melvitia.Reports;
using Melvitia.Reports.Objects;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals;
using Abt.Controls.SciChart.Visuals.Axes;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Turtle.ControlLibrary.Graphs;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.Models.GraphModels;
using Melvitia.Record.RecordGUI.Views.GraphViews.Graphs;
using Melvitia.Record.RecordGUI.Resources;
using Melvitia.Record.RecordGUI.Constants;
using Image = System.Drawing.Image;
using Size = System.Windows.Size;
using Point = System.Windows.Point;
using ValidationResult = System.Printing.ValidationResult;

namespace Melvitia.Record.RecordGUI.ViewModels.GraphViewModels.Graphs
{
	/// <summary>
	/// View model behind the print and export preview window, exposing the preview control, page
	/// settings and the Print, Close and Export commands.
	/// </summary>
	public class PrintPreviewViewModel : ViewModelBase
	{
		/// <summary>
		/// Callback shape used by the window to react just before output and after the preview
		/// closes.
		/// </summary>
		public delegate void PrintPreviewEventDelegate();

		// vars ***********************************************************************
		private PrintPreviewModel previewModel;

		/// <summary>
		/// Data context of the analog chart part, or null when that part is missing or has another
		/// context type; its scroll bar setting is changed for output.
		/// </summary>
		private AllInOneItemViewModel analogVM;
		/// <summary>
		/// Data context of the binary chart part, or null under the same conditions as analogVM.
		/// </summary>
		private AllInOneItemViewModel binarVM;
		private RecordModel recordData;
		private ContentControl preview;
		/// <summary>
		/// Analog scroll bar visibility saved by SetupScrollBarsForPrint and written back by
		/// ResetScrollBarsSetupForPrint.
		/// </summary>
		private Boolean analogScrollBarVisibilityBookmark;
		/// <summary>
		/// Binary scroll bar visibility saved and restored the same way as the analog flag.
		/// </summary>
		private Visibility binarScrollBarVisibilityBookmark;

		/// <summary>
		/// Selects which chart parts SetupRangeInfo attaches: CHART1 for analog, CHART2 for binary,
		/// ALL for both.
		/// </summary>
		private VisualChartMode chartMode;
		/// <summary>
		/// Chooses where GetPrintPageSize takes the page size from: printer capabilities or the
		/// fixed export size.
		/// </summary>
		private PrintPreviewMode previewMode;

		private Int32 binarChannelsCount;

		/// <summary>
		/// Set to Visible by the print and export commands before output starts.
		/// </summary>
		private Visibility previewVisibility;

		private Boolean exportIsLandscape;

		/// <summary>
		/// View that is shown, measured and rendered to a bitmap for both printing and export.
		/// </summary>
		private GraphAllInOnePrintView chartView;
		private GraphAllInOneAnalogWrap analogChartPart;
		private GraphAllInOneBinarWrap binarChartPart;

		/// <summary>
		/// Chart surfaces found inside the chart parts by SetupRangeInfo; Print and ExportToPDF
		/// call ExportToBitmapSource on whichever one is not null.
		/// </summary>
		private SciChartSurface analogSurface;
		private SciChartSurface binarSurface;

		/// <summary>
		/// Layout transform that the view had before the last preview scale was applied;
		/// UpdatePreview restores it before each resize.
		/// </summary>
		private Transform scaleTransformBkm;

		/// <summary>
		/// True while UpdateSelectedPrinterProperties copies ticket values into the Printer, so
		/// PrinterSettingsChanged does not write them back to the queue.
		/// </summary>
		private  Boolean updateSelectedPrinterFlag;
		/// <summary>
		/// True while a refreshed queue replaces the old one in the Printers list, so a Queue
		/// notification raised then does not reload the printer.
		/// </summary>
		private  Boolean updatePrinterFlag;

		// commands *******************************************************************
		public RelayCommand PrintCommand { get; private set; }
		public RelayCommand CloseCommand { get; private set; }
		/// <summary>
		/// Export commands are also created in print mode, and print commands in export mode,
		/// because both constructors call InitializeCommands.
		/// </summary>
		public RelayCommand ExportCommand { get; private set; }

		// public properties **********************************************************
		public PrintPreviewModel PreviewModel
		{
			get
			{
				return this.previewModel;
			}
			set
			{
				if (this.previewModel == value)
				{
					return;
				}

				this.previewModel = value;
				// Change notification lets the bound window pick up a replaced printer model.
				OnPropertyChanged("PreviewModel");
			}
		}

		/// <summary>
		/// Property. Content control for preview.
		/// </summary>
		public ContentControl Preview
		{
			get
			{
				return this.preview;
			}
			set
			{
				if (this.preview == value)
				{
					return;
				}

				this.preview = value;
				OnPropertyChanged("Preview");
			}
		}

		public GraphAllInOneAnalogWrap AnalogChartPart
		{
			get
			{
				return this.analogChartPart;
			}
			set
			{
				if (this.analogChartPart == value)
				{
					return;
				}

				this.analogChartPart = value;
				OnPropertyChanged("AnalogChartPart");
			}
		}

		public GraphAllInOneBinarWrap BinarChartPart
		{
			get
			{
				return this.binarChartPart;
			}
			set
			{
				if (this.binarChartPart == value)
				{
					return;
				}

				this.binarChartPart = value;
				OnPropertyChanged("BinarChartPart");
			}
		}

		public Visibility PreviewVisibility
		{
			get
			{
				return this.previewVisibility;
			}
			set
			{
				// Проверка, изменилось ли значение
				if (this.previewVisibility == value)
				{
					return;
				}

				this.previewVisibility = value;
				OnPropertyChanged("PreviewVisibility");
			}
		}

		/// <summary>
		/// Property. Flag of export page orientation.
		/// </summary>
		public Boolean ExportIsLandscape
		{
			get
			{
				return this.exportIsLandscape;
			}
			set
			{
				// Проверка, изменилось ли значение
				if (this.exportIsLandscape == value)
				{
					return;
				}

				this.exportIsLandscape = value;
				OnPropertyChanged("ExportIsLandscape");

				// Changing orientation resizes and rescales the view at once, because in export
				// mode GetPrintPageSize reads this flag.
				UpdatePreview();
			}
		}

		/// <summary>
		/// Invoked by the print and export commands before output, and by every command when it
		/// finishes.
		/// </summary>
		public PrintPreviewEventDelegate OnPrintPreviewBeforePrint { get; set; }
		public PrintPreviewEventDelegate OnPrintPreviewClose { get; set; }

		// constructor ****************************************************************
		public PrintPreviewViewModel(
			PrintPreviewModel aModel, 
			GraphAllInOneAnalogWrap aAnalogChartPart,
			GraphAllInOneBinarWrap aBinarChartPart,
			GraphSettingsModel aSettings,
			RecordModel aRecordData,
			VisualChartMode aVisualChartMode,
			Int32 aBinarChannelsCount)
		{
			// Print mode: the page size comes from the selected printer's capabilities and ticket.
			this.previewModel = aModel;
			this.previewMode = PrintPreviewMode.print;

			this.updateSelectedPrinterFlag = false;
			this.updatePrinterFlag = false;

			this.recordData = aRecordData;
			this.binarChannelsCount = aBinarChannelsCount;

			// Stays collapsed until a command starts output.
			this.PreviewVisibility = Visibility.Collapsed;

			analogChartPart = aAnalogChartPart;
			binarChartPart = aBinarChartPart;

			this.analogVM = null;
			// The "is" check keeps analogVM null for parts with any other data context, which then
			// skips scroll bar handling.
			if (analogChartPart != null && analogChartPart.DataContext is AllInOneItemViewModel)
			{
				this.analogVM = analogChartPart.DataContext as AllInOneItemViewModel;
			}

			this.binarVM = null;
			if (binarChartPart != null && binarChartPart.DataContext is AllInOneItemViewModel)
			{
				this.binarVM = binarChartPart.DataContext as AllInOneItemViewModel;
			}

			// Must run after analogVM and binarVM are set, since it saves and hides only the
			// scroll bars of the view models that exist.
			SetupScrollBarsForPrint();

			InitializeCommands();
			// Fills Printers and picks the server's default queue before the page size is first
			// read by UpdatePreview.
			InitializePrinters();

			this.chartMode = aVisualChartMode;
			
			// The constructor flag is true only for CHART2, the binary-only layout.
			this.chartView = new GraphAllInOnePrintView(this.chartMode == VisualChartMode.CHART2 );
			this.chartView.DataContext = CreatePrintInfoModel(this.recordData, aSettings);

			SetupRangeInfo(this.chartView.DataContext as AllInOnePrintInfoModel);

			// The handler calls UpdatePreview, which uses chartView, so the subscription comes
			// after chartView is built.
			PreviewModel.SelectedPrinter.PropertyChanged += this.PrinterSettingsChanged;

			UpdatePreview();

			// Disabled so the embedded chart parts cannot be interacted with in the preview.
			chartView.IsEnabled = false;

			this.Preview = this.chartView;
		}

		/// <summary>
		/// Constructor for export preview.
		/// </summary>
		public PrintPreviewViewModel(
			GraphAllInOneAnalogWrap aAnalogChartPart,
			GraphAllInOneBinarWrap aBinarChartPart,
			RecordModel aRecordData,
			VisualChartMode aVisualChartMode,
			Int32 aBinarChannelsCount)
		{
			this.recordData = aRecordData;
			// Export mode: GetPrintPageSize uses fixed page sizes picked by ExportIsLandscape,
			// with no printer involved.
			this.previewMode = PrintPreviewMode.export;

			this.PreviewVisibility = Visibility.Collapsed;

			// The backing field is set directly, so the setter's UpdatePreview does not run before
			// chartView exists.
			this.exportIsLandscape = true;

			this.binarChannelsCount = aBinarChannelsCount;

			analogChartPart = aAnalogChartPart;
			binarChartPart = aBinarChartPart;

			this.analogVM = null;
			if (analogChartPart != null && analogChartPart.DataContext is AllInOneItemViewModel)
			{
				this.analogVM = analogChartPart.DataContext as AllInOneItemViewModel;
			}

			this.binarVM = null;
			if (binarChartPart != null && binarChartPart.DataContext is AllInOneItemViewModel)
			{
				this.binarVM = binarChartPart.DataContext as AllInOneItemViewModel;
			}

			SetupScrollBarsForPrint();

			InitializeCommands();

			this.chartMode = aVisualChartMode;

			// Prefers the analog layout and its settings title; falls back to the binary-only
			// layout; with neither view model there is nothing to render.
			if (this.analogVM == null)
			{
				if (this.binarVM != null)
				{
					this.chartView = new GraphAllInOnePrintView(true);
					this.chartView.DataContext = CreatePrintInfoModel(this.recordData, this.binarVM.GraphSettingsData);
				}
				else
				{
					throw new Exception("No view to export.");
				}
			}
			else
			{
				this.chartView = new GraphAllInOnePrintView();
				this.chartView.DataContext = CreatePrintInfoModel(this.recordData, this.analogVM.GraphSettingsData);
			}

			// chartMode comes from the parameter, not from which view model was found, so it
			// decides which parts get attached.
			SetupRangeInfo(this.chartView.DataContext as AllInOnePrintInfoModel);

			UpdatePreview();

			chartView.IsEnabled = false;

			this.Preview = this.chartView;
		}

		// interface methods **********************************************************
		public void Print()
		{
			// Passing true leaves the view at full page size, without the preview scale, so the
			// bitmap is rendered at the real page size.
			UpdatePreview(true);

			// Устанавливаем размер RenderSize
			if (analogSurface != null)
			{
				analogSurface.ExportToBitmapSource();
			}

			// Устанавливаем размер RenderSize
			if (binarSurface != null)
			{
				binarSurface.ExportToBitmapSource();
			}

			// Rendered at the printer's resolution; see CreateImageToPrint.
			Image imageToPrint = this.CreateImageToPrint();

			using (ReportImages report = new ReportImages())
			{
				List<ReportImageDataObject> images = new List<ReportImageDataObject>();
				images.Add(new ReportImageDataObject(imageToPrint));
				report.Import(images);

				// Printer name and copy count come from the selected Printer; paper size and
				// orientation come from the queue's current user ticket.
				report.SetupPrint.Printer = this.PreviewModel.SelectedPrinter.Queue.FullName;
				report.SetupPrint.Copies = this.PreviewModel.SelectedPrinter.CopyNumber;
				// PageMediaSize is in 1/96 inch and the report expects millimetres, for example
				// 793.7 / 96 * 25.4 = 210.
				report.SetupPages.PaperWidth = (Single)(this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket.PageMediaSize.Width.Value / 96.0 * 25.4);
				report.SetupPages.PaperHeight = (Single)(this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket.PageMediaSize.Height.Value / 96.0 * 25.4);
				report.SetupPages.Landscape = this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket.PageOrientation.GetValueOrDefault() == PageOrientation.Landscape;

				report.Print();
			}

			if (imageToPrint != null)
			{
				imageToPrint.Dispose();
			}

			// Restores the scroll bars that the constructor hid.
			ResetScrollBarsSetupForPrint();
		}

		/// <summary>
		/// Renders the unscaled view at 96 dpi and writes it as a single-image PDF named fileName +
		/// "_" + the export suffix in folder. The paper is set to 210 by 297 millimetres, with
		/// orientation taken from ExportIsLandscape.
		/// </summary>
		public void ExportToPDF(String folder, String fileName)
		{
			UpdatePreview(true);
			
			// Устанавливаем размер RenderSize
			if (analogSurface != null)
			{
				analogSurface.ExportToBitmapSource();
			}

			// Устанавливаем размер RenderSize
			if (binarSurface != null)
			{
				binarSurface.ExportToBitmapSource();
			}

			Image imageToExport = this.CreateImageToExport();

			using (ReportImages report = new ReportImages())
			{
				List<ReportImageDataObject> exportImages = new List<ReportImageDataObject>();
				exportImages.Add(new ReportImageDataObject(imageToExport));
				report.Import(exportImages);

				report.SetupPages.PaperWidth = 210;
				report.SetupPages.PaperHeight = 297;
				report.SetupPages.Landscape = this.ExportIsLandscape;

				report.ExportToAdobe(folder, fileName + "_" + StrConst.EXPORT_GRAPH_FILE_SUFFIX);
			}

			if (imageToExport != null)
			{
				imageToExport.Dispose();
			}

			ResetScrollBarsSetupForPrint();
		}


		/// <summary>
		/// Clears the preview and chart part properties through their setters, so bound views are
		/// notified, and drops the view model and surface references.
		/// </summary>
		public void Release()
		{
			Preview = null;
			AnalogChartPart = null;
			BinarChartPart = null;

			analogVM = null;
			binarVM = null;

			analogSurface = null;
			binarSurface = null;
		}

		/// <summary>
		/// Rebuilds Printers from local and connected queues. The queue whose full name matches the
		/// server default becomes the selected queue and has its settings loaded; if none matches,
		/// the selection is left unchanged.
		/// </summary>
		public void InitializePrinters()
		{
			this.PreviewModel.Printers.Clear();
			// The default queue is read again on every pass of this loop.
			foreach (var item in this.PreviewModel.Server.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections }))
			{
				this.PreviewModel.Printers.Add(item);
				if (this.PreviewModel.Server.DefaultPrintQueue.FullName == item.FullName)
				{
					this.PreviewModel.SelectedPrinter.Queue = item;
					this.PreviewModel.SelectedPrinter.Queue.Refresh();
					this.UpdateSelectedPrinterProperties();
				}
			}
		}

		// private methods ************************************************************
		private void InitializeCommands()
		{
			// Close restores the scroll bars before telling the window to close.
			CloseCommand = new RelayCommand(a => 
			{
				ResetScrollBarsSetupForPrint();
				if (OnPrintPreviewClose != null)
				{
					OnPrintPreviewClose();
				}
			});

			// Print shows the preview, lets the window prepare, prints, then closes.
			PrintCommand = new RelayCommand(a =>
			{
				PreviewVisibility = Visibility.Visible;

				if (OnPrintPreviewBeforePrint != null)
				{
					OnPrintPreviewBeforePrint();
				}

				Print();

				if (OnPrintPreviewClose != null)
				{
					OnPrintPreviewClose();
				}
			});

			ExportCommand = new RelayCommand(a =>
			{
				PreviewVisibility = Visibility.Visible;

				if (OnPrintPreviewBeforePrint != null)
				{
					OnPrintPreviewBeforePrint();
				}

				// Folder and base name come from the record's source file; a file named rec.bin
				// gives "rec" plus "_" and the suffix.
				ExportToPDF(Path.GetDirectoryName(this.recordData.SourceFileName), Path.GetFileNameWithoutExtension(this.recordData.SourceFileName));

				if (OnPrintPreviewClose != null)
				{
					OnPrintPreviewClose();
				}
			});
		}

		/// <summary>
		/// Builds the header shown above the charts. The record interval set here spans the whole
		/// record, from its minimum to its maximum time; SetupRangeInfo later replaces it with the
		/// visible axis range when it finds an axis.
		/// </summary>
		private AllInOnePrintInfoModel CreatePrintInfoModel(RecordModel aRecordData, GraphSettingsModel aSettings)
		{
			AllInOnePrintInfoModel printInfoModel = new AllInOnePrintInfoModel();

			printInfoModel.Title = StrLocal.FixRecGUIReportGraphTitle;
			printInfoModel.DeviceName = aRecordData.PreparedRecordData.Header.Device.Description;
			printInfoModel.SerialNumber = aRecordData.PreparedRecordData.Header.Device.SerialNumber.ToString();
			printInfoModel.FileName = aRecordData.SourceFileName;
			printInfoModel.FileNameVisible = aRecordData.VisionData.ReportModel.ShowFileName;
			printInfoModel.RecordIntervalInfo = String.Format(
				StrLocal.FmtRecGUIRecordInterval,
				aRecordData.RecordData.MinDateTime.ToString(StrConst.FixDateTimeFormat),
				aRecordData.RecordData.MaxDateTime.ToString(StrConst.FixDateTimeFormat));

			// ChartInfo
			if (aSettings == null)
			{
				// A missing settings object and an empty or null title both fall back to the same
				// localized placeholder.
				printInfoModel.Description = StrLocal.FixRecGUIModelEmptyDesc;
			}
			else if (aSettings.Title == null || aSettings.Title == String.Empty)
			{
				printInfoModel.Description = StrLocal.FixRecGUIModelEmptyDesc;
			}
			else
			{
				printInfoModel.Description = aSettings.Title;
			}

			return printInfoModel;
		}

		/// <summary>
		/// Saves each existing view model's scroll bar setting and then hides it, so the bars do
		/// not appear in the output. When a view model is missing, its saved value stays at the
		/// default.
		/// </summary>
		private void SetupScrollBarsForPrint()
		{
			this.analogScrollBarVisibilityBookmark = false;
			if (this.analogVM != null)
			{
				this.analogScrollBarVisibilityBookmark = this.analogVM.GraphSettingsData.GraphAllInOneSettings.AnalogScrollBarVisible;
				this.analogVM.GraphSettingsData.GraphAllInOneSettings.AnalogScrollBarVisible = false;
			}

			this.binarScrollBarVisibilityBookmark = Visibility.Collapsed;
			if (this.binarVM != null)
			{
				this.binarScrollBarVisibilityBookmark = this.binarVM.PrintBinarScrollbarVisibility;
				this.binarVM.PrintBinarScrollbarVisibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Writes back the values saved by SetupScrollBarsForPrint; calling it more than once
		/// restores the same values again.
		/// </summary>
		private void ResetScrollBarsSetupForPrint()
		{
			if (this.analogVM != null)
			{
				this.analogVM.GraphSettingsData.GraphAllInOneSettings.AnalogScrollBarVisible = this.analogScrollBarVisibilityBookmark;
			}

			if (this.binarVM != null)
			{
				this.binarVM.PrintBinarScrollbarVisibility = this.binarScrollBarVisibilityBookmark;
			}
		}

		/// <summary>
		/// Depth-first search of the visual tree for the first element of type SCS; returns null
		/// when parent is null or nothing matches.
		/// </summary>
		public static SCS FindSciChartSurface<SCS>(DependencyObject parent) where SCS : DependencyObject
		{
			if (parent == null)
			{
				return default(SCS);
			}
			SCS output = default(SCS);

			int count = VisualTreeHelper.GetChildrenCount(parent);
			// The index advances only when the child is not a match; a match sets output and the
			// loop condition ends the search.
			for (int i = 0; output == null && i < count; )
			{
				DependencyObject DO = VisualTreeHelper.GetChild(parent, i);

				// A UserControl whose content is a Grid is searched through that Grid directly.
				if (DO is UserControl && ((UserControl)DO).Content is Grid)
				{
					DO = ((UserControl)DO).Content as Grid;
				}

				if (DO as SCS == null)
				{
					output = FindSciChartSurface<SCS>(DO);
					i++;
				}
				else
					output = (SCS)DO;
			}
			return output;
		}

		/// <summary>
		/// Maps a name to the PageMediaSizeName member whose ToString equals it exactly,
		/// case-sensitively; for example "ISOA4" gives ISOA4. Null, empty or unmatched names give
		/// Unknown.
		/// </summary>
		private PageMediaSizeName GetPageMediaSizeName(String aName)
		{
			PageMediaSizeName pageMedia = PageMediaSizeName.Unknown;
			if (String.IsNullOrEmpty(aName))
			{
				return pageMedia;
			}

			PageMediaSizeName? currentPageMedia = null;
			foreach (var item in Enum.GetValues(typeof(PageMediaSizeName)).Cast<PageMediaSizeName>())
			{
				if (item.ToString() == aName)
				{
					currentPageMedia = item;
					break;
				}
			}

			if (currentPageMedia.HasValue)
			{
				pageMedia = currentPageMedia.Value;
			}

			return pageMedia;
		}

		/// <summary>
		/// Print capability sizes are in microns, so 210000 becomes 210. Any conversion failure
		/// gives an empty string, so the paper entry simply has no size text.
		/// </summary>
		private String CreateSizeInfo(XmlNode widthNode, XmlNode heightNode)
		{
			try
			{
				// Получаем в мм
				Double width = Convert.ToDouble(widthNode.InnerText) / 1000.0;
				Double height = Convert.ToDouble(heightNode.InnerText) / 1000.0;

				return String.Format(StrConst.FmtSizeInfo, width, height);
			}
			catch (Exception)
			{
				// Что-то пошло не так
				return String.Empty;
			}
		}

		/// <summary>
		/// Reads the queue's print capabilities XML and rebuilds the selected printer's PaperSizes.
		/// It keeps only options whose name maps to a known PageMediaSizeName and that have a value
		/// node.
		/// </summary>
		private void LoadPaperSizeISONames()
		{
			using (MemoryStream stream = this.PreviewModel.SelectedPrinter.Queue.GetPrintCapabilitiesAsXml())
			{
				XmlDocument document = new XmlDocument();
				// A null resolver stops the loader from fetching external DTDs or entities while
				// parsing.
				document.XmlResolver = null;
				document.Load(stream);
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);
				// The document element's prefix is registered so the prefixed XPath expressions
				// from StrConst resolve in this namespace.
				nsmgr.AddNamespace(document.DocumentElement.Prefix, document.DocumentElement.NamespaceURI);
				XmlNodeList nl = document.SelectNodes(StrConst.FixXmlNodesPathOption, nsmgr);

				this.PreviewModel.SelectedPrinter.PaperSizes.Clear();
				foreach (XmlNode node in nl)
				{
					try
					{
						// The option name is read from the node's first attribute.
						String pageMediaSizeName = node.Attributes[0].Value;
						if (pageMediaSizeName.Contains(StrConst.FixXmlNodeISONameStrPattern))
						{
							// Names containing the pattern lose their first four characters before
							// the enum lookup.
							pageMediaSizeName = pageMediaSizeName.Substring(4);
						}

						PageMediaSizeName paperFormat = this.GetPageMediaSizeName(pageMediaSizeName);
						if (paperFormat != PageMediaSizeName.Unknown)
						{
							// Получаем дополнительные данные - размеры страницы
							XmlNodeList sizeNodes = node.SelectNodes(StrConst.FixXmlNodesPathScoredProperty, nsmgr);
							String sizeData = String.Empty;
							// Size text is added only when exactly two scored property nodes are
							// found, read as width then height.
							if (sizeNodes.Count == 2)
							{
								sizeData = this.CreateSizeInfo(sizeNodes[0], sizeNodes[1]);
							}

							XmlNode valueNode = node.SelectSingleNode(StrConst.FixXmlNodePathPropertyValue, nsmgr);
							
							PrintTicket currentTicket = this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket;

							if (valueNode != null)
							{
								// The entry text is the option's display value followed by the
								// size text, which may be empty.
								this.PreviewModel.SelectedPrinter.PaperSizes.Add(paperFormat, valueNode.InnerText + sizeData);
							}
						}
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Copies capabilities, paper size, orientation and copy count from the queue's user ticket
		/// into the selected Printer, then loads its paper list.
		/// </summary>
		private void UpdateSelectedPrinterProperties()
		{
			// Raised so that the property changes made below are ignored by
			// PrinterSettingsChanged.
			this.updateSelectedPrinterFlag = true;

			Printer selectedPrinterItem = this.PreviewModel.SelectedPrinter;

			selectedPrinterItem.Caps = selectedPrinterItem.Queue.GetPrintCapabilities();
			LoadPaperSizeISONames();

			if (selectedPrinterItem.Queue.UserPrintTicket.PageMediaSize.PageMediaSizeName.HasValue)
			{
				selectedPrinterItem.PaperSizeName = selectedPrinterItem.Queue.UserPrintTicket.PageMediaSize.PageMediaSizeName.Value;
			}
			else
			{
				// A ticket with no named media size is shown as ISO A4.
				selectedPrinterItem.PaperSizeName = PageMediaSizeName.ISOA4;
			}

			selectedPrinterItem.IsLandscape = selectedPrinterItem.Queue.UserPrintTicket.PageOrientation.GetValueOrDefault() == PageOrientation.Landscape;

			// A ticket without a copy count is shown as one copy.
			selectedPrinterItem.CopyNumber = 1;
			if (selectedPrinterItem.Queue.UserPrintTicket.CopyCount.HasValue)
			{
				selectedPrinterItem.CopyNumber = this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket.CopyCount.Value;
			}

			this.updateSelectedPrinterFlag = false;
		}

		/// <summary>
		/// Returns the page area in 1/96-inch units, with width and height ordered to match the
		/// orientation.
		/// </summary>
		private void GetPrintPageSize(ref Double aWidth, ref Double aHeight)
		{
			if (this.previewMode == PrintPreviewMode.print)
			{
				// With no usable printer, a new Printer is built on the first queue in Printers
				// and subscribed to PrinterSettingsChanged. If Printers is empty, its Queue stays
				// null and no settings are loaded.
				if (previewModel.SelectedPrinter == null || previewModel.SelectedPrinter.Caps == null)
				{
					previewModel.SelectedPrinter = new Printer();
					previewModel.SelectedPrinter.Queue = previewModel.Printers.FirstOrDefault();
					if (previewModel.SelectedPrinter.Queue != null)
					{
						this.UpdateSelectedPrinterProperties();
					}
					previewModel.SelectedPrinter.PropertyChanged += this.PrinterSettingsChanged;

					// With no capabilities available, a fixed landscape size is returned.
					if (previewModel.SelectedPrinter == null || previewModel.SelectedPrinter.Caps == null)
					{
						aWidth = 1090.2387401574802;
						aHeight = 761.5974803149606;

						return;
					}
				}

				// Printers that report no imageable area get the same fixed size, turned to match
				// IsLandscape.
				if (previewModel.SelectedPrinter.Caps.PageImageableArea == null)
				{
					if (this.PreviewModel.SelectedPrinter.IsLandscape)
					{
						aWidth = 1090.2387401574802;
						aHeight = 761.5974803149606;
					}
					else
					{
						aWidth = 761.5974803149606;
						aHeight = 1090.2387401574802;
					}

					return;
				}

				// Example: an extent of 761 by 1090 with IsLandscape set is swapped to 1090 by
				// 761.
				aWidth = this.PreviewModel.SelectedPrinter.Caps.PageImageableArea.ExtentWidth;
				aHeight = this.PreviewModel.SelectedPrinter.Caps.PageImageableArea.ExtentHeight;

				if (this.PreviewModel.SelectedPrinter.IsLandscape && aWidth < aHeight)
				{
					Double temp = aHeight;
					aHeight = aWidth;
					aWidth = temp;
				}

				if (!this.PreviewModel.SelectedPrinter.IsLandscape && aWidth > aHeight)
				{
					Double temp = aHeight;
					aHeight = aWidth;
					aWidth = temp;
				}
			}
			else
			{
				// At 96 units per inch these sizes equal the 210 by 297 millimetres that
				// ExportToPDF sets.
				if (this.ExportIsLandscape)
				{
					aWidth = 1122.519685039370;
					aHeight = 793.700787401575;
				}
				else
				{
					aWidth = 793.700787401575;
					aHeight = 1122.519685039370;
				}
			}
		}

		/// <summary>
		/// Sets the view to the full page size, then shrinks it for display unless printFlag is
		/// set. The page's long side is scaled to 500 units when the page is landscape and to 480
		/// units when it is portrait.
		/// </summary>
		private void UpdatePreview(Boolean printFlag = false)
		{
			Double width = 0.0;
			Double height = 0.0;

			GetPrintPageSize(ref width, ref height);

			// Example: a 1122.52 wide landscape page gives 500 / 1122.52 ≈ 0.445, and a portrait
			// page 1122.52 high gives 480 / 1122.52 ≈ 0.428.
			Double scale = 500.0 / width;
			if (height > width)
			{
				scale = 480.0 / height;
			}

			// Restores the unscaled transform before resizing, so layout works at the real page
			// size and scales are not stacked.
			if (scaleTransformBkm != null)
			{
				this.chartView.LayoutTransform = scaleTransformBkm;
				this.chartView.UpdateLayout();
			}

			this.chartView.Width = width;
			this.chartView.Height = height;

			this.chartView.UpdateLayout();

			// Saves the unscaled transform for the next call; on the first call this is the view's
			// own starting transform.
			this.scaleTransformBkm = this.chartView.LayoutTransform;

			// With printFlag set, the view is left unscaled for CreateImageToPrint and
			// CreateImageToExport.
			if (!printFlag)
				this.chartView.LayoutTransform = new ScaleTransform(scale, scale);
		}

		/// <summary>
		/// Creates a chart image to print.
		/// </summary>
		/// <returns>Image with chart.</returns>
		private Image CreateImageToPrint()
		{
			// 1. Рендер
			Double currentDpiX = 96;
			Double currentDpiY = 96;

			// Reads the screen DPI from a throwaway GDI+ surface; the default of 96 applies only
			// if the reads are not reached.
			using (Bitmap dpiBitmap = new Bitmap(50, 50))
			using (Graphics gr = Graphics.FromImage(dpiBitmap))
			{
				currentDpiX = gr.DpiX;
				currentDpiY = gr.DpiY;
			}

			// Without a resolution in the user ticket, 600 dpi is used on each axis.
			Double dpiX = 600.0;
			if (this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket.PageResolution != null)
			{
				if (this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket.PageResolution.X.HasValue)
				{
					dpiX = this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket.PageResolution.X.Value;
				}
			}

			Double dpiY = 600.0;
			if (this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket.PageResolution != null)
			{
				if (this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket.PageResolution.Y.HasValue)
				{
					dpiY = this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket.PageResolution.Y.Value;
				}
			}

			// Measure and Arrange at the full page size make the view lay out before it is
			// rendered off-screen.
			Size renderSize = new Size(this.chartView.Width, this.chartView.Height);
			chartView.Measure(renderSize);
			chartView.Arrange(new Rect(new Point(0, 0), renderSize));

			// Pixel size is page size times printer DPI over screen DPI, for example 1090.24 * 600
			// / 96 ≈ 6814 pixels wide.
			RenderTargetBitmap target = new RenderTargetBitmap((Int32)(this.chartView.Width * (dpiX / currentDpiX)), (Int32)(this.chartView.Height * (dpiY / currentDpiY)), dpiX, dpiY, PixelFormats.Default);
			target.Render(chartView);

			// 2. Отдаем в виде bitmap
			return GraphImageConverter.ImageWpfToGDI(target);
		}

		/// <summary>
		/// Creates a chart image to export.
		/// </summary>
		/// <returns>Image with chart.</returns>
		private Image CreateImageToExport()
		{
			// 1. Рендер
			Size renderSize = new Size(this.chartView.Width, this.chartView.Height);
			chartView.Measure(renderSize);
			chartView.Arrange(new Rect(new Point(0, 0), renderSize));

			// Rendered at 96 dpi, so one pixel per layout unit: a 1122.52 by 793.70 view gives
			// 1122 by 793 pixels.
			RenderTargetBitmap target = new RenderTargetBitmap((Int32)this.chartView.Width, (Int32)this.chartView.Height, 96, 96, PixelFormats.Default);
			target.Render(chartView);

			// 2. Отдаем в виде bitmap
			return GraphImageConverter.ImageWpfToGDI(target);
		}

		/// <summary>
		/// Reacts to edits of the selected Printer by pushing them into the queue's print ticket
		/// and rebuilding the preview.
		/// </summary>
		private void PrinterSettingsChanged(Object sender, PropertyChangedEventArgs e)
		{
			// A queue change refreshes the queue, reloads its settings and resizes the preview,
			// unless the queue is being swapped into Printers.
			if (e.PropertyName == "Queue")
			{
				if (!this.updatePrinterFlag)
				{
					this.PreviewModel.SelectedPrinter.Queue.Refresh();
					this.UpdateSelectedPrinterProperties();

					this.UpdatePreview();
				}

				return;
			}

			// Changes raised while settings are being loaded from the ticket are not written back.
			if (this.updateSelectedPrinterFlag)
			{
				return;
			}

			// The empty ticket carries only the edited setting, so merging it into the user ticket
			// changes just that setting.
			PrintTicket pTicket = new PrintTicket();

			if (e.PropertyName == "IsLandscape")
			{
				if (this.PreviewModel.SelectedPrinter.IsLandscape)
				{
					pTicket.PageOrientation = PageOrientation.Landscape;
				}
				else
				{
					pTicket.PageOrientation = PageOrientation.Portrait;
				}

				// Merge and validate lets the driver adjust the request; the validated ticket
				// becomes the queue's user ticket.
				ValidationResult result = this.PreviewModel.SelectedPrinter.Queue.MergeAndValidatePrintTicket(this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket, pTicket);
				this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket = result.ValidatedPrintTicket;

				// Commit saves the ticket on the queue; the queue is then fetched again from the
				// server by name to get a refreshed object.
				this.PreviewModel.SelectedPrinter.Queue.Commit();

				PrintQueue q = this.PreviewModel.Server.GetPrintQueue(this.PreviewModel.SelectedPrinter.Queue.FullName);
				q.Refresh();
				int itemIndex = this.PreviewModel.Printers.IndexOf(this.PreviewModel.SelectedPrinter.Queue);
				// The flag stops the Queue notification that may be raised while the list entry is
				// replaced.
				this.updatePrinterFlag = true;
				this.PreviewModel.Printers[itemIndex] = q;
				this.updatePrinterFlag = false;

				// Assigning the refreshed queue goes through the Queue branch above, which reloads
				// the settings and the page size.
				this.PreviewModel.SelectedPrinter.Queue = q;
			}

			if (e.PropertyName == "PaperSizeName")
			{
				pTicket.PageMediaSize = new PageMediaSize(this.PreviewModel.SelectedPrinter.PaperSizeName);

				ValidationResult result = this.PreviewModel.SelectedPrinter.Queue.MergeAndValidatePrintTicket(this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket, pTicket);
				this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket = result.ValidatedPrintTicket;

				this.PreviewModel.SelectedPrinter.Queue.Commit();

				PrintQueue q = this.PreviewModel.Server.GetPrintQueue(this.PreviewModel.SelectedPrinter.Queue.FullName);
				q.Refresh();
				int itemIndex = this.PreviewModel.Printers.IndexOf(this.PreviewModel.SelectedPrinter.Queue);
				this.updatePrinterFlag = true;
				this.PreviewModel.Printers[itemIndex] = q;
				this.updatePrinterFlag = false;

				this.PreviewModel.SelectedPrinter.Queue = q;
			}

			if (e.PropertyName == "CopyNumber")
			{
				// The copy count only updates the queue object's user ticket; Print passes
				// CopyNumber directly to the report.
				pTicket.CopyCount = this.PreviewModel.SelectedPrinter.CopyNumber;

				ValidationResult result = this.PreviewModel.SelectedPrinter.Queue.MergeAndValidatePrintTicket(this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket, pTicket);
				this.PreviewModel.SelectedPrinter.Queue.UserPrintTicket = result.ValidatedPrintTicket;
			}
		}

		/// <summary>
		/// Attaches the chart parts chosen by chartMode to the info model and stores their chart
		/// surfaces. It then replaces the record interval with the visible range of the first X
		/// axis, trying the analog chart before the binary one.
		/// </summary>
		private void SetupRangeInfo(AllInOnePrintInfoModel printInfoModel)
		{
			Boolean recordIntervalAlreadyInitialized = false;

			if (this.chartMode == VisualChartMode.ALL || this.chartMode == VisualChartMode.CHART1)
			{
				printInfoModel.AnalogPart = this.analogChartPart;
				analogSurface = FindSciChartSurface<SciChartSurface>(this.analogChartPart.grid);
				var xAxe = analogSurface.XAxes.FirstOrDefault();
				if (xAxe != null)
				{
					// A date-time axis has its range read as a DateRange; any other axis has it
					// read as a DoubleRange.
					if (xAxe is DateTimeAxis)
					{
						printInfoModel.RecordIntervalInfo = String.Format(
							StrLocal.FmtRecGUIRecordInterval,
							((xAxe as DateTimeAxis).VisibleRange as DateRange).Min.ToString(),
							((xAxe as DateTimeAxis).VisibleRange as DateRange).Max.ToString());
					}
					else
					{
						printInfoModel.RecordIntervalInfo = String.Format(
							StrLocal.FmtRecGUIRecordInterval,
							(xAxe.VisibleRange as DoubleRange).Min.ToString(),
							(xAxe.VisibleRange as DoubleRange).Max.ToString());
					}

					recordIntervalAlreadyInitialized = true;
				}
			}

			// The binary axis range is used only when the analog part gave no interval.
			if (this.chartMode == VisualChartMode.ALL || this.chartMode == VisualChartMode.CHART2)
			{
				printInfoModel.BinarPart = this.binarChartPart;
				binarSurface = FindSciChartSurface<SciChartSurface>(this.binarChartPart.grid);
				if (!recordIntervalAlreadyInitialized)
				{
					var xAxe = binarSurface.XAxes.FirstOrDefault();
					if (xAxe != null)
					{
						if (xAxe is DateTimeAxis)
						{
							printInfoModel.RecordIntervalInfo = String.Format(
								StrLocal.FmtRecGUIRecordInterval,
								((xAxe as DateTimeAxis).VisibleRange as DateRange).Min.ToString(),
								((xAxe as DateTimeAxis).VisibleRange as DateRange).Max.ToString());
						}
						else
						{
						    printInfoModel.RecordIntervalInfo = String.Format(
								StrLocal.FmtRecGUIRecordInterval,
								(xAxe.VisibleRange as DoubleRange).Min.ToString(),
								(xAxe.VisibleRange as DoubleRange).Max.ToString());
						}

						recordIntervalAlreadyInitialized = true;
					}
				}
			}
		}
	}
}
