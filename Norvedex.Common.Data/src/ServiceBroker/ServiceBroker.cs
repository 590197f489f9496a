namespace Norvedex.Common.Data.ServiceBroker
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;

    public class ServiceBroker
    {
        /// <summary>
        /// Names are spliced into statement text, so each must match this pattern first: only word
        /// characters, '.', ',' and space. Brackets, quotes and semicolons are rejected.
        /// </summary>
        private static Regex ValidNameRegex = new Regex(@"^[\w\d., ]+$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Create a new Service Broker queue with the specified name. 
        /// </summary>
        [Obsolete("Use CreateQueue(DbInstance, string, bool) instead.")]
        public static void CreateQueue(string queueName, bool withRetention)
        {
            ServiceBroker.CreateQueue(Db.Instance, queueName, withRetention);
        }

        /// <summary>
        /// Create a new Service Broker queue with the specified name. 
        /// </summary>
        /// <param name="inDb">
        /// Create the queue in this database.
        /// </param>
        public static void CreateQueue(DbInstance inDb, string queueName, bool withRetention)
        {
            // The pattern requires at least one character. A name failing either check throws
            // before any SQL is sent.
            if (Str.IsEmpty(queueName) || !ServiceBroker.IsValidSqlName(queueName))
            {
                throw new ArgumentException("queueName");
            }
            // The bracketed name may contain spaces or dots. Retention true becomes "ON" and false
            // becomes "OFF".
            inDb.Run(String.Format("CREATE Queue [{0}] WITH Retention = {1}", queueName, ServiceBroker.ToSqlBoolString(withRetention)));
        }

        /// <summary>
        /// Create a new Service Broker message type with the specified name.
        /// </summary>
        [Obsolete("Use CreateMessageType(DbInstance, string, MessageTypeValidation) instead.")]
        public static void CreateMessageType(string messageTypeName, MessageTypeValidation validation)
        {
            ServiceBroker.CreateMessageType(Db.Instance, messageTypeName, validation);
        }

        /// <summary>
        /// Create a new Service Broker message type with the specified name.
        /// </summary>
        /// <param name="inDb">
        /// Create the message type in this database.
        /// </param>
        public static void CreateMessageType(DbInstance inDb, string messageTypeName, MessageTypeValidation validation)
        {
            if (Str.IsEmpty(messageTypeName) || !ServiceBroker.IsValidSqlName(messageTypeName))
            {
                throw new ArgumentException("messageTypeName");
            }
            // The enum is written by its member name, so MessageTypeValidation member names must
            // read as the SQL validation keywords.
            inDb.Run(String.Format("CREATE Message Type [{0}] Validation = {1}", messageTypeName, validation));
        }

        /// <summary>
        /// Create a new Service Broker contract with the message in the contract.
        /// </summary>
        [Obsolete("Use CreateContract(DbInstance, string, ContractMessage) instead.")]
        public static void CreateContract(string contractName, ContractMessage messageInContract)
        {
            ServiceBroker.CreateContract(Db.Instance, contractName, messageInContract);
        }

        /// <summary>
        /// Create a new Service Broker contract with the message in the contract.
        /// </summary>
        /// <param name="inDb">
        /// Create the contract in this database instance.
        /// </param>
        public static void CreateContract(DbInstance inDb, string contractName, ContractMessage messageInContract)
        {
            // Wraps the single message so the array overload does all checks and statement
            // building.
            ServiceBroker.CreateContract(inDb, contractName, new ContractMessage[] { messageInContract });
        }

        /// <summary>
        /// Create a new Service Broker contract with the messages in the contract.
        /// </summary>
        [Obsolete("Use CreateContract(DbInstance, string, ContractMessage[]) instead.")]
        public static void CreateContract(string contractName, ContractMessage[] messagesInContract)
        {
            ServiceBroker.CreateContract(Db.Instance, contractName, messagesInContract);
        }

        /// <summary>
        /// Create a new Service Broker contract with the messages in the contract.
        /// </summary>
        /// <param name="inDb">
        /// Create the contract in this database.
        /// </param>
        public static void CreateContract(DbInstance inDb, string contractName, ContractMessage[] messagesInContract)
        {
            if (Str.IsEmpty(contractName) || !ServiceBroker.IsValidSqlName(contractName))
            {
                throw new ArgumentException("contractName");
            }
            // A contract needs at least one message, so a null or empty array is rejected.
            if ((messagesInContract == null) || (messagesInContract.Length <= 0))
            {
                throw new ArgumentException("messagesInContract");
            }

            // The statement runs only after every message type name has passed, so one bad name
            // leaves nothing created.
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("CREATE CONTRACT [{0}] (", contractName);
            foreach (ContractMessage message in messagesInContract)
            {
                if (Str.IsEmpty(message.MessageTypeName) || !ServiceBroker.IsValidSqlName(message.MessageTypeName))
                {
                    throw new ArgumentException("message.MessageTypeName");
                }
                // The comma is left out only for the entry that is the last array element. With
                // messages A then B, the text reads "[A] SENT BY s1,[B] SENT BY s2".
                builder.AppendFormat("[{0}] SENT BY {1}{3}{2}", new object[] { message.MessageTypeName, message.Source, (message == messagesInContract[messagesInContract.Length - 1]) ? "" : ",", message.SupportsDefault ? ", [DEFAULT] SENT BY " + message.Source : "" });
            }
            builder.Append(")");
            inDb.Run(builder.ToString());
        }

        /// <summary>
        /// Create a new Service Broker service with the specified queue, listening for the specified contracts.
        /// </summary>
        [Obsolete("Use CreateService(DbInstance, string, string, params string[]) instead.")]
        public static void CreateService(string serviceName, string queueName, params string[] contractNames)
        {
            ServiceBroker.CreateService(Db.Instance, serviceName, queueName, contractNames);
        }

        /// <summary>
        /// Create a new Service Broker service with the specified queue, listening for the specified contracts.
        /// </summary>
        /// <param name="inDb">
        /// Create the service in this database instance.
        /// </param>
        public static void CreateService(DbInstance inDb, string serviceName, string queueName, params string[] contractNames)
        {
            if (Str.IsEmpty(serviceName) || !ServiceBroker.IsValidSqlName(serviceName))
            {
                throw new ArgumentException("serviceName");
            }
            if (Str.IsEmpty(queueName) || !ServiceBroker.IsValidSqlName(queueName))
            {
                throw new ArgumentException("queueName");
            }

            // With no contracts this stays null, and String.Format renders null as an empty
            // string. The service is then created with no contract list.
            string contracts = null;
            if ((contractNames != null) && (contractNames.Length > 0))
            {
                for (int i = 0; i < contractNames.Length; i++)
                {
                    if (Str.IsEmpty(contractNames[i]) || !ServiceBroker.IsValidSqlName(contractNames[i]))
                    {
                        throw new ArgumentException(String.Format("contractNames[{0}]", i));
                    }
                    // Names are joined with ", ". For example, ["A", "B"] becomes "(A, B)".
                    contracts += contractNames[i];
                    if (i < contractNames.Length - 1)
                    {
                        contracts += ", ";
                    }
                }
                contracts = String.Format("({0})", contracts);
            }
            inDb.Run(String.Format("CREATE SERVICE [{0}] ON QUEUE {1} {2}", serviceName, queueName, contracts));
        }

        public static List<string> GetQueueNames(DbInstance inDb)
        {
            if (inDb == null)
            {
                throw new ArgumentNullException("inDb", "Must provide a DbInstance.");
            }

            List<string> names = new List<string>();

            // The log context holds the method name until this block ends.
            using (Log.PushContext(MethodBase.GetCurrentMethod().Name))
            {
                // Failures here are logged and swallowed, so the caller receives whatever names
                // were read, possibly none. GetQueueStatusList rethrows instead.
                try
                {
                    // is_ms_shipped = 0 leaves out the queues that ship with SQL Server.
                    using (IDataReader reader = inDb.ExecuteReader("SELECT Name FROM sys.service_queues where is_ms_shipped = 0"))
                    {
                        // A null reader yields an empty list rather than an error.
                        if (reader != null)
                        {
                            while (reader.Read())
                            {
                                names.Add(reader.GetString(0));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat(ex,
                        "{0} while attempting to get list of service broker queue names.",
                        ex.GetType().Name);
                }
            }
            
            return names;
        }

        public static List<QueueStatus> GetQueueStatusList(DbInstance inDb)
        {
            if (inDb == null)
            {
                throw new ArgumentNullException("inDb", "Must provide a DbInstance");
            }

            List<QueueStatus> statusItems = new List<QueueStatus>();

            using (Log.PushContext(MethodBase.GetCurrentMethod().Name))
            {
                try
                {
                    // Sums the rows of each queue's child objects on index 1, grouped by queue
                    // name. SUM over the bigint rows column yields bigint, which matches GetInt64.
                    using (IDataReader reader = inDb.ExecuteReader(
                        "select q.name as QueueName, sum(p.rows) as MessageCount from sys.objects as o join sys.partitions as p on p.object_id = o.object_id join sys.objects as q on o.parent_object_id = q.object_id where p.index_id = 1 group by q.name"))
                    {
                        if (reader != null)
                        {
                            while (reader.Read())
                            {
                                statusItems.Add(new QueueStatus(reader.GetString(0), reader.GetInt64(1)));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat(ex,
                        "{0} while attempting to get list of service broker queue status items. Exception message: {1}",
                        ex.GetType().Name,
                        ex.Message);
                    // A bare throw keeps the original stack trace after logging.
                    throw;
                }
            }

            return statusItems;
        }

        private static bool IsValidSqlName(string objectName)
        {
            // Callers check for empty first, because Match throws on a null string.
            return ServiceBroker.ValidNameRegex.Match(objectName).Success;
        }

        private static string ToSqlBoolString(bool param)
        {
            return param ? "ON" : "OFF";
        }
    }
}
