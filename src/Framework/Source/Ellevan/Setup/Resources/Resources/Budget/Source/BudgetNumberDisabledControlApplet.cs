namespace Welririx.Resources
{
    /// <summary>
    /// BudgetNumber Control Applet that is always disabled.
    /// </summary>
    public class BudgetNumberDisabledControlApplet : BudgetNumberControlApplet
    {
        public BudgetNumberDisabledControlApplet()
            : base()
        {
        }

        /// <summary>
        /// Replaces the base InitialLoad entirely. The search binding, label and required settings
        /// of the base class are not applied here, and the box is always disabled.
        /// </summary>
        protected override Welririx.Core.Result InitialLoad()
        {
            Welririx.Core.Result retVal = Welririx.Core.Result.Success;

            // the start of all the stuff that all appleteers must do right
            // you should be able to do this in 100% of your applets.
            Welririx.UI.Web.Controls.EditBox ebBudgetNumberControl = (Welririx.UI.Web.Controls.EditBox)FindControl(GetDecoratedName(
                this.ControlDecorator + this.BudgetNumberControlId));

            ebBudgetNumberControl.Enabled = false;

            if (this.m_bIsInfoViewer)
            {
                ebBudgetNumberControl.DisabledCanEdit = true;
                // we need to make sure budget number is disabled.
            }

            return retVal;
        }
    }
}
