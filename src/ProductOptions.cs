namespace SoftwareUpdateTool
{
    /// <summary>
    /// The options of one update, chosen in Form1's option list or set by config.ini.
    /// </summary>
    internal enum ProductOptions
    {
        NONE,
        BACKUP_SETTINGS,
        ERASE_FLASH,
        DEBUG_FATAL_ERROR,
        ERASE_USER_DATA,
        SKIP_PID_DATA,
    }

    /// <summary>
    /// The image type handed to the QPD component; it picks the progress call.
    /// </summary>
    internal enum QpdUiType
    {
        UNKNOEN_TYPE = 0,
        NB0_TYPE = 1,
    }
}
