/*
 * Runs as a scheduled job that sends three kinds of automatic HTML email: reservation reminders
 * before check-in, follow-ups after check-out, and emails for customer occasions. Each run first
 * retries the emails that failed on earlier runs. These are kept as a compressed, serialized list
 * in a blob setting. Each sender adds new failures to that same in-memory list. Once every
 * category has run, the list is serialized back into the blob and the job reschedules itself one
 * day ahead. Each category runs inside its own try block, so a failure in one does not stop the
 * others.
 */
using Norvedex.Pms.Business;
using Norvedex.Common.Data;
using System.Data;
using Norvedex.Common.Reporting;
using System.Reflection;
using System;
using Norvedex.Common;
using Norvedex.Common.Email;
using System.Collections.Generic;

namespace Norvedex.Pms.Jobs
{
    /// <summary>
    /// Sends the scheduled reservation reminder, reservation follow-up and occasion emails, retrying the ones that failed earlier.
    /// </summary>
    public class SendScheduledEmails : JobProcessorBase
    {
        /// <summary>
        /// Holds the simple name of the declaring type, SendScheduledEmails, resolved once through
        /// reflection when the class is first used.
        /// </summary>
        private readonly static string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Gives the base class a retry interval of 60 * 60 = 3600 seconds, that is one hour.
        /// </summary>
        protected override int AutoRetrySeconds { get { return 60 * 60; } }

        /// <summary>
        /// Returns Success after saving the pending list and rescheduling. An exception that
        /// reaches the outer catch skips both the save and the reschedule and returns Failure.
        /// </summary>
        protected override Job.JobExecutionResult DoExecute( Job job )
        {
            // Starts as null so the code can tell "blob missing or unreadable" apart from an empty
            // list; it is replaced with an empty list before any sender needs it.
            List<ScheduledEmail> pending = null;
            // Stays null when the company email is invalid, and that is what keeps the save at the
            // end from running on such a run.
            MetaAttribute pendingMeta = null;
            try
            {
                Log.Debug( "In SendScheduledEmails." );
                if( !string.IsNullOrEmpty( Session.State.Company.Email ) && Str.IsValidEmail( Session.State.Company.Email ) )
                {
                    //Pull pending emails, if any
                    MetaAttributeCollection settings = MetaAttributeCollection.Get( new MetaAttributeCollection.Criteria( Session.State.Token, MetaCategory.AutoEmailSettings ) );
                    try
                    {
                        // Ensure is given the token, the category, the name and true, so the
                        // pending-email holder is expected to exist after this call even on a
                        // first run; the blob inside it may still be null.
                        pendingMeta = MetaAttribute.Ensure( Session.State.Token, MetaCategory.AutoEmailSettings, "PendingScheduledEmails", true );
                        if( pendingMeta != null && pendingMeta.BlobValue != null )
                        {
                            byte[] data = pendingMeta.BlobValue;
                            if( data != null )
                            {
                                // The blob is a zipped serialized List<ScheduledEmail>, the same
                                // form that Lib.ZipSerialize writes at the end of the run. A blob
                                // of any other type makes the cast throw, and the catch below
                                // absorbs that.
                                pending = (List<ScheduledEmail>)Lib.ZipDeserialize( data );
                                if( pending.Count > 0 )
                                {
                                    //These will be sent seperate from the regular ones 
                                    SendPendingScheduledEmails( settings, pending );
                                }
                            }
                        }
                    }
                    catch( Exception )
                    {
                        // When deserialization fails, pending is still null at this point. The
                        // empty list made below then overwrites the stored blob at the end of the
                        // run.
                        Log.Debug( "Failed to send pending scheduled emails" );
                    }
                    // The retry pass has already removed the entries it delivered or expired, so
                    // the entries still in this list carry over and are saved again with any new
                    // failures.
                    if( pending == null )
                    {
                        //We need at least something to store pending data
                        pending = new List<ScheduledEmail>();
                    }

                    //Handle reservation reminders...
                    Log.Debug( "Let's check if the reservation reminders are enabled..." );
                    // Both reservation categories are controlled by boolean flags in the
                    // auto-email settings, and each one runs in its own try so that an exception
                    // is recorded as a job event without stopping the categories after it.
                    if( settings.ByCategoryByName[ MetaCategory.AutoEmailSettings ][ "ResReminder_Enabled" ].BoolValue )
                    {
                        try
                        {
                            SendReservationReminders( settings, pending );
                        }
                        catch( Exception ex )
                        {
                            RegisterJobEvent( Session.State.Token, "Reservation Reminder Emails failed to go out. Exception: " + ex );
                        }
                    }

                    //Handle reservation follow-ups...
                    Log.Debug( "Let's check if the reservation follow-up emails are enabled..." );
                    if( settings.ByCategoryByName[ MetaCategory.AutoEmailSettings ][ "ResFollowUp_Enabled" ].BoolValue )
                    {
                        try
                        {
                            SendReservationFollowups( settings, pending );
                        }
                        catch( Exception ex )
                        {
                            RegisterJobEvent( Session.State.Token, "Reservation Followup Emails failed to go out. Exception: " + ex );
                        }
                    }

                    //Handle custom occasions...
                    //Search for all occasions that qualify
                    Log.Debug( "Let's check if there are any occasions with auto-emails enabled..." );

                    try
                    {
                        // Gets every defined occasion type as an enumerator attribute; occasion.ID
                        // then keys the per-occasion settings and occasion.StringValue is the name
                        // matched against customer occasion records.
                        MetaAttributeCollection occasions = MetaAttributeCollection.Get( new MetaAttributeCollection.Criteria( Session.State.Token, MetaCategory.Enumerators, EnumeratorType.OccasionType.ToString() ) );
                        foreach( MetaAttribute occasion in occasions )
                        {
                            MetaAttributeCollection occasionSettings = MetaAttributeCollection.Get( new MetaAttributeCollection.Criteria( Session.State.Token, MetaCategory.OccasionTypeSettings, occasion.ID ) );
                            // An occasion is skipped unless its settings contain SendAutoEmail.
                            // Checking the keys here keeps the indexer below from throwing and
                            // aborting the remaining occasions.
                            if( occasionSettings.ByCategoryByName.Count == 0 || !occasionSettings.ByCategoryByName.ContainsKey( MetaCategory.OccasionTypeSettings ) || !occasionSettings.ByCategoryByName[ MetaCategory.OccasionTypeSettings ].ContainsKey( OccasionTypeSetting.SendAutoEmail.ToString() ))
                            {
                                Log.Debug( "Skipping occasion '" + occasion.StringValue + "' because it does not have any auto-email settings yet." );
                                continue;
                            }

                            // SendAutoEmail acts as the on/off switch for auto-emails on this
                            // occasion.
                            if( occasionSettings.ByCategoryByName[ MetaCategory.OccasionTypeSettings ][ OccasionTypeSetting.SendAutoEmail.ToString() ].BoolValue )
                            {
                                // Passes the shared pending list, so occasion sends that fail join
                                // the retry queue together with the reservation failures.
                                SendOccasionEmails( Session.State, occasion, occasionSettings, settings, pending );
                            }
                        }
                    }
                    catch( Exception ex )
                    {
                        // An exception here ends the loop, so any occasions after the failing one
                        // are not processed on this run.
                        RegisterJobEvent( Session.State.Token, "Occasion Emails failed to go out. Exception: " + ex );
                    }
                }
                else
                {
                    Log.Debug( "SendScheduledEmails cannot work because the property settings are invalid (missing the primary email for the sender)" );
                }
                // Writes the list back even when it is empty, which clears the blob once every
                // earlier failure has been delivered or has expired.
                if( pendingMeta != null )
                {
                    //Save updated pending settings
                    pendingMeta.BlobValue = Lib.ZipSerialize( pending );
                    pendingMeta.Save();
                }
                // Rescheduling happens only on the success path, after the pending data has been
                // saved.
                ReSchedule( job );
                return Job.JobExecutionResult.Success;
            }
            catch( Exception err )
            {
                Log.Error( err );
                return Job.JobExecutionResult.Failure;
            }
        }

        /// <summary>
        /// Retries queued emails and takes each entry out of the list once it is delivered or too
        /// old to be worth sending. The send helpers are given null in place of a pending list, so
        /// a failed retry leaves its existing entry in place instead of adding a duplicate.
        /// </summary>
        private void SendPendingScheduledEmails( MetaAttributeCollection settings, List<ScheduledEmail> emails )
        {
            TemplateCollection templates = null;
            ReportTemplate template = null;
            Invoice invoice = null;
            // Walks from the end of the list toward the start, so that RemoveAt(i) shifts only
            // entries that were already visited and no entry is skipped.
            for( int i = emails.Count - 1; i >= 0; i-- )
            {
                try
                {
                    switch( emails[ i ].EmailType )
                    {
                        //Invoice reminder
                        case ScheduledEmailType.Reminder:
                            {
                                // A queued reminder is dropped when its invoice's check-in date is
                                // today or already past, since a reminder is no longer useful
                                // then. Otherwise it is dropped only when the send succeeds.
                                // Short-circuit evaluation means no send is attempted for an
                                // expired reminder.
                                invoice = Invoice.Get( emails[ i ].EntityID );
                                templates = TemplateCollection.Get( Session.State.Token, TemplateType.Document_ReservSchdledReminder, null, false );
                                template = templates.DefaultTemplate[ TemplateFormat.Html ];

                                //'Normal' send time was missed, and data has not rolled over...
                                if( invoice.CheckInDate.Value <= DateTime.Today || SendInvoiceImail( templates, template, invoice, emails[ i ].Subject, emails[ i ].Details, null, ScheduledEmailType.Reminder ) )
                                {
                                    emails.RemoveAt( i );
                                }
                                break;
                            }
                        //Invoice follow-up
                        case ScheduledEmailType.FollowUp:
                            {
                                invoice = Invoice.Get( emails[ i ].EntityID );
                                int daysAfterCheckout = settings.ByCategoryByName[ MetaCategory.AutoEmailSettings ][ "ResFollowUp_DaysAfterCheckout" ].NumberValueInt;

                                templates = TemplateCollection.Get( Session.State.Token, TemplateType.Document_ReservSchdledFollowUp, null, false );
                                template = templates.DefaultTemplate[ TemplateFormat.Html ];

                                // Follow-up entries are stamped with DateTime.Now at the time of
                                // failure and expire 15 days later. For example, an entry stamped
                                // at 10:00 on day 0 is still retried on day 15, because midnight
                                // of day 15 is earlier than the stamp plus 15 days, and it is
                                // dropped on day 16.
                                if( emails[ i ].Time.AddDays( 15 ) <= DateTime.Today || SendInvoiceImail( templates, template, invoice, emails[ i ].Subject, emails[ i ].Details, null, ScheduledEmailType.FollowUp ) )
                                {
                                    emails.RemoveAt( i );
                                }
                                break;
                            }
                        //Occasion
                        case ScheduledEmailType.Occasion:
                            {
                                // Occasion entries store the occasion type's ID in AuxID and the
                                // customer's user ID in EntityID; the settings are loaded again
                                // here to find out which template name the occasion uses now.
                                MetaAttributeCollection occasionSettings = MetaAttributeCollection.Get( new MetaAttributeCollection.Criteria( Session.State.Token, MetaCategory.OccasionTypeSettings, emails[ i ].AuxID ) );
                                templates = TemplateCollection.Get( Session.State.Token, TemplateType.Document_CustomerScheduled, null, false );
                                Template latest = null;

                                // Selects the highest Revision among templates whose name matches
                                // exactly. When revisions are equal the first one found is kept,
                                // which is the same rule SendOccasionEmails uses.
                                foreach( Template item in templates )
                                {
                                    if( item.Name.Equals( occasionSettings.ByCategoryByName[ MetaCategory.OccasionTypeSettings ][ OccasionTypeSetting.Email1_Template.ToString() ].StringValue ) )
                                    {
                                        if( latest == null )
                                        {
                                            latest = item;
                                        }
                                        else if( item.Revision > latest.Revision )
                                        {
                                            latest = item;
                                        }
                                    }
                                }
                                // When no template with that name exists any more, the entry is
                                // neither sent nor removed, so it stays queued.
                                if( latest != null )
                                {
                                    template = latest[ TemplateFormat.Html ];
                                    // For occasion entries, Time holds the occasion date rather
                                    // than the time of failure, so the 15-day expiry below counts
                                    // from the occasion itself.
                                    User user = User.Get( emails[ i ].EntityID );
                                    
                                    //'Normal' send time was missed, and data has not rolled over...
                                    if( emails[ i ].Time.AddDays( 15 ) <= DateTime.Today || SendOccasionImail( Session.State, latest, template, user, emails[ i ].Subject, emails[ i ].Details, emails[ i ].Time, emails[ i ].AuxID, null ) )
                                    {
                                        emails.RemoveAt( i );
                                    } 
                                }
                                break;
                            }
                    }
                }
                catch( Exception )
                {
                    // A failure on one entry is only logged; the entry stays in the list and the
                    // loop carries on with the entries before it.
                    Log.DebugFormat( "SendPendingEmails failed on email {0} for ID {1}", emails[ i ].Subject, emails[ i ].EntityID );
                }
            }
        }
        /// <summary>
        /// The next run is set from the current time and not from midnight, so each run happens
        /// roughly 24 hours after the previous successful one finishes.
        /// </summary>
        internal static void ReSchedule( Job job )
        {
            //Schedule the next run for the Job 1 day into the future.
            job.ChangeStatusAndReschedule( Job.JobStatus.Scheduled, DateTime.Now.AddDays( 1 ), Session.State.Token );
        }

        /// <summary>
        /// Performs the nitty gritty of reviewing scheduled occasions and sending out emails
        /// </summary>
        public static void SendOccasionEmails( State state, MetaAttribute occasion, MetaAttributeCollection occasionSettings, MetaAttributeCollection settings, List<ScheduledEmail> pending )
        {
            // Finds the customers whose occasion of this type falls Email1_DaysBeforeOccasion days
            // from today, renders the newest revision of the configured template for each one, and
            // sends it. Failed sends are added to pending.
            Log.DebugFormat( "SendOccasionEmails invoked with occasion '{0}'.", occasion.StringValue );

            DataTable usersFromOccasions = new DataTable();
            // Email1_DaysBeforeOccasion is how far ahead of the occasion the email goes. For example, with Email1_DaysBeforeOccasion
            // 3 on June 10, occasions on June 13 qualify.
            DateTime needsEmailDate = DateTime.Today.AddDays( occasionSettings.ByCategoryByName[ MetaCategory.OccasionTypeSettings ][ OccasionTypeSetting.Email1_DaysBeforeOccasion.ToString() ].NumberValueInt );

            // Unless the ignore-marketing flag is set, this fragment is added to the join
            // condition so that only users with marketing permission are matched. The same pattern
            // is used in both reservation queries.
            string marketing = settings.ByCategoryByName[ MetaCategory.AutoEmailSettings ][ "ResEmailIgnoreMarketFlag" ].BoolValue ? "" : " and U.MarketingPermission = 1";

            // A recurring occasion matches on month and day only, so a date stored in any year
            // qualifies every year. A one-time occasion must fall inside the half-open day range
            // [needsEmailDate, needsEmailDate + 1 day).
            if( occasionSettings.ByCategoryByName[ MetaCategory.OccasionTypeSettings ][ OccasionTypeSetting.IsRecurring.ToString() ].BoolValue )
            {
                Log.Debug( "This is a recurring occasion, so let's pull using month and day (no years)" );
                // Both queries keep users whose Email1 has a byte length above 4, and occasion
                // records whose date is less than 36500 days before now. Each row holds the user
                // ID and the customer's own occasion text.
                Db.Select( usersFromOccasions,
                    @"
                            select U.ID, M.StringValue from MetaAttributes M 
                            join Users U on U.ID = M.RecordID and datalength( U.Email1 ) > 4" + marketing +
                @"
                            where M.Category = 'Occasion' and M.DateValue > getdate() - 36500 
                            and M.Name = @OccasionName  and MONTH(DateValue) = @Month and DAY(DateValue) = @Day",
                    DbParam.StringIn( "@OccasionName", occasion.StringValue ),
                    DbParam.IntegerIn( "@Month", needsEmailDate.Month ),
                    DbParam.IntegerIn( "@Day", needsEmailDate.Day ) );
            }
            else
            {
                Log.Debug( "Unique occasion, so let's find any customers have this occasion on the right date..." );
                Db.Select( usersFromOccasions,
                    @"
                            select U.ID, M.StringValue from MetaAttributes M 
                            join Users U on U.ID = M.RecordID and datalength( U.Email1 ) > 4" + marketing +
                @"
                            where M.Category = 'Occasion' and M.DateValue > getdate() - 36500 
                            and M.Name = @OccasionName and M.DateValue >= @DateFrom and M.DateValue < @DateTo",
                    DbParam.StringIn( "@OccasionName", occasion.StringValue ),
                    DbParam.DateTimeIn( "@DateFrom", needsEmailDate ),
                    DbParam.DateTimeIn( "@DateTo", needsEmailDate.AddDays( 1 ) ) );
            }
            Log.DebugFormat( "Found {0} users.", usersFromOccasions.Rows.Count );

            // Templates are loaded only when at least one customer qualifies, so a day with no
            // matches costs nothing beyond the query.
            if( usersFromOccasions.Rows.Count > 0 )
            {
                Log.Debug( "Locate the specified template by name and load the latest revision of it." );
                TemplateCollection templates = TemplateCollection.Get( state.Token, TemplateType.Document_CustomerScheduled, null, false );
                Template latest = null;
                foreach( Template item in templates )
                {
                    if( item.Name.Equals( occasionSettings.ByCategoryByName[ MetaCategory.OccasionTypeSettings ][ OccasionTypeSetting.Email1_Template.ToString() ].StringValue ) )
                    {
                        if( latest == null )
                        {
                            latest = item;
                        }
                        else if( item.Revision > latest.Revision )
                        {
                            latest = item;
                        }
                    }
                }
                // When the template is missing, the whole occasion is abandoned for this run and
                // none of its matched users are queued in pending.
                if( latest == null )
                {
                    Log.Error( "Unable to process occasion '" + occasion.StringValue + "' because it references template '" + occasionSettings.ByCategoryByName[ MetaCategory.OccasionTypeSettings ][ OccasionTypeSetting.Email1_Template.ToString() ].StringValue + "' which does not exist in the database." );
                    return;
                }
                ReportTemplate template = latest[ TemplateFormat.Html ];
                foreach( DataRow row in usersFromOccasions.Rows )
                {
                    // Row column 0 is U.ID, read back as text and converted to a double because
                    // user IDs are handled as doubles in this code.
                    double ID = Str.ToDouble( row[ 0 ].ToString() );
                    string ocassionDescription = row[ 1 ].ToString();
                    Log.DebugFormat( "Loading user #{0}", ID );
                    User user = User.Get( ID );
                    // The occasion type name becomes the subject stored with any queued retry, and
                    // needsEmailDate becomes its Time.
                    SendOccasionImail( state, latest, template, user, occasion.StringValue, ocassionDescription, needsEmailDate, occasion.ID, pending );
                }
            }

            Log.Debug( "out of SendOccasionEmails" );
        }

        /// <summary>
        /// Returns true only when the email was actually sent. An invalid address, a rendering
        /// error and a send error all return false, and only a send error, when pending is not
        /// null, adds a retry entry.
        /// </summary>
        private static bool SendOccasionImail( State state, Template latestRevision, ReportTemplate template, User user, string occasion, string occasionDescription, DateTime occasionDate, double ID, List<ScheduledEmail> pending )
        {
            bool result = false;
            Log.Debug( "SendOccasionImail is called with user #" + user.ID );
            // An invalid address is not queued, since a retry would fail in the same way; when
            // called from the retry pass, the existing entry then waits until it expires.
            if( string.IsNullOrEmpty( user.Email1 ) || !Str.IsValidEmail( user.Email1 ) )
            {
                Log.Debug( "Skipping the occasion email for user #" + user.ID + " because his email is invalid." );
                return false;
            }

            // The "m" format string is the month/day pattern, so the report shows the occasion
            // date without a year, in the current culture's form.
            CustomerReportBase report = new CustomerReportBase( state, user, occasion, occasionDescription, occasionDate.ToString( "m" ) );

            // A non-empty TemplateCustomName attribute on the template revision overrides the
            // template name as the subject; the server then builds the final subject line from
            // that text through GenerateEmailSubject.
            MetaAttribute customName = MetaAttribute.Get( latestRevision.ID, MetaCategory.TemplateBlob.ToString(), "TemplateCustomName" );
            string emailSubject = customName != null && !string.IsNullOrEmpty( customName.StringValue ) ? customName.StringValue : latestRevision.Name;

            try
            {
                // Rendering sits in the outer try and sending in the inner one, so a rendering
                // failure is logged without queuing and only a delivery failure reaches the retry
                // queue.
                HtmlDocument body = (HtmlDocument)ReportEngine.Generate( template, template.Analyze( report.FieldInfo ), null, report );
                Log.Debug( "Html email is generated by the report engine" );

                try
                {
                    // The company email checked in DoExecute is the sender address; delivery
                    // settings, display name, Bcc and Reply-To all come from the server
                    // configuration.
                    Email.SendHtml( state.Server.EmailDeliveryInfo, body, user.Email1.Trim(), state.Company.Email, state.Server.EmailFromName, state.Server.GenerateEmailSubject( emailSubject ), null, state.Server.EmailBcc, state.Server.EmailReplyTo );
                    result = true;
                    Log.Debug( "Email is sent." );
                }
                catch( Exception ex )
                {
                    Log.Error( latestRevision.Name + " email for user #" + user.ID + " failed to send. Error message:" + ex.Message );
                    // The entry stores the occasion name, the description and the occasion date,
                    // so the retry pass can rebuild the same report; AuxID keeps the occasion type
                    // ID for reloading its settings.
                    if( pending != null )
                    {
                        ScheduledEmail scheduled = new ScheduledEmail();
                        scheduled.EntityID = user.ID;
                        scheduled.Subject = occasion;
                        scheduled.Time = occasionDate;
                        scheduled.Details = occasionDescription;
                        scheduled.EmailType = ScheduledEmailType.Occasion;
                        scheduled.AuxID = ID;
                        pending.Add( scheduled );
                    }
                }
                // A correspondence record is written only after a successful send, so the
                // customer's history lists only emails that went out.
                if( result )
                {
                    AddUserCorrespondence( user, latestRevision.Name.ToLower(), "online " + occasion + " email" );
                }
            }
            catch( Exception ex )
            {
                Log.Error( "Report generator was unable to render " + latestRevision.Name + " email for user #" + user.ID.ToString() + ". Error message:" + ex.Message );
            }
            return result;
        }

        /// <summary>
        /// Selects the reservations whose check-in falls exactly ResReminder_DaysBeforeCheckin days
        /// from today and sends each primary contact the default reminder template.
        /// </summary>
        private static void SendReservationReminders( MetaAttributeCollection settings, List<ScheduledEmail> pending )
        {
            Log.Debug( "in SendReservationReminders" );
            int daysBeforeCheckin = settings.ByCategoryByName[ MetaCategory.AutoEmailSettings ][ "ResReminder_DaysBeforeCheckin" ].NumberValueInt;
            string marketing = settings.ByCategoryByName[ MetaCategory.AutoEmailSettings ][ "ResEmailIgnoreMarketFlag" ].BoolValue ? "" : " and U.MarketingPermission = 1";

            Log.Debug( "Let's load all reservations that have exactly " + daysBeforeCheckin + " days before check-in." );
            // For example, with a setting of 7, the query matches check-ins from midnight 7 days
            // ahead up to, but not including, midnight of the following day.
            DateTime checkInDate = DateTime.Today.AddDays( Convert.ToDouble( daysBeforeCheckin ) );
            DataTable reservations = new DataTable();
            // Invoices must be Pending or Confirmed reservations, and their primary contact must
            // be Active or Pending with an email longer than 4 bytes.
            Db.Select( reservations,
@"
                select I.ID from Invoices I 
                join Users U on U.ID = I.PrimaryContactID and U.Status in( 'Active', 'Pending' ) and datalength( U.Email1 ) > 4" + marketing + @"
                where I.Type = 'Reservation' and I.Status in( 'Pending', 'Confirmed' ) and I.CheckInDate >= @DateFrom and I.CheckInDate < @DateTo",
                DbParam.DateTimeIn( "@DateFrom", checkInDate ),
                DbParam.DateTimeIn( "@DateTo", checkInDate.AddDays( 1 ) ) );
            Log.DebugFormat( "Found {0} invoices that might need a reminder", reservations.Rows.Count );
            if( reservations.Rows.Count > 0 )
            {
                TemplateCollection templates = TemplateCollection.Get( Session.State.Token, TemplateType.Document_ReservSchdledReminder, null, false );
                ReportTemplate template = templates.DefaultTemplate[ TemplateFormat.Html ];

                // The subject is worked out once for all invoices: the template's custom name when
                // it is set and non-empty, otherwise the default template's name.
                MetaAttribute customName = MetaAttribute.Get( templates.DefaultTemplate.ID, MetaCategory.TemplateBlob.ToString(), "TemplateCustomName" );
                string emailSubject = customName != null && !string.IsNullOrEmpty( customName.StringValue ) ? customName.StringValue : templates.DefaultTemplate.Name;

                foreach( DataRow row in reservations.Rows )
                {
                    double ID = Str.ToDouble( row[ 0 ].ToString() );
                    Log.DebugFormat( "Loading invoice #{0}", ID );
                    Invoice invoice = Invoice.Get( ID );
                    // The return value is ignored here; failures are handled through the pending
                    // list passed in.
                    SendInvoiceImail( templates, template, invoice, emailSubject, "reservation reminder", pending, ScheduledEmailType.Reminder );
                }
            }
            Log.Debug( "out of SendReservationReminders" );
        }

        /// <summary>
        /// Does the same as SendReservationReminders, but for CheckedOut reservations whose
        /// check-out fell ResFollowUp_DaysAfterCheckout days ago, using the follow-up template.
        /// </summary>
        private static void SendReservationFollowups( MetaAttributeCollection settings, List<ScheduledEmail> pending )
        {
            Log.Debug( "in SendReservationFollowups" );
            int daysAfterCheckout = settings.ByCategoryByName[ MetaCategory.AutoEmailSettings ][ "ResFollowUp_DaysAfterCheckout" ].NumberValueInt;
            string marketing = settings.ByCategoryByName[ MetaCategory.AutoEmailSettings ][ "ResEmailIgnoreMarketFlag" ].BoolValue ? "" : " and U.MarketingPermission = 1";

            Log.Debug( "Let's load all reservations that have exactly " + daysAfterCheckout + " days since check-out." );
            // The day count is negated so the window looks backward. For example, a setting of 3
            // matches check-outs from midnight 3 days ago up to midnight 2 days ago.
            DateTime checkOutDate = DateTime.Today.AddDays( -daysAfterCheckout );
            DataTable reservations = new DataTable();
            Db.Select( reservations,
                    @"
                select I.ID from Invoices I 
                join Users U on U.ID = I.PrimaryContactID and U.Status in( 'Active', 'Pending' ) and datalength( U.Email1 ) > 4" + marketing + @"
                where I.Type = 'Reservation' and I.Status in( 'CheckedOut' ) and I.CheckOutDate >= @DateFrom and I.CheckOutDate < @DateTo",
                    DbParam.DateTimeIn( "@DateFrom", checkOutDate ),
                    DbParam.DateTimeIn( "@DateTo", checkOutDate.AddDays( 1 ) ) );
            Log.DebugFormat( "Found {0} invoices that might need a reminder", reservations.Rows.Count );
            if( reservations.Rows.Count > 0 )
            {
                TemplateCollection templates = TemplateCollection.Get( Session.State.Token, TemplateType.Document_ReservSchdledFollowUp, null, false );
                ReportTemplate template = templates.DefaultTemplate[ TemplateFormat.Html ];

                MetaAttribute customName = MetaAttribute.Get( templates.DefaultTemplate.ID, MetaCategory.TemplateBlob.ToString(), "TemplateCustomName" );
                string emailSubject = customName != null && !string.IsNullOrEmpty( customName.StringValue ) ? customName.StringValue : templates.DefaultTemplate.Name;

                foreach( DataRow row in reservations.Rows )
                {
                    double ID = Str.ToDouble( row[ 0 ].ToString() );
                    Log.DebugFormat( "Loading invoice #{0}", ID );
                    Invoice invoice = Invoice.Get( ID );
                    SendInvoiceImail( templates, template, invoice, emailSubject, "follow up", pending, ScheduledEmailType.FollowUp );
                }
            }
            Log.Debug( "out of SendReservationFollowups" );
        }

        /// <summary>
        /// Sends one reservation email to the invoice's primary contact and returns true only if it
        /// went out. The detail text becomes both the correspondence note and the Details stored
        /// with any retry.
        /// </summary>
        private static bool SendInvoiceImail( TemplateCollection templates, ReportTemplate template, Invoice invoice, string emailSubject, string detail, List<ScheduledEmail> pending, ScheduledEmailType type )
        {
            bool result = false;
            Log.Debug( "SendInvoiceImail is called with invoice #" + invoice.ID + " to send a " + emailSubject );
            // The address is checked again here, because the retry pass calls this method without
            // the database filter that the reminder and follow-up queries apply.
            if( string.IsNullOrEmpty( invoice.PrimaryContact.Email1 ) || !Str.IsValidEmail( invoice.PrimaryContact.Email1 ) )
            {
                Log.Debug( "Skipping the " + emailSubject + " email for invoice #" + invoice.ID + " because the primary guest's email is invalid." );
                return false;
            }

            // Counts the room line items across all containers, so that an invoice with no rooms
            // gets no email.
            int roomCount = 0;
            foreach( Container container in invoice.Containers )
            {
                foreach( LineItem item in container.LineItems )
                {
                    if( item.Type == LineItem.LineItemType.Room )
                    {
                        roomCount++;
                    }
                }
            }

            // Both early returns leave pending untouched; a queued entry that hits one of them
            // stays until its expiry rule drops it.
            if( roomCount == 0 )
            {
                Log.Debug( "Skipping the " + emailSubject + " email for invoice #" + invoice.ID + " because there are no rooms." );
                return false;
            }

            // The report is built from the session state and the invoice's transaction manager,
            // and the template fields are analyzed against its field info.
            InvoiceReportBase report = new InvoiceReportBase( Session.State, invoice, invoice.TransactionManager );
            try
            {
                HtmlDocument body = (HtmlDocument)ReportEngine.Generate( template, template.Analyze( report.FieldInfo ), null, report );
                Log.Debug( "Html email is generated by the report engine" );

                try
                {
                    Email.SendHtml( Session.State.Server.EmailDeliveryInfo, body, invoice.PrimaryContact.Email1.Trim(), Session.State.Company.Email, Session.State.Server.EmailFromName, Session.State.Server.GenerateEmailSubject( emailSubject ), null, Session.State.Server.EmailBcc, Session.State.Server.EmailReplyTo );
                    result = true;
                    Log.Debug( "Email is sent." );
                }
                catch( Exception ex )
                {
                    Log.Error( emailSubject + " email for invoice #" + invoice.ID.ToString() + " failed to send. Error message:" + ex.Message );
                    // Invoice retries have no AuxID; the retry pass uses EntityID to reload the
                    // invoice and EmailType to pick the template.
                    if( pending != null )
                    {
                        ScheduledEmail scheduled = new ScheduledEmail();
                        scheduled.EntityID = invoice.ID;
                        scheduled.Subject = emailSubject;
                        // Stamped with the time of failure, and this is the stamp that the 15-day
                        // follow-up expiry counts from.
                        scheduled.Time = DateTime.Now;
                        scheduled.Details = detail;
                        scheduled.EmailType = type;
                        pending.Add( scheduled );
                    }
                }
                if( result )
                {
                    // The lower-cased subject names the activity and the note reads "online
                    // <detail> email", for example "online follow up email".
                    AddInvoiceCorrespondence( invoice, emailSubject.ToLower(), "online " + detail + " email" );
                }
            }
            catch( Exception ex )
            {
                // Rendering failures, and any exception raised while recording correspondence, end
                // up here and are only logged.
                Log.Error( "Report generator was unable to render " + emailSubject + " email for invoice #" + invoice.ID.ToString() + ". Error message:" + ex.Message );
            }
            return result;
        }

        /// <summary>
        /// Adds an email activity to the invoice's correspondence that refers back to the invoice's
        /// table and ID and is attributed to the system user, then saves the collection.
        /// </summary>
        private static void AddInvoiceCorrespondence( Invoice invoice, string name, string notes )
        {
            Activity act = invoice.Correspondence.AddNew( Session.State.Token );
            act.ReferenceID = invoice.ID;
            act.ReferenceTableName = EntityTypeMap.GetTableNameByEntityType( invoice.GetType() );
            act.UserID = Session.State.SystemUserID;
            act.Event = Activity.ActivityEvent.Email;
            act.Name = name;
            act.Notes = notes;
            invoice.Correspondence.Save();
        }

        /// <summary>
        /// Does the same as AddInvoiceCorrespondence, but records the occasion email in the user's
        /// correspondence with the user's table and ID.
        /// </summary>
        private static void AddUserCorrespondence( User user, string name, string notes )
        {
            Activity act = user.Correspondence.AddNew( Session.State.Token );
            act.ReferenceID = user.ID;
            act.ReferenceTableName = EntityTypeMap.GetTableNameByEntityType( user.GetType() );
            act.UserID = Session.State.SystemUserID;
            act.Event = Activity.ActivityEvent.Email;
            act.Name = name;
            act.Notes = notes;
            user.Correspondence.Save();
        }
    }
}
