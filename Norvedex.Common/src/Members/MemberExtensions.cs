/*
 * Compares member records field by field to decide whether two of them describe the same member,
 * and writes a member's fields to the log. IsDuplicateOf needs one matching contact field, tried
 * in the order phone, email, URL, name, plus a matching location from InTheSameLocation. Each
 * field helper normalizes both sides first, and two empty values never count as a match.
 */
namespace Norvedex.Common.Members
{
	using System;

	public static class MemberExtensions
	{
		/// <summary>
		/// Writes the eleven fields as one tab-separated line at info level through Log.InfoFormat.
		/// </summary>
		public static void TakeADump(this IMember member)
		{
			Log.InfoFormat("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}",
				member.ID, member.NorvedexID, member.Name, member.Address, member.City, member.State, member.Country, member.Zip, member.Phone, member.Email, member.Url);
		}

		public static bool IsDuplicateOf(this IMember memberA, IMember memberB)
		{
			if (PhonesAreIdentical(memberA.Phone, memberB.Phone) && InTheSameLocation(memberA, memberB))
				return true;
			if (EmailsAreIdentical(memberA.Email, memberB.Email) && InTheSameLocation(memberA, memberB))
				return true;
			if (UrlsAreIdentical(memberA.Url, memberB.Url) && InTheSameLocation(memberA, memberB))
				return true;
			if (NamesAreIdentical(memberA.Name, memberB.Name) && InTheSameLocation(memberA, memberB))
				return true;
			return false;
		}

		#region Update Processor Helpers

		private static bool NamesAreIdentical(string nameA, string nameB)
		{
			// Spaces are removed before the replacement, so "Bed & Breakfast Inn" becomes
			// "bedandbreakfastinn" and matches "Bed and Breakfast Inn".
			nameA = nameA == null ? null : nameA.ToLower().Trim().Replace(" ", "").Replace("bed&breakfast", "bedandbreakfast");
			nameB = nameB == null ? null : nameB.ToLower().Trim().Replace(" ", "").Replace("bed&breakfast", "bedandbreakfast");
			
			if (!Str.IsEmpty(nameA) && !Str.IsEmpty(nameB) && nameA.Equals(nameB))
				return true; 
			
			return false;
		}

		private static bool EmailsAreIdentical(string emailA, string emailB)
		{
			emailA = emailA == null ? null : emailA.ToLower().Trim();
			emailB = emailB == null ? null : emailB.ToLower().Trim();

			if (!Str.IsEmpty(emailA) && !Str.IsEmpty(emailB) && emailA.Equals(emailB))
				return true;
			return false;
		}

		private static bool InTheSameLocation(IMember memberA, IMember memberB)
		{
			var cityA = memberA.City == null ? null : memberA.City.ToLower().Trim();
			var cityB = memberB.City == null ? null : memberB.City.ToLower().Trim();
			var stateA = memberA.State == null ? null : memberA.State.ToLower().Trim();
			var stateB = memberB.State == null ? null : memberB.State.ToLower().Trim();
			var zipA = memberA.Zip == null ? null : memberA.Zip.ToLower().Trim();
			var zipB = memberB.Zip == null ? null : memberB.Zip.ToLower().Trim();

			// A shared zip is enough. Otherwise the cities must match and the states must either
			// both match or both be empty, so Springfield with state IL and Springfield with no
			// state are not the same place.
			if (!Str.IsEmpty(zipA) && !Str.IsEmpty(zipB) && zipA.Equals(zipB))
				return true;
			if (!Str.IsEmpty(stateA) && !Str.IsEmpty(stateB) && !Str.IsEmpty(cityA) && !Str.IsEmpty(cityB) && cityA.Equals(cityB) && stateA.Equals(stateB))
				return true;
			if (Str.IsEmpty(stateA) && Str.IsEmpty(stateB) && !Str.IsEmpty(cityA) && !Str.IsEmpty(cityB) && cityA.Equals(cityB))
				return true;
			return false;
		}

		private static bool PhonesAreIdentical(string phoneA, string phoneB)
		{
			// Every "+1" is removed before the rest goes through Str.RemoveNonNumericCharacters,
			// so that prefix never reaches the compared string.
			phoneA = phoneA == null ? null : (Str.RemoveNonNumericCharacters(phoneA.Replace("+1", "")));
			phoneB = phoneB == null ? null : (Str.RemoveNonNumericCharacters(phoneB.Replace("+1", "")));

			if (!Str.IsEmpty(phoneA) && !Str.IsEmpty(phoneB) && phoneA.Equals(phoneB))
				return true;
			return false;
		}

		private static bool UrlsAreIdentical(string urlA, string urlB)
		{
			var simplifiedUrlA = SimplifyUrl(urlA);
			var simplifiedUrlB = SimplifyUrl(urlB);

			if (Str.IsEmpty(simplifiedUrlA) || Str.IsEmpty(simplifiedUrlB))
				return false;
			return simplifiedUrlA.Equals(simplifiedUrlB);
		}

		private static string SimplifyUrl(string url)
		{
			return url == null ? null : url.Trim().ToLower().Replace("www.", "").Replace("http:", "").Replace("//", "").TrimEnd('/');
		}

		#endregion
	}
}
