/*
 * Two data holders: a row type with a status, a model and seven values, all kept as strings, and a
 * static store for a user's index, ID, password and authority level that the whole process shares.
 */
namespace DALSARIO.Entities
{
    public class ROBOTDATA
    {
        public string IsOK { get; set; }
        public string Model { get; set; }
        public string Val01 { get; set; }
        public string Val02 { get; set; }
        public string Val03 { get; set; }
        public string Val04 { get; set; }
        public string Val05 { get; set; }
        public string Val06 { get; set; }
        public string Val07 { get; set; }
    }

    public static class UserInfo
    {
        /// <summary>
        /// Defaults are zero and empty strings until a setter runs, and the setters accept any
        /// value, null included, with no checks.
        /// </summary>
        private static int _idx = 0;
        private static string _id = string.Empty;        
        private static string _password = string.Empty;
        private static int _auth = 0;        

        public static int Idx
        {
            get { return _idx; }
            set { _idx = value; }
        }

        public static string ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public static string PWD
        {
            get { return _password; }
            set { _password = value; }
        }
        public static int Auth
        {
            get { return _auth; }
            set { _auth = value; }
        }      
        
    }
}
