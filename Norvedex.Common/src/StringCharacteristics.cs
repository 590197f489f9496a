namespace Norvedex.Common
{
	/// <summary>
	/// Count string characteristics such as letters, spaces, punctuation, etc.
	/// </summary>
	public class StringCharacteristics
	{
		/// <summary>
		/// count of all characters in the string
		/// </summary>
		public int TotalCharacters;

		/// <summary>
		/// count of only spaces in the string
		/// </summary>
		public int Spaces;

		/// <summary>
		/// count of only punctuation in the string
		/// </summary>
		public int Punctuation;

		/// <summary>
		/// count of unusual characters in the string (does not include letters, numbers, spaces or linebreaks).
		/// </summary>
		public int SpecialChars;

		/// <summary>
		/// count of only uppercase letters in the string.
		/// </summary>
		public int UppercaseChars;

		/// <summary>
		/// count of only lowercase letters in the string.
		/// </summary>
		public int LowercaseChars;

		/// <summary>
		/// count of digits in the string.
		/// </summary>
		public int Numbers;

		/// <summary>
		/// count of unrecognized characters in the string.
		/// </summary>
		public int UnrecognizedChars;

		/// <summary>
		/// length of longest word in the string.
		/// </summary>
		public int LengthOfBiggestWord;

		/// <summary>
		/// number of linebreaks in the string (the way an HTML user might consider them.)
		/// </summary>
		public int LineBreaks;
	}
}
