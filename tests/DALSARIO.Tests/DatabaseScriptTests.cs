/*
 * Parses the SPC_DB.sql script copied beside the test binaries and checks it against eSP and the
 * entity classes. Each enum value needs a CREATE PROCEDURE that takes every property of its entity
 * plus the TotalQuery and sVal outputs. Each _GET procedure may return only columns its entity
 * has.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DALSARIO.Entities;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Xunit;

namespace DALSARIO.Tests
{
    public class DatabaseScriptTests
    {
        /// <summary>
        /// The entity the program passes to a procedure: XPCLINE for XPCLINE_GET/SET/DEL and so on.
        /// </summary>
        private static Type EntityOf(eSP procedure)
        {
            // Cutting at the last underscore would give XPCDATA_TC_CHART, so this procedure is
            // mapped by hand. For the rest, GetType with throwOnError true makes an unmatched name
            // fail the test.
            if (procedure == eSP.XPCDATA_TC_CHART_GET) return typeof(XPCDATA_XCHART);
            var name = procedure.ToString();
            return typeof(XPCLINE).Assembly.GetType("DALSARIO.Entities." + name.Substring(0, name.LastIndexOf('_')), true);
        }

        [Fact]
        public void Script_DeclaresEveryProcedureWithItsEntitysParametersAndTheOutputs_AndGetsReturnItsColumns()
        {
            var parser = new TSql160Parser(true);
            IList<ParseError> errors;
            TSqlFragment script;
            using (var reader = new StreamReader(Path.Combine(AppContext.BaseDirectory, "SPC_DB.sql")))
                script = parser.Parse(reader, out errors);
            Assert.Empty(errors);

            // Keys are the bare procedure name with no schema, so two procedures with the same
            // name would make ToDictionary throw.
            var procedures = ((TSqlScript)script).Batches.SelectMany(b => b.Statements).OfType<CreateProcedureStatement>()
                .ToDictionary(p => p.ProcedureReference.Name.BaseIdentifier.Value);

            foreach (eSP procedure in Enum.GetValues(typeof(eSP)))
            {
                Assert.True(procedures.ContainsKey(procedure.ToString()), $"{procedure} is missing");
                var parameters = procedures[procedure.ToString()].Parameters.ToDictionary(p => p.VariableName.Value.TrimStart('@'), p => p.Modifier);

                // A missing parameter yields the modifier's default value, so these checks pass
                // only if both outputs exist and are marked OUTPUT.
                Assert.Equal(ParameterModifier.Output, parameters.GetValueOrDefault("TotalQuery"));
                Assert.Equal(ParameterModifier.Output, parameters.GetValueOrDefault("sVal"));
                foreach (var property in EntityOf(procedure).GetProperties())
                    Assert.True(parameters.ContainsKey(property.Name), $"{procedure} lacks @{property.Name}");

                // DBMsSql.mDT2List fills the entity from the first result set by column name.
                if (!procedure.ToString().EndsWith("_GET")) continue;
                // Only the first SELECT is checked, looking one level into BEGIN...END blocks.
                var select = procedures[procedure.ToString()].StatementList.Statements
                    .SelectMany(s => s is BeginEndBlockStatement block ? block.StatementList.Statements : new List<TSqlStatement> { s })
                    .OfType<SelectStatement>().First();
                foreach (var column in ((QuerySpecification)select.QueryExpression).SelectElements.Cast<SelectScalarExpression>())
                {
                    // An alias wins. Otherwise the last part of the column reference is used, so
                    // t.LIN_Name counts as LIN_Name, and a star or an unaliased expression fails
                    // the casts.
                    var name = column.ColumnName?.Value ?? ((ColumnReferenceExpression)column.Expression).MultiPartIdentifier.Identifiers.Last().Value;
                    Assert.True(EntityOf(procedure).GetProperty(name) != null, $"{procedure} returns {name}, which {EntityOf(procedure).Name} lacks");
                }
            }
        }
    }
}
