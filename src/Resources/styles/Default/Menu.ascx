<%@ Control Language="c#" AutoEventWireup="false" Inherits="[REPLACE_NAMESPACE].Pages.MenuControl" %>
<div class="menu"><asp:Literal id="ltlMenu" runat="server" /></div>
