<%@ Page Language="c#" AutoEventWireup="false" Inherits="[REPLACE_NAMESPACE].Pages.[REPLACE_CLASSNAME]" %>
<%@ Register TagPrefix="site" TagName="Top" Src="[REPLACE_LEVEL]controls/Top.ascx" %>
<%@ Register TagPrefix="site" TagName="Bottom" Src="[REPLACE_LEVEL]controls/Bottom.ascx" %>
<%@ Register TagPrefix="site" TagName="Menu" Src="Menu.ascx" %>
[REPLACE_CONTROLS]
<html>
<head>
<title>[REPLACE_TITLE]</title>
<link rel="stylesheet" type="text/css" href="[REPLACE_LEVEL]includes/style.css" />
<script type="text/javascript" src="[REPLACE_LEVEL]includes/script.js"></script>
[REPLACE_PAGE_SCRIPTS]
</head>
<body>
<site:Top id="ucTop" runat="server" />
<site:Menu id="ucMenu" runat="server" />
<div class="content">
[REPLACE_HTML_CONTENT]
</div>
<site:Bottom id="ucBottom" runat="server" />
</body>
</html>
