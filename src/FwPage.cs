using System.Windows.Forms;

namespace SoftwareUpdateTool
{
    /// <summary>
    /// Base for a firmware tab page; a subclass picks the Product that will flash the image at
    /// ImagePath.
    /// </summary>
    abstract class FwPage
    {
        protected string imagePath;
        protected TabPage tabMainPage;
        protected ToolParam toolParam;

        abstract public long SelectProduct(string initPath, ref Product product);

        protected FwPage(TabPage tabMainPage, ToolParam toolParam, string imagePath)
        {
            this.imagePath = imagePath;
            this.tabMainPage = tabMainPage;
            this.toolParam = toolParam;
        }

        public string ImagePath
        {
            get { return imagePath; }
            set { imagePath = value; }
        }

        public TabPage MainPage
        {
            get { return tabMainPage; }
        }
    }
}
