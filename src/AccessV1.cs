/*
 * Wraps OLE DB access behind one connection string. The Command overloads build unconnected text
 * commands with optional parameters. The non-query, scalar and DataSet methods each open a fresh
 * connection from ConnectionString, attach such a command, run it and close the connection before
 * returning. UpdateDs instead lets an OleDbDataAdapter with a generated command builder write a
 * DataSet's pending changes back, then marks them accepted. No connection or command is kept
 * between calls, so ConnectionString must be set before any call and each call stands alone.
 */
using System;
using System.Data;
using System.Data.OleDb;


namespace WelriNo.Data
{
    public class AccessV1
    {
        #region ------------------------------ 属性 ------------------------------
        /// <summary>
        /// Connection string for every connection this class opens; it stays null until set, and
        /// each call reads its current value when it creates its connection.
        /// </summary>
        private string _ConnectionString = null;
        public string ConnectionString
        {
            get { return _ConnectionString; }
            set { _ConnectionString = value; }
        }
        #endregion
        /// <summary>
        /// 提供带参数的SqlCommand数据访问对象
        /// </summary>
        /// <param name="procName">存储过程名</param>
        /// <param name="paras">参数列表</param>
        /// <returns>SqlCommand数据访问对象</returns>
        public OleDbCommand Command(string procName, OleDbParameter[] paras)
        {
            OleDbCommand sqlCommand = null;
            try
            {
                // The command gets no connection and is CommandType.Text, so procName is run as
                // SQL text rather than as a procedure name; callers must attach an open connection
                // before executing it.
                sqlCommand = new OleDbCommand();
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = procName;
                // A null array yields a command with no parameters. OLE DB binds text-command
                // parameters by position to the ? markers, so the array order must match the order
                // of the markers in the SQL.
                if (paras != null)
                {
                    foreach (OleDbParameter para in paras)
                    {
                        // An OleDbParameter already held by another parameter collection cannot be
                        // added again; reusing one from an earlier command throws
                        // ArgumentException.
                        sqlCommand.Parameters.Add(para);
                    }
                }
            }
            catch (OleDbException ex)
            {
                throw ex;
            }
            return sqlCommand;
        }

        /// <summary>
        /// 提供不带参数的SqlCommand数据访问对象
        /// </summary>
        /// <param name="procName">存储过程名</param>
        /// <returns>SqlCommand对象</returns>
        public OleDbCommand Command(string procName)
        {
            OleDbCommand sqlCommand = null;
            try
            {
                // Same as the parameterised overload, but the parameter collection stays empty.
                sqlCommand = new OleDbCommand();
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = procName;
            }
            catch (OleDbException ex)
            {
                throw ex;
            }
            return sqlCommand;
        }

        /// <summary>
        /// 执行存储过程返回受影响的行数
        /// </summary>
        /// <param name="procName">存储过程名</param>
        /// <param name="paras">参数列表</param>
        /// <returns>受影响行数</returns>
        public long ExecuteNonQuery(string procName, OleDbParameter[] paras)
        {
            // A new connection per call: the using block disposes it on every path, and the
            // finally below also closes it when opening or executing throws.
            using (OleDbConnection sqlConnection = new OleDbConnection(_ConnectionString))
            {
                OleDbCommand sqlCommand = null;
                long rowsAffected = 0;
                try
                {
                    sqlConnection.Open();
                    // Command returns the command without a connection, so the connection is
                    // assigned after creation and before execution.
                    sqlCommand = Command(procName, paras);
                    sqlCommand.Connection = sqlConnection;
                    // The int row count is widened to long; for statements other than UPDATE,
                    // INSERT and DELETE the provider returns -1.
                    rowsAffected = sqlCommand.ExecuteNonQuery();

                }
                catch (OleDbException ex)
                {
                    throw ex;
                }
                finally
                {
                    // Close is skipped when Open failed and the connection never left the Closed
                    // state.
                    if (sqlConnection.State != ConnectionState.Closed)
                    {
                        sqlConnection.Close();
                    }
                }
                return rowsAffected;
            }
        }

        /// <summary>
        /// 执行存储过程返回受影响的行数
        /// </summary>
        /// <param name="procName">存储过程名</param>
        /// <returns>受影响的行数</returns>
        public long ExecuteNonQuery(string procName)
        {
            using (OleDbConnection sqlConnection = new OleDbConnection(_ConnectionString))
            {
                OleDbCommand sqlCommand = null;
                long rowsAffected = 0;
                try
                {
                    sqlConnection.Open();
                    // Same flow as the parameterised overload, with a command that carries no
                    // parameters.
                    sqlCommand = Command(procName);
                    sqlCommand.Connection = sqlConnection;
                    rowsAffected = sqlCommand.ExecuteNonQuery();
                }
                catch (OleDbException ex)
                {
                    throw ex;
                }
                finally
                {
                    if (sqlConnection.State != ConnectionState.Closed)
                    {
                        sqlConnection.Close();
                    }
                }
                return rowsAffected;
            }
        }

        /// <summary>
        /// 执行聚合函数
        /// </summary>
        /// <param name="procName">存储过程名</param>
        /// <param name="paras">参数列表</param>
        /// <returns>结果</returns>
        public object ExecuteScalar(string procName, OleDbParameter[] paras)
        {
            using (OleDbConnection sqlConnection = new OleDbConnection(_ConnectionString))
            {
                OleDbCommand sqlCommand = null;
                object obj = null;
                try
                {
                    sqlConnection.Open();
                    sqlCommand = Command(procName, paras);
                    sqlCommand.Connection = sqlConnection;
                    // Only the first column of the first row is returned and the rest is ignored;
                    // an empty result gives null, while a database NULL in that cell gives
                    // DBNull.Value, so callers must check for both.
                    obj = sqlCommand.ExecuteScalar();
                }
                catch (OleDbException ex)
                {
                    throw ex;
                }
                finally
                {
                    if (sqlConnection.State != ConnectionState.Closed)
                    {
                        sqlConnection.Close();
                    }
                }
                return obj;
            }
        }

        /// <summary>
        /// 执行聚合函数
        /// </summary>
        /// <param name="procName">存储过程名</param>
        /// <returns>结果集</returns>
        public object ExecuteScalar(string procName)
        {
            using (OleDbConnection sqlConnection = new OleDbConnection(_ConnectionString))
            {
                OleDbCommand sqlCommand = null;
                object obj = null;
                try
                {
                    sqlConnection.Open();
                    sqlCommand = Command(procName);
                    sqlCommand.Connection = sqlConnection;
                    // Same scalar rules as above: null for no rows, DBNull.Value for a NULL cell.
                    obj = sqlCommand.ExecuteScalar();
                }
                catch (OleDbException ex)
                {
                    throw ex;
                }
                finally
                {
                    if (sqlConnection.State != ConnectionState.Closed)
                    {
                        sqlConnection.Close();
                    }
                }
                return obj;
            }
        }
        /// <summary>
        /// 执行带参数的存储过程，返回结果集DataSet
        /// </summary>
        /// <param name="procName">存储过程名</param>
        /// <param name="paras">参数的SqlParameter数组</param>
        /// <param name="tableName">表名</param>
        /// <returns>结果集DataSet</returns>
        public DataSet DataSet(string procName, OleDbParameter[] paras, string tableName)
        {
            using (OleDbConnection sqlConnection = new OleDbConnection(_ConnectionString))
            {
                DataSet dataSet = null;
                OleDbCommand sqlCommand = null;
                OleDbDataAdapter sqlDataAdapter = null;
                try
                {
                    sqlConnection.Open();
                    sqlCommand = Command(procName, paras);
                    sqlCommand.Connection = sqlConnection;
                    dataSet = new DataSet();
                    sqlDataAdapter = new OleDbDataAdapter();
                    sqlDataAdapter.SelectCommand = sqlCommand;
                    // AddWithKey also loads primary key and constraint information into the table
                    // schema, which makes DataTable.Rows.Find usable and lets the rows be matched
                    // when changes are written back later.
                    sqlDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                    // Rows go into a table named tableName, e.g. "T" gives dataSet.Tables["T"];
                    // further result sets become tables named tableName1, tableName2 and so on.
                    sqlDataAdapter.Fill(dataSet, tableName);
                }
                catch (OleDbException ex)
                {
                    throw ex;
                }
                finally
                {
                    if (sqlConnection.State != ConnectionState.Closed)
                    {
                        sqlConnection.Close();
                    }
                }
                // The DataSet is disconnected, so it stays usable after the connection is closed
                // and disposed.
                return dataSet;
            }
        }

        /// <summary>
        /// 执行不带参数的存储过程，返回结果集DataSet
        /// </summary>
        /// <param name="procName">存储过程名</param>
        /// <param name="tableName">表名</param>
        /// <returns>结果集DataSet</returns>
        public DataSet DataSet(string procName, string tableName)
        {
            using (OleDbConnection sqlConnection = new OleDbConnection(_ConnectionString))
            {
                DataSet dataSet = null;
                OleDbCommand sqlCommand = null;
                OleDbDataAdapter sqlDataAdapter = null;
                try
                {
                    sqlConnection.Open();
                    // Same as the parameterised overload, with no parameters on the command.
                    sqlCommand = Command(procName);
                    sqlCommand.Connection = sqlConnection;
                    dataSet = new DataSet();
                    sqlDataAdapter = new OleDbDataAdapter();
                    sqlDataAdapter.SelectCommand = sqlCommand;
                    sqlDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                    sqlDataAdapter.Fill(dataSet, tableName);
                }
                catch (OleDbException ex)
                {
                    throw ex;
                }
                finally
                {
                    if (sqlConnection.State != ConnectionState.Closed)
                    {
                        sqlConnection.Close();
                    }
                }
                return dataSet;
            }
        }

        /// <summary>
        /// 执行一般SQL语句，返回结果集DataSet
        /// </summary>
        /// <param name="sqlCommand">SqlCommand数据访问对象</param>
        /// <param name="sqlDataAdapter">SqlDataAdapter数据适配器</param>
        /// <param name="tableName">查询返回数据表名</param>
        /// <returns>结果集DataSet</returns>
        public DataSet DataSet(OleDbCommand sqlCommand, OleDbDataAdapter sqlDataAdapter, string tableName)
        {
            using (OleDbConnection sqlConnection = new OleDbConnection(_ConnectionString))
            {
                DataSet dataSet = null;
                try
                {
                    sqlConnection.Open();
                    // The caller's command and adapter are changed in place: the command's
                    // Connection, the adapter's SelectCommand and its MissingSchemaAction are
                    // overwritten. After return, the command still refers to this connection,
                    // which is by then closed and disposed.
                    sqlCommand.Connection = sqlConnection;
                    dataSet = new DataSet();
                    sqlDataAdapter.SelectCommand = sqlCommand;
                    sqlDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                    sqlDataAdapter.Fill(dataSet, tableName);
                }
                catch (OleDbException ex)
                {
                    throw ex;
                }
                finally
                {
                    if (sqlConnection.State != ConnectionState.Closed)
                    {
                        sqlConnection.Close();
                    }
                }
                return dataSet;
            }
        }

        /// <summary> 
        /// 数据记录(集)的异步批量更改 
        /// </summary> 
        /// <param name="changedDs">被更改的TempTable数据集</param> 
        /// <param name="tableName">准备更改的TempTable数据集中的表名</param> 
        /// <param name="sql">已知表的部分记录集</param> 
        /// <returns>更改后的TempTable数据集</returns> 
        public DataSet UpdateDs(DataSet changedDs, string tableName, string sql)
        {
            try
            {
                // OleDbCommandBuilder derives the INSERT, UPDATE and DELETE statements from this
                // select text. The select must therefore read the table being changed, and UPDATE
                // and DELETE cannot be generated unless it returns a primary key or unique column.
                OleDbDataAdapter da = new OleDbDataAdapter(sql, _ConnectionString);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                // Update opens and closes its own connection and sends, for each row of
                // changedDs.Tables[tableName], the statement matching its RowState. A row whose
                // statement affects no records raises DBConcurrencyException.
                da.Update(changedDs, tableName);
                // This runs only after every row was sent. It makes added and modified rows
                // unchanged and removes deleted ones, so the returned DataSet, which is the same
                // instance passed in, carries no pending changes.
                changedDs.AcceptChanges();
                return changedDs;
            }
            catch (Exception)
            {
                // Exceptions propagate with their stack trace. AcceptChanges is then skipped, so
                // rows not yet sent keep their pending changes.
                throw;
            }
        }

    }
}
