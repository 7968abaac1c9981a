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
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Resources
{
    #region BudgetNumberControlApplet class
    /// <summary>
    /// Summary description for BudgetNumberControl.
    /// </summary>
    public class BudgetNumberControlApplet : ContainedVisualApplet
    {
        #region properties
        /// <summary>
        /// Moniker and qualified-name prefix are overwritten from the container in InitViewEx and
        /// kept in state. The values here apply only until then.
        /// </summary>
        private string m_strMoniker = "Welririx.Resources.BudgetNumber";
        private string m_strQualNamePrefix = "BudgetNumber";
        /// <summary>
        /// Undecorated ID of the edit box. It is always combined with ControlDecorator and passed
        /// through GetDecoratedName before FindControl or SetControlValue.
        /// </summary>
        private string m_BudgetNumberControlId = "SearchEdit_ebBudgetNumber";
        protected string BudgetNumberControlId
        {
            get
            {
                return m_BudgetNumberControlId;
            }
        }
        public string BudgetNumberEditBoxId
        {
            get
            {
                return GetDecoratedName(this.ControlDecorator + m_BudgetNumberControlId);
            }
        }

        #region page URL property
        protected override string PageUrl
        {
            get { return PagePath + "/BudgetNumberControl.ascx"; }
        }

        #endregion
        #endregion

        #region error handling

        /// <summary>
        /// Values are cast to long and passed as the Result code. Only the first member is numbered
        /// explicitly, so inserting a member renumbers the ones after it.
        /// </summary>
        public enum AppletErrorCode
        {
            CANNOTOpenSelectForm = 1,
            DUPFound, // budget number already there
            UNKNOWNBindOnUCC, // unknown field bound on UCC
            VALIDATIONFailed,
        }

        #endregion

        #region public flags used in search applet
        public bool m_bBindWasInt = false;
        public bool m_bIsRequired = false;
        public bool m_bCallChildHappened = false;
        #endregion

        #region private flags used in search applet
        public bool m_bIsInfoViewer = false;
        public bool m_bEnabled;
        #endregion
        private string m_Label = string.Empty;

        public BudgetNumberControlApplet()
        {
        }

        #region methods needed on every applet, no matter what its purpose is

        protected override Result SetDefaultValues()
        {
            Result retVal = base.SetDefaultValues();

            if (retVal.IsSuccess)
            {
                // The component is added only when the list is still empty, so an existing entry
                // is not duplicated. Every later lookup in this applet uses GetByID("Budget").
                if (this.CompList.Count == 0)
                {
                    this.CompList.Add("Welririx.Resources.BudgetNumber", "Budget");
                }
            }
            return retVal;
        }

        #region internal state retrieval and saving
        /// <summary>
        /// Handles the retrieving of settings stored in state between the engine
        /// and the containing applet
        /// </summary>
        protected override Result RetrieveStateSettings()
        {
            Result retVal = base.RetrieveStateSettings();
            if (retVal.IsSuccess)
            {
                // The key names must stay identical in RetrieveStateSettings, SaveStateSettings
                // and CleanUpStateSettings, or a value is lost or left behind between requests.
                this.m_bBindWasInt = (bool)GetStateValue("m_bBindWasInt");
                this.m_bIsInfoViewer = (bool)GetStateValue("m_bIsInfoViewer");
                this.m_bIsRequired = (bool)GetStateValue("m_bIsRequired");
                this.m_bCallChildHappened = (bool)GetStateValue("m_bCallChildHappened");
                this.m_strMoniker = (string)GetStateValue("m_strMoniker");
                this.m_strQualNamePrefix = (string)GetStateValue("m_strQualNamePrefix");
                this.m_Label = GetStateValue<string>("m_Label");
            }

            return retVal;
        }

        /// <summary>
        /// Handles the saving of settings stored in state between the engine
        /// and the containing applet
        /// </summary>
        /// <param name="final"></param>
        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
            this.SaveStateValue("m_bBindWasInt", this.m_bBindWasInt);
            this.SaveStateValue("m_bIsInfoViewer", this.m_bIsInfoViewer);
            this.SaveStateValue("m_bIsRequired", this.m_bIsRequired);
            this.SaveStateValue("m_bCallChildHappened", this.m_bCallChildHappened);
            this.SaveStateValue("m_strMoniker", this.m_strMoniker);
            this.SaveStateValue("m_strQualNamePrefix", this.m_strQualNamePrefix);
            this.SaveStateValue("m_Label", this.m_Label);
        }

        /// <summary>
        /// Handles the clearing of settings stored in state between the engine
        /// and the containing applet
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            this.ClearStateValue("m_bBindWasInt");
            this.ClearStateValue("m_bIsInfoViewer");
            this.ClearStateValue("m_bIsRequired");
            this.ClearStateValue("m_bCallChildHappened");
            this.ClearStateValue("m_strMoniker");
            this.ClearStateValue("m_strQualNamePrefix");
            this.ClearStateValue("m_Label");
        }

        #endregion

        /// <summary>
        /// Initial default initialization.
        /// </summary>
        public override Result InitView()
        {
            return SetViewPage(PagePath + "/.aspx");
        }

        /// <summary>
        /// This method is unique on a per-applet basis. However, the structure
        /// of what must be set, and in what order, doesn't change.
        /// </summary>
        /// 
        ///			
        /// If the UCC is passed DisabledCanEdit, we specify that the applet
        ///   we are loading is an "information viewer". 
        /// Specific logic in this applet must account for this condition
        ///   should it occur.
        /// 	
        /// if we are kicked off Required as true in the UCC, we set a bool to 
        ///   know that when we do load the data
        /// we can set the field as required.
        /// 
        ///	These two variables are held in state so they can be recalled. 

        public override Result InitViewEx(object key, UserControlContainer ucc)
        {
            Result retVal = Result.Success;

            // get requested mode from ucc for information viewer, and other applets
            if (ucc.DisabledCanEdit) m_bIsInfoViewer = true;
            else m_bIsInfoViewer = false;

            if (ucc.Required) m_bIsRequired = true;
            else m_bIsRequired = false;

            // The requested enabled state is kept in m_bEnabled and applied to the edit box in
            // InitialLoad. The container itself is left enabled.
            m_bEnabled = ucc.Enabled;
            ucc.Enabled = true;

            m_Label = ucc.Label;

            // find type of key, and bind on it
            // handle all types of keys
            // remember which was given to us for later
            if (key != null) // if this is not null, the control is bound(it is being called in edit mode)
            {
                if (key is int) // if the key is an int, it must be from BudgetNumberKey
                {
                    m_bBindWasInt = true;
                    retVal = LoadBudget((int)key);
                }
                else // everything else must be an IBudgetNumber implementor
                {
                    // A key of 1 or less makes LoadBudget clear the component. If the cast below
                    // fails, this value is never loaded, because the error result stops the load.
                    int budgetKey = 1;// safety in case we don't understand this type and not got one for it from the IBudgetNumber try-catch
                    try
                    {
                        budgetKey = ((IBudgetNumber)key).BudgetNumberKey;
                    }
                    catch (Exception ex)
                    {
                        // An object that is not an IBudgetNumber throws on the cast. The failure
                        // is recorded as a severe result instead of propagating.
                        retVal += new Result(this, (long)AppletErrorCode.UNKNOWNBindOnUCC,
                            ResultSeverity.Severe, "Control is bound to an unknown type", ex);
                    }
                    if (retVal.IsSuccess)
                    {
                        retVal = LoadBudget(budgetKey);
                    }
                }
            }
            // Moniker and bind prefix are taken whether or not a key was given. InitialLoad uses
            // them when the control sits on a search form.
            m_strMoniker = ucc.Moniker;
            m_strQualNamePrefix = ucc.Bind;

            // The base call runs last, and its result is added to any load error rather than
            // replacing it.
            retVal += base.InitViewEx(key, ucc);

            return retVal;
        }

        /// <summary>
        /// Loads the "Budget" component by key. Keys above 1 are loaded; 1, 0 and negatives clear
        /// it. For example, 42 loads record 42, and 1 clears.
        /// </summary>
        public Result LoadBudget(int intBudgetKey)
        {
            Result retVal = Result.Success;

            IBudgetNumber budgNum = (IBudgetNumber)CompList.GetByID("Budget");

            if (intBudgetKey > 1)
            {
                budgNum.BudgetNumberKey = intBudgetKey;
                retVal = budgNum.LoadByKey();
            }
            else
            {
                retVal += budgNum.Clear();
            }

            return retVal;
        }

        protected override Result InitialLoad()
        {
            Result retVal = Result.Success;

            EditBox ebBudgetNumber = (EditBox)FindControl(GetDecoratedName(
                ControlDecorator + m_BudgetNumberControlId));

            // Information-viewer mode always disables the box, whatever the container's Enabled
            // flag was.
            if (m_bIsInfoViewer)
            {
                ebBudgetNumber.DisabledCanEdit = true;
                ebBudgetNumber.Enabled = false;
            }
            else
            {
                ebBudgetNumber.Enabled = m_bEnabled;

            }
            // set moniker based on form type
            if (OnSearchAppletForm())
            {
                // Binds to the Code field under the container's prefix. For example, the prefix
                // "BudgetNumber" gives "BudgetNumber.Code".
                ebBudgetNumber.Bind = this.m_strQualNamePrefix + @".Code";
                ebBudgetNumber.Moniker = this.m_strMoniker;
            }

            if (!String.IsNullOrWhiteSpace(m_Label))
            {
                ebBudgetNumber.LabelText = m_Label;
                ebBudgetNumber.HideLabel = true;
            }

            // set required bindings
            ebBudgetNumber.Required = m_bIsRequired;

            return retVal;
        }

        /// <summary>
        /// Validates budget number control
        /// </summary>
        /// <returns></returns>

        public override Result OnValidate()
        {
            Result retVal = Result.Success;

            // perform the queries to ensure this is a valid budget number
            if (ValidatePageControls())
            {
                IBudgetNumber bn = (IBudgetNumber)this.CompList.GetByID("Budget");

                // A fresh lookup by code happens only when the component is not loaded or has been
                // edited. Otherwise the current key stands.
                if (bn.IsLoaded == false || bn.IsDirty())
                {
                    if (bn.Code.Trim().Length != 0)
                    {

                        retVal = bn.LoadByID();
                        // A successful call that finds no row is treated the same as a failed
                        // lookup.
                        if (retVal.IsSuccess && !retVal.IsNoDataFound)
                        {
                            PrimaryKey = bn.BudgetNumberKey;
                        }
                        else
                        {
                            string strSubValue = "InvalidBudgetCode";
                            retVal += LoadLocalString(ref strSubValue, "InvalidBudgetCode");
                            SetValidationMessage(
                                GetDecoratedName(ControlDecorator + m_BudgetNumberControlId),
                                strSubValue
                            );
                            // This assignment replaces any results gathered above, so the caller
                            // sees only the validation failure.
                            retVal = new Result((long)AppletErrorCode.VALIDATIONFailed, ResultSeverity.Error, "");
                        }
                    }
                    else
                    {
                        // A blank or whitespace code maps to 1, the same value LoadBudget treats
                        // as "no budget".
                        PrimaryKey = 1;
                    }
                }
            }
            else
            {
                string strSubValue = "InvalidBudgetCode";
                retVal += LoadLocalString(ref strSubValue, "InvalidBudgetCode");
                SetValidationMessage(
                    GetDecoratedName(ControlDecorator + m_BudgetNumberControlId),
                    strSubValue
                );
                // Page-level validation failure also replaces the accumulated result.
                retVal = new Result(this, (long)AppletErrorCode.VALIDATIONFailed,
                    ResultSeverity.Error, "Budgetnumber validation");
            }

            return retVal;


        }

        public void Close()
        {
            CloseView();
        }

        #endregion

        /// <summary>
        /// Calls the budgetnumber popup applet
        /// </summary>

        #region rule methods on the applet

        /// <summary>
        /// Popups up a search applet to select a BudgetNumber
        /// <param>keys[0], BudgetNumber from BudgetNumberControl is passed when popuped up select applet</param>
        /// </summary>
        public Result BudgetNumberPopup(params object[] keys)
        {
            Result rslt = Result.Success;

            IBudgetNumber bn = (IBudgetNumber)CompList.GetByID("Budget");
            // Passes the current budget key to the popup. OnBudgetNumberPopupAppletClosed receives
            // whatever the popup returns when it closes.
            rslt = CallChildApplet("Welririx.Resources.BudgetNumberPopupApplet", new EventDelegate(this.OnBudgetNumberPopupAppletClosed), new object[] { bn.BudgetNumberKey });

            return rslt;
        }

        /// <summary>
        /// Handles the select event from the BudgetNumber search popup applet
        /// </summary>
        /// <param name="keys">The result of closing the BudgetNumber search popup applet</param>
        /// <returns>Success or failure</returns>
        public Result OnBudgetNumberPopupAppletClosed(params object[] keys)
        {
            Result rslt = Result.Success;

            // Anything other than a GridState, including no arguments, leaves the edit box
            // unchanged and returns success.
            if (keys.Length > 0 && keys[0] is GridState)
            {
                GridState gs = keys[0] as GridState;

                if (gs.SelectedRows.Count > 0)
                {
                    string sEditBox = GetDecoratedName(ControlDecorator + m_BudgetNumberControlId);

                    // Only the first selected row is used. Its "Code" cell is written into this
                    // control's edit box.
                    rslt = SetControlValue(sEditBox, gs.SelectedRows[0].Cells.GetByInternalColumnID("Code").Value);
                }
            }

            return rslt;
        }

        public Result ClearBudgetNumber()
        {
            Result rslt = Result.Success;

            IBudgetNumber bn = (IBudgetNumber)CompList.GetByID("Budget");

            bn.Clear();

            return rslt;
        }

        /// <summary>
        /// This method will identify if it is in a search or form applet
        /// </summary>
        /// <returns>if true this control is on a search applet</returns>
        private bool OnSearchAppletForm()
        {
            // caller is either a search form or page
            VisualContext visualContext = new VisualContext(this.VContext.SourceID, this.Page,
                               this.VContext.ControlValues, this.ParentDelegate.AppletID,
                                   this.ParentDelegate.Moniker, this.VContext.Data);
            VisualApplet vApplet;
            Result rslt = VisualApplet.GetAppletInstance(out vApplet, visualContext, false);

            if (vApplet is Welririx.Search.SearchApplet) return true;
            else return false;
        }

        #endregion
    }
    #endregion
}
