namespace qualelia.CaptureCAM.LayoutConfiguration.ServerConfig
{
    /// <summary>
    /// The Command Id is in fact a generated item link id from the ribbon page listing the command
    /// </summary>
    public enum BarItemId
    {
        /* WARNING:  The ids must be unique within this enum.  They are used to identify  commands in the Ribbon page*/
        None = 2000, //a gap of thousand to the range of the lower layer makes sure that there is no overlap with the id's there
        /// <summary>
        /// EndOfEnum takes the next implicit value, 2001. Members added above it must stay below
        /// 3000 so they do not reach the next thousand range.
        /// </summary>
        EndOfEnum
    }
}
