namespace DALSARIO.Entities
{
    /// <summary>
    /// One piece of equipment of a line and process, keyed by EQU_Idx.
    /// </summary>
    public class XPCEQUIP
    {
        public string No { get; set; }
        public int EQU_Idx { get; set; }
        public int LIN_Idx { get; set; }
        public int PRC_Idx { get; set; }
        public string EQU_Name { get; set; }
    }
}
