/*
 * Hands out integer IDs in batches from a named database sequence, so most calls are answered from
 * memory and only one call per batch goes to the database. IDSequence holds the sequence name, an
 * optional database name and the batch size. IDGenerator keeps its place in the current batch
 * under a lock and refills the batch from an Oracle sequence or a SQL Server stored procedure.
 */
using System;
using System.Data;
using Norvedex.Common;


namespace Norvedex.Common.Data
{
	[Serializable()]
    public class IDSequence
    {
        /// <summary>
        /// Only the (string, bool) constructor sets this. When it is true, the Oracle path uses the
        /// name without adding a SEQ_ prefix, though the name is still upper-cased.
        /// </summary>
        public bool ExactName
        {
            get { return _exactName; }
        }
	    private bool _exactName = false;

		public string Name
		{
			get{return _name;}
		}
		public string DatabaseName
		{
			get{return _databaseName;}
		}
		public int BatchSize
		{
			get{return _batchSize;}
			set{_batchSize = value;}
		}
		private string _name;
		private string _databaseName= "";
		private int _batchSize= 2;

		public IDSequence(Enum name)
		{
			_name = name.ToString();
		}

		public IDSequence(string name)
		{
			_name = name;
		}

        public IDSequence(string name, bool exactName)
        {
            _name = name;
            _exactName = exactName;
        }

		public IDSequence(string name, string databaseName)
		{
			_name = name;
			_databaseName = databaseName;
		}

		public IDSequence(string name, int batchSize)
		{
			_name = name;
			_batchSize = batchSize;
		}

		public IDSequence(string name, string databaseName, int batchSize)
		{
			_name = name;
			_databaseName = databaseName;
			_batchSize = batchSize;
		}
	}

    public class IDGenerator
    {
        private readonly DbInstance _db;
        private readonly DbParamFactory _dbParam;
        /// <summary>
        /// _nextValue and _leftInBatch make up the batch in memory. Both branches of GetNextID
        /// return _nextValue - 1, and _leftInBatch counts how many more calls can be answered
        /// before the next fetch.
        /// </summary>
        private int _nextValue;
        private int _leftInBatch;
        private IDSequence _sequence;
        private static IDGenerator _globalIdGen;

        /// <summary>
        /// The generator is created on first access, for the sequence "GLOBAL" on Db.Instance with
        /// the default batch size of 2.
        /// </summary>
        public static IDGenerator Global
        {
            get
            {
                if (_globalIdGen == null)
                {
                    _globalIdGen = new IDGenerator(new IDSequence("GLOBAL"));
                }
                return _globalIdGen;
            }
        }

	    public IDSequence Sequence
	    {
	        get { return _sequence; }
	    }

	    public IDGenerator(IDSequence sequence) : this (Db.Instance, sequence)
		{
		}

        public IDGenerator(DbInstance db, IDSequence sequence)
        {
            _db = db;
            _dbParam = new DbParamFactory(_db);
            _sequence = sequence;
        }

        /// <summary>
        /// Worked example with BatchSize 2: a fetch that returns 10 sets _nextValue to 9 and
        /// _leftInBatch to 1, so this call returns 8. The next call drops _leftInBatch to 0, raises
        /// _nextValue to 10 and returns 9. The call after that fetches again.
        /// </summary>
        public int GetNextID()
        {
            lock (this)
            {
                if (_leftInBatch > 0)
                {
                    _leftInBatch--;
                    _nextValue++;
                }
                else
                {
                    if (_db.IsOracle)
                    {
                        // Example: a sequence named "orders" becomes SEQ_ORDERS, while
                        // "seq_orders" is only upper-cased.
                        string sqlSeqName = _sequence.Name.ToUpper();

                        if (!(sqlSeqName.StartsWith("SEQ_")) && !_sequence.ExactName)
                            sqlSeqName = "SEQ_" + sqlSeqName;

                        _nextValue = _db.SelectInteger("select " + sqlSeqName + ".nextval from dual");
                    }
                    else
                    {
                        _nextValue = ReadNextGlobalIDFromSQLServer(null, _sequence);
                    }

                    _nextValue -= (_sequence.BatchSize - 1);
                    _leftInBatch = _sequence.BatchSize - 1;
                }

                Log.Debug("New ID generated: + " + (_nextValue-1));
                return _nextValue-1;
            }
        }


        /// <summary>
        /// Reads the next global id from SQL Server
        /// </summary>
        /// <param name="transaction">The transaction</param>
        /// <param name="sequence">The sequence</param>
        /// <returns>The new id</returns>
        protected virtual int ReadNextGlobalIDFromSQLServer(IDbTransaction transaction, IDSequence sequence)
        {
            // The transaction argument is not passed on. The procedure name is DatabaseName
            // followed by "..GetNextID", and the procedure's integer return value becomes the
            // fetched value.
            if (_db.IsOracle)
            {
                throw new DataException("This method does not support Oracle databases.");
            }

            DbParam returnValueParam = _dbParam.IntegerReturn("@RETURN_VALUE");

            _db.ExecuteStoredProcedure(null, (sequence.DatabaseName + "..GetNextID"),
                                      _dbParam.StringIn("@seqName", sequence.Name),
                                      _dbParam.IntegerIn("@incrementBy", sequence.BatchSize),
                                      returnValueParam);

            return (int)returnValueParam.Value;
        }
    }
}
