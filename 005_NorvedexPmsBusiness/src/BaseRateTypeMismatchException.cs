using System;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Serializable so it can be stored or sent like other exceptions.
	/// </summary>
	[Serializable]
	public class BaseRateTypeMismatchException : UserReadableException
	{
		public BaseRateTypeMismatchException()
			: base()
		{
		}
		public BaseRateTypeMismatchException(string message, params object[] messageArgs)
			: base(message, messageArgs)
		{
		}
	}
}
