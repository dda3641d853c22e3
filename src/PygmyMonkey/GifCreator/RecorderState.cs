namespace PygmyMonkey.GifCreator
{
    /// <summary>
    /// Different state in which the Recorder can be.
    /// </summary>
    public enum RecorderState
    {
        /// <summary>
        /// Recorder is not recording.
        /// </summary>
        None,

        /// <summary>
        /// Recorder is recording.
        /// </summary>
        Recording,

        /// <summary>
        /// Recorder is paused.
        /// </summary>
        Paused,

        /// <summary>
        /// Recorder is pre processing the GIF.
        /// </summary>
        PreProcessing,

        /// <summary>
        /// Recorder is saving the GIF.
        /// </summary>
        Saving
    }
}
