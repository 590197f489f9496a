using System;
using System.Collections.Generic;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Represents a current movement ticket of a POS register/computer pair
	/// </summary>
	[Serializable()]
	public class MovementTicket
	{
		public static string UniversalMovementTicket = "THEUN-IVERS-ALMOV-MENTT-ICKET";

		private const int ArrayWidth = 15;

		private bool _set;

		private int _accountId;
		public int AccountId { get { return _accountId; } }

		private DateTime _date;
		public DateTime Date { get { return _date; } }

		private string _ticket;
		public string Ticket { get { return _ticket; } }

		public bool Set { get { return _set; } }

		/// <summary>
		/// Constructor.  Initalizes a movement ticket from the value in the server's attribute.
		/// </summary>
		/// <param name="state"></param>
		public MovementTicket(State state)
		{
			// Settings are refreshed first so the ticket is read from the current server attribute
			// rather than a cached value.
			state.RefreshSettings();
			string ticketValue = state.Server.CurrentMovementTicket;
			SetBase(ticketValue);
		}
		
		/// <summary>
		/// Creates a brand new ticket for the given account using the current time
		/// </summary>
		/// <param name="accountID"></param>
		public MovementTicket(int accountID)
		{
			SetBase(accountID, DateTime.Now);
		}

		/// <summary>
		/// Creates a movement ticket using the given accountid and the given date.
		/// This is used by reports and is useful for debugging purposes.
		/// </summary>
		/// <param name="accountID"></param>
		/// <param name="date"></param>
		public MovementTicket(int accountID, DateTime date)
		{
			SetBase(accountID, date);
		}

		public void SetBase(int accountID, DateTime date)
		{
			this._set = true;

			byte[] accountBytes = BitConverter.GetBytes(accountID);
			byte[] dateBytes = BitConverter.GetBytes(date.ToBinary());

			// Bytes not overwritten below keep their index value, so byte 12 is 12, byte 13 is 13
			// and byte 14 is 14.
			byte[] packageBytes = new byte[ArrayWidth];
			for (int i = 0; i < ArrayWidth; i++)
			{
				packageBytes[i] = Convert.ToByte(i);
			}

			// Layout: bytes 0-7 hold the binary date and bytes 8-11 hold the account id;
			// SetBase(String) reads the same offsets back.
			accountBytes.CopyTo(packageBytes, 8);
			dateBytes.CopyTo(packageBytes, 0);

			// The encoded bytes plus a trailing "9" are split into dash-separated groups of five
			// characters.
			this._ticket = Str.Chunk(Base32.Encode(packageBytes) + "9", '-', 5);
			this._accountId = accountID;
			this._date = date;

		}

		public MovementTicket(String ticket)
		{
			SetBase(ticket);
		}

		public void SetBase(String ticket)
		{
			// Null or empty input gives an unset ticket with account 0 and the current time.
			if (string.IsNullOrEmpty(ticket))
			{
				this._accountId = 0;
				this._date = DateTime.Now;
				this._ticket = null;
				_set = false;
				return;
			}
			//This section assumes that our universal ticket doesn't contain base32.decode encoded values, but clearly it does (base32.decode ignores the dashes)
			//so if we ever change the length of the universal ticket it might screw us up.
			if (ticket == UniversalMovementTicket)
			{
				this._set = true;
				this._accountId = 0;
				this._date = DateTime.Now;
				this._ticket = ticket;
				return;
			}

			// Any decode or conversion failure (bad characters, too few bytes) leaves the ticket
			// unset instead of throwing.
			try
			{
				this._set = true;

				byte[] ticketBytes = Base32.Decode(ticket.Replace("-", ""));

				this._accountId = BitConverter.ToInt32(ticketBytes, 8);
				this._date = DateTime.FromBinary(BitConverter.ToInt64(ticketBytes, 0));
				this._ticket = ticket;
			}
			catch
			{
				this._accountId = 0;
				this._date = DateTime.Now;
				this._ticket = null;
				this._set = false;
			}
		}

		/// <summary>
		/// Stores a "set" movement ticket to the server's attribute.
		/// </summary>
		/// <param name="state"></param>
		public void Save(State state)
		{
			// An unset ticket is stored as an empty string, which SetBase(String) reads back as
			// unset.
			SetCurrentMovementTicketAttribute(state, _set ? _ticket : "");
		}

		/// <summary>
		/// Unsets the movement ticket on the server.
		/// </summary>
		/// <param name="state"></param>
		public static void Unsave(State state)
		{
			SetCurrentMovementTicketAttribute(state, "");
		}

		/// <summary>
		/// Sets the current movement ticket attribute to the given value.
		/// </summary>
		/// <param name="state"></param>
		/// <param name="value"></param>
		private static void SetCurrentMovementTicketAttribute(State state, string value)
		{
			MetaAttribute attr = MetaAttribute.Get(state.Token, MetaCategory.ServerSettings, "CurrentMovementTicket");
			attr.StringValue = value;
			attr.Save();
			// Refreshed after saving so later reads of the server attribute see the new value.
			state.RefreshSettings();
		}

	}
}
