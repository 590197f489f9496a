using System ;
using System.Diagnostics ;
using System.Globalization ;
using System.IO ;
using System.Collections.Generic ;
using System.Timers ;
using System.Text ;
using System.Runtime.CompilerServices ;

namespace Norvedex.Common
{
	/// <summary>
	/// RolloverTraceListener is used to support Rollover.
	/// </summary>
    // Use log4net instead

    [System.Obsolete("Use the embedded log4net stuff - Go look at Norvedex.Common.Log")]

    //Remarks:
    //This class is to provide the functionality of periodically archiving the trace log file. 
    //Add an entry into the web.config <trace> section with type attribute as 
    //type="Norvedex.Common.RolloverTraceListener,Norvedex.Common".
    //
    //The following values are used to support rollover.
    //FileName: The name of the current trace file.
    //RetentionPeriod:- The maximum number of days to retain the archived trace logs. By default
    //the logs are retained indefinitely.
    public class RolloverTraceListener : TextWriterTraceListener
    {
        //The maximum number of recent messages kept in memory.  The queue is a verbatim write-through cache
        //of the last messages written, so that they can be retrieved with GetLogStack() to troubleshoot
        //an application that stops without any error message in the log.
        private const int QueueSize = 100;

        // used solely for implementing the periodic log-flushing mechanism;
        // the timer establishes the maximum amount of time which will go
        // by before a flush takes place.
        private Timer _timer;
                 
        // to support the log rollover mechanism
        private DateTime _lastRoll;

        // for storing the filename for the archive mechanism, so we know where to store the files
        private string _fileName;

        /// <summary>
        /// Virtual so the synchronized wrapper can report the wrapped listener's path. The
        /// wrapper's own _fileName is never set.
        /// </summary>
        public virtual string FileName
        {
            get { return _fileName; }
        }

        /// <summary>
        /// Constructor(filename) will call the default constructor of the base class which appends to the trace file
        /// default rotation period will be unlimited
        /// </summary>
        /// <param name="fileName">The name of the file</param>
        public RolloverTraceListener(string fileName)
            : this(fileName, int.MaxValue)
        {
        }

         // by default we start with no archive cleanup
        private int _retentionPeriod = int.MaxValue;

        // for use in synchronizing access to the stack
        private object _lock = new object();

        // to create the message cache on-demand (verbatim write-through cache)
        private Queue<string> _messages = new Queue<string>();

        /// <summary>
        /// Constructor(filename, retentionPeriod) appends to the trace file and removes archives older than the retention period.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="retentionPeriod">The retention period.</param>
        public RolloverTraceListener( string fileName,
                                      int retentionPeriod )
            : base(fileName)
        {
            // The archive is later named after this date. The file open at startup is therefore
            // archived under the start day, even if it already held entries appended on earlier
            // days.
            _lastRoll = DateTime.Today;

            _fileName = fileName;
            _retentionPeriod = retentionPeriod;

            // System.Timers.Timer raises Elapsed on thread-pool threads, so OnTimer runs alongside
            // writers and relies on _lock.
            _timer = new Timer() ;
            // default 2000ms
            _timer.Interval = 2000; // two seconds between flushes
            _timer.Enabled = true;
            _timer.Elapsed += OnTimer;
        }

        /// <summary>
        /// RolloverTraceListener constructor
        /// </summary>
        public RolloverTraceListener() { }

        /// <summary>
        /// Synchronizes the specified original listener.
        /// </summary>
        /// <param name="originalListener">The original listener.</param>
        /// <returns></returns>
        public static RolloverTraceListener Synchronized( RolloverTraceListener originalListener )
        {
            if ( originalListener == null )
            {
                throw new ArgumentNullException( "originalListener" );
            }

            // An instance that is already wrapped is returned as is, so repeated calls do not nest
            // wrappers.
            if ( originalListener is SyncRolloverTraceListener )
            {
                return originalListener;
            }
            return new SyncRolloverTraceListener( originalListener );
        } //method Synchronized


        /// <summary>
        /// Writes the specified message and adds the messages to the stack.
        /// Messages will be retrieved from the Queue with GetLogStack().
        /// </summary>
        /// <param name="message">The message.</param>
        /// <remarks>
        /// We write directly to Writer in the base type, after checking whether the log has to roll over.
        /// Writes to the underlying stream are buffered in memory and not committed until the buffer is full
        /// or someone calls flush explicitly, which the timer does every two seconds.  We also keep a quick
        /// stack of the last 100 messages, which we can later retrieve and send to the log in the event of
        /// a blowup, because messages still in the buffer are lost when the application crashes.
        /// </remarks>
        public override void Write( string message )
        {
            try
            {
                // Rolling over first makes the first message of a new day land in the new file
                // rather than in the archive.
                CheckRollover();
                lock ( _lock ) { Writer.Write( message ); }

                // A message is queued only after the write returned. One whose write threw is
                // absent from GetLogStack.
                AddMessageToStack( message );
            }
            catch ( Exception ex )
            {
                Lib.EventLogDefaultWrite( "RolloverTraceListener write failed! \n\nMessages was: " + message
                    + " \n\nException was: " + ex.Message + "\n\n" + ex.StackTrace );
                // Rethrown after the event log entry so the caller still sees the failure. The
                // message is neither written nor queued.
                throw;
            }
        }

        /// <summary>
        /// Writes the specified message and adds ordinary logging messages to the log stack. Messages are stored as a stack
        /// and may be retrieved with the GetLogStack() function. 
        /// </summary>
        /// <param name="message">The message.</param>
        /// <remarks>
        /// See the notes on the Write overload.
        /// </remarks>
        public override void WriteLine( string message )
        {
            try
            {
                CheckRollover();
                lock ( _lock ) { Writer.WriteLine( message ); }

                AddMessageToStack( message );
            }
            catch ( Exception ex )
            {
                Lib.EventLogDefaultWrite( "RolloverTraceListener write failed! \n\nMessages was: " + message
                    + "  \n\nException was: " + ex.Message + "\n\n" + ex.StackTrace );
                throw;
            }
        }



        /// <summary>
        /// Adds the message to stack.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <remarks>
        /// we are storing messages in a fixed-size ( QueueSize const int so we can store all message text )
        /// "stack" (it's really a queue keeping track of the messages provided to the .Write and .WriteLine procedures
        /// to make trouble shooting blowups easier.</remarks>
        private void AddMessageToStack( string message )
        {
            lock ( _lock )
            {
                // Dropping the oldest message before enqueueing keeps the count at QueueSize at
                // most, so the 101st message evicts the first.
                if ( _messages.Count == QueueSize )
                {
                    _messages.Dequeue();
                }
                _messages.Enqueue( message );
            }
        }

        /// <summary>
        /// Gets the log stack.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// We use this to (more easily) pass the log messages to the error log in the event of
        /// a blowup, or to the email body and log messages in the email.
        /// </remarks>
        public virtual string GetLogStack()
        {
            // Messages come out oldest first, one per line, so text given to Write without a
            // newline still gets its own line here.
            StringBuilder sb = new StringBuilder();
            lock ( _lock )
            {
                foreach ( string s in _messages )
                {
                    sb.AppendLine( s );
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Raises the <see cref="E:Timer"/> event.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">The <see cref="System.Timers.ElapsedEventArgs"/> instance containing the event data.</param>
        protected void OnTimer( object source,
                                ElapsedEventArgs e )
        {
            // The same lock guards rollover, so a flush never runs while the file is closed and
            // being moved.
            lock ( _lock )
            {
                // Elapsed can be raised again on another thread while a slow flush is still
                // running. Disabling the timer stops those calls from queuing up behind the lock.
                _timer.Enabled = false; // shut off to avoid feedback-related recursion
                Flush();
                _timer.Enabled = true; // turn on again once the flush is done
            }
        }

        /// <summary>
        /// Checks if the log rollover is required (date changes.). Locks the process if required
        /// </summary>
        ///
        /// <remarks>
        /// We use the date as the trigger event because it's easy and it's much preferred
        /// over the idea of using a specific size limit, because then the logs would be all
        /// jumbled together and not in any order, and you couldn't find anything when you
        /// are looking for a log file.
        ///
        /// If we're not all the way to the next day, don't roll over because we aren't
        /// at that point yet.
        /// Lock this routine because it uses a lot of IO and we do not want to pile on with hammering
        /// the disk in the event of the trace listener being called by a lot of different
        /// threads at the same time.
        /// </remarks>
        private void CheckRollover()
        {
            string destinationFile;

            // Tested outside the lock, so ordinary writes pay no locking cost. The roll itself
            // happens under _lock.
            if ( _lastRoll.CompareTo( DateTime.Today ) != 0 )
            {
                lock ( _lock )
                {
                    _timer.Enabled = false; // stop the timer from firing during the rollover routine

                    // Close releases the file handle, which File.Move needs, and leaves Writer
                    // null until the finally block reopens it.
                    Close();
                    try
                    {
                        // Must come before anything else reads _lastRoll. It names the archive
                        // after the old date and then resets _lastRoll to today.
                        destinationFile = GenerateArchiveName();
                        // log the existence of the destination file whenever we do that because this is an interesting
                        // condition that we can use to identify a timezone problem or something like that, and it's
                        // good to know about that.  Also there can be permissions problems in that situation, so we
                        // log a failure to delete the file which is in the way.
                        if ( File.Exists( destinationFile ) )
                        {
							Lib.EventLogDefaultWrite("RolloverTraceListener is deleting existing log file '" + destinationFile + "' because this name is needed for the next rollover segment...");

                            try
                            {
                                File.Delete( destinationFile );
                            }
                            catch ( Exception ex )
                            {
                                Lib.EventLogDefaultWrite( "Unable to delete log file '" + destinationFile + "'. We'll skip the rollover and keep writing to the same trace file. Exception: " + ex.ToString() );
                            }
                        }

                        // This is still true only if the delete above failed. The move is then
                        // skipped, and the reopened file keeps collecting entries from both days.
                        if ( !File.Exists( destinationFile ) )
                        {
                            // we have to move the original file and then remove any archived logs over time; 
                            // we have to explicitly close the listener so we can move the file, because
                            // while we are still holding a file handle, we cannot move it.
                            File.Move( _fileName, destinationFile );
                        }


                        // Runs whether or not the move happened, so old archives are pruned on
                        // every day change.
                        RemoveArchives();
                    }
                    catch ( Exception ex )
                    {
						Lib.EventLogDefaultWrite("An unexpected error occurred during CheckRollover. Exception: " + ex.ToString());
                    }
                    finally
                    {
                        // whatever happened above, we reopen the trace file so the listener can keep writing.
                        Writer = new StreamWriter( _fileName, true );
                    }

                    // Reached only when reopening the writer succeeded.
                    _timer.Enabled = true; // turn the timer back on once the rollover operation completes
                }

            }

            // Reopens in append mode when Writer is null, for instance after Close was called from
            // outside. Existing content is kept.
            lock ( _lock )
            {
                if ( Writer == null )
                {
                    Writer = new StreamWriter( _fileName, true );
                }
            }
        }

        /// <summary>
        /// Generates the archivename for the log which is now not receiving log entries because the day has rolled over.
        /// Also updates the date of the last rollover to today.
        /// </summary>
        /// <returns>The absolute location of the archive name</returns>
        /// <remarks>
        /// Generates an archive name by appending the date of the last rollover to the source file name.
        /// In the statement:
        ///     string val = Path.GetFileNameWithoutExtension("c:\\trace.log");
        /// The val will be trace.
        /// </remarks>
        private string GenerateArchiveName()
        {
            // c:\logs\trace.log with _lastRoll 06/20/2008 gives c:\logs\trace_06202008.log.
            // MMddyyyy is the same pattern RemoveArchives parses, so the two must change together.
            string val = Path.Combine( Path.GetDirectoryName( _fileName ), // the destination folder for the log archive
                                       Path.GetFileNameWithoutExtension( _fileName ) + "_" + _lastRoll.ToString( "MMddyyyy" ) + Path.GetExtension( _fileName ) ); // the log file

            // _lastRoll is updated only here. If no messages arrive for several days, the next
            // archive carries the last roll date, not yesterday's, and covers all those days.
            _lastRoll = DateTime.Today;
            return val;
        }

        /// <summary>
        /// Remove archives which are older than the provided retention period.
        /// </summary>
        /// <remarks>
        /// It could become important to be able to tweak this routine
        /// based on the amount of log spew or space
        /// constraints for the system.
        /// </remarks>
        private void RemoveArchives()
        {
            // Both 0 and int.MaxValue mean archives are kept forever. The single-argument
            // constructor passes int.MaxValue.
            if ( _retentionPeriod == 0 ||
                 _retentionPeriod == Int32.MaxValue )
            {
                return;
            }

            // CheckRollover already holds _lock when it calls this. Monitor locks are re-entrant,
            // so this does not block.
            lock ( _lock )
            {
                string[] items;
                DateTime dt;

                string path = Path.GetDirectoryName( _fileName );

                // Lists the directory once for this count and again for the loop below.
                Lib.EventLogDefaultWrite( "Trace listener '" + _fileName +
                    "' is attempting to remove old log archives from " + path +
                    " with extention '" + Path.GetExtension( _fileName ) +
                    "' that are older than " + _retentionPeriod +
					" days (The GetFiles filter returned " + Directory.GetFiles(path, "*" + Path.GetExtension(_fileName)).Length + " total log files in this folder)"
                    );

                // passing in the folder plus the file extension (appended with an asterisk) lets the Directory object do
                // all the work by returning all the files which are in the folder indicated in the first parameter
                // and filtered by the second parameter.
                foreach ( string s in Directory.GetFiles( path,
                                                          "*" + Path.GetExtension( _fileName ) ) )
                {
                    // Only the last underscore-separated part is treated as the date, so base
                    // names with underscores still work: my_app_06202008 ends in 06202008. The
                    // live trace.log has no underscore and is never considered.
                    items = Path.GetFileNameWithoutExtension( s ).Split( '_' );

                    // we need two items (the base name and then the date part, separated by an underscore)
                    // when the files are properly stored.  We need both in order to make the comparison between the date
                    // in the file name and "now" (in the next statement).
                    if ( items.Length >= 2 )
                    {
                        // parse the date (raw file will be named foo.log, and the archived copies will be foo_06202008.log
                        // so therefore the Path.GetFileNameWithoutExtension will return either foo or foo_06202008.  We have to do an
                        // exact parse on the date so we can use it to create a TimeSpan later on 
                        if ( !DateTime.TryParseExact( items[ items.Length - 1 ],
                                                      "MMddyyyy",
                                                      null,
                                                      DateTimeStyles.None,
                                                      out dt ) )
                        {
                            // Skips files whose last part is not an MMddyyyy date. Any other file
                            // in the folder with the same extension and such a suffix is treated
                            // as an archive, whatever its base name.
                            continue;
                        }

                        // find the difference between today and the date of the archive
                        // and if it is greater than the retention period, delete the file
                        if ( DateTime.Now.Subtract( dt ).Days > _retentionPeriod )
                        {
							// Age is counted in whole days from the current time. With retention
							// 30, an archive dated 05/01 is deleted from 06/01 on (31 days), and
							// one exactly 30 days old is kept.
							Lib.EventLogDefaultWrite("Deleting log file " + s);
                            // A failed delete is logged, and the loop moves on to the next file.
                            try
                            {
								File.Delete(s);
                            }
                            catch(Exception ex)
                            {
								Lib.EventLogDefaultWrite("RolloverTraceListener could not delete archive file " + s + "! \r\n\r\nException was: " + ex.ToString());
                            }
                        }
                    }
                } // end foreach
            } // end lock
        }

        /// <summary>
        /// Provides synchronized access to any rollover functions
        /// </summary>
        [Serializable]
        internal sealed class SyncRolloverTraceListener : RolloverTraceListener
        {
            /// <summary>
            /// Every call is forwarded here. The wrapper's own writer, timer and message queue stay
            /// unused because it is built through the parameterless constructor.
            /// </summary>
            private RolloverTraceListener _out;

            /// <summary>
            /// Exposes the filename we monitor for writing out to the log file
            /// </summary>
            public override string FileName
            {
                get { return _out.FileName; }
            }

            internal SyncRolloverTraceListener( RolloverTraceListener t )
            {
                _out = t;
            }

            /// <summary>
            /// Closes this instance, synchronized with other access.
            /// </summary>
            [MethodImpl( MethodImplOptions.Synchronized )]
            public override void Close()
            {
                // MethodImplOptions.Synchronized locks on the wrapper instance, so all these
                // members are serialized against one another, in addition to the wrapped
                // listener's own _lock.
                _out.Close();
            }

            /// <summary>
            /// Flushes the pending writes in this instance, synchronized with other access
            /// </summary>
            [MethodImpl( MethodImplOptions.Synchronized )]
            public override void Flush()
            {
                _out.Flush();
            }

            /// <summary>
            /// Writes the specified value, synchronized with other access.
            /// </summary>
            /// <param name="value">The value.</param>
            [MethodImpl( MethodImplOptions.Synchronized )]
            public override void Write( Object value )
            {
                _out.Write( value );
            }

            /// <summary>
            /// Writes the specified value, synchronized with other access.
            /// </summary>
            /// <param name="value">The value.</param>
            [MethodImpl( MethodImplOptions.Synchronized )]
            public override void Write( string value )
            {
                _out.Write( value );
            }

            /// <summary>
            /// Writes the line, synchronized with other access.
            /// </summary>
            /// <param name="value">The value.</param>
            [MethodImpl( MethodImplOptions.Synchronized )]
            public override void WriteLine( Object value )
            {
                _out.WriteLine( value );
            }

            /// <summary>
            /// Writes the line, synchronized with other access.
            /// </summary>
            /// <param name="value">The value.</param>
            [MethodImpl( MethodImplOptions.Synchronized )]
            public override void WriteLine( string value )
            {
                _out.WriteLine( value );
            }

            /// <summary>
            /// Gets the log stack (a synchronized/threadsafe function to expose log file stack access)
            /// </summary>
            /// <returns></returns>
            [MethodImpl( MethodImplOptions.Synchronized )]
            public override string GetLogStack()
            {
                return _out.GetLogStack();
            }
        }
    }
}
