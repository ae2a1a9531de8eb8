namespace DALSARIO.Entities
{
    /// <summary>
    /// One model keyed by MDL_Idx.
    /// </summary>
    public class XPCMODEL
    {
        public string No { get; set; }
        public int MDL_Idx { get; set; }
        public string MDL_Name { get; set; }
        public string MDL_Memo { get; set; }
    }
}
