<h2>Error</h2>
<p>The page could not be shown. <a href="[REPLACE_LEVEL]default.aspx">Back to the login page</a></p>
