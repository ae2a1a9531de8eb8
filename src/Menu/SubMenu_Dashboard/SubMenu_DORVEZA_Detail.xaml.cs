/*
 * Shows a live SPC dashboard panel for one in-progress work order: the order's header and spec
 * limits, an X chart of measurements, a CPK histogram with a normal curve, and a grouped R chart.
 * The two parameterised constructors pick the order, either by looking it up for an equipment
 * index or by taking it from the caller. InitialInfo then copies the limits into labels, and
 * DrawXChart queries the current shift's measurements and fills every chart. DrawXChart reads the
 * limits back from those labels, so InitialInfo must run first. A DispatcherTimer redraws every 15
 * seconds and also steps a 12-cell indicator strip whose colour alternates with each full sweep.
 */
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DALSARIO.Controller;
using DALSARIO.Entities;
using DALSARIO.LIB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace DALSARIO.Menu.SubMenu_Dashboard
{
    /// <summary>
    /// SubMenu_DORVEZA_Detail.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SubMenu_DORVEZA_Detail : UserControl
    {
        /// <summary>
        /// Ticks every 15 seconds while the control is loaded and is started in both constructors
        /// even when no order is found. In that case only the indicator strip animates.
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// The work order on display. It stays null when no matching order is found, and the
        /// constructors and the tick handler then skip all label filling and chart drawing.
        /// </summary>
        XPCWORDER _xpcworder;
        /// <summary>
        /// The twelve indicator cells in sweep order. Their count sets the sweep length that
        /// _timer_Tick checks nTimer against.
        /// </summary>
        List<Border> _listBorder = new List<Border>();

        /// <summary>
        /// Colour toggle for the indicator strip: 0 paints cells DarkBlue and 1 paints them Black.
        /// _timer_Tick flips it between 0 and 1 at the end of each sweep.
        /// </summary>
        int isBackColor;
        /// <summary>
        /// Tick counter for the indicator strip. It runs 0..11 and is reset to 0 by _timer_Tick
        /// when it reaches 12.
        /// </summary>
        int nTimer;

        /// <summary>
        /// Only builds the visual tree. It fills no border list, wires no timer and loads no order,
        /// so this instance never ticks or draws charts.
        /// </summary>
        public SubMenu_DORVEZA_Detail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 절단기 SPC
        /// </summary>
        /// <param name="_equIdx"></param>
        public SubMenu_DORVEZA_Detail(int _equIdx)
        {
            InitializeComponent();
            // The order of these calls sets the sweep order, because nTimer indexes this list:
            // _bd1 is painted on the first tick after each reset.
            _listBorder.Add(_bd1);
            _listBorder.Add(_bd2);
            _listBorder.Add(_bd3);
            _listBorder.Add(_bd4);
            _listBorder.Add(_bd5);
            _listBorder.Add(_bd6);
            _listBorder.Add(_bd7);
            _listBorder.Add(_bd8);
            _listBorder.Add(_bd9);
            _listBorder.Add(_bd10);
            _listBorder.Add(_bd11);
            _listBorder.Add(_bd12);

            //타이머 셋팅
            _timer.Tick += _timer_Tick;
            // The first tick, and with it the first refresh after the constructor's own draw,
            // comes 15 seconds after construction.
            _timer.Interval = new TimeSpan(0, 0, 15);
            _timer.Start();
            // Stops with the dashboard window and starts again if the panel is shown again.
            Loaded += (s, e) => _timer.Start();
            Unloaded += (s, e) => _timer.Stop();
            // Replaces any titles defined in XAML with a single centred white title.
            xvalChart.Titles.Clear();
            var title = new DevExpress.Xpf.Charts.Title();


            // Only equipment indices 1 and 2 get title text. Any other index still adds the title,
            // but with no content.
            if (_equIdx == 1)
                title.Content = "절단기 #4";

            if (_equIdx == 2)
                title.Content = "절단기 #5";


            title.Foreground = System.Windows.Media.Brushes.White;
            title.HorizontalAlignment = HorizontalAlignment.Center;

            xvalChart.Titles.Add(title);

            XPCWORDER _temp = new XPCWORDER();
            // Fetches work orders using a freshly built, unfilled filter object. A null result is
            // treated as a database failure, while an empty list simply leaves _xpcworder null.
            List<XPCWORDER> _list = XProc.GetProc<XPCWORDER>(eSP.XPCWORDER_GET, _temp);
            if (_list == null)
            {
                DXMessageBox.Show("데이터 조회에 실패했습니다. 데이터베이스와의 통신 상태가 원활하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                // The timer has already started, so after this early return only the indicator
                // strip keeps animating.
                return;
            }
            // The loop never breaks, so if several in-progress orders match this equipment, the
            // last one in list order is shown.
            foreach (XPCWORDER _orders in _list)
            {
                if (_orders.WOD_Status == "작업중" && _orders.EQU_Idx == _equIdx)
                    _xpcworder = _orders;
            }

            // InitialInfo must come before DrawXChart, because DrawXChart parses the limit values
            // back out of the labels that InitialInfo fills.
            if (_xpcworder != null)
            {
                InitialInfo();
                DrawXChart();
            }
        }

        /// <summary>
        /// 경공형 용 생성자
        /// </summary>
        /// <param name="_xorder"></param>
        /// <param name="strSubject"></param>
        public SubMenu_DORVEZA_Detail(XPCWORDER _xorder, string strSubject)
        {
            InitializeComponent();
            _listBorder.Add(_bd1);
            _listBorder.Add(_bd2);
            _listBorder.Add(_bd3);
            _listBorder.Add(_bd4);
            _listBorder.Add(_bd5);
            _listBorder.Add(_bd6);
            _listBorder.Add(_bd7);
            _listBorder.Add(_bd8);
            _listBorder.Add(_bd9);
            _listBorder.Add(_bd10);
            _listBorder.Add(_bd11);
            _listBorder.Add(_bd12);

            //타이머 셋팅
            _timer.Tick += _timer_Tick;
            _timer.Interval = new TimeSpan(0, 0, 15);
            _timer.Start();
            // Stops with the dashboard window and starts again if the panel is shown again.
            Loaded += (s, e) => _timer.Start();
            Unloaded += (s, e) => _timer.Stop();
            xvalChart.Titles.Clear();
            var title = new DevExpress.Xpf.Charts.Title();

            // The caller supplies the title text here instead of the title being derived from an
            // equipment index.
            title.Content = strSubject;
            title.Foreground = System.Windows.Media.Brushes.White;
            title.HorizontalAlignment = HorizontalAlignment.Center;

            xvalChart.Titles.Add(title);

            // No lookup happens in this constructor. A null order leaves the labels and charts
            // empty while the timer keeps running.
            if (_xorder != null)
            {
                _xpcworder = _xorder;
                InitialInfo();
                DrawXChart();
            }
        }

        /// <summary>
        /// Each tick first refreshes the charts from the database, then paints one indicator cell.
        /// Example: ticks 1 to 12 paint _bd1 to _bd12 DarkBlue. On the 13th tick nTimer is 12, so
        /// isBackColor flips to 1, nTimer resets to 0, and _bd1 is painted Black.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            if (_xpcworder != null)
                DrawXChart();

            // Resets when nTimer reaches 12 and flips the colour, so the next sweep repaints the
            // cells in the other colour.
            if (nTimer >= _listBorder.Count)
            {
                isBackColor = 1 - isBackColor;
                nTimer = 0;
            }

            if (isBackColor == 0)
                _listBorder[nTimer % _listBorder.Count].Background = System.Windows.Media.Brushes.DarkBlue;

            else
                _listBorder[nTimer % _listBorder.Count].Background = System.Windows.Media.Brushes.Black;



            // nTimer can reach 12 here. The reset happens at the start of the next tick, so the
            // twelfth cell keeps its colour for a full interval before the sweep restarts.
            nTimer++;

        }

        #region Private Method

        private void InitialInfo()
        {
            _equName.Content = _xpcworder.EQU_Name;
            _workStartDate.Content = Convert.ToDateTime(_xpcworder.WOD_StartDT).ToString("yyyy/MM/dd");
            _workStartTime.Content = Convert.ToDateTime(_xpcworder.WOD_StartDT).ToString("HH:mm");

            _workItemName.Content = _xpcworder.ITM_Name;
            _workSpecName.Content = _xpcworder.SPC_Name;
            _workSpecStandValue.Content = _xpcworder.SPC_Standard.ToString();
            _workSpecUslValue.Content = _xpcworder.SPC_USL.ToString();
            _workSpecLslValue.Content = _xpcworder.SPC_LSL.ToString();
            _workSpecUclValue.Content = _xpcworder.SPC_UCL.ToString();
            _workSpecLclValue.Content = _xpcworder.SPC_LCL.ToString();
        }

        /// <summary>
        /// 절단기 차트 셋팅
        /// </summary>
        private void DrawXChart()
        {
            try
            {
                // isDay decides whether the query window opens at the 08:00 day-shift start or the
                // 20:00 night-shift start.
                bool isDay = IsDayNight();
                DateTime shiftStart = DateTime.Now;

                XPCDATA_XCHART _cond = new XPCDATA_XCHART();
                _cond.LIN_Idx = _xpcworder.LIN_Idx;
                _cond.PRC_Idx = _xpcworder.PRC_Idx;
                _cond.EQU_Idx = _xpcworder.EQU_Idx;
                _cond.ITM_Idx = _xpcworder.ITM_Idx;
                _cond.SPC_Idx = _xpcworder.SPC_Idx;

                #region 검색 날짜 조건
                if (!isDay)
                {
                    // The night shift runs from 20:00 to 08:00. Before 08:00 it began at 20:00 on
                    // the previous day, otherwise at 20:00 today. Example: at 03:15, shiftStart is
                    // 20:00 the evening before; at 21:40 it is 20:00 the same day.
                    string strTemp = DateTime.Now.ToString("yyyy-MM-dd 20:00:00");

                    if (DateTime.Now.Hour >= 0 && DateTime.Now.Hour < 8)
                        shiftStart = Convert.ToDateTime(strTemp).AddDays(-1);
                    else
                        shiftStart = Convert.ToDateTime(strTemp);

                    _cond.Start_DateTime = shiftStart;
                }
                else
                {
                    // The day shift always starts at 08:00 on the current date.
                    string strTemp = DateTime.Now.ToString("yyyy-MM-dd 08:00:00");
                    _cond.Start_DateTime = Convert.ToDateTime(strTemp);
                    shiftStart = _cond.Start_DateTime;
                }

                // If the order started after the shift did, the window opens at the order's start
                // instead, so only data since the order began is fetched. Example: the shift
                // starts at 08:00 and the order at 10:30, so the query runs from 10:30 to now.
                DateTime orderStart = Convert.ToDateTime(_xpcworder.WOD_StartDT);
                if (DateTime.Compare(orderStart, shiftStart) > 0)
                {
                    _cond.Start_DateTime = orderStart;
                }

                _cond.End_DateTime = DateTime.Now;
                #endregion

                // Filters by line, process, equipment, item and spec over the window. A null
                // result means the call failed. An empty list returns before any label or chart is
                // touched, so they keep their previous contents.
                List<XPCDATA_XCHART> ret = XProc.GetProc<XPCDATA_XCHART>(eSP.XPCDATA_TC_CHART_GET, _cond);

                if (ret == null)
                {
                    DXMessageBox.Show("데이터 조회에 실패했습니다. 데이터베이스와의 통신 상태가 원활하지 않습니다.", "알림", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (ret.Count == 0)
                    return;

                if (ret.Count > 0)
                {
                    List<double> values = new List<double>();
                    List<XPCDATA_XCHART> temp = new List<XPCDATA_XCHART>();
                    // The X chart plots at most the last 100 rows. Example: with 250 rows,
                    // nCntTemp is 150 and temp holds rows 150 to 249. With 100 rows or fewer, temp
                    // is the same list as ret.
                    int nCntMakeCharts = 100;
                    int nCntTemp = ret.Count - nCntMakeCharts;
                    if (nCntTemp > 0)
                    {
                        for (int i = nCntTemp; i < ret.Count; i++)
                            temp.Add(ret[nCntTemp++]);

                    }
                    else
                        temp = ret;
                    #region 대표값 별 값 셋팅
                    // values holds every fetched reading, not just the 100 plotted ones, so all
                    // counts and percentages below cover the full window.
                    for (int i = 0; i < ret.Count; i++)
                        values.Add(ret[i].DATV1);
                    #endregion
                    #region X-Chart 셋팅
                    //LCL/UCL/CENTER/LSL/USL의 값 설정
                    LCLValue.Value = Convert.ToDouble(_workSpecLclValue.Content.ToString());
                    UCLValue.Value = Convert.ToDouble(_workSpecUclValue.Content.ToString());
                    CenterValue.Value = Convert.ToDouble(_workSpecStandValue.Content.ToString());
                    LSLValue.Value = Convert.ToDouble(_workSpecLslValue.Content.ToString());
                    USLValue.Value = Convert.ToDouble(_workSpecUslValue.Content.ToString());

                    LCLValue_Title.Content = "LCL = " + LCLValue.Value;
                    UCLValue_Title.Content = "UCL = " + UCLValue.Value;
                    CenterValue_Title.Content = "CENTER = " + CenterValue.Value;
                    LSLValue_Title.Content = "LSL = " + LSLValue.Value;
                    USLValue_Title.Content = "USL = " + USLValue.Value;

                    // Pads the axis beyond LSL and USL by 0.1% of each limit. Example: LSL 10 and
                    // USL 20 give an axis from 9.99 to 20.02.
                    RangeValue.MinValue = (double)LSLValue.Value - ((double)LSLValue.Value * 0.001);
                    RangeValue.MaxValue = (double)USLValue.Value + ((double)USLValue.Value * 0.001);

                    //카운트 설정
                    x_count.Content = values.Count().ToString();

                    // A reading exactly on a limit counts as in range. Only readings strictly
                    // beyond LSL/USL, or LCL/UCL in the two lines after, count as over.
                    x_okCount.Content = values.Where(cnt => cnt >= Convert.ToDouble(_workSpecLslValue.Content)
                                                        && cnt <= Convert.ToDouble(_workSpecUslValue.Content)).Count();
                    x_lslOver.Content = values.Where(cnt => cnt < Convert.ToDouble(_workSpecLslValue.Content)).Count();
                    x_uslOver.Content = values.Where(cnt => cnt > Convert.ToDouble(_workSpecUslValue.Content)).Count();

                    x_lclOver.Content = values.Where(cnt => cnt < Convert.ToDouble(_workSpecLclValue.Content)).Count();
                    x_uclOver.Content = values.Where(cnt => cnt > Convert.ToDouble(_workSpecUclValue.Content)).Count();

                    //%계산 Standard
                    x_ok_Standard.Content = ((Convert.ToDouble(values.Where(cnt => cnt >= Convert.ToDouble(_workSpecLslValue.Content)
                                                        && cnt <= Convert.ToDouble(_workSpecUslValue.Content)).Count()) / Convert.ToDouble(x_count.Content.ToString())) * 100.0).ToString("F1") + " %";
                    //%계산 Spec
                    x_ok_Spec.Content = ((Convert.ToDouble(values.Where(cnt => cnt >= Convert.ToDouble(_workSpecLclValue.Content)
                                                        && cnt <= Convert.ToDouble(_workSpecUclValue.Content)).Count()) / Convert.ToDouble(x_count.Content.ToString())) * 100.0).ToString("F1") + " %";
                    // The total covers every fetched row, but only the current shift's counter
                    // label is updated. The other shift's label keeps whatever it last showed.
                    _totalCount.Content = ret.Count.ToString();
                    if (!isDay)
                        _nightCount.Content = ret.Where(day_cnt => day_cnt.DAT_CreateDT >= shiftStart && day_cnt.DAT_CreateDT <= DateTime.Now).Count().ToString();
                    else
                        _dayCount.Content = ret.Where(day_cnt => day_cnt.DAT_CreateDT >= shiftStart && day_cnt.DAT_CreateDT <= DateTime.Now).Count().ToString();

                    //cpk값 구하기
                    List<string> text_data = ret.Select(m => m.DATV1.ToString()).ToList();
                    // CPK is computed on all fetched readings, passed in as text, against the USL
                    // and LSL just set on the chart lines. DrawChartCPK then reads its summary
                    // statistics and 25-bin histogram.
                    SPCCPK cpk_class = new SPCCPK(1);
                    cpk_class.InsertData(text_data, null);
                    cpk_class.CalcCPK(true, true, (double)USLValue.Value, (double)LSLValue.Value);
                    this.DrawChartCPK(cpk_class);
                    // DrawChart gets only the trimmed list, so its point 1 is the oldest of the
                    // last 100 rows rather than the first row of the window.
                    this.DrawChart(temp);
                    #endregion
                    #region R-Chart 셋팅
                    // The R chart reuses the same five spec limits, but its titles are formatted
                    // to two decimals, unlike the X chart titles above.
                    USLValueR.Value = Convert.ToDouble(_workSpecUslValue.Content.ToString());
                    UCLValueR.Value = Convert.ToDouble(_workSpecUclValue.Content.ToString());
                    CenterValueR.Value = Convert.ToDouble(_workSpecStandValue.Content.ToString());
                    LCLValueR.Value = Convert.ToDouble(_workSpecLclValue.Content.ToString());
                    LSLValueR.Value = Convert.ToDouble(_workSpecLslValue.Content.ToString());

                    //값설정
                    USLValue_TitleR.Content = "USL = " + Convert.ToDouble(USLValueR.Value).ToString("F2");
                    UCLValue_TitleR.Content = "UCL = " + Convert.ToDouble(UCLValueR.Value).ToString("F2");
                    CenterValue_TitleR.Content = "CENTER = " + Convert.ToDouble(CenterValueR.Value).ToString("F2");
                    LCLValue_TitleR.Content = "LCL = " + Convert.ToDouble(LCLValueR.Value).ToString("F2");
                    LSLValue_TitleR.Content = "LSL = " + Convert.ToDouble(LSLValueR.Value).ToString("F2");
                    RangeValueR.MinValue = (double)LSLValue.Value - ((double)LSLValueR.Value * 0.001);
                    RangeValueR.MaxValue = (double)USLValue.Value + ((double)USLValueR.Value * 0.001);

                    //결과값
                    r_count.Content = ret.Count.ToString();
                    // The group size grows by one for every full 50 rows. Example: 49 rows give a
                    // size of 1, 50 to 99 rows give 2, and 120 rows give 3, which yields 40 groups
                    // of three.
                    int nGroupcnt = (ret.Count / 50) + 1;
                    r_groupcount.Content = nGroupcnt;
                    r_center.Content = _workSpecStandValue.Content;
                    r_lcl.Content = _workSpecLclValue.Content;
                    r_ucl.Content = _workSpecUclValue.Content;
                    r_lsl.Content = _workSpecLslValue.Content;
                    r_usl.Content = _workSpecUslValue.Content;
                    // Max, Min and Average need a non-empty sequence, which the Count check above
                    // guarantees.
                    r_max.Content = ret.Select(m => m.DATV1).Max().ToString();
                    r_min.Content = ret.Select(m => m.DATV1).Min().ToString();
                    r_average.Content = ret.Select(m => m.DATV1).Average().ToString("F2");

                    //DrawR-Chart
                    List<XPCDATA_RCHART> temp_data = new List<XPCDATA_RCHART>();
                    int no = 1;
                    // The value shown as the group count is read back here and used as the number
                    // of readings per R-chart group.
                    int nMaxCntTest = Convert.ToInt32(r_groupcount.Content);
                    #region 그룹 묶기
                    // With a size of 1, each row forms its own one-reading group, so Gugan_Max,
                    // Gugan_Min and Gugan_R all equal that reading.
                    if (r_groupcount.Content.ToString() == "1")
                    {
                        for (int i = 0; i < ret.Count; i++)
                        {
                            XPCDATA_RCHART _tempdr = new XPCDATA_RCHART();
                            _tempdr.No = no.ToString();
                            _tempdr.Gugan = (i + 1).ToString() + " - " + (i + nMaxCntTest).ToString();
                            List<double> group_temp = new List<double>();
                            for (int j = 0; j < nMaxCntTest; j++)
                            {
                                if (i + j < ret.Count)
                                {
                                    group_temp.Add(ret[i + j].DATV1);
                                    if (i + j == ret.Count - 1)
                                    {
                                        _tempdr.Gugan = (i + 1).ToString() + " - " + ret.Count.ToString();
                                    }
                                }
                            }
                            _tempdr.Gugan_Max = group_temp.Max();
                            _tempdr.Gugan_Min = group_temp.Min();
                            _tempdr.Gugan_R = group_temp.Average();
                            _tempdr.LCL = Convert.ToDouble(LCLValue.Value);
                            _tempdr.UCL = Convert.ToDouble(UCLValue.Value);
                            _tempdr.LSL = Convert.ToDouble(LSLValue.Value);
                            _tempdr.USL = Convert.ToDouble(USLValue.Value);
                            temp_data.Add(_tempdr);
                            no++;
                        }
                    }
                    else
                    {
                        // Steps through the rows in blocks of nMaxCntTest. The last block may be
                        // shorter, and its Gugan label is rewritten to end at ret.Count. Example:
                        // 101 rows with size 3 give 34 groups, the last labelled 100 - 101 and
                        // holding two readings.
                        for (int i = 0; i < ret.Count; i += nMaxCntTest)
                        {
                            XPCDATA_RCHART _tempdr = new XPCDATA_RCHART();
                            _tempdr.No = no.ToString();
                            _tempdr.Gugan = (i + 1).ToString() + " - " + (i + nMaxCntTest).ToString();
                            List<double> group_temp = new List<double>();

                            for (int j = 0; j < nMaxCntTest; j++)
                            {
                                if (i + j < ret.Count)
                                {
                                    group_temp.Add(ret[i + j].DATV1);
                                    if (i + j == ret.Count - 1)
                                    {
                                        _tempdr.Gugan = (i + 1).ToString() + " - " + ret.Count.ToString();
                                    }
                                }
                            }
                            _tempdr.Gugan_Max = group_temp.Max();
                            _tempdr.Gugan_Min = group_temp.Min();
                            // Gugan_R stores the group mean, and this mean is the value DrawRChart
                            // plots.
                            _tempdr.Gugan_R = group_temp.Average();
                            _tempdr.LCL = Convert.ToDouble(LCLValue.Value);
                            _tempdr.UCL = Convert.ToDouble(UCLValue.Value);
                            _tempdr.LSL = Convert.ToDouble(LSLValue.Value);
                            _tempdr.USL = Convert.ToDouble(USLValue.Value);
                            temp_data.Add(_tempdr);
                            no++;
                        }
                    }

                    #endregion

                    this.DrawRChart(temp_data);
                    #endregion
                }
            }
            catch (Exception exc)
            {
                // Any exception from the query or from parsing label text ends up here as a modal
                // message. On timer refreshes it shows again every 15 seconds for as long as the
                // cause persists.
                DXMessageBox.Show("데이터 조회에 실패하였습니다.\n" + "ERROR MSG: " + exc.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Fills the CPK summary labels and plots the 25 histogram bins as bars, with the normal
        /// curve as a line. Arguments run from -12 to 12, so bin 12 sits at 0, and the y-axis top
        /// is set to the highest bin percentage. Any exception, such as fewer than 25 bins, is
        /// swallowed and leaves the chart partly drawn.
        /// </summary>
        private void DrawChartCPK(SPCCPK cpk)
        {
            try
            {
                _seriesBar.Points.Clear();
                _seriesLine.Points.Clear();

                cpk_count.Content = cpk.COUNT.ToString();
                cpk_max.Content = cpk.MAX.ToString();
                cpk_min.Content = cpk.MIN.ToString();
                cpk_r.Content = cpk.R.ToString("F2");
                cpk_cp.Content = cpk.CP.ToString("F2");
                cpk_cpk.Content = cpk.CPK.ToString("F2");

                RangeValueCpk.MaxValue = cpk.HistoPer.Max();

                List<SPCList> list = new List<SPCList>();
                for (int i = 0; i < 25; i++)
                {
                    SeriesPoint barPoint = new SeriesPoint();
                    barPoint.Argument = (i - 12).ToString();
                    barPoint.Value = cpk.HistoPer[i];

                    SeriesPoint curvePoint = new SeriesPoint();
                    curvePoint.Argument = (i - 12).ToString();
                    curvePoint.Value = cpk.NormalDist[i];

                    _seriesBar.Points.Add(barPoint);
                    _seriesLine.Points.Add(curvePoint);

                    list.Add(new SPCList
                    {
                        No = (i - 12).ToString(),
                        GuganBegin = cpk.GuganBegin[i],
                        GuganCenter = cpk.GuganCenter[i],
                        GuganEnd = cpk.GuganEnd[i],
                        NormalDist = cpk.NormalDist[i],
                        HistoCnt = cpk.HistoCnt[i],
                        HistoPer = cpk.HistoPer[i]
                    });
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Plots the given rows in order with arguments 1 to n and writes the same number into each
        /// row's No field. An exception stops drawing with no message.
        /// </summary>
        private void DrawChart(List<XPCDATA_XCHART> list)
        {
            try
            {
                _seriesX.Points.Clear();
                for (int i = 0; i < list.Count; i++)
                {
                    SeriesPoint point = new SeriesPoint();
                    point.Argument = (i + 1).ToString();
                    point.Value = list[i].DATV1;

                    list[i].No = (i + 1).ToString();
                    _seriesX.Points.Add(point);
                }
            }
            catch { }

        }

        /// <summary>
        /// Plots one point per group in group order, using each group's Gugan_R as the value.
        /// </summary>
        private void DrawRChart(List<XPCDATA_RCHART> ret)
        {
            try
            {
                _seriesR.Points.Clear();
                for (int i = 0; i < ret.Count; i++)
                {
                    SeriesPoint point = new SeriesPoint();
                    point.Argument = (i + 1).ToString();
                    point.Value = ret[i].Gugan_R;

                    _seriesR.Points.Add(point);
                }
            }
            catch { }
        }

        /// <summary>
        /// Day means strictly after 07:59:59 and strictly before 20:00:00. So 08:00:00 counts as
        /// day, and 20:00:00 exactly counts as night.
        /// </summary>
        private bool IsDayNight()
        {
            bool isDay = false;
            try
            {
                TimeSpan now = DateTime.Now.TimeOfDay;
                TimeSpan dayBegin = new TimeSpan(7, 59, 59);
                TimeSpan nightBegin = new TimeSpan(20, 0, 0);

                if (now > dayBegin && now < nightBegin)
                    isDay = true;
            }
            catch { }
            return isDay;
        }
        #endregion

    }
}
