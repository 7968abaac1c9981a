// The start: does the host's part and no more. Starts ASP.NET over the web folder, puts the applets on pages
// as the framework would, plays the user's typing, buttons and picks, and prints the results as "name: value".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: Example.exe control|validate|clear|disabled|pick|popup|search [options] (README.md)");
                return 2;
            }
            Console.Write(Host.Start().Run(args));
            return 0;
        }
    }

    /// <summary>
    /// Runs inside the ASP.NET application of the web folder.
    /// </summary>
    public class Host : MarshalByRefObject
    {
        private const string EditBoxId = "SearchEdit_ebBudgetNumber";
        private Dictionary<string, string> m_Options = new Dictionary<string, string>();
        private Dictionary<string, object> m_Values = new Dictionary<string, object>();
        private StringWriter m_Output = new StringWriter();
        private Welririx.UI.Web.Controls.Page m_Page = new Welririx.UI.Web.Controls.Page();
        private HtmlForm m_Form = new HtmlForm();

        /// <summary>
        /// Starts ASP.NET over the folder of this assembly, the web folder.
        /// </summary>
        public static Host Start()
        {
            string webRoot = Path.GetDirectoryName(new Uri(typeof(Host).Assembly.CodeBase).LocalPath);
            // CreateApplicationHost builds the host inside a new ASP.NET application domain and
            // hands back a proxy, which is why Host derives from MarshalByRefObject.
            return (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", webRoot);
        }

        /// <summary>
        /// Runs one command (a job) with its options on a new page and answers what it printed.
        /// </summary>
        public string Run(string[] args)
        {
            // A new Host is built inside the application domain for every run, so options, typed
            // values, output and the page always start empty.
            return new Host().Play(args);
        }

        private string Play(string[] args)
        {
            // Gives the code that reads HttpContext.Current a context for the whole run; the
            // response goes to a StringWriter that is never read.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", new StringWriter()));
            m_Page.EnableEventValidation = false;
            m_Page.Controls.Add(m_Form);
            // Parses options from the second argument on: "pick --type 12 --pick 0 --required"
            // gives type=12, pick=0 and required="". A following argument starting with "--" is
            // taken as the next option, not a value, and a repeated option keeps its last value.
            for (int i = 1; i < args.Length; i++)
            {
                bool hasValue = i + 1 < args.Length && !args[i + 1].StartsWith("--");
                m_Options[args[i].TrimStart('-')] = hasValue ? args[++i] : "";
            }
            Control view;
            // Each job returns the control whose view --html renders; an unknown command returns
            // early with a message and renders nothing, and Main still exits with 0.
            switch (args[0])
            {
                case "control":
                case "disabled":
                    view = PlaceControl(args[0] == "control" ? "BudgetNumberControlApplet" : "BudgetNumberDisabledControlApplet").View;
                    break;
                case "validate":
                    view = Validate(Type(PlaceControl("BudgetNumberControlApplet"))).View;
                    break;
                case "clear":
                    view = Clear();
                    break;
                case "pick":
                    view = Pick();
                    break;
                case "popup":
                    view = Popup();
                    break;
                case "search":
                    view = Search();
                    break;
                default:
                    return "unknown command: " + args[0] + "\n";
            }
            if (m_Options.ContainsKey("html"))
            {
                // Renders the view itself only when it is a Page; otherwise the whole m_Page is
                // rendered, so the applet comes out inside the form it was placed in.
                StringWriter html = new StringWriter();
                (view is System.Web.UI.Page ? view : m_Page).RenderControl(new HtmlTextWriter(html));
                File.WriteAllText(m_Options["html"], html.ToString());
            }
            return m_Output.ToString();
        }

        #region jobs
        /// <summary>
        /// A form (a search form with --search-form) holding the control applet in a container, bound to --key N,
        /// to a BudgetNumber loaded for --number CODE, or to the string --key-text X.
        /// </summary>
        private BudgetNumberControlApplet PlaceControl(string applet)
        {
            // With --search-form the parent applet is a SearchApplet and the container is also
            // registered in its CompList by moniker and bind.
            bool searchForm = m_Options.ContainsKey("search-form");
            VisualApplet form = Create(searchForm ? "Welririx.Search.SearchApplet" : "Welririx.UI.Web.VisualApplet");
            // Flags come straight from the options: --disabled turns Enabled off, --required and
            // --info turn their settings on, and a missing --label gives an empty label.
            UserControlContainer ucc = new UserControlContainer
            {
                ID = "ucc",
                Enabled = !m_Options.ContainsKey("disabled"),
                Required = m_Options.ContainsKey("required"),
                DisabledCanEdit = m_Options.ContainsKey("info"),
                Label = Option("label"),
                Bind = "BudgetNumber",
                Moniker = "Welririx.Resources.BudgetNumber",
            };
            m_Form.Controls.Add(ucc);
            if (searchForm)
            {
                form.CompList.Add(ucc.Moniker, ucc.Bind);
            }
            // The key comes from the first option present among --key-text, --key and --number, in
            // that order; with none of them it stays null.
            object key = null;
            if (m_Options.ContainsKey("key-text"))
            {
                key = m_Options["key-text"];
            }
            else if (m_Options.ContainsKey("key"))
            {
                // A non-numeric --key makes int.Parse throw before any applet is created.
                key = int.Parse(m_Options["key"]);
            }
            else if (m_Options.ContainsKey("number"))
            {
                // If no row has that code, LoadByID returns NoDataFound without changing anything,
                // so the key passed on keeps key 1 and the code as typed.
                BudgetNumber number = new BudgetNumber { Code = m_Options["number"] };
                number.LoadByID();
                key = number;
            }
            BudgetNumberControlApplet control = (BudgetNumberControlApplet)Create("Welririx.Resources." + applet);
            // Makes the form applet created above the parent of the control applet.
            control.ParentDelegate = form;
            Print("result", control.Step(() => control.InitViewEx(key, ucc)));
            PrintEditBox(control);
            return control;
        }

        /// <summary>
        /// Types --type TEXT into the control's edit box.
        /// </summary>
        private BudgetNumberControlApplet Type(BudgetNumberControlApplet control)
        {
            if (m_Options.ContainsKey("type"))
            {
                // The text goes into the posted values under the edit box id, so the next raised
                // event reads it as typed; without --type the values stay as they were.
                m_Values[control.BudgetNumberEditBoxId] = m_Options["type"];
            }
            return control;
        }

        private BudgetNumberControlApplet Validate(BudgetNumberControlApplet control)
        {
            // The edit box is the source of the validate event; the messages are joined with
            // spaces, so an empty message line means no messages.
            Print("validate", Raise(control, control.BudgetNumberEditBoxId, control.OnValidate));
            Print("primary-key", control.PrimaryKey);
            Print("message", string.Join(" ", control.ValidationMessages.Values));
            return control;
        }

        private Control Clear()
        {
            BudgetNumberControlApplet control = PlaceControl("BudgetNumberControlApplet");
            // The edit box is printed before the clear (inside PlaceControl) and again after it,
            // so both states show.
            Print("clear", Raise(control, control.BudgetNumberEditBoxId, control.ClearBudgetNumber));
            PrintEditBox(control);
            return control.View;
        }

        /// <summary>
        /// Types --type TEXT, presses the popup button, picks row --pick N in the popup, selects and validates.
        /// </summary>
        private Control Pick()
        {
            // The order follows the user: type, press the popup button, list the popup's rows,
            // select, show the edit box, then validate.
            BudgetNumberControlApplet control = Type(PlaceControl("BudgetNumberControlApplet"));
            Print("popup", Raise(control, control.BudgetNumberEditBoxId, () => control.BudgetNumberPopup()));
            // The popup opened by the button is reached as the control's child applet.
            BudgetNumberPopupApplet popup = (BudgetNumberPopupApplet)control.ChildApplet;
            PrintGrid(popup);
            Select(popup);
            PrintEditBox(control);
            return Validate(control).View;
        }

        /// <summary>
        /// Opens the popup for --code C (with --return-code, to return the code), or for the text typed into the
        /// source control with --type TEXT; searches the segments typed with --segments A,B,..; picks --pick N.
        /// </summary>
        private Control Popup()
        {
            BudgetNumberPopupApplet popup = (BudgetNumberPopupApplet)Create("Welririx.Resources.BudgetNumberPopupApplet");
            string code = Option("code");
            // Three ways to open: with --type the text goes under the source edit box id and
            // InitView is raised from it; otherwise InitView gets --code, with true added for
            // --return-code; a missing --code passes "".
            if (m_Options.ContainsKey("type"))
            {
                m_Values[EditBoxId] = m_Options["type"];
                Print("open", Raise(popup, EditBoxId, () => popup.InitView()));
            }
            else if (m_Options.ContainsKey("return-code"))
            {
                Print("open", Raise(popup, null, () => popup.InitView(code, true)));
            }
            else
            {
                Print("open", Raise(popup, null, () => popup.InitView(code)));
            }
            PrintSegmentBoxes(popup);
            // Prints the width of the grid's second column.
            Print("grid-code-width", ((Grid)popup.FindControl("sGrid")).Columns[1].Width);
            // The search is raised from button1 only when --segments is given, and a row is
            // selected only with --select.
            if (m_Options.ContainsKey("segments"))
            {
                TypeSegments(popup);
                Print("search", Raise(popup, "button1", popup.Rule_Search));
            }
            PrintGrid(popup);
            if (m_Options.ContainsKey("select"))
            {
                Select(popup);
            }
            return popup.View;
        }

        /// <summary>
        /// The browser search in a container bound to --bind B (with --in, placed by the container's id), with the
        /// segments typed with --segments A,B,..
        /// </summary>
        private Control Search()
        {
            Create("Welririx.UI.Web.VisualApplet");
            UserControlContainer ucc = new UserControlContainer { ID = "ucc", Bind = Option("bind"), Moniker = "Welririx.Resources.BudgetNumber" };
            m_Form.Controls.Add(ucc);
            BudgetNumberSearchApplet search = (BudgetNumberSearchApplet)Create("Welririx.Resources.BudgetNumberSearchApplet");
            // With --in the search receives the container's id string instead of the container
            // object.
            if (m_Options.ContainsKey("in"))
            {
                Print("open", search.Step(() => search.InitViewEx(null, ucc.ID)));
            }
            else
            {
                Print("open", search.Step(() => search.InitViewEx(null, ucc)));
            }
            PrintSegmentBoxes(search);
            TypeSegments(search);
            DataSetPager data = null;
            // DoSearch fills data through its out parameter; the loop then prints the Code and
            // BudgetNumberKey of every row found.
            Print("search", Raise(search, "button1", () => search.DoSearch(out data)));
            foreach (System.Data.DataRow row in data.Table.Rows)
            {
                Print("found", row["Code"] + " key " + row["BudgetNumberKey"]);
            }
            return search.View;
        }
        #endregion

        #region the host's part
        private VisualApplet Create(string moniker)
        {
            VisualApplet applet;
            // Every applet gets a context on the same page and the same posted values, so values
            // typed for one are seen by all; the moniker names the applet class to create.
            VisualApplet.GetAppletInstance(out applet, new VisualContext(null, m_Page, m_Values, null, moniker, null), true);
            return applet;
        }

        /// <summary>
        /// The user event: the control sourceID raises it and the applet runs the rule.
        /// </summary>
        private Result Raise(VisualApplet applet, string sourceID, Func<Result> rule)
        {
            // The source id is set before the rule runs, so the rule sees which control raised the
            // event; null stands for an event with no source control.
            applet.VContext.SourceID = sourceID;
            return applet.Step(rule);
        }

        private void TypeSegments(VisualApplet applet)
        {
            // "10,,3" fills EditBox1 with "10", EditBox2 with "" and EditBox3 with "3"; without
            // --segments Split gives one empty string, so only EditBox1 is set to "".
            string[] segments = Option("segments").Split(',');
            for (int i = 0; i < segments.Length; i++)
            {
                m_Values["SearchEdit_EditBox" + (i + 1)] = segments[i];
            }
        }

        /// <summary>
        /// Picks row --pick N of the popup's grid, if given, and presses select.
        /// </summary>
        private void Select(BudgetNumberPopupApplet popup)
        {
            if (m_Options.ContainsKey("pick"))
            {
                // The row number is posted as text under the grid's id, so the select rule reads
                // it as the picked row.
                m_Values["sGrid"] = m_Options["pick"];
            }
            Print("select", Raise(popup, "sGrid", popup.Rule_SelectInGrid));
            // An empty ModalResult prints "closed-with: nothing"; otherwise each value is printed,
            // a GridState as the codes of its selected rows.
            if (popup.ModalResult.Length == 0)
            {
                Print("closed-with", "nothing");
            }
            foreach (object value in popup.ModalResult)
            {
                GridState gs = value as GridState;
                Print("closed-with", gs == null ? value : "grid state, selected " + string.Join(" ",
                    gs.SelectedRows.Select(row => row.Cells.GetByInternalColumnID("Code").Value)));
            }
        }
        #endregion

        #region printing
        private string Option(string name)
        {
            string value;
            // A missing option and a flag without a value both give "".
            return m_Options.TryGetValue(name, out value) ? value : "";
        }

        private void Print(string name, object value)
        {
            // Every result is one "name: value" line; a null value prints nothing after the colon.
            m_Output.WriteLine(name + ": " + value);
        }

        private void PrintEditBox(BudgetNumberControlApplet control)
        {
            EditBox box = (EditBox)control.FindControl(control.BudgetNumberEditBoxId);
            Print("text", box.Text);
            Print("enabled", box.Enabled);
            Print("required", box.Required);
            Print("disabled-can-edit", box.DisabledCanEdit);
            Print("label", box.LabelText);
            Print("bind", box.Bind);
            Print("moniker", box.Moniker);
        }

        private void PrintSegmentBoxes(VisualApplet applet)
        {
            // Looks at all fifteen segment boxes, one per budget segment, and prints only the
            // visible ones.
            for (int i = 1; i <= 15; i++)
            {
                EditBox box = (EditBox)applet.FindControl("SearchEdit_EditBox" + i);
                if (box.Visible)
                {
                    Print(box.ID, string.Format("text={0} left={1} top={2} width={3} maxlength={4} label={5} bind={6}",
                        box.Text, box.Left, box.Top, box.Width.Value, box.MaxLength, box.LabelText, box.Bind));
                }
            }
        }

        private void PrintGrid(BudgetNumberPopupApplet popup)
        {
            // The grid's value is a GridState; each row prints as "row 0", "row 1" and so on, with
            // its cell values joined by spaces.
            GridState gs = (GridState)popup.GetControlValue("sGrid");
            for (int i = 0; i < gs.Rows.Count; i++)
            {
                Print("row " + i, string.Join(" ", gs.Rows[i].Cells.Select(cell => cell.Value)));
            }
        }
        #endregion
    }
}
