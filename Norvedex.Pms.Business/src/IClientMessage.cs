namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Messages received by the client window.
	/// </summary>
	public interface IClientMessage
	{
		/// <summary>
		/// Execute the message.
		/// </summary>
		void Execute();
	}
}
