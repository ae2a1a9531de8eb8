namespace DALSARIO.Entities
{
    /// <summary>
    /// One production line keyed by LIN_Idx.
    /// </summary>
    public class XPCLINE
    {
        public string No { get; set; }
        public int LIN_Idx { get; set; }
        public string LIN_Name { get; set; }
        public string LIN_Place { get; set; }
        public string LIN_Memo { get; set; }
    }
}
