using System.Windows.Forms;

namespace libSmartCard.UI
{
    /// <summary>
    /// A page of the card manager that follows the language and the extended-view setting.
    /// </summary>
    public class ucLanguage : UserControl
    {
        protected mL myLanguage;
        protected bool extendedView;

        public ucLanguage()
        {
        }

        public ucLanguage(mL language)
            : this(language, false)
        {
        }

        public ucLanguage(mL language, bool extended)
        {
            myLanguage = language;
            extendedView = extended;
        }

        public virtual void updateLanguage(Languages l)
        {
            if (myLanguage != null) myLanguage.Language = l;
        }

        public virtual void updateExtended(bool extended)
        {
            extendedView = extended;
        }
    }
}
