<%@ WebService Language="C#" Class="UpdateService" %>
// Plain stand-in for the vendor's update service: GetVersion answers the version set in web.config.
using System.Web.Configuration;
using System.Web.Services;

[WebService(Namespace="http://tempuri.org/")]
[WebServiceBinding(Name="WELVATOSoap", Namespace="http://tempuri.org/")]
public class UpdateService : WebService
{
	[WebMethod]
	public string GetVersion(int productId)
	{
		return WebConfigurationManager.AppSettings["CurrentVersion"];
	}
}
