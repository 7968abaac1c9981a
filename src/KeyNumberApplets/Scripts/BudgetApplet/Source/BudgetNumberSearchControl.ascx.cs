using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources
{
	public class BudgetNumberSearchControl : System.Web.UI.UserControl
	{		
	

		#region Controls

		#region Resources Controls
		//this section is code generated
		//DO NOT EDIT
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
		
		#endregion Resources Controls
		#endregion Controls

		
		#region Page_Load, OnInit and Control Events
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Raises the <see cref="E:System.Web.UI.Control.Init"></see> event
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnInit(System.EventArgs e)
		{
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
		#endregion Page_Load, OnInit and Control Events
	}
}
