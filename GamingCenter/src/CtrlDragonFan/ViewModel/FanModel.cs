/*
 * Builds five OxyPlot chart models of fan curves for data binding: four presets (extreme, gaming,
 * standard, silent) and one custom curve. The constructor runs initModels, which creates each
 * PlotModel, styles it through SetupModel, and then fills its series. The preset series are copied
 * from FanControl's static CPU and system point collections, while the custom curve is made from
 * two points passed in by the caller. The system-fan line is added only when
 * FanControl.IsCpuAndSysValueEqual reports the two curves differ. UpdateCustomModel later
 * restyles, refills and redraws the custom chart alone.
 */
using System.Collections.Generic;
using System.ComponentModel;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using GamingCenter.CtrlDragonFan.Fan;

namespace GamingCenter.CtrlDragonFan.ViewModel
{
    public class FanModel : INotifyPropertyChanged
    {
        #region Data Members
        /// <summary>
        /// Plain public fields, so changing them raises no PropertyChanged. The load methods set
        /// them to true when they add a system-fan series, and nothing in this class sets them back
        /// to false.
        /// </summary>
        public bool isShowExtremeSysLine = false;
        public bool isShowGamingSysLine = false;
        public bool isShowStandardSysLine = false;
        /// <summary>
        /// Backing field for IsShowSysFan. Nothing in this class writes it other than that
        /// property's setter.
        /// </summary>
        private bool isShowSysFan = false;
        public bool IsShowSysFan
        {
            get
            {
                return isShowSysFan;
            }
            set
            {
                // The setter raises PropertyChanged even when the new value equals the old one.
                isShowSysFan = value;
                OnPropertyChanged("IsShowSysFan");
            }
        }

        /// <summary>
        /// Each chart property raises PropertyChanged when assigned, so a bound view picks up a
        /// model that has been replaced, not only one that has been redrawn.
        /// </summary>
        private PlotModel plotExtremeModel;
        public PlotModel PlotExtremeModel
        {
            get { return plotExtremeModel; }
            set
            {
                plotExtremeModel = value;
                OnPropertyChanged("PlotExtremeModel");
            }
        }

        private PlotModel plotGamingModel;
        public PlotModel PlotGamingModel
        {
            get { return plotGamingModel; }
            set
            {
                plotGamingModel = value;
                OnPropertyChanged("PlotGamingModel");
            }
        }

        private PlotModel plotStandardModel;
        public PlotModel PlotStandardModel
        {
            get { return plotStandardModel; }
            set
            {
                plotStandardModel = value;
                OnPropertyChanged("PlotStandardModel");
            }
        }

        private PlotModel plotSilentModel;
        public PlotModel PlotSilentModel
        {
            get { return plotSilentModel; }
            set
            {
                plotSilentModel = value;
                OnPropertyChanged("PlotSilentModel");
            }
        }

        private PlotModel plotCustomModel;
        public PlotModel PlotCustomModel
        {
            get { return plotCustomModel; }
            set
            {
                plotCustomModel = value;
                OnPropertyChanged("PlotCustomModel");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The two points only shape the custom chart. The preset charts come entirely from
        /// FanControl's static data.
        /// </summary>
        public FanModel(int pointA_x, int pointA_y, int pointB_x, int pointB_y)
        {
            initModels(pointA_x, pointA_y, pointB_x, pointB_y);
        }
        #endregion

        #region Interface
        /// <summary>
        /// Applies the shared look and axes to a model and leaves its series untouched. It can be
        /// called again on the same model, as UpdateCustomModel does, because the handler is
        /// detached before it is attached and the axes are cleared before they are added. Without
        /// these steps, repeated calls would stack handlers and axes.
        /// </summary>
        public void SetupModel(PlotModel pModel)
        {
            pModel.Background = OxyColors.Transparent;
            // Removing before adding keeps exactly one subscription, however many times the model
            // is set up.
            pModel.MouseDown -= plotModel_MouseDown;
            pModel.MouseDown += plotModel_MouseDown;

            // X axis fixed at 0–100 with a gridline every 10. Zoom is disabled, so the user cannot
            // change the range.
            var ax = new LinearAxis()
            {
                Position = AxisPosition.Bottom,
                Minimum = 0,
                Maximum = 100,
                TickStyle = TickStyle.None,
                MajorStep = 10,
                TextColor = OxyColor.FromRgb(200, 200, 200),
                Font = "Segoe WP",
                FontSize = 12,
                IsZoomEnabled = false,
                AxislineStyle = LineStyle.Solid,
                MajorGridlineColor = OxyColor.FromRgb(120, 120, 120),
                MajorGridlineStyle = LineStyle.Solid,
                TicklineColor = OxyColor.FromRgb(120, 120, 120),
                TitlePosition = 0,
                AxislineThickness = 2,
                AxislineColor = OxyColor.FromRgb(120, 120, 120),
            };

            // Y axis runs from 0.01 to 100 and uses the same step and styling as the X axis.
            var ay = new LinearAxis()
            {
                Position = AxisPosition.Left,
                Minimum = 0.01,
                Maximum = 100,
                TickStyle = TickStyle.None,
                MajorStep = 10,
                TextColor = OxyColor.FromRgb(200, 200, 200),
                Font = "Segoe WP",
                FontSize = 12,
                IsZoomEnabled = false,
                AxislineStyle = LineStyle.Solid,
                MajorGridlineColor = OxyColor.FromRgb(120, 120, 120),
                MajorGridlineStyle = LineStyle.Solid,
                TicklineColor = OxyColor.FromRgb(120, 120, 120),
                TitlePosition = 0,
                AxislineColor = OxyColor.FromRgb(120, 120, 120),
                AxislineThickness = 2

            };
            // Replaces any axes from an earlier call instead of adding a second pair.
            pModel.Axes.Clear();
            pModel.Axes.Add(ax);
            pModel.Axes.Add(ay);
            pModel.IsLegendVisible = false;
            pModel.DefaultFont = "Arial Regular";
            // Small left and bottom margins only, leaving room for the tick labels.
            pModel.PlotMargins = new OxyThickness(6, 0, 0, 6);
            pModel.PlotAreaBackground = OxyColor.FromArgb(0, 0, 0, 0);
            pModel.PlotAreaBorderColor = OxyColors.Transparent;
   
        }

        /// <summary>
        /// Needs PlotCustomModel to be non-null, which the constructor guarantees.
        /// InvalidatePlot(true) makes OxyPlot refresh the data and redraw, because the series were
        /// rebuilt after the last render.
        /// </summary>
        public void UpdateCustomModel(int pointA_x, int pointA_y, int pointB_x, int pointB_y)
        {
            SetupModel(PlotCustomModel);
            LoadCustomData(pointA_x, pointA_y, pointB_x, pointB_y);
            PlotCustomModel.InvalidatePlot(true);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Order matters: models are assigned first (raising PropertyChanged, though nothing can be
        /// subscribed yet during construction), then styled, then filled. The load methods
        /// dereference these models, so they must exist first.
        /// </summary>
        private void initModels(int pointA_x, int pointA_y, int pointB_x, int pointB_y)
        {
            PlotExtremeModel = new PlotModel();
            PlotGamingModel = new PlotModel();
            PlotStandardModel = new PlotModel();
            PlotSilentModel = new PlotModel();
            PlotCustomModel = new PlotModel();
            SetupModel(PlotExtremeModel);
            SetupModel(PlotGamingModel);
            SetupModel(PlotStandardModel);
            SetupModel(PlotSilentModel);
            SetupModel(PlotCustomModel);

            // The equality result is passed as the "hide" flag, so a preset whose CPU and system
            // curves are equal shows only the CPU line.
            LoadExtremeData(FanControl.IsCpuAndSysValueEqual(FanControl.ExtremeCPUData, FanControl.ExtremeSystemData));
            LoadGamingData(FanControl.IsCpuAndSysValueEqual(FanControl.GamingCPUData, FanControl.GamingSystemData));
            LoadStandardData(FanControl.IsCpuAndSysValueEqual(FanControl.StandardCPUData, FanControl.StandardSystemData));
            LoadSilentData(FanControl.IsCpuAndSysValueEqual(FanControl.SilentCPUData, FanControl.SilentSystemData));
            LoadCustomData(pointA_x, pointA_y, pointB_x, pointB_y);
        }

        /// <summary>
        /// Rebuilds the extreme chart's series. The CPU points go into a red, circle-marked line,
        /// and the system points go into an orange, square-marked line. Both are copied in
        /// collection order. The system line is always built, but it is added only when the flag is
        /// false.
        /// </summary>
        private void LoadExtremeData(bool isNotShowYellowLine)
        {
            // Clearing first stops repeated loads from stacking duplicate lines.
            if (PlotExtremeModel.Series.Count > 0)
            {
                PlotExtremeModel.Series.Clear();
            }

            var lineSeries1 = new LineSeries()
            {
                StrokeThickness = 2,
                Color = OxyColors.Red,
                MarkerSize = 0.5,
                MarkerStroke = OxyColor.FromRgb(195, 0, 25),
                MarkerType = MarkerType.Circle,
                MarkerStrokeThickness = 5,
                CanTrackerInterpolatePoints = false,


            };

            var lineSeries2 = new LineSeries()
            {
                StrokeThickness = 2,
                Color = OxyColor.FromRgb(255, 150, 0),
                MarkerSize = 0.5,
                MarkerStroke = OxyColor.FromRgb(255, 150, 0),
                MarkerType = MarkerType.Square,
                MarkerStrokeThickness = 5,
                CanTrackerInterpolatePoints = false,
            };

            //cpu fan
            foreach (DataPoint dp in FanControl.ExtremeCPUData)
            {
                lineSeries1.Points.Add(dp);
            }

            //system fan
            foreach (DataPoint dp in FanControl.ExtremeSystemData)
            {
                lineSeries2.Points.Add(dp);
            }

            PlotExtremeModel.Series.Add(lineSeries1);
            // When the system line is added, the matching public flag is also set so callers can
            // see that a second line is shown.
            if (!isNotShowYellowLine)
            {
                isShowExtremeSysLine = true;
                PlotExtremeModel.Series.Add(lineSeries2);
            }
        }

        /// <summary>
        /// Same build-and-add pattern as LoadExtremeData, using the gaming CPU and system
        /// collections and isShowGamingSysLine.
        /// </summary>
        private void LoadGamingData(bool isNotShowYellowLine)
        {
            if (PlotGamingModel.Series.Count > 0)
            {
                PlotGamingModel.Series.Clear();
            }


            var lineSeries1 = new LineSeries()
            {
                StrokeThickness = 2,
                Color = OxyColors.Red,
                MarkerSize = 0.5,
                MarkerStroke = OxyColor.FromRgb(195, 0, 25),
                MarkerType = MarkerType.Circle,
                MarkerStrokeThickness = 5,
                CanTrackerInterpolatePoints = false,


            };

            var lineSeries2 = new LineSeries()
            {
                StrokeThickness = 2,
                Color = OxyColor.FromRgb(255, 150, 0),
                MarkerSize = 0.5,
                MarkerStroke = OxyColor.FromRgb(255, 150, 0),
                MarkerType = MarkerType.Square,
                MarkerStrokeThickness = 5,
                CanTrackerInterpolatePoints = false,
            };

            //cpu fan
            foreach (DataPoint dp in FanControl.GamingCPUData)
            {
                lineSeries1.Points.Add(dp);
            }

            //system fan
            foreach (DataPoint dp in FanControl.GamingSystemData)
            {
                lineSeries2.Points.Add(dp);
            }

            PlotGamingModel.Series.Add(lineSeries1);
            if (!isNotShowYellowLine)
            {
                isShowGamingSysLine = true;
                PlotGamingModel.Series.Add(lineSeries2);
            }

        }

        /// <summary>
        /// Same pattern as LoadExtremeData, using the standard CPU and system collections.
        /// </summary>
        private void LoadStandardData(bool isNotShowYellowLine)
        {
            if (PlotStandardModel.Series.Count > 0)
            {
                PlotStandardModel.Series.Clear();
            }


            var lineSeries1 = new LineSeries()
            {
                StrokeThickness = 2,
                Color = OxyColors.Red,
                MarkerSize = 0.5,
                MarkerStroke = OxyColor.FromRgb(195, 0, 25),
                MarkerType = MarkerType.Circle,
                MarkerStrokeThickness = 5,
                CanTrackerInterpolatePoints = false,


            };

            var lineSeries2 = new LineSeries()
            {
                StrokeThickness = 2,
                Color = OxyColor.FromRgb(255, 150, 0),
                MarkerSize = 0.5,
                MarkerStroke = OxyColor.FromRgb(255, 150, 0),
                MarkerType = MarkerType.Square,
                MarkerStrokeThickness = 5,
                CanTrackerInterpolatePoints = false,
            };

            //cpu fan
            foreach (DataPoint dp in FanControl.StandardCPUData)
            {
                lineSeries1.Points.Add(dp);
            }

            //system fan
            foreach (DataPoint dp in FanControl.StandardSystemData)
            {
                lineSeries2.Points.Add(dp);
            }

            PlotStandardModel.Series.Add(lineSeries1);
            if (!isNotShowYellowLine)
            {
                isShowStandardSysLine = true;
                PlotStandardModel.Series.Add(lineSeries2);
            }

        }

        /// <summary>
        /// Same series construction as the other presets, using the silent CPU and system
        /// collections.
        /// </summary>
        private void LoadSilentData(bool isNotShowYellowLine)
        {
            if (PlotSilentModel.Series.Count > 0)
            {
                PlotSilentModel.Series.Clear();
            }


            var lineSeries1 = new LineSeries()
            {
                StrokeThickness = 2,
                Color = OxyColors.Red,
                MarkerSize = 0.5,
                MarkerStroke = OxyColor.FromRgb(195, 0, 25),
                MarkerType = MarkerType.Circle,
                MarkerStrokeThickness = 5,
                CanTrackerInterpolatePoints = false,


            };

            var lineSeries2 = new LineSeries()
            {
                StrokeThickness = 2,
                Color = OxyColor.FromRgb(255, 150, 0),
                MarkerSize = 0.5,
                MarkerStroke = OxyColor.FromRgb(255, 150, 0),
                MarkerType = MarkerType.Square,
                MarkerStrokeThickness = 5,
                CanTrackerInterpolatePoints = false,
            };

            //cpu fan
            foreach (DataPoint dp in FanControl.SilentCPUData)
            {
                lineSeries1.Points.Add(dp);
            }

            //system fan
            foreach (DataPoint dp in FanControl.SilentSystemData)
            {
                lineSeries2.Points.Add(dp);
            }

            PlotSilentModel.Series.Add(lineSeries1);
            if (!isNotShowYellowLine)
            {
                isShowStandardSysLine = true;
                PlotSilentModel.Series.Add(lineSeries2);
            }
            
        }

        /// <summary>
        /// Draws the custom curve as one red line through four points. The line runs flat from the
        /// left edge to the lower-X point, slopes to the other point, then runs flat to the right
        /// edge. The int arguments from the callers are widened to double here.
        /// </summary>
        private void LoadCustomData(double pointA_X, double pointA_Y, double pointB_X, double pointB_Y)
        {
            if (PlotCustomModel.Series.Count > 0)
            {
                PlotCustomModel.Series.Clear();
            }

            var lineSeries1 = new LineSeries()
            {
                StrokeThickness = 2,
                Color = OxyColors.Red,
                MarkerSize = 0.5,
                MarkerStroke = OxyColor.FromRgb(195, 0, 25),
                MarkerType = MarkerType.Circle,
                MarkerStrokeThickness = 5,
                CanTrackerInterpolatePoints = false,
            };

            // An exact 100 on either axis is pulled down to 99, so (100, 60) becomes (99, 60).
            // Values above 100 or below 0 pass through unchanged.
            if (pointA_X == 100) pointA_X = 99;
            if (pointA_Y == 100) pointA_Y = 99;
            if (pointB_X == 100) pointB_X = 99;
            if (pointB_Y == 100) pointB_Y = 99;

            List<DataPoint> dataPoints;
            // Orders the points by X so the line always runs left to right. For example, A=(70,80)
            // and B=(30,40) give (-0.1,40), (30,40), (70,80), (100.1,80). Equal X values take the
            // else branch, with A first.
            if (pointA_X > pointB_X)
            {
                // -0.1 and 100.1 lie just outside the 0–100 X axis, so the flat end segments reach
                // both plot edges.
                dataPoints = new List<DataPoint> { new DataPoint(-0.1, pointB_Y), 
                                                    new DataPoint(pointB_X, pointB_Y), 
                                                    new DataPoint(pointA_X, pointA_Y), 
                                                    new DataPoint(100.1, pointA_Y) };
            }
            else
            {
                dataPoints = new List<DataPoint> { new DataPoint(-0.1, pointA_Y), 
                                                    new DataPoint(pointA_X, pointA_Y), 
                                                    new DataPoint(pointB_X, pointB_Y), 
                                                    new DataPoint(100.1, pointB_Y) };
            }

            foreach (DataPoint dp in dataPoints)
            {
                lineSeries1.Points.Add(dp);
            }

            PlotCustomModel.Series.Add(lineSeries1);
        }

        /// <summary>
        /// Marks every mouse-down on a chart as handled, so OxyPlot does not pass it on to its
        /// default mouse interactions.
        /// </summary>
        private void plotModel_MouseDown(object sender, OxyMouseDownEventArgs e)
        {
            e.Handled = true;
        }
        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
   
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate before the null check means an unsubscribe between the check
            // and the call cannot leave a null to invoke.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
