/*
 * Uses ProductQc's whole download flow for images whose platform is "XML", but reports no option
 * as available for them.
 */
namespace SoftwareUpdateTool
{
    class ProductQcXml : ProductQc
    {
        public ProductQcXml(ToolParam toolParam)
            : base(toolParam)
        {
        }

        public override bool HasOption(string imagePath, ProductOptions option)
        {
            return false;
        }
    }
}
