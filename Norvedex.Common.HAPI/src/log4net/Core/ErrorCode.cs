namespace log4net.Core
{
  /// <summary>
  /// Defines the must commonly use error codes for <see cref="IErrorHandler"/>
  /// </summary>
  public enum ErrorCode
  {
    /// <summary>
    /// A general error
    /// </summary>
    GenericFailure,

    /// <summary>
    /// Error while writing output
    /// </summary>
    WriteFailure,

    /// <summary>
    /// Failed to flush file
    /// </summary>
    FlushFailure,

    /// <summary>
    /// Failed to close file
    /// </summary>
    CloseFailure,

    /// <summary>
    /// Unabled to open output file
    /// </summary>
    FileOpenFailure,

    /// <summary>
    /// No layout set
    /// </summary>
    MissingLayout,

    /// <summary>
    /// Failed to parse address
    /// </summary>
    AddressParseFailure
  }
}
