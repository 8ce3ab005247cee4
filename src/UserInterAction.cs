namespace SoftwareUpdateTool
{
    using System.Text;
    using System.Windows.Forms;

    // Callbacks the QPD component (QpdCmp.dll) calls while it flashes. Each returns the user's
    // choice as a DialogResult value; an entered IMEI or SPC comes back through the buffer.
    internal delegate int ShowEnterImeiDialogDelegate(StringBuilder imei, int size);
    internal delegate int ShowReEnterImeiDialogDelegate(StringBuilder imei, int size);
    internal delegate int ShowReBuildNvDialogDelegate(string imei);
    internal delegate int ShowModelNotMatchDialogDelegate();
    internal delegate int ShowEnterSpcDialogDelegate(StringBuilder spc, int size);
    internal delegate int ShowReEnterSpcDialogDelegate(StringBuilder spc, int size);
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
        public static int ShowEnterImeiDialog(StringBuilder imei, int size)
        {
            using (FormUserEnterImei form = new FormUserEnterImei())
            {
                return Answer(form.ShowDialog(), form.Imei, imei, size);
            }
        }

        public static int ShowReEnterImeiDialog(StringBuilder imei, int size)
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

        public static int ShowEnterSpcDialog(StringBuilder spc, int size)
        {
            return ShowSpcDialog("USER_ENTER_SPC_MSG", spc, size);
        }

        public static int ShowReEnterSpcDialog(StringBuilder spc, int size)
        {
            return ShowSpcDialog("USER_REENTER_SPC_MSG", spc, size);
        }

        public static int ShowWarningDialog(int caseId)
        {
            using (FormUserWarning form = new FormUserWarning())
            {
                form.SetMesssageLocaleId(caseId);
                return (int)form.ShowDialog();
            }
        }

        private static int ShowSpcDialog(string messageKey, StringBuilder spc, int size)
        {
            using (FormUserEnterSpc form = new FormUserEnterSpc(messageKey))
            {
                return Answer(form.ShowDialog(), form.Spc, spc, size);
            }
        }

        /// <summary>
        /// On Retry the entered text goes into the caller's buffer, cut to its size.
        /// </summary>
        private static int Answer(DialogResult result, string text, StringBuilder buffer, int size)
        {
            if (result == DialogResult.Retry && text != null)
            {
                buffer.Length = 0;
                buffer.Append(text.Length < size ? text : text.Substring(0, size - 1));
            }
            return (int)result;
        }
    }
}
