<%@ Control Language="C#" Inherits="Welririx.Resources.BudgetNumberSearchControl" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:EditBox ID="SearchEdit_EditBox1" runat="server" Bind="Segment1.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox2" runat="server" Bind="Segment2.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox3" runat="server" Bind="Segment3.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox4" runat="server" Bind="Segment4.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox5" runat="server" Bind="Segment5.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox6" runat="server" Bind="Segment6.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox7" runat="server" Bind="Segment7.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox8" runat="server" Bind="Segment8.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox9" runat="server" Bind="Segment9.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox10" runat="server" Bind="Segment10.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox11" runat="server" Bind="Segment11.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox12" runat="server" Bind="Segment12.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox13" runat="server" Bind="Segment13.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox14" runat="server" Bind="Segment14.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox15" runat="server" Bind="Segment15.Code" Visible="false" />
