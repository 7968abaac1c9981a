/*
 * Search popup for picking a budget number. InitView opens the popup page in a modal window,
 * records the field that raised the call and loads the BudgetNumber component from the typed code.
 * InitialLoad then places one edit box per segment definition in position order, sizes the grid's
 * code column, fills the boxes from the loaded number or from its raw code, and runs a first
 * search for unexpired numbers matching that code. Rule_Search searches again with only the expiry
 * filter. Rule_SelectInGrid closes the window and returns either the selected Code or the whole
 * GridState. Both fields are kept in state between requests.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources
{
    /// <summary>
    /// Summary description for BudgetNumberPopupApplet.
    /// </summary>
    public class BudgetNumberPopupApplet : Welririx.Search.SearchApplet
    {
        /// <summary>
        /// Set from VContext.SourceID in InitView and carried through state with the other field.
        /// </summary>
        private string m_sourceFieldName;
        /// <summary>
        /// Decides what Rule_SelectInGrid returns: true gives only the selected row's Code, false
        /// gives the GridState. Only InitView(string, bool) sets it.
        /// </summary>
        private bool m_returnBudgetCode;

        #region page URL property
        protected override string PageUrl
        {
            get { return PagePath + "/BudgetNumberPopup.aspx"; }
        }
        #endregion

        #region methods needed on every applet, no matter what its purpose is

        protected override Result SetDefaultValues()
        {
            Result retVal = Result.Success;

            retVal = base.SetDefaultValues();

            if (retVal.IsSuccess)
            {
                // add the component that this applet will work with. This is the component 
                // that the queryfields gets it's values from.
                this.CompList.Add("Welririx.Resources.BudgetNumber", "BudgetNumber");
            }

            return retVal;
        }

        #region internal state retrieval and saving

        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
            // These keys must match the ones read in RetrieveStateSettings and cleared in
            // CleanUpStateSettings.
            this.SaveStateValue("m_sourceFieldName", m_sourceFieldName);
            this.SaveStateValue("m_returnBudgetCode", m_returnBudgetCode);
        }

        /// <summary>
        /// Handles the retrieving of settings stored in state between the engine
        /// and the containing applet
        /// </summary>
        /// <returns></returns>
        protected override Result RetrieveStateSettings()
        {
            // Own fields are read before the base retrieval, the reverse of the order in
            // SaveStateSettings. The Result returned is the base's.
            this.m_sourceFieldName = (string)GetStateValue("m_sourceFieldName");
            this.m_returnBudgetCode = (bool)GetStateValue("m_returnBudgetCode");
            return (base.RetrieveStateSettings());

        }
        /// <summary>
        /// Handles the clearing of settings stored in state between the engine
        /// and the containing applet
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Own keys are cleared before the base cleanup runs.
            this.ClearStateValue("m_sourceFieldName");
            this.ClearStateValue("m_returnBudgetCode");

            base.CleanUpStateSettings();
        }
        #endregion

        public Result InitView(string strBudgetNumber, bool returnBudgetCode)
        {
            // Stored before delegating, so SaveStateSettings can carry the flag to the later
            // Rule_SelectInGrid request.
            m_returnBudgetCode = returnBudgetCode;
            return InitView(strBudgetNumber);
        }

        public override Result InitView()
        {
            // Uses the current value of the control that raised the event as the budget number to
            // look up.
            string strBudgetNumber = (string)GetControlValue(VContext.SourceID);
            return InitView(strBudgetNumber);
        }
        #endregion

        protected override Result InitialLoad()
        {
            // define variables
            Result rslt = Result.Success;
            // Total character width of a full code: each shown segment's Length plus the separator
            // shown before it. It later sets the grid column width.
            int codeLength = 0;

            // first call the base load
            rslt = base.InitialLoad();

            // get collection of all segment definitions                
            IBudgetSegmentDefCollection segDefs = (IBudgetSegmentDefCollection)NewComponent("Welririx.Resources.BudgetSegmentDefCollection");
            // If loading the definitions fails, the layout is skipped, but grid sizing and the
            // search still run. In that case codeLength stays 0 and the column width becomes 0.
            rslt = segDefs.LoadCollectionInPositionOrder();
            if (rslt.IsSuccess)
            {
                // loop through the list of components
                int nPositionLeft = 106;
                int nPositionTop = 10;
                // controls on the Page
                const string sqSegFieldNameFormat = "SearchEdit_EditBox{0}";
                const string sqBudgetDescTxtBox = "SearchEdit_Desc";

                string controlName;
                // Holds the previous segment's separator, so each box is labelled with the
                // separator that comes before it. The first box gets an empty label.
                string sep = "";
                foreach (IBudgetSegmentDef def in segDefs)
                {
                    // A definition whose decorated name is empty or has no matching control is
                    // skipped. It adds nothing to codeLength and does not move the cursor.
                    controlName = GetDecoratedName(string.Format(sqSegFieldNameFormat, def.Position));
                    if (controlName.Length > 0)
                    {
                        EditBox editBox = (EditBox)FindControl(controlName);
                        if (editBox != null)
                        {
                            // set the editbox properties
                            editBox.Enabled = true;
                            editBox.Visible = true;
                            editBox.LabelText = sep;
                            editBox.LabelOffset = (sep.Length) * 10;
                            codeLength += sep.Length;
                            editBox.MaxLength = def.Length;
                            // Example: Length 4 after separator "-" gives 4*15 + 1*10 + 5 = 75.
                            // Length 1 with no separator gives 20, and the next step widens it to
                            // 30.
                            editBox.Width = (def.Length) * 15 + (sep.Length) * 10 + 5;
                            codeLength += def.Length;
                            if (def.Length == 1)
                            {
                                editBox.Width = Convert.ToInt16(editBox.Width.Value) + 10;
                            }
                            // position search editbox continue on10pixel from the end of idoperated search editbox
                            if (editBox.Width.Value + nPositionLeft > 862)
                            {
                                nPositionLeft = 106;
                                nPositionTop = nPositionTop + 24;
                            }
                            editBox.Left = nPositionLeft.ToString();
                            editBox.Top = nPositionTop.ToString();
                            // The next box starts 10 pixels after this box's right edge.
                            nPositionLeft = nPositionLeft + Convert.ToInt16(editBox.Width.Value) + 10;
                            sep = def.Separator;
                        }
                    }
                }
                // move on to next row
                nPositionTop = nPositionTop + 24;
                // set the button controls
                EditBox desc = (EditBox)FindControl(GetDecoratedName(sqBudgetDescTxtBox));
                // The description box is moved below the last segment row only when at least one
                // definition was loaded.
                if ((desc != null) && (segDefs.Count > 0))
                {
                    desc.Top = nPositionTop.ToString();
                }
            }

            // resize the panel
            Grid g = (Grid)FindControl("sGrid");
            if (g != null)
            {
                int padding = 9;
                // Example: segments of length 4, 4 and 4 joined by "-" give codeLength 4+1+4+1+4 =
                // 14, so the column is 126 wide.
                int gridWidth = codeLength * padding;
                g.Columns[1].Width = new Unit(gridWidth.ToString());
            }

            // finish cleaning up the page
            IBudgetNumber bn = (IBudgetNumber)CompList.GetByID("BudgetNumber");
            // When the component loaded, each segment code goes into its box. Otherwise any typed
            // code, such as a wildcard pattern, goes whole into the first box. Empty segment codes
            // are ignored by SetTextFieldContents.
            if (bn.IsLoaded)
            {
                SetTextFieldContents("SearchEdit_EditBox1", bn.Segment1.Code);
                SetTextFieldContents("SearchEdit_EditBox2", bn.Segment2.Code);
                SetTextFieldContents("SearchEdit_EditBox3", bn.Segment3.Code);
                SetTextFieldContents("SearchEdit_EditBox4", bn.Segment4.Code);
                SetTextFieldContents("SearchEdit_EditBox5", bn.Segment5.Code);
                SetTextFieldContents("SearchEdit_EditBox6", bn.Segment6.Code);
                SetTextFieldContents("SearchEdit_EditBox7", bn.Segment7.Code);
                SetTextFieldContents("SearchEdit_EditBox8", bn.Segment8.Code);
                SetTextFieldContents("SearchEdit_EditBox9", bn.Segment9.Code);
                SetTextFieldContents("SearchEdit_EditBox10", bn.Segment10.Code);
                SetTextFieldContents("SearchEdit_EditBox11", bn.Segment11.Code);
                SetTextFieldContents("SearchEdit_EditBox12", bn.Segment12.Code);
                SetTextFieldContents("SearchEdit_EditBox13", bn.Segment13.Code);
                SetTextFieldContents("SearchEdit_EditBox14", bn.Segment14.Code);
                SetTextFieldContents("SearchEdit_EditBox15", bn.Segment15.Code);
            }
            else if (bn.Code != null && bn.Code.Length > 0)
            {
                SetTextFieldContents("SearchEdit_EditBox1", bn.Code);
            }

            // The layout result in rslt is replaced by the search result. This first search
            // filters on both expiry and the typed code.
            DBOperativeCollection dbooperativeCollection = new DBOperativeCollection();

            AddDateOperatives(dbooperativeCollection);
            AddBudgetNumberOperative(dbooperativeCollection);
            rslt = PerformSearch(dbooperativeCollection, true);

            return rslt;
        }

        public BudgetNumberPopupApplet()
            : base()
        {

        }


        public Result InitView(string strBudgetNumber)
        {
            // variables
            Result rslt = Result.Success;
            IBudgetNumber bn = (IBudgetNumber)CompList.GetByID("BudgetNumber");

            // Opens the popup page in an 870 by 536 modal window. Its result is overwritten by
            // LoadByID below, so only the lookup outcome is returned.
            rslt = this.OpenModalWindow(this.PageUrl, 870, 536, "Budget Number Popup");

            m_sourceFieldName = VContext.SourceID;

            // set the budget number
            bn.Code = strBudgetNumber;
            // Looks the component up by the Code just set. InitialLoad then checks IsLoaded to
            // choose between segment boxes and raw code.
            rslt = bn.LoadByID();

            return rslt;
        }

        #region BudgetPopup specific methods
        /// <summary>
        /// Raised when the user selects the select button on the popup
        /// </summary>
        /// <returns></returns>
        public Result Rule_SelectInGrid()
        {
            Result rslt = Result.Success;
            // If the grid has no state, nothing is closed and Success is returned.
            GridState gs = (GridState)GetControlValue("sGrid");
            if (gs != null)
            {
                if (m_returnBudgetCode)
                {
                    if (gs.SelectedRows.Count > 0)
                    {
                        // Returns the Code cell of the first selected row. With no row selected,
                        // the window closes without a value.
                        rslt = CloseModalView(gs.SelectedRows[0].Cells.GetByInternalColumnID("Code").Value);
                    }
                    else
                    {
                        rslt = CloseModalView();
                    }
                }
                else
                {
                    // Returns the whole GridState, which is the form that
                    // BudgetNumberControlApplet.OnBudgetNumberPopupAppletClosed reads; it takes
                    // Code from the first selected row.
                    rslt = CloseModalView(gs);
                }

            }
            return rslt;
        }
        #endregion

        /// <summary>
        /// This method handles the rule_search
        /// </summary>
        /// <returns></returns>
        public Result Rule_Search()
        {
            Result rslt = Result.Success;

            DBOperativeCollection dbooperativeCollection = new DBOperativeCollection();

            // Unlike InitialLoad, no code filter is added here.
            AddDateOperatives(dbooperativeCollection);

            rslt = PerformSearch(dbooperativeCollection, false);

            return rslt;
        }
        #region  Operatives

        private void AddBudgetNumberOperative(DBOperativeCollection dbocWhere)
        {
            if (dbocWhere != null)
            {
                IBudgetNumber bn = (IBudgetNumber)CompList.GetByID("BudgetNumber");

                // An empty code adds no filter. Otherwise it compares for exact equality.
                if (bn.Code.Length > 0)
                {
                    IDOperativeByCommonID opBN_Code = new IDOperativeByCommonID("Resources", "BudgetNumber.Code", ComparisonOperator.EqualTo, bn.Code);

                    // A code with "%" or "?" becomes a LIKE pattern, with "?" turned into "_". For
                    // example, "AB?%" is searched as LIKE "AB_%".
                    if (bn.Code.Contains("%") || bn.Code.Contains("?"))
                    {
                        opBN_Code.Value = opBN_Code.Value.ToString().Replace('?', '_');
                        opBN_Code.Comparison = ComparisonOperator.Like;
                    }
                    dbocWhere.Add(opBN_Code);
                }

            }
        }

        private void AddDateOperatives(DBOperativeCollection dbocWhere)
        {
            if (dbocWhere != null)
            {
                // Limits results to budget numbers whose ExpireDate is null.
                dbocWhere.Add(new IDOperativeByCommonID("Resources", "BudgetNumber.ExpireDate", ComparisonOperator.IsNull, "null"));
            }
        }
        #endregion

        private void SetTextFieldContents(string name, string val)
        {
            // need to set control values for the first part of the budget number control 
            // based on the component
            if ((val != null) && (val.Length > 0))
            {
                string decName = GetDecoratedName(name);
                if ((decName != null) && (decName.Length > 0))
                {
                    EditBox eb = (EditBox)FindControl(decName);
                    if (eb != null)
                    {
                        // Writes both the control's Text and the applet's control value under the
                        // decorated name.
                        eb.Text = val;
                        SetControlValue(decName, val);
                    }
                }
            }
        }
    }
}
