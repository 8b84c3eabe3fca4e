using System.Linq;
using Melvitia.VisionDataModel;
using System.Windows.Threading;
using Melvitia.RecordCodecs;
using Melvitia.Record.RecordGUI.Models;
using Melvitia.Record.RecordGUI.ViewModels;
using Melvitia.Record.RecordGUI.Models.RSLogger;
using Melvitia.Record.RecordGUI.Models.MSUnit;
using Melvitia.Record.RecordGUI.Models.Commeter;
using Melvitia.Record.RecordGUI.Models.ULogger;
using Melvitia.Record.RecordGUI.Models.Multilogger;
using Melvitia.Record.RecordGUI.Views;
using Melvitia.Turtle.ControlLibrary.Wrappers;

namespace Melvitia.Record.RecordGUI
{
  /// <summary>
  /// This is the controller for a ULogger.
  /// This Class inherits from the basic RecordGUIController
  /// </summary>
  public class RecordGUIULoggerController : RecordGUIController
  {
    #region Constructor
    /// <summary>
    /// THis is the default constructor, doesn't do nothing special other than setting up the minimum we need to work.
    /// </summary>
    /// <param name="recordData"></param>
    /// <param name="mainDispatcher"></param>
    /// <param name="sourceName"></param>
    /// <param name="aVisionData"></param>
    /// <param name="commandStateProgressWrapper"></param>
    /// <param name="dataFolderPath"></param>
    public RecordGUIULoggerController(RecordData recordData, Dispatcher mainDispatcher, string sourceName, VisionDataModel.VisionDataModel aVisionData, CommandStateProgressWrapper commandStateProgressWrapper, string dataFolderPath)
                                : base(recordData, mainDispatcher, sourceName, aVisionData, commandStateProgressWrapper, dataFolderPath)
    {
    }
    #endregion

    #region Create Model, View and Presenter
    /// <summary>
    /// This code will take care of creation of the Model.
    /// </summary>
    /// <param name="recordData">The data object containing the details about the trace.</param>
    /// <param name="sourceName">The name of the trace</param>
    /// <param name="aVisionData">A link to editable data stored in memory.</param>
    /// <returns></returns>
    protected override RecordModel CreateDependentRecordModel(RecordData recordData, string sourceName, VisionDataModel.VisionDataModel aVisionData)
    {
      // Called from the base RecordGUIController constructor, before this class's constructor body
      // runs, so it must not rely on anything set there. By the time the RecordULoggerModel
      // constructor returns, it has cleaned the alarm samples and built both the prepared and the
      // filtered grid data.
      return new RecordULoggerModel(recordData, sourceName, aVisionData);
    }
    #endregion

  }
}
