namespace ProcessingFramework
{
    /// <summary>
    /// Represents the way a folder monitor finds its files
    /// </summary>
    public enum FolderMonitorType
    {
        /// <summary>
        /// The root folder is scanned for a block of files whenever the queue is empty
        /// </summary>
        FileBlocks,

        /// <summary>
        /// Files are queued by the file-system watcher when they change after Start
        /// </summary>
        FileSystemEvents
    }
}
