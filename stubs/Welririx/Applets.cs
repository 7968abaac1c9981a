// Stand-in for the Welririx applet framework (not served anywhere): applets, their views and state, posted values
// and bindings, child applets, validation and searches, each step run as the framework runs a request.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Compilation;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Events
{
    public delegate Result EventDelegate(params object[] keys);
}

namespace Welririx.UI.Web
{
    #region context, container and grid state
    /// <summary>
    /// What a request brings: the control that raised it, the page, the posted values, the applet it is for.
    /// </summary>
    public class VisualContext
    {
        public VisualContext(string sourceID, System.Web.UI.Page page, Dictionary<string, object> controlValues,
            string appletID, string moniker, object data)
        {
            SourceID = sourceID;
            Page = page;
            ControlValues = controlValues;
            AppletID = appletID;
            Moniker = moniker;
            Data = data;
        }

        public string SourceID { get; set; }
        public System.Web.UI.Page Page { get; private set; }
        public Dictionary<string, object> ControlValues { get; private set; }
        public string AppletID { get; private set; }
        public string Moniker { get; private set; }
        public object Data { get; private set; }
    }

    /// <summary>
    /// The place on a form that holds a contained applet's view, with the settings handed to it.
    /// </summary>
    public class UserControlContainer : WebControl
    {
        public bool DisabledCanEdit { get; set; }
        public bool Required { get; set; }
        public string Label { get; set; }
        public string Moniker { get; set; }
        public string Bind { get; set; }
    }

    public class GridState
    {
        public GridState()
        {
            Rows = new List<GridRow>();
            SelectedRows = new List<GridRow>();
        }

        public List<GridRow> Rows { get; private set; }
        public List<GridRow> SelectedRows { get; set; }
    }

    public class GridRow
    {
        public GridRow(IEnumerable<GridCell> cells)
        {
            Cells = new GridCellCollection();
            Cells.AddRange(cells);
        }

        public GridCellCollection Cells { get; private set; }
    }

    public class GridCellCollection : List<GridCell>
    {
        public GridCell GetByInternalColumnID(string id)
        {
            return Find(cell => cell.InternalColumnID == id);
        }
    }

    public class GridCell
    {
        public GridCell(string internalColumnID, object value)
        {
            InternalColumnID = internalColumnID;
            Value = value;
        }

        public string InternalColumnID { get; private set; }
        public object Value { get; private set; }
    }
    #endregion

    #region VisualApplet class
    /// <summary>
    /// An applet with a view; created from its moniker and kept by its id while it is open.
    /// </summary>
    public class VisualApplet
    {
        private static Dictionary<string, VisualApplet> s_Applets = new Dictionary<string, VisualApplet>();
        private Dictionary<string, object> m_State = new Dictionary<string, object>();
        private EventDelegate m_OnClosed;
        private bool m_bStarted;
        private bool m_bLoaded;
        private bool m_bClosed;

        public VisualApplet()
        {
            CompList = new ComponentList();
            ValidationMessages = new Dictionary<string, string>();
        }

        #region properties
        public string AppletID { get; private set; }
        public string Moniker { get; private set; }
        public VisualContext VContext { get; private set; }
        public VisualApplet ParentDelegate { get; set; }
        public ComponentList CompList { get; private set; }
        public object PrimaryKey { get; set; }
        public Dictionary<string, string> ValidationMessages { get; private set; }
        public Control View { get; private set; }

        /// <summary>
        /// The child applet that CallChildApplet opened last.
        /// </summary>
        public VisualApplet ChildApplet { get; private set; }

        /// <summary>
        /// The values that the applet closed its modal window with.
        /// </summary>
        public object[] ModalResult { get; private set; }

        public System.Web.UI.Page Page
        {
            get { return VContext.Page; }
        }

        protected virtual string PageUrl
        {
            get { return ""; }
        }

        protected string PagePath
        {
            get { return "~"; }
        }
        #endregion

        #region creation
        /// <summary>
        /// Finds the applet of ctx.AppletID, or creates the one of ctx.Moniker when asked to.
        /// </summary>
        public static Result GetAppletInstance(out VisualApplet applet, VisualContext ctx, bool create)
        {
            if (s_Applets.TryGetValue(ctx.AppletID ?? "", out applet))
            {
                return Result.Success;
            }
            return create ? Create(out applet, ctx.Moniker, ctx) : Result.NoDataFound;
        }

        private static Result Create(out VisualApplet applet, string moniker, VisualContext ctx)
        {
            applet = (VisualApplet)Activator.CreateInstance(BuildManager.GetType(moniker, true));
            applet.AppletID = string.IsNullOrEmpty(ctx.AppletID) ? Guid.NewGuid().ToString("N") : ctx.AppletID;
            applet.Moniker = moniker;
            applet.VContext = ctx;
            s_Applets[applet.AppletID] = applet;
            return applet.SetDefaultValues();
        }

        protected virtual Result SetDefaultValues()
        {
            return Result.Success;
        }

        protected IComponent NewComponent(string moniker)
        {
            return ComponentList.NewComponent(moniker);
        }
        #endregion

        #region steps
        /// <summary>
        /// Runs one step as the framework runs a request: state retrieved (after the first step), posted values
        /// taken in, the step itself, InitialLoad once the view is there, bound values shown, state saved.
        /// </summary>
        public Result Step(Func<Result> action)
        {
            Result retVal = Result.Success;
            if (m_bStarted)
            {
                retVal = RetrieveStateSettings();
            }
            m_bStarted = true;
            PostValues();
            retVal += action();
            if (View != null && !m_bLoaded && !m_bClosed)
            {
                m_bLoaded = true;
                retVal += InitialLoad();
            }
            if (!m_bClosed)
            {
                foreach (EditBox box in Descendants(View).OfType<EditBox>())
                {
                    object value = BoundValue(box, null);
                    if (value != null)
                    {
                        box.Text = value.ToString();
                    }
                }
                SaveStateSettings(false);
            }
            return retVal;
        }

        private void PostValues()
        {
            foreach (Control control in Descendants(View))
            {
                object posted;
                if (control.ID == null || !VContext.ControlValues.TryGetValue(control.ID, out posted))
                {
                    continue;
                }
                if (control is EditBox)
                {
                    SetControlValue(control.ID, posted);
                }
                else if (control is Grid)
                {
                    GridState gs = ((Grid)control).State;
                    gs.SelectedRows = new List<GridRow> { gs.Rows[Convert.ToInt32(posted)] };
                }
            }
        }

        /// <summary>
        /// Reads the component property that the box is bound to ("Id.Prop[.Prop]"), after writing value into it
        /// when one is given; null when no component of this applet or of its parent has the id.
        /// </summary>
        private object BoundValue(EditBox box, string value)
        {
            if (string.IsNullOrEmpty(box.Bind))
            {
                return null;
            }
            string[] path = box.Bind.Split('.');
            object target = CompList.GetByID(path[0]) ?? (ParentDelegate == null ? null : ParentDelegate.CompList.GetByID(path[0]));
            for (int i = 1; target != null && i < path.Length - 1; i++)
            {
                target = target.GetType().GetProperty(path[i]).GetValue(target);
            }
            if (target == null)
            {
                return null;
            }
            PropertyInfo prop = target.GetType().GetProperty(path[path.Length - 1]);
            if (value != null)
            {
                prop.SetValue(target, value);
            }
            return prop.GetValue(target);
        }

        public virtual Result InitView()
        {
            return Result.Success;
        }

        protected virtual Result InitialLoad()
        {
            return Result.Success;
        }

        public virtual Result OnValidate()
        {
            return Result.Success;
        }
        #endregion

        #region state
        protected virtual Result RetrieveStateSettings()
        {
            return Result.Success;
        }

        protected virtual void SaveStateSettings(bool final)
        {
        }

        protected virtual void CleanUpStateSettings()
        {
        }

        protected object GetStateValue(string name)
        {
            object value;
            m_State.TryGetValue(name, out value);
            return value;
        }

        protected T GetStateValue<T>(string name)
        {
            return (T)GetStateValue(name);
        }

        protected void SaveStateValue(string name, object value)
        {
            m_State[name] = value;
        }

        protected void ClearStateValue(string name)
        {
            m_State.Remove(name);
        }
        #endregion

        #region views and controls
        /// <summary>
        /// Makes the page at url, run as a request, the view of this applet.
        /// </summary>
        protected Result SetViewPage(string url)
        {
            System.Web.UI.Page page = (System.Web.UI.Page)BuildManager.CreateInstanceFromVirtualPath(url, typeof(System.Web.UI.Page));
            page.ProcessRequest(HttpContext.Current);
            View = page;
            return Result.Success;
        }

        protected Result OpenModalWindow(string url, int width, int height, string title)
        {
            return SetViewPage(url);
        }

        /// <summary>
        /// Loads the user control of PageUrl into the container as this applet's view.
        /// </summary>
        protected Result LoadView(Control container)
        {
            View = Page.LoadControl(PageUrl);
            container.Controls.Add(View);
            return Result.Success;
        }

        protected static IEnumerable<Control> Descendants(Control control)
        {
            if (control == null)
            {
                return Enumerable.Empty<Control>();
            }
            return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }

        public Control FindControl(string name)
        {
            return string.IsNullOrEmpty(name) ? null : Descendants(View).FirstOrDefault(control => control.ID == name);
        }

        /// <summary>
        /// The name to find a control of the view by, or "" where the view has none.
        /// </summary>
        public string GetDecoratedName(string name)
        {
            return FindControl(name) == null ? "" : name;
        }

        public object GetControlValue(string name)
        {
            Control control = FindControl(name);
            if (control is EditBox)
            {
                return ((EditBox)control).Text;
            }
            if (control is Grid)
            {
                return ((Grid)control).State;
            }
            object value;
            VContext.ControlValues.TryGetValue(name ?? "", out value);
            return value;
        }

        public Result SetControlValue(string name, object value)
        {
            VContext.ControlValues[name] = value;
            EditBox box = FindControl(name) as EditBox;
            if (box != null)
            {
                box.Text = Convert.ToString(value);
                BoundValue(box, box.Text);
            }
            return Result.Success;
        }
        #endregion

        #region validation
        /// <summary>
        /// False when a required edit box of the view is empty.
        /// </summary>
        protected bool ValidatePageControls()
        {
            return !Descendants(View).OfType<EditBox>().Any(box => box.Required && box.Text.Trim().Length == 0);
        }

        protected Result LoadLocalString(ref string value, string name)
        {
            DBOperativeCollection where = new DBOperativeCollection();
            where.Add(new IDOperative("", "LocalString.Name", ComparisonOperator.EqualTo, name));
            DataRow[] rows = Database.Select("LocalString", where);
            if (rows.Length == 0)
            {
                return Result.NoDataFound;
            }
            value = (string)rows[0]["Text"];
            return Result.Success;
        }

        protected void SetValidationMessage(string controlName, string message)
        {
            ValidationMessages[controlName] = message;
        }
        #endregion

        #region child applets and closing
        /// <summary>
        /// Creates the child with this applet as parent and the same visual context, and runs its InitView();
        /// onClosed gets the values that it closes with.
        /// </summary>
        protected Result CallChildApplet(string moniker, EventDelegate onClosed, object[] keys)
        {
            VisualApplet child;
            Result retVal = Create(out child, moniker, VContext);
            child.ParentDelegate = this;
            child.m_OnClosed = onClosed;
            ChildApplet = child;
            return retVal + child.Step(child.InitView);
        }

        protected void CloseView()
        {
            CleanUpStateSettings();
            m_bClosed = true;
            s_Applets.Remove(AppletID);
        }

        protected Result CloseModalView(params object[] values)
        {
            ModalResult = values;
            CloseView();
            return m_OnClosed == null ? Result.Success : ParentDelegate.Step(() => m_OnClosed(values));
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// An applet whose view sits in a container on another applet's form.
    /// </summary>
    public class ContainedVisualApplet : VisualApplet
    {
        protected string ControlDecorator
        {
            get { return ""; }
        }

        public virtual Result InitViewEx(object key, UserControlContainer ucc)
        {
            return LoadView(ucc);
        }
    }

    /// <summary>
    /// A contained applet that searches with the values typed into its view.
    /// </summary>
    public class BrowserSearchApplet : ContainedVisualApplet
    {
        /// <summary>
        /// Loads the view into the container of the page whose id is given.
        /// </summary>
        public virtual Result InitViewEx(object key, string containerID)
        {
            return LoadView(Page.FindControl(containerID));
        }

        public virtual Result DoSearch(out DataSetPager data)
        {
            data = null;
            return Result.Success;
        }

        public virtual Result GetSearchParams(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, bool keysOnly)
        {
            return Result.Success;
        }

        /// <summary>
        /// The selected columns of the rows that meet where, from the table of the component registered under the
        /// first part of the selected names.
        /// </summary>
        protected Result GetSearchResults(out DataSetPager data, DBOperativeCollection select, DBOperativeCollection where)
        {
            DataTable table = new DataTable();
            foreach (IDOperative op in select)
            {
                table.Columns.Add(op.Column);
            }
            foreach (DataRow row in Database.Select(CompList.GetByID(select[0].Table).GetType().Name, where))
            {
                table.Rows.Add(select.Select(op => row[op.Column]).ToArray());
            }
            data = new DataSetPager(table);
            return Result.Success;
        }
    }
}

namespace Welririx.Search
{
    using Welririx.UI.Web;

    /// <summary>
    /// An applet that lists the rows found in its grid "sGrid".
    /// </summary>
    public class SearchApplet : VisualApplet
    {
        /// <summary>
        /// Fills sGrid with the rows that meet where and, when not initial, the SearchEdit_ boxes with text:
        /// a box bound to "Table.Column[.Prop]" must be like its text.
        /// </summary>
        protected Result PerformSearch(DBOperativeCollection where, bool initial)
        {
            if (!initial)
            {
                foreach (EditBox box in Descendants(View).OfType<EditBox>())
                {
                    if (box.ID.StartsWith("SearchEdit_") && box.Text.Length > 0 && !string.IsNullOrEmpty(box.Bind))
                    {
                        string[] path = box.Bind.Split('.');
                        where.Add(new IDOperative("", path[0] + "." + path[1], ComparisonOperator.Like, box.Text));
                    }
                }
            }
            Grid grid = (Grid)FindControl("sGrid");
            grid.State = new GridState();
            foreach (DataRow row in Database.Select(where[0].Table, where))
            {
                grid.State.Rows.Add(new GridRow(grid.Columns.Select(col => new GridCell(col.InternalColumnID, row[col.InternalColumnID]))));
            }
            return Result.Success;
        }
    }
}
