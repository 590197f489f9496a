/*
 * Hands out double IDs. The integer part is a sequence number reserved in batches through the
 * GetNextID stored procedure on SQL Server, and the fractional digits are the client ID; the whole
 * value is negated when the generator's direction is false. Generators are cached per sequence
 * name and client ID, so repeated Get calls share one instance and its reserved batch. Initialize
 * sets the direction that new generators take and replaces the cache, so only generators created
 * afterwards pick it up. The static Combine, GetClientID and GetEntityID helpers build and split
 * such IDs through their invariant-culture text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using Norvedex.Common;

using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class PmsIDGenerator : IDGeneratorBase<double>
    {
        /// <summary>
        /// Keyed by the sequence name followed by the client ID. Reads and writes happen under a
        /// lock on the dictionary itself.
        /// </summary>
        static Dictionary<string, PmsIDGenerator> _genCache = new Dictionary<string, PmsIDGenerator>();
        /// <summary>
        /// A single lock shared by every generator instance, so all batch handouts in the process
        /// run one at a time.
        /// </summary>
        static object _lock = new object();
        static bool _defaultGeneratorDirection = true;

        public static bool GenerationDirection
        {
            get { return _defaultGeneratorDirection; }
        }

        public static void Initialize(bool defaultGeneratorDirection)
        {
            Log.Info("Reinitializing all ID generators.");
            _defaultGeneratorDirection = defaultGeneratorDirection;
            _genCache = new Dictionary<string, PmsIDGenerator>();
        }

        bool _positive;
        int _clientID;

        int _nextValue;
        int _leftInBatch;
        int _startValue;

        PmsIDGenerator(IDSequence sequence)
            : this(sequence, 0, 100)
        {
        }

        PmsIDGenerator(IDSequence sequence, int clientID, int startValue)
            : base(sequence)
        {
            // The direction is copied from the static default when the generator is created, and a
            // later Initialize does not change generators that already exist.
            _positive = _defaultGeneratorDirection;
            _clientID = clientID;
            _startValue = startValue;
        }

        /// <summary>
        /// Clears cached IDGenerators.  This forces all existing
        /// generators that are cached to be re-read from the database
        /// to obtain their info.  This can be used to "reset" the global
        /// generators if values in the database become invalid.
        /// </summary>
        public static void PurgeCachedGenerators()
        {
            lock (_genCache)
            {
                _genCache.Clear();
            }
        }

        public static PmsIDGenerator Get(IDSequence sequence, int clientID)
        {
            return Get(sequence.Name, clientID);
        }

        public static PmsIDGenerator Get(string sequenceName, int clientID)
        {
            // Defaults to a batch of two IDs per database call and a start value of 100.
            return Get(sequenceName, clientID, 2, 100);
        }

        public static PmsIDGenerator Get(string sequenceName, int clientID, int batchSize, int startValue)
        {
            string genKey = sequenceName + clientID;

            lock (_genCache)
            {
                // batchSize and startValue only count when no generator exists yet for this key; a
                // cached one is returned with its original settings.
                if (!_genCache.ContainsKey(genKey))
                {
                    IDSequence sequence = new IDSequence(sequenceName, batchSize);
                    _genCache.Add(genKey, new PmsIDGenerator(sequence, clientID, startValue));
                }

                return _genCache[genKey];
            }
        }

        public static PmsIDGenerator GetWithAlternativeDirection(string sequenceName, int clientID, int batchSize, int startValue, bool generationDirection)
        {
            string genKey = sequenceName + clientID;

            lock (_genCache)
            {
                if (!_genCache.ContainsKey(genKey))
                {
                    IDSequence sequence = new IDSequence(sequenceName, batchSize);
                    PmsIDGenerator generator = new PmsIDGenerator(sequence, clientID, startValue);
                    // The given direction also applies only on creation. If the key is already
                    // cached, the existing generator keeps its own direction.
                    generator._positive = generationDirection;

                    _genCache.Add(genKey, generator);
                }

                return _genCache[genKey];
            }
        }

        public override double GetNextID()
        {
            return Combine(GetNextIntegerID());
        }

        public int GetNextIntegerID()
        {
            lock (_lock)
            {
                // Serves IDs from the reserved batch while any are left, with no database call.
                if (_leftInBatch > 0)
                {
                    _leftInBatch--;

                    _nextValue++;
                    return _nextValue - 1;
                }

                if (Db.IsOracle)
                {
                    throw new DataException("Oracle is not supported by the PMS.");
                }

                // Trace with BatchSize 2 and the procedure returning 11: _nextValue becomes 10,
                // _leftInBatch becomes 1, and 9 is returned. The next call returns 10 from the
                // batch, and the call after that reads from the database again.
                _nextValue = ReadNextGlobalIDFromSQLServer(Sequence);

                _nextValue = _nextValue - Sequence.BatchSize + 1;
                _leftInBatch = Sequence.BatchSize - 1;

                return _nextValue - 1;
            }
        }

        // uses the "generic" stored procedure 'GetNextID'
        protected int ReadNextGlobalIDFromSQLServer(IDSequence sequence)
        {
            if (Db.IsOracle)
            {
                throw new DataException("This method does not support Oracle databases.");
            }

            List<DbParam> pl = new List<DbParam>();

            pl.Add(DbParam.StringIn("@seqName", sequence.Name));
            pl.Add(DbParam.IntegerIn("@incrementBy", sequence.BatchSize));
            pl.Add(DbParam.IntegerIn("@clientID", _clientID));
            pl.Add(DbParam.IntegerIn("@startvalue", _startValue));

            DbParam ret = DbParam.IntegerReturn("@RETURN_VALUE");
            pl.Add(ret);

            // The procedure is addressed as database..GetNextID, so it runs in the sequence's own
            // database. Its integer return value is the result.
            Db.ExecuteStoredProcedure(null, sequence.DatabaseName + "..GetNextID", pl.ToArray());

            return (int)ret.Value;
        }

        /// <summary>
        /// Builds the double from text. The client ID becomes the fractional digits, so client 10
        /// and client 1 both give x.1. The text is parsed with the invariant culture.
        /// </summary>
        double Combine(int decPart)
        {
            double val = double.Parse(decPart + "." + _clientID, CultureInfo.InvariantCulture);

            if (!_positive)
            {
                val = val * -1;
            }

            Log.Debug("New ID generated: " + val);

            return val;
        }

        /// <summary>
        /// Static variant that adds no sign: entityId is the integer part and portalAccountId gives
        /// the fractional digits, so Combine(7, 42) gives 42.7.
        /// </summary>
        public static double Combine(int portalAccountId, int entityId)
        {
            return double.Parse(entityId + "." + portalAccountId, CultureInfo.InvariantCulture);
        }

        public static int GetClientID(double id)
        {
            // Works on the invariant text of the ID. For 42.7 the digits after the dot give 7, a
            // whole number such as 42 gives 0, and -42.7 also gives 7.
            string s = id.ToString(CultureInfo.InvariantCulture);

            int dotIndex = s.IndexOf(".");

            if (dotIndex < 0)
            {
                return 0;
            }

            s = s.Substring(dotIndex + 1, s.Length - dotIndex - 1);

            return int.Parse(s);
        }

        public static int GetEntityID(double id)
        {
            // Takes the text before the dot and keeps any minus sign, so 42.7 gives 42, -42.7
            // gives -42, and 42 gives 42.
            string s = id.ToString(CultureInfo.InvariantCulture);

            int dotIndex = s.IndexOf(".");

            if (dotIndex < 0)
            {
                return int.Parse(s);
            }

            s = Str.Left(s, dotIndex);

            return int.Parse(s);
        }
    }
}
