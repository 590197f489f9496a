/*
 * Turns an exception, or the server's last error when none is given, into a detailed text report
 * and decides what to do with it. ProcessUnhandledException builds the report with
 * GetDetailedErrorMessage and logs it. For web requests from non-employees, it quietly answers
 * some scanner, resource-handler and file-not-found cases. Everything else goes to
 * RegisterException, which writes the event log, counts the event through EventMonitor, throttles
 * developer email and can call the caller's IP-blocking delegate. ProcessCriticalException is the
 * last resort, reached when handling itself throws or the event count reaches the warning
 * threshold.
 */
using System;
using System.Net.Mail;
using System.Collections;
using System.Reflection;
using System.Diagnostics;
using System.Net.Mime;
using System.IO;
using System.Data.SqlClient;
using System.Web;
using System.Resources;
using System.Data.OleDb;
using System.ServiceProcess;

namespace Norvedex.Common {
    public static class ExceptionHandler {
		
        /// <summary>
        /// Resolves to the declaring type's name through reflection, so every log entry pushed
        /// under this context carries the class name without a hard-coded string.
        /// </summary>
        static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        public static void ProcessUnhandledException() {
            // The cast picks the (Exception, string, BlockingIPMethod) overload; with no exception
            // the handler falls back to the current request's last server error.
            ProcessUnhandledException(null, (string)null, null);
        }
        public static void ProcessUnhandledException(Exception ex) {
            ProcessUnhandledException(ex, (string)null, null);
        }
        public static void ProcessUnhandledException(string comment) {
            ProcessUnhandledException(null, comment, null);
        }
        /// <summary>
        /// The exception may be null, in which case the server's last error is used when a request
        /// is active; blockIP may be null and is then never called.
        /// </summary>
        public static void ProcessUnhandledException(Exception ex, string comment, BlockingIPMethod blockIP) {
            string briefMessage;

            using (Log.PushContext(LogContext)) { // taking care of try{} finally{} 

                // application-resource or application level exception
                try {
                    // Reading the last error is wrapped separately so that a failure here never
                    // stops the report below, which still runs with ex left null.
                    if (ex == null && HttpContext.Current != null)
                        ex = HttpContext.Current.Server.GetLastError();
                } 
                catch (Exception) { // ignore, original exception (see below) is more importatn
                }
                // Everything inside this try is guarded so that a failure while reporting is
                // escalated to ProcessCriticalException instead of escaping the handler.
                try {
                    // The detailed message goes to the log, the event log and email; briefMessage
                    // is produced but not used on this path.
                    string message = GetDetailedErrorMessage(ex, comment, out briefMessage);
                    Log.Error(message, ex);

                    string subject;
                    // Only a live request gets the filtering below; without one, the subject names
                    // the executing assembly and the report goes straight to RegisterException.
                    if (HttpContext.Current != null && HttpContext.Current.Request != null) {
                        // catch ScanAlert crawlers before emailing 
                        bool isRobot = Lib.CheckIfClientIsSpider(HttpContext.Current.Request);
                        // Requests that the Lib employee check recognises skip all filtering, so
                        // every error they cause is registered and can be emailed.
                        if (!Lib.CheckIfClientIsEvdaRiaEmployee(HttpContext.Current.Request)) {
                            Log.Debug("ExceptionHandler: Not employee");

                            // A user agent containing this scanner host string gets a 400 reply
                            // and an event-log entry only; returning here skips RegisterException,
                            // so no email is sent and no event is counted.
                            if (HttpContext.Current.Request.UserAgent != null && HttpContext.Current.Request.UserAgent.IndexOf("www.scanalert.com") > -1) {
                                Log.Debug("ExceptionHandler: ScanAlert spider");
                                Lib.EventLogWriteInfo(message);
                                HttpContext.Current.Response.StatusCode = 400; // Bad request
                                HttpContext.Current.ApplicationInstance.CompleteRequest();
                                return;
                            }

                            // skip handling of WebResource.axd - crashes when resource is missing
                            if (HttpContext.Current.Request.Url != null) {
                                // Errors raised on the WebResource.axd or ScriptResource.axd
                                // handlers are written to the event log and otherwise dropped,
                                // with no status change and no email.
                                if (HttpContext.Current.Request.Url.AbsolutePath.IndexOf("WebResource.axd") > -1 || HttpContext.Current.Request.Url.AbsolutePath.IndexOf("ScriptResource.axd") > -1) {
                                    Log.Debug("ExceptionHandler: skipping WebResource.axd crash");
                                    Lib.EventLogWriteInfo(message);
                                    return;
                                }
                            }
                            // Matches by substring on each full type name in the inner-exception
                            // chain. The third check also needs the message text in the exception
                            // report.
                            if (FindExceptionInStack(ex, "System.IO.FileNotFoundException") || FindExceptionInStack(ex, "InvalidUrlFormatException") ||
                                (FindExceptionInStack(ex, "System.Web.HttpException") && ex.ToString().Contains("File does not exist."))) {
                                // A non-robot file-not-found request that has no %20 in its URL
                                // falls out of this block and is registered and emailed like any
                                // other error.
                                Log.Debug("ExceptionHandler: File not found");
                                // Some agents add %20 to URL when extracting the link
                                if (HttpContext.Current.Request.Url.AbsoluteUri.IndexOf("%20") > 0) {
                                    Log.Debug("ExceptionHandler: Fixing space in URL");
                                    string fixedUrl = HttpContext.Current.Request.Url.ToString().Replace("%20", "").Replace(" ", "");
                                    HttpContext.Current.Response.Redirect(fixedUrl, false);
                                    return;
                                } else {
                                    string agent = HttpContext.Current.Request.UserAgent;
                                    Log.DebugFormat("ExceptionHandler: Agent: {0}", agent);
                                    // Robots detected by Lib.CheckIfClientIsSpider get a 404 and
                                    // the request is completed early, so the normal error page and
                                    // RegisterException are skipped.
                                    if (isRobot) {
                                        Log.Debug("ExceptionHandler: Spider");
                                        // These are silent 404 where we only log the message
                                        Lib.EventLogWriteInfo(message);
                                        HttpContext.Current.Response.StatusCode = 404;
                                        HttpContext.Current.ApplicationInstance.CompleteRequest();
                                        return;
                                    }
                                }
                            }
                        }
                        // The request path, not the full URL, goes into the email subject; the
                        // full URL is already in the report body.
                        subject = string.Format("Exception on {0} in {1}", Environment.MachineName, HttpContext.Current.Request.Path);
                    }
                    else {
                        subject = string.Format("Exception on {0} in {1}", Environment.MachineName, Assembly.GetExecutingAssembly().FullName);
                    }
                    // HttpContext.Current is handed on so that RegisterException can call blockIP
                    // against this request.
                    RegisterException(message, subject, HttpContext.Current, blockIP);
                }
                catch (Exception newExcp) {
                    // The app has a serious problem. Log it here if possible.
                    Log.Error("ProcessUnhandledException: Unexpected exception");
                    // Written before escalating, so the nested failure is in the log even if
                    // ProcessCriticalException is disabled or itself fails.
                    Log.Error("ProcessUnhandledException: " + newExcp);
                    ProcessCriticalException(newExcp);
                }

            }
        }
        public static void ProcessCriticalException() {
            ProcessCriticalException(null);
        }
        /// <summary>
        /// Does nothing unless CommonSettings.CriticalEventsEnabled is true. The fatal log entry
        /// uses the one-line brief message, while email and event log get the full report; each of
        /// these two sends is in its own empty catch, so a failed email still reaches the event
        /// log.
        /// </summary>
        public static void ProcessCriticalException(Exception ex) {
            if (CommonSettings.CriticalEventsEnabled) {
                string briefMessage;
                string errorMessage = GetDetailedErrorMessage(ex, null, out briefMessage);
                // Unlike ordinary reports, the subject names only the machine, not the page or
                // assembly.
                string errorSubject = string.Format("A CRITICAL ERROR has occurred on {0}", System.Environment.MachineName);

                using (Log.PushContext(LogContext)) { // taking care of try{} finally{} 
                    Log.Fatal(briefMessage, ex);
                }
                // Attempt to end notify authors
                try {
                    Lib.NotifyDevelopers(errorMessage, errorSubject);
                }
                catch { // never crash inside of exception handler
                }
                // If everything fails, just append messages to EventLog
                try {
                    Lib.EventLogWriteError(errorMessage, CommonSettings.CriticalEventLogName, CommonSettings.CriticalEventSource);

                }
                catch { // never crash inside of exception handler
                }
            }
        }

        /// <summary>
        /// Without a context, blockIP is never called even if the message is registered.
        /// </summary>
        public static void RegisterException(string errorMessage, string emailSubject) {
            RegisterException(errorMessage, emailSubject, null, null);
        }
        /// <summary>
        /// Every non-empty message goes to the event log. Only non-robot requests are counted by
        /// EventMonitor and may be emailed, and the blocking delegate runs whenever both a context
        /// and a delegate are given, robot or not.
        /// </summary>
        public static void RegisterException(string errorMessage, string emailSubject, HttpContext context, BlockingIPMethod blockIP) {
            // Empty messages return at once, so neither the event log, the event counter nor
            // blockIP is touched.
            if (Str.IsEmpty(errorMessage))
                return;
            Lib.EventLogWriteError(errorMessage);
            bool isRobot = false;
            if (HttpContext.Current != null)
                isRobot = Lib.CheckIfClientIsSpider(HttpContext.Current.Request);
            if (!isRobot) {
                bool thresholdYellow; // marks EventName in warning 
                double reqsPerSecond; // on which speed the events are lined up - reqs in second
                int cnt;  // total count during lifetime assocoated with EventName
                // All exceptions share one global event name, so the rate and count below cover
                // every registered error in the process, not just this type.
                EventMonitor.RegisterEvent(ExceptionEvent.Global.ToString() /*EventName*/,
                    out thresholdYellow,
                    out reqsPerSecond,
                    out cnt);
                // On the warning flag a critical report is raised as well, but this report's email
                // decision below still goes ahead.
                if (thresholdYellow) {
                    Log.Error("Throwing critical exception due to event overflow");
                    ProcessCriticalException(new Exceptions(errorMessage));
                }

                if (!isRobot) {
                    bool canSendEmail = false;
                    // Below one event per minute (1/60 per second) every error is emailed; at or
                    // above that rate only every tenth count sends, for example cnt 20 sends and
                    // cnt 21 does not.
                    if (reqsPerSecond < 1.0 / 60) {
                        canSendEmail = true;
                    }
                    else if (reqsPerSecond >= 1.0 / 60 && cnt % 10 == 0) {
                        canSendEmail = true;
                    }
                    if (canSendEmail) {
                        Log.Warn("ExceptionHandler: Sending email");
                        Lib.NotifyDevelopers(errorMessage, emailSubject);
                    }
                }
            }
            // A context without a Request is skipped, so blockIP always receives a non-null
            // request.
            if (context != null && context.Request != null) {
                if (blockIP != null)
                    blockIP(context.Request);  // blocked
            }
            // Pushes any buffered trace output out before the request carries on.
            Trace.Flush();
        }
        /// <summary>
        /// Builds the report in a fixed order: machine time, page, form fields, client and agent,
        /// referrer, the comment, the exception trace, then any view state last. briefMessage gets
        /// a one-line "EXCEPTION IN &lt;url or assembly&gt;" prefix plus the exception type and
        /// message.
        /// </summary>
        public static string GetDetailedErrorMessage(Exception ex, string comment, out string briefMessage) {
            string detailedMessage = string.Format("LOCAL TIME ON {0}: {1}\n", Environment.MachineName, DateTime.Now.ToLongTimeString());
            string viewStateMessage = "";
            if (HttpContext.Current != null && HttpContext.Current.Request != null) {
                detailedMessage += string.Format("PAGE: {0}\n", HttpContext.Current.Request.Url);
                briefMessage = string.Format("EXCEPTION IN {0}: ", HttpContext.Current.Request.Url);
                
                // Build the form field list from Request.Form
                if (HttpContext.Current.Request.Form.Count > 0) {
                    // Only keys posted in the form are listed, but each value is read through
                    // Request.Params, which also covers query string, cookies and server variables
                    // under the same name.
                    string[] keys = HttpContext.Current.Request.Form.AllKeys;
                    if (keys != null && keys.Length > 0) {
                        detailedMessage += "FORM FIELDS:\n";
                        // Reading a value can raise HttpRequestValidationException when request
                        // validation rejects the posted content; the message is appended and the
                        // remaining keys are skipped.
                        try {
                            foreach (string key in keys) {
                                if (key != null) {
                                    string val = HttpContext.Current.Request.Params[key];
                                    // Masking card numbers if any are present.
                                    if (key.ToLower().Contains("cardnum")) {
                                        if (val.Length > 4) {
                                            val = val.Substring(val.Length - 4).PadLeft(val.Length, '*');
                                        }
                                        else {
                                            val = "".PadLeft(val.Length, '*');
                                        }
                                    }
                                    // Masking credit card CVV2 numbers
                                    else if (key.Contains("cardCode")) {
                                        val = "".PadLeft(val.Length, '*');
                                    }

                                    // View state is held back and appended after the exception
                                    // trace so that the large value does not push the useful
                                    // fields apart.
                                    if (key.Equals("__VIEWSTATE")) {
                                            // VIEWSTATE is huge and normally is not needed - display it extra
                                            viewStateMessage = string.Format("\n\n{0} = {1}\n", key, val);
                                    }
                                    else if (!key.Equals("ALL_HTTP") && !key.Equals("ALL_RAW")) {
                                        // Append the key/value pair
                                        detailedMessage += string.Format("   {0} = {1}\n", key, val);
                                    } // if(!key:equals)
                                } // if(!null)
                            } // for each key
                        } catch (HttpRequestValidationException validationEx) {
                            detailedMessage += string.Format("\t!!!{0}", validationEx.Message);
                        }
                    }
                } // if form.Count
                // Get last error from the server
                if (ex == null)
                    ex = HttpContext.Current.Server.GetLastError();
            } // if HttpContext
            else {
                // Outside a request the prefix has no trailing ": ", so the exception type follows
                // the assembly name directly.
                briefMessage = string.Format("EXCEPTION IN {0}", Assembly.GetExecutingAssembly().FullName);
            }

            string detail;
            if (ex == null) {
                // With no exception the trace reads "Not available" and briefMessage keeps only
                // its prefix.
                detail = "Not available";
            } else { 
                detail = ex.ToString();
                briefMessage += string.Format("{0}: {1}", ex.GetType().Name, ex.Message);
            }

            // Append the Exception detail and Stack Trace to the errorMessage 
            if (HttpContext.Current != null && HttpContext.Current.Request != null) {
                detailedMessage += string.Format("CLIENT: {0}\nAGENT: {1}\n", HttpContext.Current.Request.UserHostAddress, HttpContext.Current.Request.UserAgent);
                detailedMessage += HttpContext.Current.Request.UrlReferrer != null ? string.Format("REFERRER: {0}\n", HttpContext.Current.Request.UrlReferrer.ToString()) : "";
            }
            if (!string.IsNullOrEmpty(comment))
                detailedMessage += string.Format("APPLICATION CONTEXT:\n{0}\n\n", comment);

            detailedMessage += string.Format("EXCEPTION TRACE: \n{0}", detail);
            if (!string.IsNullOrEmpty(viewStateMessage))
                detailedMessage += viewStateMessage;
            return detailedMessage;
        }
        /// <summary>
        /// Walks from the outer exception down the InnerException chain and matches by substring on
        /// each full type name, so "InvalidUrlFormatException" matches that type in any namespace.
        /// </summary>
        static bool FindExceptionInStack(Exception ex, string exceptionClassName) {
            for (; ex != null; ex = ex.InnerException) {
                if (ex.GetType().FullName.IndexOf(exceptionClassName) >= 0)
                    return true;
            }
            return false;
        }
    }
}
