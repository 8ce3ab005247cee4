/*
 * Defines a product variant that keeps the ProductNxp behavior but reports that no option is
 * present in any image.
 */
namespace SoftwareUpdateTool
{
    //-------------------------------------------------------------------------
    //
    internal class ProductQcJffs2 : ProductNxp
    {
        //---------------------------------------------------------------------
        //
        public ProductQcJffs2(ToolParam toolParam) : base(toolParam)
        {
        }

        //---------------------------------------------------------------------
        //
        public override bool HasOption(string imagePath, ProductOptions option)
        {
            // Both arguments are ignored, so every query answers false.
            return false;
        }
    }
}
