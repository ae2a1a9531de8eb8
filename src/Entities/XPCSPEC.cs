/*
 * Fills both the item and the spec combo boxes: XPCSPEC_GET is called with no filter, with ITM_Idx
 * set, or with SPC_Idx set.
 */
namespace DALSARIO.Entities
{
    /// <summary>
    /// One spec of an item, keyed by SPC_Idx, with its limits.
    /// </summary>
    public class XPCSPEC
    {
        public string No { get; set; }
        public int SPC_Idx { get; set; }
        public int ITM_Idx { get; set; }
        public string ITM_Name { get; set; }
        public string ITM_Number { get; set; }
        public string SPC_Name { get; set; }
        public int SPC_Number { get; set; }
        public float SPC_Standard { get; set; }
        public float SPC_LCL { get; set; }
        public float SPC_UCL { get; set; }
        public float SPC_LSL { get; set; }
        public float SPC_USL { get; set; }
        public string SPC_Memo { get; set; }
    }
}
