using System;

namespace log4net.Repository
{
	/// <summary>
	/// Delegate used to handle logger repository shutdown event notifications
	/// </summary>
	/// <param name="sender">The <see cref="ILoggerRepository"/> that is shutting down.</param>
	/// <param name="e">The <see cref="EventArgs"/> event args.</param>
	public delegate void LoggerRepositoryShutdownEventHandler(object sender, EventArgs e);
}
