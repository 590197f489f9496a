using System;
using System.Collections.Generic;
using System.Text;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Core;

namespace Norvedex.Common.Logging
{
	/// <summary>
	/// Keeps the latest Capacity rendered log messages in memory for display.
	/// </summary>
	public class RecentMessageAppender : AppenderSkeleton
	{
        public const int Capacity = 100;
		private Queue<string> _queue = new Queue<string>(Capacity);
        /// <summary>
        /// Static, so one lock guards every instance's queue.
        /// </summary>
        private static object _lock = new Object();

		public RecentMessageAppender(string name)
		{
			Name = name;

			// setup a static layout
            PatternLayout pl = new PatternLayout();
            pl.ConversionPattern = "[%thread:%level] %date{HH:mm:ss,fff} %message%newline";
            // The layout must be activated after its pattern is set, before it renders any event.
            pl.ActivateOptions();
			Layout = pl;
            ActivateOptions();
        }

		protected override void Append(LoggingEvent loggingEvent)
		{
			try
			{
				lock (_lock) 
				{
					// When full, the oldest message is dropped; the 101st message evicts the
					// first.
					if (_queue.Count == Capacity)
					{
						_queue.Dequeue();
					}
					_queue.Enqueue(RenderLoggingEvent(loggingEvent));
				}
			}
			catch(Exception ex)
			{
				// Failures go to log4net's error handler rather than back into the logging call.
				ErrorHandler.Error("Problem appending to RecentMessageAppender", ex);
			}
		}

        /// <summary>
        /// Gets the number of messages in the queue.
        /// </summary>
        public int Count 
		{ 
			get 
			{ 
				int result;
				lock (_lock) 
				{ 
					result = _queue.Count; 
				} 
				return result;
			}
		}

        /// <summary>
        /// Clears the queue.
        /// </summary>
        public void Clear()
        {
            try
            {
                lock (_lock)
                {
                    _queue.Clear();
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Error("problem clearing RecentMessageAppender", ex);
            }
        }

        /// <summary>
        /// Creates a single string using the System.Enivronment.NewLine character to seperate each log message.
        /// This method would typically be used to convert the in-memory queue of log messages to a string.
        /// </summary>        
		public override string ToString()                 {
			try {
				lock (_lock)  {
					if (_queue.Count == 0)  {
						return "No recent log messages.";
                    }
                    
                    StringBuilder sb = new StringBuilder();
                    
                    foreach (string message in _queue)  {
                        // The layout already ends messages with a newline. AppendLine is used only
                        // for messages without one, so no blank lines appear between entries.
                        if (message.EndsWith(Environment.NewLine))  {
                            sb.Append(message);
                        } else {
							sb.AppendLine(message);
						}
					}
					return sb.ToString();
				}
			} catch(Exception ex) {
				ErrorHandler.Error("Problem despooling recent messages from RecentMessageAppender", ex);
				// Returns text rather than throwing, so callers showing the log are never
				// interrupted.
				return "Unable to retrieve recent log messages.";
			}
		}
	}
}
