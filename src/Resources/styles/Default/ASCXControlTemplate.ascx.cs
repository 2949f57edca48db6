/*
 * Shows one table as a paged, sortable grid with search, detail, edit and insert panels, inline
 * row editing and nested child tables. OnLoad checks the permission item and then either hides
 * everything or sets column and button visibility. Handlers then record filter, sort, page and
 * panel state in ViewState and run SQL through Run. OnPreRender reloads the rows with that final
 * state, shows the chosen child and binds the grid and detail panel.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
[REPLACE_ADDITIONAL_NAMESPACES]

namespace [REPLACE_NAMESPACE].Pages.Controls
{
	public class [REPLACE_CLASSNAME] : UserControl, IChildControl
	{
		protected DataView DV;
		protected int iEditRow, iDetailRow, iDeleteRow;
		protected bool PreventCompilerWarning = true;
		protected Literal ltlSQLError;
		protected DataGrid viewGrid;
		protected Panel pnlMain, pnlSearch, pnlView, pnlEdit, pnlInsert;
		protected Button btnShowInsert;
		protected PlaceHolder phChildren;
		protected HtmlInputHidden hChildCol, hChildValue, hChildTable;
		ArrayList alChildren = new ArrayList();
		PermissionItem PI;
		/// <summary>
		/// Result of the last DoUpdate or DoInsert. It stays false when their permission check
		/// returns early, because each request builds a new control.
		/// </summary>
		bool bDone;
[REPLACE_PAGE_GLOBALS]
[REPLACE_PAGE_ELEMENTS]
[REPLACE_SEARCH_PAGE_GLOBALS]
[REPLACE_SEARCH_PAGE_ELEMENTS]

		protected override void OnInit(EventArgs e)
		{
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("[REPLACE_LOCALE]");
			if (!(NamingContainer is UserControl))
			{
[REPLACE_PAGE_ONINIT]
			}
[REPLACE_PAGE_INIT]
[REPLACE_SEARCH_PAGE_INIT]
			base.OnInit(e);
		}

		void AddChild(string table, Control child)
		{
			child.Visible = false;
			phChildren.Controls.Add(child);
			alChildren.Add(new object[] { table, child });
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// A null item, or one without View, hides the main panel. Clearing PI makes
			// OnPreRender and every action handler skip their work.
			PI = library.Current.GetPermission("[REPLACE_CONTROLID]");
			if (PI == null || !PI.View)
			{
				PI = null;
				pnlMain.Visible = false;
				ltlSQLError.Text = "You do not have access to this table.";
				return;
			}
			pnlSearch.Visible = [REPLACE_HASSEARCHTOOLS];
			btnShowInsert.Visible = PI.Insert;
			// The last grid column is the delete column and the one before it is the edit column,
			// so the grid needs at least two columns.
			int n = viewGrid.Columns.Count;
			viewGrid.Columns[n - 1].Visible = PI.Delete;
			viewGrid.Columns[n - 2].Visible = PI.Edit;
			if (viewGrid.Columns[0] is ButtonColumn && ((ButtonColumn)viewGrid.Columns[0]).CommandName == "view")
				viewGrid.Columns[0].Visible = PI.Detail;
			LoadData();
[REPLACE_PAGE_LOAD]
[REPLACE_SEARCH_PAGE_LOAD]
			if (!IsPostBack)
			{
[REPLACE_SEARCH_PREPARE]
			}
		}

		void LoadData()
		{
			DV = new DataView(library.Current.GetDataTable(@"[REPLACE_VIEW_SQL]"));
			string filter = Convert.ToString(ViewState["Filter"]);
			string child = Convert.ToString(ViewState["ChildFilter"]);
			// Combines the search and child filters: Filter "A = 1" and ChildFilter "[Id] = '5'"
			// give "(A = 1) AND [Id] = '5'". When only one is set, it is used alone.
			if (child != "")
				filter = filter == "" ? child : "(" + filter + ") AND " + child;
			DV.RowFilter = filter;
			DV.Sort = Convert.ToString(ViewState["Sort"]);
		}

		/// <summary>
		/// Called from OnPreRender of the control that holds this one, to limit rows to one parent
		/// value. Single quotes are doubled, so value O'Hara on column Name gives "[Name] =
		/// 'O''Hara'".
		/// </summary>
		public void SetChildQuery(string column, string value)
		{
			string filter = "[" + column + "] = '" + value.Replace("'", "''") + "'";
			// Paging, inline edit and panels reset only when the filter actually changes. Repeated
			// calls on every request therefore keep the user's place.
			if (Convert.ToString(ViewState["ChildFilter"]) != filter)
			{
				ViewState["ChildFilter"] = filter;
				viewGrid.CurrentPageIndex = 0;
				viewGrid.EditItemIndex = -1;
				ShowPanel(null);
			}
		}

		void ShowPanel(Panel p)
		{
			pnlView.Visible = p == pnlView;
			pnlEdit.Visible = p == pnlEdit;
			pnlInsert.Visible = p == pnlInsert;
		}

		/// <summary>
		/// Turns a grid item into its row in DV: page index 2, page size 10 and item index 3 give
		/// row 23.
		/// </summary>
		int RowOf(DataGridItem item)
		{
			return viewGrid.CurrentPageIndex * viewGrid.PageSize + item.ItemIndex;
		}

		protected void viewGrid_ItemCommand(object source, DataGridCommandEventArgs e)
		{
			if (e.CommandName == "view")
			{
				ShowPanel(pnlView);
				// Kept in ViewState because OnPreRender reads it back to bind the detail panel,
				// both on this request and on later postbacks while the panel stays visible.
				ViewState["DetailRow"] = RowOf(e.Item);
			}
			else if (e.CommandName == "EditItem" && PI != null && PI.Edit)
			{
				ShowPanel(pnlEdit);
				PrepareEdit(RowOf(e.Item));
			}
			else if (e.CommandName.StartsWith("ShowChild_"))
			{
				ViewState["ChildTable"] = hChildTable.Value;
				ViewState["ChildCol"] = hChildCol.Value;
				ViewState["ChildValue"] = hChildValue.Value;
			}
		}

		void PrepareEdit(int row)
		{
			iEditRow = row;
			iDetailRow = row;
			pnlEdit.DataBind();
[REPLACE_UPDATE_PREPARE]
		}

		protected void viewGrid_EditCommand(object source, DataGridCommandEventArgs e)
		{
			if (PI == null || !PI.Edit)
				return;
			ShowPanel(null);
			viewGrid.EditItemIndex = e.Item.ItemIndex;
			PrepareEdit(RowOf(e.Item));
		}

		protected void viewGrid_CancelCommand(object source, DataGridCommandEventArgs e)
		{
			viewGrid.EditItemIndex = -1;
		}

		protected void viewGrid_UpdateCommand(object source, DataGridCommandEventArgs e)
		{
			if (!Page.IsValid)
				return;
			DoUpdate();
			if (bDone)
				viewGrid.EditItemIndex = -1;
		}

		protected void btnUpdate_Click(object sender, EventArgs e)
		{
			if (!Page.IsValid)
				return;
			DoUpdate();
			if (bDone)
				ShowPanel(null);
		}

		void DoUpdate()
		{
			string strSQL = "";
			OdbcCommand sqlCmd = new OdbcCommand();
			bool Failed = false;
			string Message = "";
			if (PI == null || !PI.Edit)
				return;
			iEditRow = [REPLACE_EDITROWID];
[REPLACE_UPDATE_SQL]
[REPLACE_UPDATE_CODE]
			if (![REPLACE_HAS_IDENTITY])
			{
[REPLACE_UPDATE_WHERE]
			}
			bDone = Run(sqlCmd, strSQL, Failed, Message);
		}

		protected void btnShowInsert_Click(object sender, EventArgs e)
		{
			ShowPanel(pnlInsert);
			pnlInsert.DataBind();
[REPLACE_INSERT_PREPARE]
		}

		protected void btnInsert_Click(object sender, EventArgs e)
		{
			if (!Page.IsValid)
				return;
			DoInsert();
			if (bDone)
				ShowPanel(null);
		}

		void DoInsert()
		{
			string strSQL = "";
			OdbcCommand sqlCmd = new OdbcCommand();
			bool Failed = false;
			string Message = "";
			if (PI == null || !PI.Insert)
				return;
[REPLACE_INSERT_SQL]
[REPLACE_INSERT_CODE]
			bDone = Run(sqlCmd, strSQL, Failed, Message);
		}

		protected void viewGrid_DeleteCommand(object source, DataGridCommandEventArgs e)
		{
			string strSQL = "";
			OdbcCommand sqlCmd = new OdbcCommand();
			bool Failed = false;
			string Message = "";
			if (PI == null || !PI.Delete)
				return;
			iDeleteRow = RowOf(e.Item);
[REPLACE_DELETE_SQL]
[REPLACE_DELETE_PARAMETERS]
			if (Run(sqlCmd, strSQL, Failed, Message))
			{
				ShowPanel(null);
				viewGrid.EditItemIndex = -1;
			}
		}

		/// <summary>
		/// With Failed set, nothing runs and the Message passed in is shown; otherwise the
		/// command's returned message is shown. An empty message means success and also clears
		/// earlier error text.
		/// </summary>
		bool Run(OdbcCommand sqlCmd, string strSQL, bool Failed, string Message)
		{
			if (!Failed)
			{
				sqlCmd.CommandText = strSQL;
				Message = library.Current.Execute(sqlCmd);
			}
			ltlSQLError.Text = Server.HtmlEncode(Message);
			return Message == "";
		}

		protected void btnCancel_Click(object sender, EventArgs e)
		{
			ShowPanel(null);
		}

		/// <summary>
		/// A new search goes back to the first page and closes inline editing and panels, because
		/// the old row positions no longer match the filtered rows.
		/// </summary>
		protected void btnSearch_Click(object sender, EventArgs e)
		{
			string strFilter = "";
[REPLACE_SEARCH_CODE]
			ViewState["Filter"] = strFilter;
			viewGrid.CurrentPageIndex = 0;
			viewGrid.EditItemIndex = -1;
			ShowPanel(null);
		}

		protected void viewGrid_SortCommand(object source, DataGridSortCommandEventArgs e)
		{
			// Clicking the same column twice toggles direction: a stored "Name" becomes "Name
			// DESC", and a third click gives "Name" again because "Name DESC" no longer matches.
			ViewState["Sort"] = Convert.ToString(ViewState["Sort"]) == e.SortExpression ? e.SortExpression + " DESC" : e.SortExpression;
		}

		protected void viewGrid_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
		{
			viewGrid.CurrentPageIndex = e.NewPageIndex;
			viewGrid.EditItemIndex = -1;
		}

		protected void viewGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if (e.Item.FindControl("lbtnDelete") == null)
				return;
[REPLACE_ITEM_DATABOUND]
		}

		protected override void OnPreRender(EventArgs e)
		{
			if (PI != null)
			{
				// All children are hidden first. Then only the first one registered for the stored
				// child table is shown and given the stored column and value.
				foreach (object[] child in alChildren)
					((Control)child[1]).Visible = false;
				foreach (object[] child in alChildren)
					if ((string)child[0] == Convert.ToString(ViewState["ChildTable"]))
					{
						((Control)child[1]).Visible = true;
						((IChildControl)child[1]).SetChildQuery(Convert.ToString(ViewState["ChildCol"]), Convert.ToString(ViewState["ChildValue"]));
						break;
					}
				LoadData();
				// A page past the end falls back to the first. For example, page 3 with page size
				// 10 starts at row 30, so with 25 rows it resets to page 0.
				if (viewGrid.CurrentPageIndex * viewGrid.PageSize >= DV.Count)
					viewGrid.CurrentPageIndex = 0;
				if (viewGrid.EditItemIndex >= 0)
				{
					iEditRow = [REPLACE_EDITROWID];
					iDetailRow = iEditRow;
				}
				viewGrid.DataSource = DV;
				viewGrid.DataBind();
				if (viewGrid.EditItemIndex >= 0)
				{
[REPLACE_UPDATE_GRID_PREPARE]
				}
				if (pnlView.Visible)
				{
					iDetailRow = (int)ViewState["DetailRow"];
					if (iDetailRow < DV.Count)
						pnlView.DataBind();
					else
						pnlView.Visible = false;
				}
			}
			base.OnPreRender(e);
		}
[REPLACE_PAGE_CODE]
[REPLACE_SEARCH_PAGE_CODE]
	}
}
