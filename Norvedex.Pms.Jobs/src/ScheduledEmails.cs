/*
 * Defines a serializable record of one email scheduled for an entity at a given time, and the
 * three kinds such an email can be.
 */
using System;
using Norvedex.Common;
using Norvedex.Pms.Business;
using System.Net.Mail;

namespace Norvedex.Pms.Jobs
{
	[Serializable]
	public struct ScheduledEmail
	{
		public double EntityID;
		public DateTime Time;
		public string Subject;
		public string Details;
		public ScheduledEmailType EmailType;
		public double AuxID;
	}

	public enum ScheduledEmailType
	{
		Reminder,
		FollowUp,
		Occasion
	}

}
