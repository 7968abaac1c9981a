/*
 * Declares the controls of the budget number popup page and attaches an empty Page_Load to Load.
 * The page holds a navigation bar, two grids, fifteen numbered segment edit boxes, a label, a
 * button and a search grid layout. BudgetNumberPopupApplet finds these controls by name, lays out
 * the segment boxes and reads the selection from the grid called sGrid.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.Search;

namespace Welririx.Resources
{
    /// <summary>
    /// Summary description for BudgetNumberPopup.
    /// </summary>
    public class BudgetNumberPopup : Welririx.UI.Web.Controls.Page
    {
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
        protected Welririx.UI.Web.Controls.Grid GridBudgetNumbers;
        /// <summary>
        /// BudgetNumberPopupApplet uses the id "sGrid" both to size this grid's second column and
        /// to read the selected rows, so this name must stay as it is.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid sGrid;
        /// <summary>
        /// The number in each SearchEdit_EditBoxN name is matched to a segment Position through
        /// "SearchEdit_EditBox{0}". A segment whose position has no box here is skipped when the
        /// layout is built.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox1;
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox2;
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox3;
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox4;
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox5;
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox6;
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox7;
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox8;
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox9;
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox10;
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox11;
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox12;
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox13;
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox14;
        protected Welririx.UI.Web.Controls.EditBox SearchEdit_EditBox15;
        protected Welririx.UI.Web.Controls.Label lblBudgetNo;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
        private void Page_Load(object sender, System.EventArgs e)
        {
        }


        protected override void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs first so that the Load handler is attached during init,
            // before the Load event is raised.
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
