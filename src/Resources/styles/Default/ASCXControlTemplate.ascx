<%@ Control Language="c#" AutoEventWireup="false" Inherits="[REPLACE_NAMESPACE].Pages.Controls.[REPLACE_CLASSNAME]" %>
<%@ Import Namespace="[REPLACE_NAMESPACE]" %>
[REPLACE_CONTROL_REFERENCES]
[REPLACE_CONTROL_CONTENT]
