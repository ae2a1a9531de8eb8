/*
 * Tests the SPCCPK capability calculator, which takes values through InsertData and then CalcCPK
 * with flags for which limits apply and the USL and LSL. The results are read back from its
 * properties. The cases cover two-sided and one-sided specs, means past a limit, fewer than thirty
 * values, the cap on CPK, outlier clamping and sampling on insert.
 */
using System.Collections.Generic;
using System.Linq;
using DALSARIO.Controller;
using Xunit;

namespace DALSARIO.Tests
{
    public class SPCCPKTests
    {
        // With USL 10 and LSL 0 the bins are 0.5 wide and bin 12 is centred on 5, so values on
        // bin centres give an exact mean and sigma: 15 at 4.0 and 15 at 7.0 have mean 5.5, sigma 1.5.
        private static SPCCPK Sample(int countEach = 15)
        {
            var cpk = new SPCCPK();
            cpk.InsertData(Enumerable.Repeat(4.0, countEach).Concat(Enumerable.Repeat(7.0, countEach)).ToList());
            return cpk;
        }

        [Fact]
        public void CalcCPK_TwoSided_GivesMeanSigmaCpKCpkAndGrade()
        {
            var cpk = Sample();
            // Traced: CP = 10 / (6 × 1.5) = 10/9 and K = (5 − 5.5) / 5 = −0.1. That gives CPK = CP
            // × (1 − |K|) = 1.0, the same as (10 − 5.5) / 4.5.
            cpk.CalcCPK(true, true, 10, 0);

            Assert.Equal(5.5, cpk.XBAR, 9);
            Assert.Equal(1.5, cpk.SIG, 9);
            Assert.Equal(10 / 9.0, cpk.CP, 9);
            Assert.Equal(-0.1, cpk.K, 9);
            Assert.Equal(1.0, cpk.CPK, 9);
            // A CPK of exactly 1.00 falls into the lower grade.
            Assert.Equal("5 등급", cpk.CPKClass);
            // 4.0 and 7.0 are the centres of bins 10 and 16, so each bin holds 15 of the 30
            // values, which is 50 percent.
            Assert.Equal(15, cpk.HistoCnt[10]);
            Assert.Equal(15, cpk.HistoCnt[16]);
            Assert.Equal(50.0, cpk.HistoPer[16], 9);

            // A mean past either limit gives CPK 0.
            foreach (var (a, b) in new[] { (10.5, 11.0), (-0.5, -1.0) })
            {
                // The means are 10.75 and −0.75, beyond USL and LSL respectively.
                var past = new SPCCPK();
                past.InsertData(Enumerable.Repeat(a, 15).Concat(Enumerable.Repeat(b, 15)).ToList());
                past.CalcCPK(true, true, 10, 0);
                Assert.Equal(0, past.CPK);
            }
        }

        [Fact]
        public void CalcCPK_UnderThirtyValues_GivesZeroCpk()
        {
            var cpk = new SPCCPK();
            cpk.InsertData(Enumerable.Repeat(4.0, 14).Concat(Enumerable.Repeat(7.0, 15)).ToList());
            cpk.CalcCPK(true, true, 10, 0);

            // With 29 values CPK stays 0 and SIG reads 0.1, the lowest grade these tests check.
            Assert.Equal(0, cpk.CPK);
            Assert.Equal(0.1, cpk.SIG);
            Assert.Equal("7 등급", cpk.CPKClass);
        }

        [Fact]
        public void CalcCPK_OneSidedSpecs_UseOnlyTheirSide()
        {
            var upper = Sample();
            // Upper limit only: CPK = (10 − 5.5) / (3 × 1.5) = 1.0. CP copies it, K is 0, and only
            // the upper tail counts toward PartsAll.
            upper.CalcCPK(true, false, 10, 0);
            Assert.Equal(1.0, upper.CPK, 9);
            Assert.Equal(upper.CPK, upper.CP);
            Assert.Equal(0, upper.K);
            Assert.Equal(upper.PartsUSL, upper.PartsAll);
            Assert.Equal(0, upper.PartsLSL);

            var lower = Sample();
            // Lower limit only: CPK = (5.5 − 0) / 4.5.
            lower.CalcCPK(false, true, 10, 0);
            Assert.Equal(5.5 / 4.5, lower.CPK, 9);
            Assert.Equal(lower.PartsLSL, lower.PartsAll);
            Assert.Equal(0, lower.PartsUSL);

            // A mean past the one limit puts every part out, as on a two-sided spec.
            var past = new SPCCPK();
            past.InsertData(Enumerable.Repeat(10.5, 15).Concat(Enumerable.Repeat(11.0, 15)).ToList());
            past.CalcCPK(true, false, 10, 0);
            Assert.Equal(0, past.CPK);
            // All parts are out, which reads as the whole million.
            Assert.Equal(1000000, past.PartsAll);
        }

        [Fact]
        public void CalcCPK_CapsCpkAtThreeAndClampsOutlyingValues()
        {
            var cpk = new SPCCPK();
            cpk.InsertData(Enumerable.Repeat(4.5, 15).Concat(Enumerable.Repeat(5.5, 15)).ToList());
            // Mean 5 and sigma 0.5 give CP = 10 / 3 ≈ 3.33 and K = 0, so the uncapped CPK would be
            // about 3.33.
            cpk.CalcCPK(true, true, 10, 0);
            Assert.Equal(3, cpk.CPK);
            Assert.Equal("1 등급", cpk.CPKClass);

            // An outlier is moved to the centre of the last bin and counted there.
            var outlier = Sample();
            outlier.InsertData(100.0);
            outlier.CalcCPK(true, true, 10, 0);
            Assert.Equal(outlier.GuganCenter[24], outlier.ListData.Last());
            Assert.Equal(1, outlier.HistoCnt[24]);
        }

        [Fact]
        public void InsertData_KeepsEverySampleThValueAndDropsUnparsableText()
        {
            var cpk = new SPCCPK(3);
            cpk.InsertData(new List<double> { 1, 2, 3, 4, 5, 6, 7 }, new List<object> { "a", "b", "c", "d", "e", "f", "g" });
            // A step of 3 keeps indices 0, 3 and 6, and ListEtc keeps the entries at the same
            // positions.
            Assert.Equal(new List<double> { 1, 4, 7 }, cpk.ListData);
            Assert.Equal(new List<object> { "a", "d", "g" }, cpk.ListEtc);

            var text = new SPCCPK(2);
            text.InsertData(new List<string> { "1", "x", "2", "3" });
            // "x" is dropped before the step applies, so 1, 2 and 3 remain and every second one
            // gives 1 and 3.
            Assert.Equal(new List<double> { 1, 3 }, text.ListData);
        }
    }
}
