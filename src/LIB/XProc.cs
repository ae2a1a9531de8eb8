/*
 * Wraps DBMsSql stored-procedure calls for a single model object. Its non-null properties become
 * the parameters, and the empty Common adds nothing beyond the two outputs.
 */
using System;
using System.Collections.Generic;

namespace DALSARIO.LIB
{
    public static class XProc
    {
        public static List<T> GetProc<T>(eSP esp, T item)
        {
            try
            {
                int? TotalQuery = 0;
                string strError = string.Empty;
                var common = new Common();

                // mDT2List turns a null table into an empty list, so a failed call or one without
                // a result set also returns an empty list rather than null.
                var table = DBMsSql.mProcDT(esp, item, common, ref strError, ref TotalQuery);
                return DBMsSql.mDT2List<T>(table);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// return 1 : success
        /// return 0 : fail
        /// </summary>
        public static int SetProc<T>(eSP esp, T item)
        {
            try
            {
                int? TotalQuery = 0;
                string strError = string.Empty;
                var common = new Common();
                DBMsSql.mProcDT(esp, item, common, ref strError, ref TotalQuery);

                // Success means strError, taken from @sVal or from an exception message, is empty,
                // so a procedure that writes any text to @sVal is reported as failed.
                if (strError != "")
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// return 1 : success
        /// return 0 : fail
        /// </summary>
        public static int DelProc<T>(eSP esp, T item)
        {
            try
            {
                int? TotalQuery = 0;
                string strError = string.Empty;
                var common = new Common();

                // This uses the same success check as SetProc; the two methods differ only in the
                // esp the caller passes.
                DBMsSql.mProcDT(esp, item, common, ref strError, ref TotalQuery);

                if (strError != "")
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
    }
}
