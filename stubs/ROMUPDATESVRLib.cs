// Stand-in for the interop assembly of the RomUpdate component (RomUpdateSvr.dll, a COM object that
// flashes S1, M0 and NVD images onto a real phone). It flashes the stand-in phone (StandInPhone.cs).
namespace ROMUPDATESVRLib
{
    using StandIn;

    public interface CRomUpdate
    {
        int SetParam(int id, int value);
        int SetImage(string imagePath);
        int StartUpdate();
        int StopUpdate();
        /// <summary>Returns the result code: 0 while running and on success.</summary>
        int GetProgress(out int finish, out int percentage, out string detail, out string message);
        int GetDeviceStatus();
    }

    public class CRomUpdateClass : CRomUpdate
    {
        private readonly FlashJob job = new FlashJob();

        public int SetParam(int id, int value)
        {
            job.SetParam(id, value);
            return 0;
        }

        public int SetImage(string imagePath)
        {
            return (int)job.SetImage(imagePath);
        }

        public int StartUpdate()
        {
            return (int)job.Start(null);
        }

        public int StopUpdate()
        {
            job.Stop();
            return 0;
        }

        public int GetProgress(out int finish, out int percentage, out string detail, out string message)
        {
            job.Poll();
            finish = job.Finished ? 1 : 0;
            percentage = job.Percentage;
            detail = job.Detail;
            message = job.Message;
            return (int)job.Result;
        }

        public int GetDeviceStatus()
        {
            return FlashJob.DeviceStatus();
        }
    }
}
