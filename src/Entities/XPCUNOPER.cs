/*
 * Row shape with a display number, numeric index, name and memo.
 */
namespace DALSARIO.Entities
{
    public class XPCUNOPER
    {
        public string No { get; set; }
        public int UOP_Idx { get; set; }
        public string UOP_Name { get; set; }
        public string UOP_Memo { get; set; }
    }
}
