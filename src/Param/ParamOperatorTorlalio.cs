namespace SoftwareUpdateTool.Param
{
    //-------------------------------------------------------------------------
    //
    internal class ParamOperatorTorlalio : ToolParam
    {
        //---------------------------------------------------------------------
        //
        public ParamOperatorTorlalio(string toolPath) : base(toolPath)
        {
            toolUser = User.Operator;
            // Same filter as the Galvorio operator profile: only the third option is offered.
            optionFilter = new OptionFilter(false, false, true, false);
        }

        //---------------------------------------------------------------------
        //
        public override string ToolUserTitle
        {
            get
            {
                // The title text names Pritatro, not Torlalio; keep it as is unless the shown title
                // should change.
                return "(Pritatro) L3";
            }
        }
    }
}
