namespace DALSARIO.Entities
{
    /// <summary>
    /// One measured value of an equipment, item and spec.
    /// </summary>
    public class XPCDATA
    {
        public string No { get; set; }
        public int EQU_Idx { get; set; }
        public int ITM_Idx { get; set; }
        public int SPC_Idx { get; set; }
        public double DATV1 { get; set; }
        public string EQU_Name { get; set; }
        public string ITM_Name { get; set; }
        public string SPC_Name { get; set; }
    }
}
