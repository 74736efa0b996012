/// <summary>
/// Specifies the download state of a message item.
/// </summary>
public enum EnumDownloadState
{
    /// <summary>
    /// The full contents of the message item, including attachments, have been downloaded to the local store.
    /// </summary>
    DownloadState_FullItem = 1,
    /// <summary>
    /// Only the headers for the message item are locally stored. The full message item is available on the server.
    /// </summary>
    DownloadState_HeaderOnly = 0
}
