namespace qualelia.CaptureCAM.LayoutConfiguration.LiveView
{
    /// <summary>
    /// The Command Id is in fact a generated item link id from the ribbon page listing the command
    /// </summary>
    public enum BarItemId
    {
        /* WARNING:  The ids must be unique within this enum.  They are used as barcommand identifiers in the ribbon page */
        None = 1000, //make sure that this is also unique for all other assemblies so there should be a gap of thousand in the ranges of the different assemblies.
        ConnectServer = 1001,
        ConfigureServer = 1002,
        Refresh = 1003,
        RefreshAll = 1004,
        Remove = 1005,
        /// <summary>
        /// From here on, values are implicit and count up by one from Remove = 1005, so this is
        /// 1006. Inserting or reordering a member shifts every later id.
        /// </summary>
        RemoveIncludeCameras,
        ClearAll,
        ClearAllIncludeCameras,
        New,
        Load,
        Save,
        FullScreenMode,
        ForceLiveView,
        ForceSelectAll,
        SelectAll,
        ClearAllCameras,
        ShowTimeline,
        ShowMarkers,
        Properties,
        SwitchToLiveView,
        RemoveSelection,
        Speed,
        Player,
        DatePicker,
        SelectMaster,
        ZoomOut,
        ZoomOutAll,
        FlipHorizontally,
        FlipVertically,
        Brightness,
        Contrast,
        CameraInfo,
        KeyFrames,
        Info,
        Language,
        SaveAsStartUp,
        Settings,
        Saturation,
        Hue,
        Rotate,
        Rotate_0,
        Rotate_90,
        Rotate_180,
        Rotate_270,
        PrintSetup,
        Print,
        PrintAll,
        PrintCamera,
        /// <summary>
        /// EndOfEnum is 1049, one past PrintCamera = 1048. Ids must stay below 2000 so they do not
        /// clash with the ServerConfig range.
        /// </summary>
        EndOfEnum
    }
}
