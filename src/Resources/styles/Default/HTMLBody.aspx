//BEGIN SECTION CONTROL_CONTENT
<script type="text/javascript">
window.[REPLACE_VIEWNAME]SetChildQuery = window.[REPLACE_VIEWNAME]SetChildQuery || function(col, value, table) {
	document.getElementById('<%= hChildCol.ClientID %>').value = col;
	document.getElementById('<%= hChildValue.ClientID %>').value = value;
	document.getElementById('<%= hChildTable.ClientID %>').value = table;
};
</script>
<div class="error"><asp:Literal id="ltlSQLError" runat="server" EnableViewState="false" /></div>
<asp:Panel id="pnlMain" runat="server">
<h2>[REPLACE_TITLE]</h2>
<input type="hidden" id="hChildCol" runat="server" /><input type="hidden" id="hChildValue" runat="server" /><input type="hidden" id="hChildTable" runat="server" />
<asp:Panel id="pnlSearch" runat="server">
<table class="search">[REPLACE_SEARCH_CONTROLS]<asp:Button id="btnSearch" runat="server" Text="Search" CausesValidation="false" OnClick="btnSearch_Click" /></td></tr></table>
</asp:Panel>
<asp:DataGrid id="viewGrid" runat="server" CssClass="grid" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" PageSize="[REPLACE_PAGESIZE]" PagerStyle-Mode="NumericPages"
	OnItemCommand="viewGrid_ItemCommand" OnEditCommand="viewGrid_EditCommand" OnUpdateCommand="viewGrid_UpdateCommand" OnCancelCommand="viewGrid_CancelCommand"
	OnDeleteCommand="viewGrid_DeleteCommand" OnSortCommand="viewGrid_SortCommand" OnPageIndexChanged="viewGrid_PageIndexChanged" OnItemDataBound="viewGrid_ItemDataBound">
<Columns>
[REPLACE_COLUMNS]
</Columns>
</asp:DataGrid>
<asp:Button id="btnShowInsert" runat="server" Text="Add new" CausesValidation="false" OnClick="btnShowInsert_Click" />
<asp:Panel id="pnlView" runat="server" Visible="false">
[REPLACE_VIEW_ITEM_HTML]
<asp:Button id="btnCloseView" runat="server" Text="Close" CausesValidation="false" OnClick="btnCancel_Click" />
</asp:Panel>
<asp:Panel id="pnlEdit" runat="server" Visible="false">
[REPLACE_EDIT_ITEM_HTML]
</table>
<asp:Button id="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
<asp:Button id="btnCancelEdit" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
</asp:Panel>
<asp:Panel id="pnlInsert" runat="server" Visible="false">
[REPLACE_INSERT_ITEM_HTML]
</table>
<asp:Button id="btnInsert" runat="server" Text="Save" OnClick="btnInsert_Click" />
<asp:Button id="btnCancelInsert" runat="server" Text="Cancel" CausesValidation="false" OnClick="btnCancel_Click" />
</asp:Panel>
<asp:PlaceHolder id="phChildren" runat="server" />
</asp:Panel>
//END SECTION CONTROL_CONTENT
