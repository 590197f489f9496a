using System;
using Norvedex.Common;
using System.Collections;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// A <see cref="IClientMessage"/> used to relay information from <see cref="Job"/>s to the client.
    /// </summary>
    /// <remarks>
    /// When Jobs use Job.SendClientMessage() to send IClientMessages to the client, they are boxed up as
    /// JobClientMessageProxys on their way to the client. Because this class is <see cref="Serializable"/>,
    /// it can by boxed in use in this way.
    /// 
    /// Once the JobClientMessageProxy reaches the client, it is interogated to find out what type of
    /// <see cref="IClientMessage"/> is inside, and is passed to it to translate into a proper class.
    /// 
    /// The <see cref="MessageName"/> property indicates what type of JobMessage this is.
    /// 
    /// The <see cref="Details"/> property returns an <see cref="IDictionary"/> of relevant information that
    /// was send from the Job.
    /// 
    /// Developers may create different types of JobMessages and corresponding BaseJobMessageTranslators by
    /// inheriting from this class and coordinating with *Portal.
    /// </remarks>
    [Serializable]
    public class JobMessage : IClientMessage
    {
    	private string _name;
    	public string MessageName
    	{
    		get { return _name; }
		}
		
    	private IDictionary _details;
    	public IDictionary Details
    	{
    		get { return _details; }
		}
		
		/// <summary>Initializes a new instance of the <see cref="JobMessage"/> class.</summary>
    	public JobMessage(string messageName, IDictionary details)
    	{
    		_name = messageName;
    		_details = details;
		}
		
        /// <summary>
        /// Run on the server when the job goes bang.
        /// </summary>
        public void Execute()
        {
		}
	}
	
	
	
	
    /// <summary>
    /// A class that decodes the contents of a <see cref="JobMessage"/> of a particular type
    /// into the <see cref="IClientMessage"/> that it represents.
    /// </summary>
    public abstract class BaseJobMessageTranslator
    {
    	/// <summary>
    	/// The <see cref="JobMessage.MessageName"/> this translator accepts.
    	/// </summary>
    	public abstract string ExpectedMessageName
    	{
    		get;
		}
		
		/// <summary>
		/// Takes a <see cref="JobMessage"/> and translators it into an <see cref="IClientMessage"/>
		/// </summary>
    	public abstract IClientMessage Translate(JobMessage message);

    	/// <summary>
    	/// Throws an <see cref="ArgumentException"/> if the <paramref name="message"/> does not match the expected value.
    	/// </summary>
    	protected void AssertMessageName(JobMessage message)
    	{
    	   // Compared exactly and case-sensitively.
    	   if (message.MessageName != ExpectedMessageName) throw new ArgumentException(
    	       string.Format("JobMessage had code '{0}' expected '{1}'", message.MessageName, ExpectedMessageName), "message");	
    	}
	}


    /// <summary>
    /// A Job-level message which is converted into a client-level ServerEvent object:
    /// </summary>
    public class ServerEventJobMessageTranslator : BaseJobMessageTranslator
	{
		public override string ExpectedMessageName
    	{
    		// Messages must carry this exact name to be translated here.
    		get { return "StatusManager"; }
		}

		public override IClientMessage Translate(JobMessage message)
		{
			AssertMessageName(message);
			
			// Needs "JobStatusClass" and "info" string entries in Details; a missing or non-string
			// entry fails here.
			return new JobStatusUpdateMessage(
				Str.ToEnum<JobStatusClass>((string) message.Details["JobStatusClass"]),
				(string) message.Details["info"]);
		}
	}
}
