<%@ Control Language="c#" AutoEventWireup="false" Inherits="[REPLACE_NAMESPACE].Controls.Bottom" %>
<div class="bottom">&nbsp;</div>
