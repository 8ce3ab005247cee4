/*
 * Gives integer codes 48 to 50 to the version, OS-info and log-path string parameters.
 */
namespace SoftwareUpdateTool
{
    //-------------------------------------------------------------------------
    //
    internal enum QpdStrParam : int
    {
        PARAM_SUT_VERSION = 48,
        PARAM_SUT_OS_INFO = 49,
        PARAM_SUT_LOG_PATH = 50,
    }
}
