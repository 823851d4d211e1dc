/*
 * Client proxy for a SOAP service in the urn:RoboEngineService namespace that exposes its Search
 * and RoboWindow operations as RPC-style calls. Each operation has a blocking method that calls
 * Invoke and returns the first result element as a string. Each also has a Begin/End pair for
 * asynchronous use, where the End method takes the IAsyncResult from the matching Begin call. All
 * calls go to Url, which the constructor sets and callers may overwrite before any call.
 */
namespace RoboEngine {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.ComponentModel;
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "RoboEngineServiceSoap", Namespace = "urn:RoboEngineService")]
    public class RoboEngineService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// The default endpoint is a handler on the local machine; assign Url to reach another
        /// host.
        /// </summary>
        public RoboEngineService() {
            this.Url = "http://localhost/RoboEngine/RoboEngine.dll?Handler=Default";
        }
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("#Search", RequestNamespace = "urn:RoboEngineService", ResponseNamespace = "urn:RoboEngineService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string Search(string bsProject, string bsSentence) {
            // Arguments are sent by position in the order the service expects. The single return
            // value comes back as results[0] and is cast to string.
            object[] results = this.Invoke("Search", new object[] {
                        bsProject,
                        bsSentence});
            return ((string)(results[0]));
        }
        /// <summary>
        /// Starts the same Search call without blocking; callback runs when the call completes and
        /// receives asyncState through the returned IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginSearch(string bsProject, string bsSentence, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Search", new object[] {
                        bsProject,
                        bsSentence}, callback, asyncState);
        }
        /// <summary>
        /// Blocks until the call started by BeginSearch finishes, then extracts the string result
        /// in the same way as Search.
        /// </summary>
        public string EndSearch(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("#RoboWindow", RequestNamespace = "urn:RoboEngineService", ResponseNamespace = "urn:RoboEngineService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string RoboWindow(string bsType, string bsData, string bsData2) {
            // Sends the three strings in the order bsType, bsData, bsData2.
            object[] results = this.Invoke("RoboWindow", new object[] {
                        bsType,
                        bsData,
                        bsData2});
            return ((string)(results[0]));
        }
        public System.IAsyncResult BeginRoboWindow(string bsType, string bsData, string bsData2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RoboWindow", new object[] {
                        bsType,
                        bsData,
                        bsData2}, callback, asyncState);
        }
        /// <summary>
        /// Must receive the IAsyncResult returned by BeginRoboWindow and blocks until that call
        /// completes.
        /// </summary>
        public string EndRoboWindow(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}
