using System;

using log4net.Core;
using log4net.Appender;

namespace log4net.Repository
{
	/// <summary>
	/// Delegate used to handle logger repository configuration reset event notifications
	/// </summary>
	/// <param name="sender">The <see cref="ILoggerRepository"/> that has had its configuration reset.</param>
	/// <param name="e">The <see cref="EventArgs"/> event args.</param>
	/// <remarks>
	/// <para>
	/// A delegate type for hooking up logger repository configuration 
	/// reset notifications. The <paramref name="sender"/> instance should
	/// inherit from <see cref="LoggerRepositorySkeleton"/>.
	/// </para>
	/// </remarks>
	public delegate void LoggerRepositoryConfigurationResetEventHandler(object sender, EventArgs e);
}
