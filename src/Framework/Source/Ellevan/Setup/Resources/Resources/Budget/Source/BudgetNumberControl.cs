namespace Welririx.Resources
{
    /// <summary>
    /// Code-behind for the budget number user control. BudgetNumberControlApplet loads it through
    /// its PageUrl and drives the ebBudgetNumber edit box from the applet side.
    /// </summary>
    public class BudgetNumberControl : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.EditBox ebBudgetNumber;
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        protected override void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
