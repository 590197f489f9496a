namespace log4net.Repository.Hierarchy
{
	/// <summary>
	/// Delegate used to handle logger creation event notifications.
	/// </summary>
	/// <param name="sender">The object that created the logger.</param>
	/// <param name="e">The event args that hold the created logger.</param>
	public delegate void LoggerCreationEventHandler(object sender, LoggerCreationEventArgs e);
}
