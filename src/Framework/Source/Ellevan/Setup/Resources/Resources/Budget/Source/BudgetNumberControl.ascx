<%@ Control Language="C#" Inherits="Welririx.Resources.BudgetNumberControl" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:EditBox ID="SearchEdit_ebBudgetNumber" runat="server" Bind="Budget.Code" Moniker="Welririx.Resources.BudgetNumber" />
