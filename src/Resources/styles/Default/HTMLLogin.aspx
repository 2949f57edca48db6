<form id="frmLogin" method="post" runat="server">
<table class="edit">
<tr class="editrow"><td>User name</td><td><asp:TextBox id="txtUser" runat="server" /></td></tr>
<tr class="editrow"><td>Password</td><td><asp:TextBox id="txtPassword" runat="server" TextMode="Password" /></td></tr>
<tr class="editrow"><td></td><td><asp:Button id="btnLogin" runat="server" Text="Log in" OnClick="btnLogin_Click" /></td></tr>
</table>
<div class="error"><asp:Literal id="ltlMessage" runat="server" EnableViewState="false" /></div>
</form>
