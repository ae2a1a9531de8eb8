/*
 * Tests how DBMsSql turns an entity into procedure parameters and maps a DataTable back into
 * entities. They also check that every call reports a failed connection through return values and
 * an error string instead of throwing. The last test needs no database, because it points the
 * static connection string at a closed port.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DALSARIO.Entities;
using DALSARIO.LIB;
using Xunit;

namespace DALSARIO.Tests
{
    public class DBMsSqlTests
    {
        [Fact]
        public void SetProcParam_SkipsNullPropertiesAndAppendsTheOutputs()
        {
            // Only LIN_Name is set, yet LIN_Idx still appears with value 0. Properties left null
            // give no parameter, and the two outputs always come last.
            var parameters = DBMsSql.setProcParam(new XPCLINE { LIN_Name = "L1" }, new Common());

            Assert.Equal(new[] { "@LIN_Idx", "@LIN_Name", "@TotalQuery", "@sVal" }, parameters.Select(p => p.ParameterName));
            Assert.Equal(0, parameters[0].Value);
            Assert.Equal(ParameterDirection.Output, parameters[2].Direction);
            Assert.Equal(SqlDbType.Int, parameters[2].SqlDbType);
            Assert.Equal(ParameterDirection.Output, parameters[3].Direction);
            Assert.Equal(200, parameters[3].Size);
        }

        [Fact]
        public void MDT2List_MapsColumnsByName()
        {
            var table = new DataTable();
            table.Columns.Add("EQU_Idx", typeof(long));
            table.Columns.Add("DATV1", typeof(string));
            table.Columns.Add("DAT_CreateDT", typeof(DateTime));
            table.Columns.Add("Unknown", typeof(string));
            table.Rows.Add(7L, "1.5", new DateTime(2026, 1, 2), "x");
            // In the second row DBNull gives 0 for DATV1 and null for DAT_CreateDT, and the
            // Unknown column matches no property and is ignored.
            table.Rows.Add(8L, DBNull.Value, DBNull.Value, "y");

            var list = DBMsSql.mDT2List<XPCDATA_XCHART>(table);

            Assert.Equal(2, list.Count);
            Assert.Equal(7, list[0].EQU_Idx);
            Assert.Equal(1.5, list[0].DATV1);
            Assert.Equal(new DateTime(2026, 1, 2), list[0].DAT_CreateDT);
            Assert.Equal(0, list[1].DATV1);
            Assert.Null(list[1].DAT_CreateDT);
        }

        [Fact]
        public void MDT2List_UnconvertibleValue_GivesNull()
        {
            var table = new DataTable();
            table.Columns.Add("LIN_Idx", typeof(string));
            table.Rows.Add("not a number");

            // A failed conversion makes the whole result null, not a partial list, and leaves its
            // message in the static _mSqlErrorMsg.
            Assert.Null(DBMsSql.mDT2List<XPCLINE>(table));
            Assert.StartsWith("Exception :", DBMsSql._mSqlErrorMsg);
        }

        [Fact]
        public void Procedures_AgainstAClosedPort_FailWithoutThrowing()
        {
            // Binding port 0 lets the system pick a free port, and stopping the listener leaves
            // that port closed, so the connection is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            DBMsSql.setConString("pw", "spc_user", "SPC_DB", "127.0.0.1", port.ToString());
            Assert.Contains($"Initial Catalog=SPC_DB;Data Source=127.0.0.1,{port}", DBMsSql._mConString);

            string error = "";
            int? total = 0;
            // mProcDS returns null and sends the failure text back through the ref error, while
            // the XProc wrappers below turn it into an empty list or 0.
            Assert.Null(DBMsSql.mProcDS(eSP.XPCLINE_GET, new XPCLINE(), new Common(), ref error, ref total));
            Assert.StartsWith("Exception :", error);

            Assert.Empty(XProc.GetProc(eSP.XPCLINE_GET, new XPCLINE()));
            Assert.Equal(0, XProc.SetProc(eSP.XPCLINE_SET, new XPCLINE { LIN_Name = "L1" }));
            Assert.Equal(0, XProc.DelProc(eSP.XPCLINE_DEL, new XPCLINE { LIN_Idx = 1 }));
        }
    }
}
