/*
 * Runs SQL Server stored procedures and maps their results onto objects by reflection. mProcDS
 * builds parameters from the non-null public properties of two objects plus two output parameters,
 * fills a DataSet, and returns the outputs through ref arguments. mProcDT narrows the result to
 * the first table, and mDT2List copies matching columns into new instances of T. Failures are
 * caught, recorded in _mSqlErrorMsg and reported as null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;

namespace DALSARIO.LIB
{
    class DBMsSql
    {
        #region Field
        /// <summary>
        /// Every mProcDS call uses this string, and setConString replaces it.
        /// </summary>
        public static string _mConString = "Password=<password>; Persist Security Info=True;User ID=spc_user;Initial Catalog=SPC_DB;Data Source=192.168.0.201,14333";

        /// <summary>
        /// Holds the last exception text. mProcDS and mDT2List reset it to empty on entry.
        /// </summary>
        public static string _mSqlErrorMsg;
        #endregion

        public static void setConString(string Password, string UserID, string Database, string IP, string Port)
        {
            _mConString = getConString(Password, UserID, Database, IP, Port);
        }

        /// <summary>
        /// The connection string setConString would apply, without applying it.
        /// </summary>
        public static string getConString(string Password, string UserID, string Database, string IP, string Port)
        {
            // Data Source is written as IP,Port, SQL Server's host-and-port form.
            return $"Password={Password}; Persist Security Info=True;User ID={UserID};Initial Catalog={Database};Data Source={IP},{Port}";
        }
        /// <returns>반환값이 DataTable 인 프로시져</returns>
        public static DataTable mProcDT(eSP procedure, object ModelField, object CommonField, ref string strError, ref int? TotalQuery)
        {
            var ds = mProcDS(procedure, ModelField, CommonField, ref strError, ref TotalQuery);
            // Returns null when mProcDS failed or returned no result set, and otherwise only the
            // first table.
            return ds?.Tables.Count == 0 ? null : ds?.Tables[0];
        }
        /// <returns>반환값이 DataSet 인 프로시져</returns>
        public static DataSet mProcDS(eSP procedure, object ModelField, object CommonField, ref string strError, ref int? TotalQuery)
        {
            try
            {
                _mSqlErrorMsg = "";

                using (var sqlCon = new SqlConnection())
                {
                    sqlCon.ConnectionString = _mConString;
                    sqlCon.Open();

                    // The procedure name is the enum member's name.
                    var adapter = new SqlDataAdapter(procedure.ToString(), sqlCon);
                    adapter.SelectCommand.CommandType = CommandType.StoredProcedure;

                    foreach (var item in setProcParam(ModelField, CommonField))
                        adapter.SelectCommand.Parameters.Add(item);

                    var ds = new DataSet();
                    adapter.Fill(ds);

                    // The outputs are read after Fill. An unset @sVal gives an empty string, but
                    // an unset @TotalQuery makes Convert.ToInt32 throw on DBNull, so the catch
                    // returns null.
                    strError = adapter.SelectCommand.Parameters["@sVal"].Value.ToString();
                    TotalQuery = Convert.ToInt32(adapter.SelectCommand.Parameters["@TotalQuery"].Value);

                    sqlCon.Close();

                    return ds;
                }
            }
            catch (Exception ex)
            {
                // strError is non-empty after any failure, which is how XProc's SetProc and
                // DelProc detect it.
                strError = "Exception :" + ex.Message;
				_mSqlErrorMsg = "Exception :" + ex.Message;
                return null;
            }
        }
        //SP Model Field Setting
        public static List<SqlParameter> setProcParam(object model1, object model2 = null)
        {
            var parameter = new List<SqlParameter>();

            if (model1 != null)
                foreach (var pi in model1.GetType().GetProperties())
                {
                    object value = pi.GetValue(model1, null);

                    // Null properties are left out so the procedure's own defaults apply, and each
                    // name is prefixed with @, for example Width becomes @Width.
                    if (value != null)
                        parameter.Add(new SqlParameter("@" + pi.Name, value));
                }

            if (model2 != null)
                foreach (var pi in model2.GetType().GetProperties())
                {
                    object value = pi.GetValue(model2, null);

                    if (value != null)
                        parameter.Add(new SqlParameter("@" + pi.Name, value));
                }

            var TotalQuery = new SqlParameter("@TotalQuery", SqlDbType.Int);
            TotalQuery.Direction = ParameterDirection.Output;
            var sVal = new SqlParameter("@sVal", SqlDbType.VarChar, 200);
            sVal.Direction = ParameterDirection.Output;

            // The two outputs are always appended last, so every called procedure must declare
            // @TotalQuery and @sVal.
            parameter.Add(TotalQuery);
            parameter.Add(sVal);

            return parameter;
        }

        private static T GetNewObject<T>()
        {
			try
			{
				// Needs a public parameterless constructor. Without one, GetConstructor yields
				// null, the invoke throws, and default(T) is returned, which then makes mDT2List
				// fail on GetType.
				return (T)typeof(T).GetConstructor(new Type[0]).Invoke(new object[0]);
			}
			catch (Exception ex)
			{
				_mSqlErrorMsg = "Exception :" + ex.Message;
				return default(T);
			}
        }

        public static List<T> mDT2List<T>(DataTable dt)
        {
            try
            {
                _mSqlErrorMsg = "";

                var list = new List<T>();

                if (dt != null)
                {
                    foreach (DataRow dataRow in dt.Rows)
                    {
                        var @object = GetNewObject<T>();
                        PropertyInfo[] runtimeProperties = @object.GetType().GetProperties();
                        foreach (PropertyInfo info in runtimeProperties)
                        {
                            string Name = info.Name;
                            // A property is set only when a same-named column exists and is not
                            // DBNull, and other properties keep their constructed values. Generic
                            // property types convert to their first type argument, so an int?
                            // property receives an int.
                            if (dataRow.Table.Columns.IndexOf(Name) > -1 && dataRow[Name] != DBNull.Value) //null 값 형변환 방지
                            {
                                Type type;
                                if (info.PropertyType.GetGenericArguments().Count() > 0) type = info.PropertyType.GetGenericArguments()[0];
                                else type = info.PropertyType;

                                info.SetValue(@object, Convert.ChangeType(dataRow[Name], type), null);
                            }
                        }
                        list.Add(@object);
                    }
                }
                // A null table gives an empty list, while any conversion failure discards the
                // whole list and returns null.
                return list;
            }
            catch (Exception ex)
            {
                _mSqlErrorMsg = "Exception :" + ex.Message;
                return null;
            }
        }
    }
}
