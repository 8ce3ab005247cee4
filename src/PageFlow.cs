namespace SoftwareUpdateTool
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The order in which Back and Next move through a wizard's pages. A page at either end, or
    /// one outside the flow, leads to itself.
    /// </summary>
    internal class PageFlow
    {
        private readonly TabPage[] pages;

        public PageFlow(TabPage[] pages)
        {
            this.pages = pages;
        }

        public TabPage FirstPage
        {
            get { return pages[0]; }
        }

        public TabPage NextPageOf(TabPage page)
        {
            int index = Array.IndexOf(pages, page);
            return (index >= 0 && index + 1 < pages.Length) ? pages[index + 1] : page;
        }

        public TabPage PrevPageOf(TabPage page)
        {
            int index = Array.IndexOf(pages, page);
            return index > 0 ? pages[index - 1] : page;
        }
    }
}
