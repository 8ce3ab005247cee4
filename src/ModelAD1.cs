/*
 * Defines a model that matches only the model string "T500". Its constructor builds the step-three
 * warning text from a localized template and the localized names of three keys.
 */
namespace SoftwareUpdateTool
{
    //-------------------------------------------------------------------------
    //
    internal class ModelAD1 : Model
    {
        //---------------------------------------------------------------------
        //
        public static bool MatchModel(string model)
        {
            // This is a case-sensitive ordinal comparison, so "t500" or " T500" do not match, and
            // a null model throws.
            if (model.Equals("T500"))
            {
                return true;
            }
            return false;
        }
        
        //---------------------------------------------------------------------
        //
        public ModelAD1(Locale locale) : base(locale)
        {
            // The template's placeholders {0}, {1} and {2} take the home, volume-up and power key
            // texts in that order.
            warningTextStp3 = string.Format(
                locale.LoadText("WARNING_STP3_3"),
                locale.LoadText("HOME_KEY"),
                locale.LoadText("VOL_UP_KEY"),
                locale.LoadText("POWER_KEY"));
        }
    }
}
