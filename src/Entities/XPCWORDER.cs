/*
 * Row shape joining a work order to its line, process, equipment, item and spec, each as an index
 * plus a name, with the spec's limits, a status and start and end times.
 */
namespace DALSARIO.Entities
{
    public class XPCWORDER
    {
        public string No { get; set; }
        public int WOD_Idx { get; set; }
        public int LIN_Idx { get; set; }
        public string LIN_Name { get; set; }
        public int PRC_Idx { get; set; }
        public string PRC_Name { get; set; }
        public int EQU_Idx { get; set; }
        public string EQU_Name { get; set; }
        public int ITM_Idx { get; set; }
        public string ITM_Name { get; set; }
        public int SPC_Idx { get; set; }
        public string SPC_Name { get; set; }
        public int SPC_Number { get; set; }
        public float SPC_Standard { get; set; }
        public float SPC_LCL { get; set; }
        public float SPC_UCL { get; set; }
        public float SPC_LSL { get; set; }
        public float SPC_USL { get; set; }
        public string WOD_Status { get; set; }
        /// <summary>
        /// Start and end times are held as strings, not DateTime, so any parsing is left to the
        /// code that reads them.
        /// </summary>
        public string WOD_StartDT { get; set; }
        public string WOD_EndDT { get; set; }
    }
}
