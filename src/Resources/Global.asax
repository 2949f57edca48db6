<%@ Application Inherits="[REPLACE_NAMESPACE].Global" %>
