/*
 * Row shape for a code entry: display number, numeric index, type, name and memo.
 */
namespace DALSARIO.Entities
{
    public class XPCCODE
    {
        public string No { get; set; }
        public int COM_Idx { get; set; }
        public string COM_Type { get; set; }
        public string COM_Name { get; set; }
        public string COM_Memo { get; set; }
    }
}
