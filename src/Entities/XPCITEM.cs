namespace DALSARIO.Entities
{
    /// <summary>
    /// One item keyed by ITM_Idx.
    /// </summary>
    public class XPCITEM
    {
        public string No { get; set; }
        public int ITM_Idx { get; set; }
        public string ITM_Name { get; set; }
        public string ITM_Number { get; set; }
        public string ITM_Memo { get; set; }
    }
}
