namespace SoftwareUpdateTool
{
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Form1's image page: the user picks the image in a file dialog.
    /// </summary>
    class FwPageSelected : FwPage
    {
        private const long RESULT_USER_CANCEL = 16;

        public FwPageSelected(TabPage tabMainPage, ToolParam toolParam)
            : base(tabMainPage, toolParam, string.Empty)
        {
        }

        /// <summary>
        /// Opens the file dialog at initPath; Cancel returns RESULT_USER_CANCEL and changes
        /// nothing.
        /// </summary>
        public override long SelectProduct(string initPath, ref Product product)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Firmware images (*.mlf;*.nb0;*.xml)|*.mlf;*.nb0;*.xml|All files (*.*)|*.*";
                if (Directory.Exists(initPath))
                {
                    dialog.InitialDirectory = initPath;
                }
                else if (File.Exists(initPath))
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(initPath));
                    dialog.FileName = Path.GetFileName(initPath);
                }
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return RESULT_USER_CANCEL;
                }
                imagePath = dialog.FileName;
            }
            return GetProduct(ref product);
        }
    }
}
