/*
 * Sets up an operator profile that enables only the third update option and gives a fixed user
 * title. It also reports a tool version string built from the running assembly's version numbers.
 */
namespace SoftwareUpdateTool.Param
{
    using System;
    using System.Reflection;

    //-------------------------------------------------------------------------
    //
    internal class ParamOperatorGalvorio : ToolParam
    {
        //---------------------------------------------------------------------
        //
        public ParamOperatorGalvorio(string toolPath) : base(toolPath)
        {
            toolUser = User.Operator;
            // Only the third of the four filter flags is true, so only that option stays
            // available.
            optionFilter = new OptionFilter(false, false, true, false);
        }

        //---------------------------------------------------------------------
        //
        public override string ToolVersion
        {
            get
            {
                Version ver = Assembly.GetExecutingAssembly().GetName().Version;
                // Major, minor and build are joined with no separators. Version 1.2.34 gives
                // V100R001C01B1234, and so do 12.3.4 and 1.23.4.
                return string.Format("V100R001C01B{0}{1}{2}", ver.Major, ver.Minor, ver.Build);
            }
        }

        //---------------------------------------------------------------------
        //
        public override string ToolUserTitle
        {
            get
            {
                return "(Galvorio) L3";
            }
        }
	}
}
