namespace SoftwareUpdateTool.Param
{
    using System.Drawing;

    using SoftwareUpdateTool.Properties;

    //-------------------------------------------------------------------------
    //
    internal class ParamEndUserZalvimex : ToolParam
    {
        //---------------------------------------------------------------------
        //
        public ParamEndUserZalvimex(string toolPath) : base(toolPath)
        {
            // End-user profile: every update option is turned off through the filter, and the
            // titles and background are overridden for the Zalvimex audience.
            toolUser = User.EndUser;
            // All four flags false, so this profile never offers any of the optional update
            // choices.
            optionFilter = new OptionFilter(false, false, false, false);
        }

        //---------------------------------------------------------------------
        //
        public override string ToolUserTitle
        {
            get
            {
                return "(Zalvimex) L1";
            }
        }

        //---------------------------------------------------------------------
        //
        public override string AlririoUserTitle
        {
            get
            {
                return "EUU";
            }
        }
        
        //---------------------------------------------------------------------
        //
        public override Image BackgroundImage
        {
            get
            {
                // Replaces the base background with the Zalvimex artwork from the embedded
                // resources.
                return Resources.BackMain_Zalvimex;
            }
        }
	}
}
