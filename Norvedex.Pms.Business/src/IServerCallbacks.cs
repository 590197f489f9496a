using System.IO;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Callbacks from PortalApi used to intercept messages received from PMS.Dll.
	/// </summary>
	public interface IServerCallbacks
	{
		/// <summary>
		/// Open a compressed file.
		/// </summary>
		/// <returns>A Stream object which can be read. Null if there aren't any documents in the repository.</returns>
		Stream OpenTemplatesArchive();

		/// <summary>
		/// Create the client message required to nicely reset the user from the server.
		/// </summary>
		/// <returns>A valid implementation of IClientMessage.</returns>
		IClientMessage GetDeauthorizeMessage();
	} // IServerCallbacks
} // Norvedex.Pms.Business
