namespace DALSARIO.Entities
{
    /// <summary>
    /// One process of a line, keyed by PRC_Idx.
    /// </summary>
    public class XPCPROCESS
    {
        public string No { get; set; }
        public int PRC_Idx { get; set; }
        public int LIN_Idx { get; set; }
        public string PRC_Name { get; set; }
    }
}
