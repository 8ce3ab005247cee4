/*
 * Turns a model code into an object that carries localized instructions for the key-combination
 * step. NeedWarningPage asks each subclass's static MatchModel whether it accepts the code.
 * CreateModel runs the same tests in the same order and constructs the first subclass that does.
 * That subclass's constructor formats a locale.LoadText template with localized key names into the
 * shared protected field, which callers read through WarningTextStp3.
 */
using System;

namespace SoftwareUpdateTool
{
    /// <summary>
    /// A phone model whose recovery needs Form1's warning page; each subclass holds the key
    /// combination that puts its models into download mode (WarningTextStp3).
    /// </summary>
    internal class Model
    {
        /// <summary>
        /// Protected so that each subclass constructor can overwrite the empty value the base
        /// constructor stores.
        /// </summary>
        protected string warningTextStp3;

        public Model(Locale locale)
        {
            // The base constructor ignores locale, so a plain Model keeps this empty text.
            warningTextStp3 = string.Empty;
        }

        public string WarningTextStp3
        {
            get { return warningTextStp3; }
        }

        /// <summary>
        /// Uses the same predicates as CreateModel, so true here means CreateModel returns non-null
        /// for the same code. Matching uses case-sensitive string.Equals, so "sa3x" matches
        /// nothing, and a null model throws NullReferenceException.
        /// </summary>
        public static bool NeedWarningPage(string model)
        {
            return ModelF0X.MatchModel(model) || ModelSAX.MatchModel(model) || ModelSA3.MatchModel(model) || ModelFM6.MatchModel(model)
                || ModelFA3.MatchModel(model) || ModelFB0.MatchModel(model) || ModelAUX.MatchModel(model) || ModelAD1.MatchModel(model);
        }

        /// <summary>
        /// The class whose MatchModel accepts the model, or null when none does.
        /// </summary>
        public static Model CreateModel(string model, Locale locale)
        {
            // The first accepting class wins. For example, "SA3X" fails ModelF0X and ModelSAX,
            // whose list lacks it, and ModelSA3 on the next line takes it.
            if (ModelF0X.MatchModel(model)) return new ModelF0X(locale);
            if (ModelSAX.MatchModel(model)) return new ModelSAX(locale);
            if (ModelSA3.MatchModel(model)) return new ModelSA3(locale);
            if (ModelFM6.MatchModel(model)) return new ModelFM6(locale);
            if (ModelFA3.MatchModel(model)) return new ModelFA3(locale);
            if (ModelFB0.MatchModel(model)) return new ModelFB0(locale);
            if (ModelAUX.MatchModel(model)) return new ModelAUX(locale);
            if (ModelAD1.MatchModel(model)) return new ModelAD1(locale);
            // Reached when no class accepts the code, so callers must handle null.
            return null;
        }
    }

    internal class ModelF0X : Model
    {
        public static bool MatchModel(String model)
        {
            if (model.Equals("F0XX")) return true;
            if (model.Equals("0002")) return true;
            if (model.Equals("F903")) return true;
            if (model.Equals("F910")) return true;
            if (model.Equals("F911")) return true;
            if (model.Equals("F916")) return true;
            if (model.Equals("GREC")) return true;
            if (model.Equals("GREE")) return true;
            return false;
        }

        public ModelF0X(Locale locale)
            : base(locale)
        {
            // The template gets three arguments, so placeholders {0} to {2} are filled; a higher
            // index would make String.Format throw FormatException.
            warningTextStp3 = String.Format(locale.LoadText("WARNING_STP3_3"), locale.LoadText("VOL_UP_KEY"), locale.LoadText("CAMERA_KEY"), locale.LoadText("POWER_KEY"));
        }
    }

    internal class ModelSAX : Model
    {
        public static bool MatchModel(String model)
        {
            if (model.Equals("SAXX")) return true;
            if (model.Equals("SA1X")) return true;
            if (model.Equals("SC2X")) return true;
            if (model.Equals("HM3X")) return true;
            return false;
        }

        public ModelSAX(Locale locale)
            : base(locale)
        {
            // This also runs when a ModelSA3 is built, before that constructor replaces the
            // result.
            warningTextStp3 = String.Format(locale.LoadText("WARNING_STP3_2"), locale.LoadText("SEND_KEY"), locale.LoadText("POWER_KEY"));
        }
    }

    internal class ModelSA3 : ModelSAX
    {
        /// <summary>
        /// Hides ModelSAX.MatchModel rather than extending it: "SAXX" is false here and "SA3X" is
        /// false there.
        /// </summary>
        public static bool MatchModel(String model)
        {
            if (model.Equals("SA3X")) return true;
            return false;
        }

        public ModelSA3(Locale locale)
            : base(locale)
        {
            // Overwrites the SEND_KEY text that the ModelSAX constructor just stored, so a
            // ModelSA3 reports BACK_KEY with POWER_KEY.
            warningTextStp3 = String.Format(locale.LoadText("WARNING_STP3_2"), locale.LoadText("BACK_KEY"), locale.LoadText("POWER_KEY"));
        }
    }

    internal class ModelFM6 : Model
    {
        public static bool MatchModel(String model)
        {
            if (model.Equals("FM6X")) return true;
            if (model.Equals("FN6X")) return true;
            return false;
        }

        public ModelFM6(Locale locale)
            : base(locale)
        {
            // Uses the same three-key template as ModelF0X, with VOL_DOWN_KEY in the middle slot
            // instead of CAMERA_KEY.
            warningTextStp3 = String.Format(locale.LoadText("WARNING_STP3_3"), locale.LoadText("VOL_UP_KEY"), locale.LoadText("VOL_DOWN_KEY"), locale.LoadText("POWER_KEY"));
        }
    }

    internal class ModelFA3 : Model
    {
        public static bool MatchModel(String model)
        {
            if (model.Equals("FA3X")) return true;
            if (model.Equals("F913")) return true;
            return false;
        }

        public ModelFA3(Locale locale)
            : base(locale)
        {
            // Identical template and keys to ModelF0X, so both classes produce the same text for a
            // given locale.
            warningTextStp3 = String.Format(locale.LoadText("WARNING_STP3_3"), locale.LoadText("VOL_UP_KEY"), locale.LoadText("CAMERA_KEY"), locale.LoadText("POWER_KEY"));
        }
    }

    internal class ModelFB0 : Model
    {
        public static bool MatchModel(String model)
        {
            if (model.Equals("FB0X")) return true;
            return false;
        }

        public ModelFB0(Locale locale)
            : base(locale)
        {
            // Same template and keys as ModelAUX, so the two give identical text.
            warningTextStp3 = String.Format(locale.LoadText("WARNING_STP3_2"), locale.LoadText("VOL_UP_KEY"), locale.LoadText("POWER_KEY"));
        }
    }

    internal class ModelAUX : Model
    {
        public static bool MatchModel(String model)
        {
            // Codes must equal a listed string exactly; an X is compared as a literal character.
            if (model.Equals("AUXX")) return true;
            if (model.Equals("AU2X")) return true;
            if (model.Equals("AU3X")) return true;
            if (model.Equals("AU4X")) return true;
            if (model.Equals("A43X")) return true;
            if (model.Equals("A21X")) return true;
            if (model.Equals("A41X")) return true;
            if (model.Equals("AS1X")) return true;
            return false;
        }

        public ModelAUX(Locale locale)
            : base(locale)
        {
            warningTextStp3 = String.Format(locale.LoadText("WARNING_STP3_2"), locale.LoadText("VOL_UP_KEY"), locale.LoadText("POWER_KEY"));
        }
    }
}
