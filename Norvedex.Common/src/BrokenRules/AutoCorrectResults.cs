using System;

namespace BrokenRules
{
	/// <summary>
	/// What a rule's AutoCorrect changed: the value before and the value written in its place.
	/// </summary>
	[Serializable]
	public class AutoCorrectResults
	{
		private readonly object _oldValue;
		private readonly object _newValue;

		public AutoCorrectResults(object oldValue, object newValue)
		{
			_oldValue = oldValue;
			_newValue = newValue;
		}

		public object OldValue
		{
			get { return _oldValue; }
		}

		public object NewValue
		{
			get { return _newValue; }
		}
	}
}
