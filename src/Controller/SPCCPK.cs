/*
 * Collects measurement values and computes process-capability statistics for them. Values arrive
 * through SetData or the InsertData overloads, which can keep only every Sample-th value. CalcCPK
 * sorts the values into 25 equal bins laid around the spec limits and derives the mean and sigma
 * from the bin counts. From those it computes CP, K, CPK, a grade, sigma distances and out-of-spec
 * ppm through the nested Statistics class, and all of these are written to the public properties
 * at its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALSARIO.Controller
{
    //-------Master-------
    public class SPCCPK
    {
        //-------Field-------
        private const double MaxCpkValue = 3;
        /// <summary>
        /// With fewer values than this, CalcCPK forces sigma to 0.1 and CPK to 0.
        /// </summary>
        private const double MinCalcCount = 30;

        /// <summary>
        /// Position within the current sampling cycle. InsertData keeps a value only when this is
        /// 0, then advances it modulo Sample.
        /// </summary>
        public int _currSample;
        //-------Parameter------
        public bool IsUSL { get; set; }
        public bool IsLSL { get; set; }
        public double USL { get; set; }
        public double LSL { get; set; }
        /// <summary>
        /// MAX, MIN and R use Enumerable.Max and Min, which throw on an empty ListData. After
        /// CalcCPK they reflect the clamped values.
        /// </summary>
        public double MAX { get { return ListData.Max(); } }
        public double MIN { get { return ListData.Min(); } }
        public double R { get { return MAX - MIN; } }
        public int Sample { get; set; }
        public int COUNT { get { return ListData.Count; } }
        public double CENTER { get; set; }
        public double XBAR { get; set; }
        public double CP { get; set; }
        public double K { get; set; }
        public double CPK { get; set; }
        public string CPKClass { get; set; }
        public double SIG { get; set; }
        public double USL_SIG { get; set; }
        public double LSL_SIG { get; set; }
        public double PartsAll { get; set; }
        public double PartsUSL { get; set; }
        public double PartsLSL { get; set; }
        public double SIGLevel { get; set; }
        public double GAP { get; set; }
        public double[] GuganBegin { get; set; }
        public double[] GuganEnd { get; set; }
        public double[] GuganCenter { get; set; }
        public double[] SIGRangeBegin { get; set; }
        public double[] SIGRangeEnd { get; set; }
        public double[] NormalDist { get; set; }
        public int[] HistoCnt { get; set; }
        public double[] HistoPer { get; set; }
        /// <summary>
        /// ListEtc receives only non-null extra objects, so it lines up with ListData by index only
        /// when every insert supplies one.
        /// </summary>
        public List<double> ListData = new List<double>();
        public List<object> ListEtc = new List<object>();


        public SPCCPK(int sample = 1)
        {
            _currSample = 0;
            Sample = sample;
            ListData = new List<double>();
        }

        public void ResetData()
        {
            ListData.Clear();
            ListEtc.Clear();
        }

        public void SetData(List<double> dataList, List<object> etcList)
        {
            // Both lists are stored by reference, so the caller's list is shared and is changed
            // when CalcCPK clamps outliers.
            ListData = dataList;
            ListEtc = etcList;
        }

        public void InsertData(double dVal, object etcObj = null)
        {
            // With Sample 3, inserts 0, 3, 6 and so on are kept and the counter cycles 0, 1, 2.
            // Sample 1 keeps every value, and Sample 0 makes the modulo throw
            // DivideByZeroException.
            if (_currSample == 0)
            {
                ListData.Add(dVal);

                if (etcObj != null)
                    ListEtc.Add(etcObj);
            }

            _currSample++;
            _currSample %= Sample;
        }

        public void InsertData(string strVal, object etcObj = null)
        {
            double dVal;
            // Unparseable strings are dropped without advancing the counter, so they don't shift
            // which later values are kept.
            if (Double.TryParse(strVal, out dVal))
                InsertData(dVal, etcObj);
        }

        public void InsertData(List<string> dataList, List<object> etcList = null)
        {
            for (int i = 0; i < dataList.Count; i++)
                InsertData(dataList[i], etcList == null ? null : etcList[i]);
        }

        public void InsertData(List<double> dataList, List<object> etcList = null)
        {
            for (int i = 0; i < dataList.Count; i++)
                InsertData(dataList[i], etcList == null ? null : etcList[i]);
        }

        public void CalcCPK(bool isUsl, bool isLsl, double usl, double lsl)
        {
            IsUSL = isUsl;
            IsLSL = isLsl;
            USL = usl;
            LSL = lsl;

            double tCENTER = (USL + LSL) / 2;
            // The bin width is a tenth of the half-tolerance. With USL 10 and LSL 0 the centre is
            // 5, the gap 0.5 and begin -1.25, so bin 2 is centred on LSL, bin 12 on the centre and
            // bin 22 on USL, and the bins span -1.25 to 11.25.
            double tGAP = (USL - tCENTER) / 10; //10등분

            double begin = LSL - tGAP * 2 - tGAP / 2;

            int[] IX = new int[25];
            double[] tGuganBegin = new double[25];
            double[] tGuganEnd = new double[25];
            double[] tGuganCenter = new double[25];
            int[] Gcnt = new int[25];
            int[] GxCount = new int[25];
            int[] GxCount2 = new int[25];
            double[] GxPER = new double[25];
            #region 한전프따라식
            for (int i = 0; i < 25; i++)
            {
                if (i == 0)
                    tGuganBegin[i] = begin;
                else
                    tGuganBegin[i] = tGuganEnd[i - 1];

                tGuganEnd[i] = tGuganBegin[i] + tGAP;
                tGuganCenter[i] = tGuganBegin[i] + tGAP / 2;
                // IX is each bin's offset from the centre bin 12, running from -12 to 12, and its
                // moments yield the mean and sigma.
                IX[i] = -12 + i;
                Gcnt[i] = 0;
            }
            #endregion

            #region Count랑 Cnt 확인용 - 원본
            for (var i = 0; i < COUNT; i++)
            {
                // Values outside the bin range are overwritten in ListData with the centre of the
                // first or last bin, so they are still counted in the outermost bins.
                if (ListData[i] < tGuganBegin[0])
                    ListData[i] = tGuganCenter[0];
                else if (ListData[i] >= tGuganEnd[24])
                    ListData[i] = tGuganCenter[24];

                for (int j = 0; j < 25; j++)
                {
                    if (ListData[i] >= tGuganBegin[j] && ListData[i] < tGuganEnd[j])
                    {
                        Gcnt[j]++;
                        break;
                    }
                }
            }
            #endregion

            #region Count와 Cnt 곱하기를 저장 - 원본
            int gxCountSum = 0;
            int gxCount2Sum = 0;
            for (int i = 0; i < 25; i++)
            {
                GxCount[i] = (Gcnt[i]) * (IX[i]);
                gxCountSum += GxCount[i];
                GxCount2[i] = (Gcnt[i]) * ((IX[i]) * (IX[i]));
                gxCount2Sum += GxCount2[i];
            }
            #endregion

            #region Count 백분율 - 원본
            for (int i = 0; i < 25; i++)
            {
                GxPER[i] = (Gcnt[i]) * 100d / COUNT;
            }
            #endregion

            #region 여기 칼럼이 민감함
            // The mean and sigma come from the coded moments: xbar = centre + gap × mean(IX) and
            // sigma = gap × √(mean(IX²) − mean(IX)²). With gap 0.5, 40 values and sums 40 and 140,
            // mean(IX) is 1, xbar is 5.5 and sigma is 0.5 × √2.5 ≈ 0.79.
            double xbar = tGuganCenter[12] + tGAP * gxCountSum / COUNT;
            double sig = tGAP * Math.Sqrt(((double)gxCount2Sum / (double)COUNT) - ((double)gxCountSum / (double)COUNT * (double)gxCountSum / (double)COUNT));

            // A zero spread, such as all values in one bin, is replaced by 0.1 so the later
            // divisions by sigma stay finite.
            if (sig == 0)
                sig = 0.1;

            double CPK_K = 0d;
            double CPK_CP = 0d;
            double CPK = 0d;

            // When neither limit is flagged, no branch below matches and CP, K and CPK all stay 0.
            if (COUNT < MinCalcCount)
            {
                sig = 0.1;
                CPK = 0d;
            }
            else if (IsUSL && !IsLSL)
            {
                // With only the upper limit, CPK is the distance from the mean to USL over 3
                // sigma, floored at 0. CP is set equal to it and K stays 0, and the lower-limit
                // branch mirrors this.
                CPK = (USL - xbar) / (3d * sig);

                if (CPK < 0)
                    CPK = 0;

                CPK_CP = CPK;
            }
            else if (!IsUSL && IsLSL)
            {
                CPK = (xbar - LSL) / (3d * sig);

                if (CPK < 0)
                    CPK = 0;

                CPK_CP = CPK;
            }
            else if (IsUSL && IsLSL)
            {
                // K is the mean's offset from the spec centre as a fraction of the half-tolerance,
                // positive when the mean lies below the centre. With USL 10, LSL 0, xbar 6 and
                // sigma 1, K is −0.2, CP is 10/6 ≈ 1.667 and CPK is 0.8 × 1.667 ≈ 1.333.
                if ((USL - LSL) != 0.0d)
                    CPK_K = (tCENTER - xbar) / ((USL - LSL) / 2d);

                if (sig == 0.0d)
                    CPK_CP = 100d;
                else
                    CPK_CP = (USL - LSL) / (6d * sig);

                // A mean at or beyond either limit gives CPK 0.
                if (Math.Abs(CPK_K) >= 1)
                    CPK = 0d;
                else
                    CPK = (1d - Math.Abs(CPK_K)) * CPK_CP;
            }

            if (CPK > MaxCpkValue)
            {
                CPK = MaxCpkValue;

                if (CPK == 0d)
                    CPK = MaxCpkValue;
            }

            double USL_SIG = 0d;
            double LSL_SIG = 0d;
            double SIGLevel;

            // These are the signed distances from the mean to each limit in sigmas, computed even
            // for unflagged limits. SIGLevel uses the flagged one, or the nearer of the two when
            // both or neither are flagged.
            USL_SIG = (USL - xbar) / sig;
            LSL_SIG = (LSL - xbar) / sig;

            if (IsUSL && !IsLSL)
                SIGLevel = Math.Abs(USL_SIG);
            else if (!IsUSL && IsLSL)
                SIGLevel = Math.Abs(LSL_SIG);
            else
                SIGLevel = Math.Min(Math.Abs(USL_SIG), Math.Abs(LSL_SIG));

            // The grade uses CPK rounded to 2 places, with strict lower bounds except for grade 1.
            // The 1.333 example rounds to 1.33, which is not above 1.33, so it gets grade 4.
            var cpkRounded = Math.Round(CPK, 2);
            var CPKCLASS = "";

            if (cpkRounded >= 2)
                CPKCLASS = "1 등급";
            else if (cpkRounded > 1.67)
                CPKCLASS = "2 등급";
            else if (cpkRounded > 1.33)
                CPKCLASS = "3 등급";
            else if (cpkRounded > 1.0)
                CPKCLASS = "4 등급";
            else if (cpkRounded > 0.67)
                CPKCLASS = "5 등급";
            else if (cpkRounded > 0.33)
                CPKCLASS = "6 등급";
            else if (cpkRounded <= 0.33)
                CPKCLASS = "7 등급";

            var tStatistics = new Statistics();
            // CalcPPM returns the two-sided total and leaves the per-side ppm on the instance. An
            // unflagged side reports 0, and a one-sided spec takes its total from its own side
            // alone.
            var partAll = tStatistics.CalcPPM(CPK_CP, CPK, CPK_K);
            var partUSL = IsUSL ? tStatistics.mPartsUSL : 0.0;
            var partLSL = IsLSL ? tStatistics.mPartsLSL : 0.0;

            if (IsUSL && !IsLSL) partAll = partUSL;
            if (!IsUSL && IsLSL) partAll = partLSL;
            #endregion

            #region 정규 분포Normal Distribution : 104
            var tGaussian = new double[25];
            var tNormalDist = new double[25];
            var tSIGRangeBegin = new double[6];
            var tSIGRangeEnd = new double[6];

            for(int i = 0; i < 6; i++)
            {
                tSIGRangeBegin[i] = xbar - sig * (i + 1);
                tSIGRangeEnd[i] = xbar + sig * (i + 1);
            }

            for (int i = 0; i < 25; i++)
            {
                // Each bin centre is standardised and the standard normal density is taken there.
                // The curve is not scaled by bin width or count.
                tGaussian[i] = (tGuganCenter[i] - xbar) / sig;
                tNormalDist[i] = 1d / Math.Sqrt(2d * Math.PI) * Math.Exp(-1d * (tGaussian[i] * tGaussian[i] / 2));
            }
            #endregion

            #region 프로퍼티 값 셋팅
            
            CENTER = tCENTER;
            XBAR = xbar; 
            CP = CPK_CP;
            K = CPK_K;
            this.CPK = CPK;
            CPKClass = CPKCLASS;
            SIG = sig;
            this.USL_SIG = USL_SIG;
            this.LSL_SIG = LSL_SIG;
            PartsAll = partAll;
            PartsUSL = partUSL;
            PartsLSL = partLSL;
            this.SIGLevel = SIGLevel;
            SIGRangeBegin = tSIGRangeBegin;
            SIGRangeEnd = tSIGRangeEnd;
            NormalDist = tNormalDist;
            HistoPer = GxPER;
            HistoCnt = Gcnt;
            GAP = tGAP;
            GuganBegin = tGuganBegin;
            GuganEnd = tGuganEnd;
            GuganCenter = tGuganCenter;

            #endregion
        }

        public class Statistics
        {
            #region 오차 함수 근사
            /// <summary>
            /// Polynomial-exponential approximation of the error function, evaluated on |x|. The
            /// sign is dropped here and restored by NORMSDIST.
            /// </summary>
            private double erf(double x)
            {
                double a1 = 0.254829592;
                double a2 = -0.284496736;
                double a3 = 1.421413741;
                double a4 = -1.453152027;
                double a5 = 1.061405429;
                double p = 0.3275911;
                x = Math.Abs(x);
                double t = 1.0 / (1.0 + p * x);
                return 1.0 - ((((a5 * t + a4) * t + a3) * t + a2) * t + a1) * t * Math.Exp(-1.0 * x * x);
            }
            #endregion

            #region CDF = NORMSDIST(Z) 누적 정규 분포 함수
            private double NORMSDIST(double z)
            {
                double bSign = 1.0;//부호를 체크해줌
                if (z < 0)
                {
                    bSign = -1.0;
                }
                // Computes the standard normal CDF as ½(1 + sign(z)·erf(|z|/√2)); for example, z =
                // 0 gives 0.5.
                return 0.5 * (1d + (bSign) * (erf(Math.Abs(z) / Math.Sqrt(2))));
            }
            #endregion

            #region 매개변수들
            public double mPartsUSL { get; set; }
            public double mPartsLSL { get; set; }
            public double mPartALL { get; set; }

            public double mShortTermCPK { get; set; }
            #endregion

            public double CalcPPM(double CP, double CPK, double K)
            {
                // A CP of 0, which CalcCPK passes when there are too few values, counts every part
                // as out of spec on both sides.
                if (CP == 0)
                {
                    mPartsUSL = mPartsLSL = 1000000;
                    return 1000000;
                }

                // eps recovers |K| from CPK = (1 − |K|)·CP. Its sign is chosen so that Lz and Uz
                // are the mean's distances to USL and LSL in units of 3 sigma.
                double eps = 1.0 - (CPK / CP);
                if (K > 0) eps = -eps;
                double Lz = (1.0 - eps) * CP;
                double Uz = (1.0 + eps) * CP;

                double w1 = Lz * 3;
                double w2 = -Uz * 3;
                // These are the normal tail fractions above USL and below LSL, later scaled to ppm
                // and rounded. With CP 1.667, CPK 1.333 and K −0.2, Lz is 1.333 and Uz is 2.0,
                // giving about 32 ppm above USL and almost none below.
                double Parts_USL = 1 - NORMSDIST(w1);
                double Parts_LSL = NORMSDIST(w2);
                double Parts_ALL = (Parts_USL + Parts_LSL) * 1000000;

                mShortTermCPK = CPK + 0.5;
                mPartALL = Math.Round(Parts_ALL, 2);
                mPartsUSL = Math.Round(Parts_USL * 1000000, 2);
                mPartsLSL = Math.Round(Parts_LSL * 1000000, 2);

                return mPartALL;
            }
        }

    }
}
