namespace ProcessingFramework
{
    /// <summary>
    /// Processes one file handed out by a monitored folder
    /// </summary>
    /// <param name="monitoredFolder">The monitor the file came from</param>
    /// <param name="file">The full path of the file</param>
    public delegate void ParallelProcessingFunctionDelegate(FolderMonitor monitoredFolder, string file);
}
