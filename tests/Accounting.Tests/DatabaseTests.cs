/*
 * Parses Database/Accounting.sql with the ScriptDom T-SQL parser and uses the Names visitor to
 * collect the tables (with their columns) and procedures (with their parameters) it creates. Each
 * statement of the script is then checked to name only existing tables and their columns. Each
 * Facade source is scanned with regular expressions: quoted sp_ names and GiveCommand calls must
 * name created procedures, the @parameters added right after a call must be declared by that
 * procedure, and SQL text assembled in provider code is rebuilt, parsed and checked the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Xunit;

namespace Accounting.Tests
{
    /// <summary>
    /// Database/Accounting.sql against the providers' own text: the procedures they call with the
    /// parameters they add, and the tables and columns their statements name.
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// Five levels up from the test's output folder. The test finds the script and sources only
        /// while the build output keeps that depth.
        /// </summary>
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../002_AccountingProject"));

        /// <summary>The tables, columns, procedures and parameters a script creates, and what its statements name.</summary>
        private class Names : TSqlFragmentVisitor
        {
            /// <summary>
            /// All sets and maps compare names case-insensitively, so "Users" and "USERS" count as
            /// one table.
            /// </summary>
            public readonly Dictionary<string, HashSet<string>> Tables = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            public readonly Dictionary<string, HashSet<string>> Procedures = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            public readonly HashSet<string> TablesNamed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public readonly HashSet<string> ColumnsNamed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public readonly HashSet<string> Aliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            /// <summary>
            /// Indexer assignment means a later CREATE TABLE of the same name replaces the earlier
            /// column set.
            /// </summary>
            public override void Visit(CreateTableStatement node) =>
                Tables[node.SchemaObjectName.BaseIdentifier.Value] = new HashSet<string>(node.Definition.ColumnDefinitions.Select(c => c.ColumnIdentifier.Value), StringComparer.OrdinalIgnoreCase);

            public override void Visit(CreateProcedureStatement node) =>
                Procedures[node.ProcedureReference.Name.BaseIdentifier.Value] = new HashSet<string>(node.Parameters.Select(p => p.VariableName.Value), StringComparer.OrdinalIgnoreCase);

            /// <summary>
            /// Table aliases are collected together with column aliases, and both count as allowed
            /// column names in AssertColumnsOfItsOwnTables.
            /// </summary>
            public override void Visit(NamedTableReference node)
            {
                TablesNamed.Add(node.SchemaObject.BaseIdentifier.Value);
                if (node.Alias != null)
                    Aliases.Add(node.Alias.Value);
            }

            /// <summary>
            /// An alias given in a select list, as in "SELECT a + b AS total … ORDER BY total", so
            /// a later reference to it is accepted.
            /// </summary>
            public override void Visit(SelectScalarExpression node)
            {
                if (node.ColumnName != null)
                    Aliases.Add(node.ColumnName.Value);
            }

            /// <summary>
            /// Only regular references count, so wildcards are skipped. The last identifier is the
            /// column part, for example "t.Name" gives "Name".
            /// </summary>
            public override void Visit(ColumnReferenceExpression node)
            {
                if (node.ColumnType == ColumnType.Regular)
                    ColumnsNamed.Add(node.MultiPartIdentifier.Identifiers.Last().Value);
            }
        }

        private static TSqlFragment Parse(string sql)
        {
            // With false, double-quoted text is read as a string literal, not as an identifier.
            var fragment = new TSql150Parser(false).Parse(new StringReader(sql), out IList<ParseError> errors);
            Assert.True(errors.Count == 0, string.Join("\n", errors.Select(e => e.Message + ": " + sql)));
            return fragment;
        }

        /// <summary>Each table a statement names exists, and each column it names is in one of those tables or is an alias it gives.</summary>
        private static void AssertColumnsOfItsOwnTables(TSqlFragment statement, Dictionary<string, HashSet<string>> tables)
        {
            var named = new Names();
            statement.Accept(named);
            // Comparing with an empty array makes the failure message list the unknown table
            // names.
            Assert.Equal(new string[0], named.TablesNamed.Where(t => !tables.ContainsKey(t)).ToArray());
            // The indexer is safe here because the assertion above has already proved that every
            // named table exists.
            var columns = new HashSet<string>(named.TablesNamed.SelectMany(t => tables[t]).Concat(named.Aliases), StringComparer.OrdinalIgnoreCase);
            // The failure message gives the unmatched columns and the statement's first 40 tokens,
            // taken from its own token stream.
            Assert.True(named.ColumnsNamed.All(columns.Contains), string.Join(", ", named.ColumnsNamed.Where(c => !columns.Contains(c))) + " in " + statement.ScriptTokenStream.Skip(statement.FirstTokenIndex).Take(40).Aggregate("", (text, token) => text + token.Text));
        }

        /// <summary>
        /// The statements the providers build in their own text (the Access and inline branches),
        /// with each spliced value and positional parameter standing as a value.
        /// </summary>
        private static IEnumerable<string> ProviderStatements(string source)
        {
            // Captures either the first argument of a new OleDb/Sql Command or DataAdapter whose
            // second argument is cnn or cnnSql, or the initializer of "string strsql". Quoted
            // literals are matched whole, so a ";" inside one does not end the capture.
            foreach (Match m in Regex.Matches(source, @"new (?:System\.Data\.OleDb\.)?(?:OleDb|Sql)(?:Command|DataAdapter)\(\s*((?:""(?:[^""\\]|\\.)*""|[^;])*?)\s*,\s*cnn(?:Sql)?\s*\)|string strsql\s*=\s*((?:""(?:[^""\\]|\\.)*""|[^;])*);"))
            {
                var expression = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
                // An expression that does not start with a literal, such as a variable, has no SQL
                // text to rebuild.
                if (!expression.TrimStart().StartsWith("\""))
                    continue;
                // Literals at parenthesis depth 0 are joined, and each run of code between "+"
                // operators becomes " 0 ". For example, "…Id=" + id.ToString() + " AND X='" + x +
                // "'" becomes "…Id= 0  AND X=' 0 '".
                var sql = "";
                int depth = 0;
                bool code = false;
                for (int i = 0; i < expression.Length; i++)
                {
                    char c = expression[i];
                    if (c == '"')
                    {
                        int end = i + 1;
                        // Steps two characters over a backslash so an escaped quote does not end
                        // the literal.
                        while (expression[end] != '"')
                            end += expression[end] == '\\' ? 2 : 1;
                        // Literals inside parentheses are method arguments, not SQL, so they are
                        // skipped.
                        if (depth == 0)
                            sql += Regex.Unescape(expression.Substring(i + 1, end - i - 1));
                        i = end;
                        continue;
                    }
                    // Depth is counted outside literals only, so a "+" inside a call's arguments
                    // does not split the expression.
                    depth += c == '(' ? 1 : c == ')' ? -1 : 0;
                    if (depth == 0 && c == '+')
                    {
                        sql += code ? " 0 " : "";
                        code = false;
                    }
                    else if (!char.IsWhiteSpace(c))
                        code = true;
                }
                // Code after the last "+" also needs its placeholder.
                sql += code ? " 0 " : "";
                // A placeholder wrapped in quotes or Access "#" date marks collapses to 0, as in
                // "X=' 0 '" giving "X=0". Positional "?" parameters and stray "#" also become 0.
                sql = Regex.Replace(sql, @"[#']\s*0\s*[#']|\?|#", "0");
                // Access-style True/False become 1/0, which the T-SQL parser accepts as values.
                yield return Regex.Replace(sql, @"(?i)\b(true|false)\b", t => t.Value.ToLower() == "true" ? "1" : "0");
            }
        }

        [Fact]
        public void ScriptHoldsEveryProcedureParameterTableAndColumnTheProvidersName()
        {
            var fragment = (TSqlScript)Parse(File.ReadAllText(Path.Combine(Root, "Database/Accounting.sql")));
            var script = new Names();
            // Collecting over the whole script first lets each statement use tables created in any
            // batch.
            fragment.Accept(script);
            foreach (var statement in fragment.Batches.SelectMany(b => b.Statements))
                AssertColumnsOfItsOwnTables(statement, script.Tables);

            int calls = 0;
            foreach (var file in Directory.GetFiles(Path.Combine(Root, "src/Facade"), "*.cs"))
            {
                var source = File.ReadAllText(file);
                // every procedure a provider names, through GiveCommand, a command of its own or a helper
                foreach (Match procedure in Regex.Matches(source, @"""(sp_\w+)"""))
                    Assert.True(script.Procedures.ContainsKey(procedure.Groups[1].Value), procedure.Groups[1].Value + " in " + Path.GetFileName(file));
                // Group 2 takes the run of Parameters.Add/AddWithValue("@…") statements directly
                // after a GiveCommand or GiveCommandSql call, including // comment lines between
                // them. The run stops at the first statement of any other kind.
                foreach (Match call in Regex.Matches(source, @"GiveCommand(?:Sql)?\(\s*\w+\s*,\s*""(\w+)""\s*\)((?:\s*(?://[^\n]*)?\s*\w+\.Parameters\.Add(?:WithValue)?\(\s*""@\w+""[^;]*;)*)"))
                {
                    calls++;
                    Assert.True(script.Procedures.ContainsKey(call.Groups[1].Value), call.Groups[1].Value + " in " + Path.GetFileName(file));
                    // Each added parameter must be declared by the called procedure.
                    foreach (Match parameter in Regex.Matches(call.Groups[2].Value, @"""(@\w+)"""))
                        Assert.Contains(parameter.Groups[1].Value, script.Procedures[call.Groups[1].Value]);
                }
                foreach (var statement in ProviderStatements(source))
                    AssertColumnsOfItsOwnTables(Parse(statement), script.Tables);
            }

            // These floors fail the test if the patterns stop matching, so a change cannot pass by
            // checking nothing.
            Assert.True(calls >= 167 && script.Procedures.Count >= 170);
        }
    }
}
