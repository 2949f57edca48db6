<%@ Control Language="c#" AutoEventWireup="false" Inherits="[REPLACE_NAMESPACE].Controls.Top" %>
<div class="top">&nbsp;</div>
