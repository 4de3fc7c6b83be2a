/*
 * Sends one SOAP call through SoapHttpClientProtocol.Invoke, which serialises barCode and isOk
 * into the wrapped request and returns the response values in order. Slot 1 is read as the out
 * message and slot 0 as the bool result, and a SOAP fault surfaces as an exception from Invoke.
 */
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace PaintingPC.WebReference
{
    /// <summary>
    /// WMS 报工接口的 SOAP 客户端代理
    /// </summary>
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "WMSWebServiceSoap", Namespace = "http://tempuri.org/")]
    public class WMSWebService : SoapHttpClientProtocol
    {
        /// <summary>
        /// 喷涂质检结果报工
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/WMSSprayingForCS", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool WMSSprayingForCS(string barCode, int isOk, out string message)
        {
            object[] results = this.Invoke("WMSSprayingForCS", new object[] { barCode, isOk });
            message = (string)results[1];
            return (bool)results[0];
        }
    }
}
