namespace SoftwareUpdateTool
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    // Callbacks the QPD component (QpdCmp.dll) calls while it flashes. Each returns the user's
    // choice as a DialogResult value; an entered IMEI or SPC comes back through the caller's buffer.
    internal delegate int ShowEnterImeiDialogDelegate(IntPtr imei, int size);
    internal delegate int ShowReEnterImeiDialogDelegate(IntPtr imei, int size);
    internal delegate int ShowReBuildNvDialogDelegate(string imei);
    internal delegate int ShowModelNotMatchDialogDelegate();
    internal delegate int ShowEnterSpcDialogDelegate(IntPtr spc, int size);
    internal delegate int ShowReEnterSpcDialogDelegate(IntPtr spc, int size);
    internal delegate int ShowWarningDialogDelegate(int caseId);

    /// <summary>
    /// Warning cases the component hands to ShowWarningDialog.
    /// </summary>
    internal enum WarningCaseID
    {
        eWarningSkuNotMatch = 1,
        eWarningDowngrade = 2,
    }

    /// <summary>
    /// Shows the dialog each callback asks for, modally, and hands back the user's answer.
    /// </summary>
    internal static class UserInterAction
    {
        public static int ShowEnterImeiDialog(IntPtr imei, int size)
        {
            using (FormUserEnterImei form = new FormUserEnterImei())
            {
                return Answer(form.ShowDialog(), form.Imei, imei, size);
            }
        }

        public static int ShowReEnterImeiDialog(IntPtr imei, int size)
        {
            using (FormUserReEnterImei form = new FormUserReEnterImei())
            {
                return Answer(form.ShowDialog(), form.Imei, imei, size);
            }
        }

        public static int ShowReBuildNvDialog(string imei)
        {
            using (FormUserReBuildNv form = new FormUserReBuildNv(imei))
            {
                return (int)form.ShowDialog();
            }
        }

        public static int ShowModelNotMatchDialog()
        {
            return ShowWarningDialog((int)WarningCaseID.eWarningSkuNotMatch);
        }

        public static int ShowEnterSpcDialog(IntPtr spc, int size)
        {
            return ShowSpcDialog("USER_ENTER_SPC_MSG", spc, size);
        }

        public static int ShowReEnterSpcDialog(IntPtr spc, int size)
        {
            return ShowSpcDialog("USER_REENTER_SPC_MSG", spc, size);
        }

        public static int ShowWarningDialog(int caseId)
        {
            using (FormUserWarning form = new FormUserWarning())
            {
                form.SetMessageLocaleId(caseId);
                return (int)form.ShowDialog();
            }
        }

        private static int ShowSpcDialog(string messageKey, IntPtr spc, int size)
        {
            using (FormUserEnterSpc form = new FormUserEnterSpc(messageKey))
            {
                return Answer(form.ShowDialog(), form.Spc, spc, size);
            }
        }

        /// <summary>
        /// On Retry the entered text goes into the caller's buffer of size bytes, cut to fit.
        /// </summary>
        private static int Answer(DialogResult result, string text, IntPtr buffer, int size)
        {
            if (result == DialogResult.Retry && text != null && size > 0)
            {
                byte[] bytes = Encoding.ASCII.GetBytes(text);
                int length = Math.Min(bytes.Length, size - 1);
                Marshal.Copy(bytes, 0, buffer, length);
                Marshal.WriteByte(buffer, length, 0);
            }
            return (int)result;
        }
    }
}
