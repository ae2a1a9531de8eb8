namespace DALSARIO.Entities
{
    /// <summary>
    /// One user keyed by USR_Idx, with the fields UserInfo holds.
    /// </summary>
    public class XPCUSER
    {
        public string No { get; set; }
        public int USR_Idx { get; set; }
        public string USR_ID { get; set; }
        public string USR_PWD { get; set; }
        public int USR_Auth { get; set; }
    }
}
