namespace SoftwareUpdateTool
{
    using System.Windows.Forms;

    /// <summary>
    /// The page of the image that config.ini names (BundledImage); the user picks nothing.
    /// </summary>
    class FwPageBundled : FwPage
    {
        public FwPageBundled(TabPage tabMainPage, ToolParam toolParam, string imagePath)
            : base(tabMainPage, toolParam, imagePath)
        {
        }

        public override long SelectProduct(string initPath, ref Product product)
        {
            return GetProduct(ref product);
        }
    }
}
