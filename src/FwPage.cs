/*
 * Base for a firmware tab page. It keeps the selected image path, the tab it draws on and the tool
 * settings, and leaves product selection to subclasses through SelectProduct. GetProduct passes
 * the image path to Product.GetProduct and turns a missing product with a zero code into a
 * not-supported code.
 */
using System.Windows.Forms;

namespace SoftwareUpdateTool
{
    abstract class FwPage
    {
        private const long RESULT_OK = 0;
        /// <summary>
        /// Returned by GetProduct when no product matches even though the platform lookup itself
        /// reported success.
        /// </summary>
        private const long RESULT_NOT_SUPPORT = 50103;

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

        /// <summary>
        /// The product that flashes the image at ImagePath. When none fits, the result is never 0,
        /// so the caller reports a failure.
        /// </summary>
        protected long GetProduct(ref Product product)
        {
            long result;
            product = Product.GetProduct(toolParam, imagePath, out result);
            return (product == null && result == RESULT_OK) ? RESULT_NOT_SUPPORT : result;
        }
    }
}
