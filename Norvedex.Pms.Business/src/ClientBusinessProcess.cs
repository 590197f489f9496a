/*
 * Gives client code one static entry point to a BusinessProcess. Initialize either obtains it as a
 * .NET Remoting proxy over TCP or creates it in this process when no server name is given.
 * GetDiagnostics and DatabaseInfo return values cached by Initialize, and the other members
 * forward to that shared instance. Initialize must therefore run first; until then _bp is null and
 * the forwarding calls throw NullReferenceException. The FreeQuery overloads all end in the
 * three-argument form, which sends parameters to the server as entity-history XML, and
 * FreeScalarQuery builds on that form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Data;

using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Common.Data;

using Norvedex.Pms;

namespace Norvedex.Pms.Business
{
    public class ClientBusinessProcess
    {
        #region Fields

        /// <summary>
        /// Resolved once by reflection to the declaring type's name, and pushed as the log context
        /// around every free query.
        /// </summary>
        static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Filled once by Initialize from the server, so the DatabaseInfo property costs no further
        /// round trip.
        /// </summary>
        static DatabaseInfo _databaseInfo;

        /// <summary>
        /// Assigned only by Initialize: either a remoting proxy or a local instance. Every
        /// forwarding member uses it.
        /// </summary>
        static BusinessProcess _bp;

        public static BusinessProcess Server
        {
            get { return ClientBusinessProcess._bp; }
        }

        public static ServerStreamConnection CreateServerStreamConnection()
        {
            return _bp.CreateServerStreamConnection();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Stays empty until Initialize records which mode it chose.
        /// </summary>
        static string _diagnosticMessage = "";


        public static void Initialize(string serverName, int portNumber)
        {
            if (!Str.IsEmpty(serverName))
            {
                _bp = (BusinessProcess)Activator.GetObject(
                            typeof(BusinessProcess),
                            "tcp://" + serverName + ":" + portNumber + "/" + typeof(BusinessProcess).Name + ".rem");


                _diagnosticMessage =
                    "ClientBusinessProcess uses remote server " + serverName +
                    " (on port " + portNumber + ").";
            }
            else
            {
                // Without a server name, all business calls run in this process.
                _bp = new BusinessProcess();

                _diagnosticMessage = "ClientBusinessProcess uses local BusinessProcess.";
            }

            Log.Info("ClientBusinessProcess is initialized. " + _diagnosticMessage);

            // This runs after _bp is assigned and the mode is logged. It is the first real call on
            // the instance, and it fails here if a remote server cannot be reached.
            _databaseInfo = _bp.GetDatabaseInfo();
        }

        #endregion

        #region Delegations

        public static DatabaseInfo DatabaseInfo
        {
            get { return _databaseInfo; }
        }

        public static InitProcess CreateInitProcess()
        {
            return ClientBusinessProcess.Server.CreateInitProcess();
        }

        public static OutOfServiceManager CreateOutOfServiceManager(StateToken token, DateTime start, DateTime end)
        {
            return ClientBusinessProcess.Server.CreateOutOfServiceManager(token, start, end);
        }

        public static string GetDiagnostics()
        {
            return _diagnosticMessage;
        }

        public static void ResetServerSession()
        {
            ClientBusinessProcess.Server.ResetServerSession();
        }

        /// <summary>
        /// Runs the three-argument FreeQuery with no timeout and returns the single cell. Any row
        /// count other than exactly one, zero included, throws InvalidScalarQueryResultException,
        /// and so does any column count other than one.
        /// </summary>
        public static object FreeScalarQuery(string sql, params DbParam[] parameters)
        {
            DataTable dt = FreeQuery(sql, null, parameters);

            if (dt.Rows.Count != 1)
            {
                throw new InvalidScalarQueryResultException("Scalar query returned more than one rows: '{0}'", sql);
            }

            if (dt.Columns.Count != 1)
            {
                throw new InvalidScalarQueryResultException("Scalar query returned more than one columns: '{0}'", sql);
            }

            return dt.Rows[0][0];
        }

        /// <summary>
        /// Executes a custom SQL query. No transaction is used.
        /// </summary>
        /// <param name="sql">SQL query with @ characters prefixing the parameters.</param>
        /// <returns>Returned DataTable - could be null if no rows were selected.</returns>
        public static DataTable FreeQuery(string sql, DbParamCollection parameters)
        {
            // Converts the collection to an array and passes a null timeout.
            return FreeQuery(sql, null, parameters.ToArray());
        }

        /// <summary>
        /// Executes a custom SQL query. No transaction is used.
        /// </summary>
        /// <param name="sql">SQL query with @ characters prefixing the parameters.</param>
        /// <returns>Returned DataTable - could be null if no rows were selected.</returns>
        public static DataTable FreeQuery(string sql)
        {
            return FreeQuery(sql, null, null);
        }

        /// <summary>
        /// Executes a custom SQL query. No transaction is used.
        /// </summary>
        /// <param name="sql">SQL query with @ characters prefixing the parameters.</param>
        /// <param name="parameters">Collection of parameters.</param>
        /// <returns>Returned DataTable - could be null if no rows were selected.</returns>
        public static DataTable FreeQuery(string sql, int? timeout, params DbParam[] parameters)
        {
            // The context from Log.PushContext is disposed when the block ends, even if the server
            // call throws.
            using (Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name))
            {
                string entityHistoryXml = null;
                ArrayList dbParams = null;

                // Conversion happens only when parameters exist. With none, both the XML and the
                // logged parameter list stay null.
                if (parameters != null && parameters.Length > 0)
                {
                    // The server receives the parameters only in this XML form. The
                    // provider-specific objects collected below are used only for the log line.
                    entityHistoryXml = PmsBusinessBase<BusinessBase>.CreateEntityHistoryXml(parameters, false);
                    dbParams = new ArrayList();
                    foreach (DbParam param in parameters)
                        dbParams.Add(param.DbSpecificParameter);

                }

                // The SQL and the provider parameters are handed to Db.EmbedParametersIntoSQL only
                // to build the logged text. The query that is sent is the original sql string.
                Log.Info("ClientBusinessProcess requested to execute free query: " + Db.EmbedParametersIntoSQL(sql, dbParams));

                // A null timeout is what the one- and two-argument overloads pass.
                return Server.FreeQuery(sql, timeout, entityHistoryXml);
            }
        }

        public static List<AvailableRoom> AvailabilitySearch(AvailabilitySearchParams parameters)
        {
            // The server also reports a total result count, which is discarded here; callers get
            // only the list.
            int totalResults;

            return Server.AvailabilitySearch(parameters, out totalResults);
        }

        #endregion

        #region Rate

        public static void RevertRatesForWeekendChange(StateToken token, DaysInWeek oldWeekend, DaysInWeek newWeekend)
        {
            Server.RevertRatesForWeekendChange(token, oldWeekend, newWeekend);
        }

        #endregion

        /// <summary>
        /// Both timing members forward the message to the server instance. In remote mode that
        /// instance lives in the server process, not in this one.
        /// </summary>
        public static void ResetSqlExecutionTime(string message)
        {
            Server.ResetSqlExecutionTime(message);
        }
        public static void LogTotalSqlExecutionTime(string message)
        {
            Server.LogTotalSqlExecutionTime(message);
        }
    }
}
