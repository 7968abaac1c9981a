<%@ Page Language="C#" Inherits="Welririx.Resources.BudgetNumberPopup" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<html>
<head><title>Budget Number Popup</title></head>
<body>
<form runat="server">
<wx:EditBox ID="SearchEdit_EditBox1" runat="server" Bind="BudgetNumber.Segment1.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox2" runat="server" Bind="BudgetNumber.Segment2.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox3" runat="server" Bind="BudgetNumber.Segment3.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox4" runat="server" Bind="BudgetNumber.Segment4.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox5" runat="server" Bind="BudgetNumber.Segment5.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox6" runat="server" Bind="BudgetNumber.Segment6.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox7" runat="server" Bind="BudgetNumber.Segment7.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox8" runat="server" Bind="BudgetNumber.Segment8.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox9" runat="server" Bind="BudgetNumber.Segment9.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox10" runat="server" Bind="BudgetNumber.Segment10.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox11" runat="server" Bind="BudgetNumber.Segment11.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox12" runat="server" Bind="BudgetNumber.Segment12.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox13" runat="server" Bind="BudgetNumber.Segment13.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox14" runat="server" Bind="BudgetNumber.Segment14.Code" Visible="false" />
<wx:EditBox ID="SearchEdit_EditBox15" runat="server" Bind="BudgetNumber.Segment15.Code" Visible="false" />
<wx:Grid ID="sGrid" runat="server">
<Columns>
<wx:GridColumn InternalColumnID="BudgetNumberKey" />
<wx:GridColumn InternalColumnID="Code" />
</Columns>
</wx:Grid>
</form>
</body>
</html>
