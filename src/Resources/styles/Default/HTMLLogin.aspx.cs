//BEGIN SECTION PAGE_ELEMENTS
		protected TextBox txtUser;
		protected TextBox txtPassword;
		protected Literal ltlMessage;
//END SECTION PAGE_ELEMENTS
//BEGIN SECTION PAGE_LOAD
			library.Current.CheckLogout();
//END SECTION PAGE_LOAD
//BEGIN SECTION PAGE_CODE
		protected void btnLogin_Click(object sender, EventArgs e)
		{
			string group = library.Current.CheckUser(@"[REPLACE_LOGINSQL]", txtUser.Text, txtPassword.Text);
			if (group == null)
				ltlMessage.Text = "Login failed.";
			else
				library.Current.Login(group);
		}
//END SECTION PAGE_CODE
