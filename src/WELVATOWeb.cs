/*
 * SOAP client for an update web service, exposing one operation, GetVersion, that sends a product
 * id and returns a string, either synchronously or through the Begin/End asynchronous pair. The
 * endpoint comes from the WELVATOWeb.WELVATO app setting, or from a local address when that
 * setting is absent.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace WELVATO.CMSCreator2.WELVATOWeb
{
	/// <summary>
	/// Client proxy for the update web service.
	/// </summary>
	[WebServiceBinding(Name="WELVATOSoap", Namespace="http://tempuri.org/")]
	public class WELVATO : SoapHttpClientProtocol
	{
		public WELVATO()
		{
			string url = System.Configuration.ConfigurationSettings.AppSettings["WELVATOWeb.WELVATO"];
			// Only a missing key falls back to the local address; an empty setting is kept as the
			// URL.
			if (url == null)
			{
				url = "http://127.0.0.1:8085/UpdateService.asmx";
			}
			this.Url = url;
		}

		[SoapDocumentMethod("http://tempuri.org/GetVersion", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/")]
		public string GetVersion(int productId)
		{
			object[] results = this.Invoke("GetVersion", new object[] {productId});
			return (string)results[0];
		}

		public IAsyncResult BeginGetVersion(int productId, AsyncCallback callback, object asyncState)
		{
			return this.BeginInvoke("GetVersion", new object[] {productId}, callback, asyncState);
		}

		public string EndGetVersion(IAsyncResult asyncResult)
		{
			object[] results = this.EndInvoke(asyncResult);
			return (string)results[0];
		}
	}
}
