//BEGIN SECTION PAGE_ELEMENTS
		protected TextBox txtPassword;
		protected Literal ltlMessage;
//END SECTION PAGE_ELEMENTS
//BEGIN SECTION PAGE_LOAD
			library.Current.CheckLogout();
//END SECTION PAGE_LOAD
//BEGIN SECTION PAGE_CODE
		protected void btnLogin_Click(object sender, EventArgs e)
		{
			if (txtPassword.Text == @"[REPLACE_SIMPLEPASSWORD]")
				library.Current.Login("Administration");
			else
				ltlMessage.Text = "Login failed.";
		}
//END SECTION PAGE_CODE
