using System;

namespace DALSARIO.Entities
{
    /// <summary>
    /// One measurement of a chart search, with the spec limits; Start and End bound the search.
    /// </summary>
    public class XPCDATA_XCHART
    {
        public string No { get; set; }
        public int LIN_Idx { get; set; }
        public int PRC_Idx { get; set; }
        public int EQU_Idx { get; set; }
        public int ITM_Idx { get; set; }
        public int SPC_Idx { get; set; }
        public DateTime Start_DateTime { get; set; }
        public DateTime End_DateTime { get; set; }
        public double DATV1 { get; set; }
        public DateTime? DAT_CreateDT { get; set; }
        public double SPC_Standard { get; set; }
        public double SPC_LCL { get; set; }
        public double SPC_UCL { get; set; }
        public double SPC_LSL { get; set; }
        public double SPC_USL { get; set; }
    }
}
