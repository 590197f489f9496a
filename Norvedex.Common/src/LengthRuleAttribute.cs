/*
 * Validates and truncates string properties against an optional minimum and maximum length, where
 * -1 means no limit on that side. A null or non-string value always passes validation. AutoCorrect
 * only shortens values that are too long and never pads short ones.
 */
using System;
using System.Resources;
using System.Security.Permissions;

using BrokenRules;

namespace Norvedex.Common
{
	[AttributeUsage(AttributeTargets.Property)]
	public class LengthRuleAttribute : RuleAttributeBase
	{
		private int _minLength = -1;
		private int _maxLength = -1;

		/// <summary>
		/// Rejects a value above a set maximum or below -1.
		/// </summary>
		public virtual int MinimumLength
		{
			get { return _minLength; }
			set
			{
				if (_maxLength != -1 && value > _maxLength)
				{
					throw new ArgumentException("The minimum length specified cannot be larger than the maximum length.");
				}
				if (value < -1)
				{
					throw new ArgumentException("The minimum length must be a positive number, 0 or -1.");
				}
				
				_minLength = value;
			}
		}

		public virtual int MaximumLength
		{
			get { return _maxLength; }
			set
			{
				// While the minimum is -1, any value of -1 or more is accepted.
				if (value < _minLength)
				{
				    throw new ArgumentException("The maximum length length specified cannot be smaller than the minimum length.");
				}

				_maxLength = value;
			}
		}

		public override string ErrorMessage
		{
			// The format placeholder {0} receives the maximum and {1} the minimum. With limits 5
			// and 2, "between {1} and {0} characters" reads "between 2 and 5 characters".
			get {return String.Format(ErrorMessageValue,this._maxLength.ToString(), this._minLength.ToString());}
		}

		
		public LengthRuleAttribute(string errorMessage, int maxLength) : this(errorMessage, maxLength, -1)
		{}
		
		
		/// <summary>
		/// Assigns both fields directly, so the range checks in the property setters do not run on
		/// values given here.
		/// </summary>
		public LengthRuleAttribute(string errorMessage, int maxLength, int minLength) : base(errorMessage)
		{
			this._maxLength = maxLength;
			this._minLength = minLength;
		}

		
		public LengthRuleAttribute(string baseName, string assemblyName, string messageKey, int maxLength) : this(baseName, assemblyName, messageKey, maxLength, -1)
		{}
		
		
		public LengthRuleAttribute(string baseName, string assemblyName,
            string messageKey, int maxLength, int minLength) : base(baseName, assemblyName, messageKey)
		{
			this._maxLength = maxLength;
			this._minLength = minLength;
		}
	
	
		/// <summary>
		/// With minimum 2 and maximum 5, "abc" passes, "a" fails the minimum check and "abcdef"
		/// fails the maximum check.
		/// </summary>
		public override bool Validate(object sender, RuleArgs e)
		{
			bool returnValue = true;

			string s = GetObjectValue(sender, e.PropertyName) as string;
			if (s == null)
			{
				return returnValue;
			}

			if (_minLength != -1)
			{
				returnValue = s.Length >= _minLength;
			}

			if (_maxLength != -1)
			{
				returnValue = returnValue && !(s.Length > _maxLength);
			}

			return returnValue;
		}
		
		public override AutoCorrectResults AutoCorrect(object sender, RuleArgs e)
		{
			string value = GetObjectValue(sender, e.PropertyName) as string;

			//if we do not have a value, we should not be correcting stuff
			if (String.IsNullOrEmpty(value)) return null;

			//there is no maximum length to correct to
			if (_maxLength == -1) return null;

			//the length is already ok
			if (value.Length <= _maxLength) return null;


			// The result has _maxLength characters, exactly the limit. For example, a
			// maximum of 10 gives 10 characters. A maximum of 0 gives an empty string.
			string newValue = value.Substring(0, _maxLength);
			SetObjectValue(sender, e.PropertyName, newValue);
			return new AutoCorrectResults(value, newValue);
		}
	}

}
