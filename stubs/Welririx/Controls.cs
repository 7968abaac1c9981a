// Stand-in for the Welririx applet framework (not served anywhere): its web controls, on System.Web's own.
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
    /// <summary>
    /// A text box bound ("Id.Prop[.Prop]") to a component property, with a label and a position.
    /// </summary>
    public class EditBox : TextBox
    {
        public string Bind { get; set; }
        public string Moniker { get; set; }
        public bool DisabledCanEdit { get; set; }
        public bool Required { get; set; }
        public string LabelText { get; set; }
        public bool HideLabel { get; set; }
        public int LabelOffset { get; set; }
        public string Left { get; set; }
        public string Top { get; set; }
    }

    /// <summary>
    /// A grid of rows; its state holds the rows and the selected ones.
    /// </summary>
    [ParseChildren(true)]
    public class Grid : WebControl
    {
        private List<GridColumn> m_Columns = new List<GridColumn>();

        public Grid()
            : base(HtmlTextWriterTag.Table)
        {
            State = new GridState();
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<GridColumn> Columns
        {
            get { return m_Columns; }
        }

        public GridState State { get; set; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (GridRow row in State.Rows)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                foreach (GridCell cell in row.Cells)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.WriteEncodedText(Convert.ToString(cell.Value));
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
        }
    }

    public class GridColumn
    {
        public string InternalColumnID { get; set; }
        public Unit Width { get; set; }
    }

    public class Page : System.Web.UI.Page
    {
    }

    public class NavigationBar : WebControl
    {
    }

    public class Label : System.Web.UI.WebControls.Label
    {
    }

    public class Button : System.Web.UI.WebControls.Button
    {
    }

    public class SearchGridLayout : WebControl
    {
    }
}
