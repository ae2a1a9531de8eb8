/*
 * Holds TotalQuery and sVal, which DBMsSql turns into @-parameters when non-null.
 */
namespace DALSARIO.LIB
{ 
    public class Common
    {
        public string TotalQuery
        {
            get;
            set;
        }

        public string sVal
        {
            get;
            set;
        }
    }
}
