/*
 * Exposes HTTP GET endpoints that sign documents with a smart card and send the signed bytes back
 * to the server named in each document path. Every endpoint except ReturnCallerIPInfo and
 * CheckIsLocalCall itself first passes CheckIsLocalCall. That check throws unless the caller's IP
 * is on the AllowedRemoteIPs list or, when there is no list, the request reaches the service as
 * localhost from a loopback address. When the BIZDocsTray setting is "true", the signing and
 * certificate endpoints do no signing themselves. Instead they claim the shared static handoff
 * state, fill externalCallParameters, and poll until the tray, which reads that object through
 * CheckExternalCallExits, reports back through SetExternalCallResult. Otherwise they call the
 * KamuSM signer directly, base64-encode its result and POST it to PostSigned.aspx on the
 * document's host, turning signer and HTTP failures into ArgumentException messages.
 */
using System;
using System.Net;
using System.IO;
using System.Web.Http;
using KamuSM;
using System.Reflection;
using log4net;
using System.Xml;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Collections.Concurrent;
using KamuSMController.Classes;

[assembly: log4net.Config.XmlConfigurator]


namespace KamuSMController
{
    /// <summary>
    /// Web API creates a new controller instance for each request, so everything that must outlive
    /// one request is static. This includes the tray handoff flags and the parameter object the
    /// tray polls.
    /// </summary>
    public class SignerController : ApiController
    {
        private static readonly ConcurrentBag<StreamWriter> _Writers = new ConcurrentBag<StreamWriter>();
        /// <summary>
        /// The logger is named after the declaring type, so log4net configuration can route this
        /// controller's output by its class name.
        /// </summary>
        private static ILog LOGGER = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Tri-state cache of the BIZDocsTray setting: null until the first check, then "true" or
        /// "false" for the life of the process.
        /// </summary>
        private static string isbizdocsthinclienttrayexist=null;
        /// <summary>
        /// True while one request owns the tray handoff. Other requests wait on it, and
        /// CheckExternalCallExits uses it to tell whether a call is pending.
        /// </summary>
        public static Boolean waitforexternalcall = false;
        /// <summary>
        /// Set to false when a request hands work to the tray and back to true by
        /// SetExternalCallResult. It starts true so that nothing reads as pending before the first
        /// handoff.
        /// </summary>
        public static Boolean externalcallreturned = true;
        /// <summary>
        /// The tray's boolean answer, returned as-is by the waiting endpoint when no error text
        /// came back.
        /// </summary>
        public static Boolean externalcallresult = false;
        /// <summary>
        /// Name of the operation currently handed to the tray. Each handoff sets it,
        /// SetExternalCallResult overwrites it, and it is cleared when the waiting endpoint
        /// finishes.
        /// </summary>
        public static string externalcallmethod =null;
        /// <summary>
        /// Error text reported by the tray. Null means success; any other value makes the waiting
        /// endpoint throw it as its own exception message.
        /// </summary>
        public static string externalargumentexception = null;
        /// <summary>
        /// The request details the tray reads through CheckExternalCallExits. Each handoff replaces
        /// it with a fresh object, and so does SetExternalCallResult after a report.
        /// </summary>
        public static ExternalCallParameters externalCallParameters = new ExternalCallParameters();
        // Held while a caller waits for the tray to be free and claims it, so that no two callers claim it at once.
        private static readonly object externalCallLock = new object();

        /// <summary>
        /// Reads BIZDocsTray from the application config only while the cache is null. Once the
        /// first call has settled on "true" or "false", later calls return the cached answer, so
        /// config changes are not seen until the process restarts.
        /// </summary>
        private static Boolean checkBIZDocsTray()
        {

            //appsettings in trayapps db cannot find when called web service , reading from appconfig
            //should be configured in appsettings of ees service
            if (isbizdocsthinclienttrayexist == null && System.Configuration.ConfigurationSettings.AppSettings["BIZDocsTray"] != null && System.Configuration.ConfigurationSettings.AppSettings["BIZDocsTray"] == "true")
            {
                    // Only the exact string "true" turns the tray on; "True", "1" or a missing key
                    // all fall through to the "false" branch below.
                    isbizdocsthinclienttrayexist = "true";
                    LOGGER.Debug("BIZDocs tray çalışmalı");
                
            }
            else if (isbizdocsthinclienttrayexist != "true")
                isbizdocsthinclienttrayexist = "false";

            // From here the cache holds either "true" or "false", so the method returns true
            // exactly when the setting was "true" on the first call.
            if (isbizdocsthinclienttrayexist == "false")
                return false;
            return true;


        }


        /// <summary>
        /// Copies the string's UTF-16 code units as raw bytes, two per character. For example, a
        /// 4-character base64 string becomes 8 bytes, each ASCII byte followed by a zero byte on a
        /// little-endian machine.
        /// </summary>
        private static byte[] GetBytes(string str)
        {
            // The buffer length counts bytes rather than characters, because BlockCopy works in
            // bytes: str.Length * 2.
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// Returns the remote address that the hosting layer attaches under
        /// RemoteEndpointMessageProperty. Where the host does not add that property, the result is
        /// null.
        /// </summary>
        private string GetClientIp(HttpRequestMessage request)
        {
            // The key is looked up on the passed request but read from base.Request. Every call
            // site here passes Request, so both refer to the same message.
            if (request.Properties.ContainsKey(RemoteEndpointMessageProperty.Name))
            {
                RemoteEndpointMessageProperty prop;
                prop = (RemoteEndpointMessageProperty)base.Request.Properties[RemoteEndpointMessageProperty.Name];
                return prop.Address;
            }
            else
            {
                // Null flows on to the callers. IsLoopbackCaller counts it as local, and an
                // allow-list match against null never succeeds.
                return null;
            }
        }

        /// <summary>
        /// The Host header is the caller's to choose: where the host gives the caller's address, a
        /// local call must also come from this machine.
        /// </summary>
        private bool IsLoopbackCaller()
        {
            // A null address cannot be checked, so the caller is taken as loopback and only the
            // Host test in the callers decides.
            string ip = GetClientIp(Request);
            // IPAddress.Parse throws FormatException if the host supplies an address string that
            // is not a valid IP literal.
            return ip == null || IPAddress.IsLoopback(IPAddress.Parse(ip));
        }


        /// <summary>
        /// Diagnostic endpoint that runs the same decision as CheckIsLocalCall without its own
        /// guard. It reports the outcome as text, together with the caller IP and the configured
        /// list, instead of throwing.
        /// </summary>
        [HttpGet]
        public string ReturnCallerIPInfo(string testPrm)
        {
            if (System.Configuration.ConfigurationSettings.AppSettings["AllowedRemoteIPs"] != null && System.Configuration.ConfigurationSettings.AppSettings["AllowedRemoteIPs"].Length > 5)
            {
                if (System.Configuration.ConfigurationSettings.AppSettings["AllowedRemoteIPs"].Split(',', ';', ' ').Contains(GetClientIp(Request)))
                    return GetClientIp(Request) + "  Request is OK AllowedIPS exists  AllowedIPS=" + System.Configuration.ConfigurationSettings.AppSettings["AllowedRemoteIPs"];
                else
                    return GetClientIp(Request) + "  Request is DENIED  AllowedIPS exists AllowedIPS=" + System.Configuration.ConfigurationSettings.AppSettings["AllowedRemoteIPs"];

            }
            else
            {
                if (Request.RequestUri.Host == "localhost" && IsLoopbackCaller())
                    return GetClientIp(Request) + "  Request is OK AllowedIPS NOT exist AllowedIPS=" + System.Configuration.ConfigurationSettings.AppSettings["AllowedRemoteIPs"];
                else
                    return GetClientIp(Request) + "  Request is DENIED  AllowedIPS NOT exist  AllowedIPS=" + System.Configuration.ConfigurationSettings.AppSettings["AllowedRemoteIPs"];

            }


        }

        /// <summary>
        /// Access gate used by the other endpoints. It returns true or throws ArgumentException and
        /// has no path that returns false, so rejection reaches the client as an exception before
        /// the calling endpoint does any work. The bool parameter is not read.
        /// </summary>
        [HttpGet]
        public bool CheckIsLocalCall(bool cilCall)
        {
            // Uses the same five-character threshold and separators as ReturnCallerIPInfo, so both
            // endpoints agree on who is allowed.
            if (System.Configuration.ConfigurationSettings.AppSettings["AllowedRemoteIPs"] != null && System.Configuration.ConfigurationSettings.AppSettings["AllowedRemoteIPs"].Length > 5)
            {
                if (System.Configuration.ConfigurationSettings.AppSettings["AllowedRemoteIPs"].Split(',', ';', ' ').Contains(GetClientIp(Request)))
                    return true;
                else
                {
                    // The denied caller is logged only when OpenDetailedLog is exactly "true";
                    // otherwise the rejection leaves no log entry here.
                    if (System.Configuration.ConfigurationSettings.AppSettings["OpenDetailedLog"] != null && System.Configuration.ConfigurationSettings.AppSettings["OpenDetailedLog"] == "true")
                    {
                        // Frame 0 is this method, so frame 1 names the endpoint that ran the
                        // check, which tells the log reader which operation was refused.
                        System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();           // get call stack
                        System.Diagnostics.StackFrame[] stackFrames = stackTrace.GetFrames();  // get method calls (frames)
                        LOGGER.Debug(stackFrames[1].ToString() + " AllowedRemoteIPs exists BUT Request is DENIED AllowedIPS=" + System.Configuration.ConfigurationSettings.AppSettings["AllowedRemoteIPs"] + " Request IS=" + GetClientIp(Request));

                    }
                    // This is the only way a caller is refused when a list is configured. The same
                    // Turkish message is used for both denial branches.
                    throw new ArgumentException("Sadece kullanıcı makinasından veya yetkili makinadan çağrılabilir");

                }
            }
            else
            {
                // Same localhost-plus-loopback rule as ReturnCallerIPInfo when no allow-list is
                // set.
                if (Request.RequestUri.Host == "localhost" && IsLoopbackCaller())
                    return true;

                else
                {
                    if (System.Configuration.ConfigurationSettings.AppSettings["OpenDetailedLog"] != null && System.Configuration.ConfigurationSettings.AppSettings["OpenDetailedLog"] == "true")
                    {
                        System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();           // get call stack
                        System.Diagnostics.StackFrame[] stackFrames = stackTrace.GetFrames();  // get method calls (frames)
                        LOGGER.Debug(stackFrames[1].ToString() + "AllowedRemoteIPs  NOT exist . Request is DENIED AllowedIPS=" + System.Configuration.ConfigurationSettings.AppSettings["AllowedRemoteIPs"] + " Request IS=" + GetClientIp(Request));
                    }
                    throw new ArgumentException("Sadece kullanıcı makinasından veya yetkili makinadan çağrılabilir");
                }

            }
        }

        /// <summary>
        /// Polled by the tray to fetch pending work. When no request holds the handoff, MethodName
        /// is blanked before returning, so a stale object left by a timed-out request is never
        /// acted on again.
        /// </summary>
        [HttpGet]
        public ExternalCallParameters CheckExternalCallExits()
        {
            if (!CheckIsLocalCall(false))
                return null;

            // The blank is written into the shared object itself, not into a copy, so it stays
            // until the next handoff replaces the object.
            if (!waitforexternalcall)
                externalCallParameters.MethodName = "";
            return externalCallParameters;
        }

        /// <summary>
        /// Called by the tray to finish a handoff. It must run while the signing request is still
        /// polling, or that request times out and this result goes unused.
        /// </summary>
        [HttpGet]
        public void SetExternalCallResult(string externalMethod, bool result, string eError)
        {
            if (!CheckIsLocalCall(false))
                return;


            // The error text is stored before externalcallreturned flips, so the waiting loop
            // finds it on the same check that ends its wait.
            externalcallmethod = externalMethod;
            externalargumentexception = eError;

            // This flag ends the polling loop in the waiting endpoint.
            externalcallreturned = true;
            externalcallresult = result;
            // A new object with an empty MethodName makes further tray polls report no work until
            // the next request hands off.
            externalCallParameters = new ExternalCallParameters();
            externalCallParameters.MethodName = "";
        }

        /// <summary>
        /// Returns the certificate summary held in SignerConstants. The bool parameter only gives
        /// the route a distinct signature and is not read.
        /// </summary>
        [HttpGet]
        public string GetCurrentCertInfoShort(bool gccShort)
        {
            if (!CheckIsLocalCall(false))
                return null;

            return SignerConstants.currentCertInfo;
        }

        /// <summary>
        /// Full counterpart of GetCurrentCertInfoShort, returning
        /// SignerConstants.currentCertInfoFull under the same access check.
        /// </summary>
        [HttpGet]
        public string GetCurrentCertInfoFull(bool gccFull)
        {
            if (!CheckIsLocalCall(false))
                return null;

            return SignerConstants.currentCertInfoFull;
        }


        /// <summary>
        /// Signs a document with a timestamp. The timestamp elements arrive with '+' and '&amp;'
        /// replaced by marker strings so that they survive the query string.
        /// </summary>
        [HttpGet]
        public Boolean SignStamp(string tsElementsDescripted, string sdocumentPath, string spin)
        {
            if (!CheckIsLocalCall(false))
                return false;

            // Any path containing "testisalive" anywhere makes this a liveness probe. After the
            // access check it returns true without touching the tray or the signer.
            if (sdocumentPath.Contains("testisalive")) //test call to service
                return true;


            // Tray mode. The handoff below is the pattern every tray-capable endpoint repeats:
            // claim the slot, publish parameters, poll for the tray's answer, then reset the
            // shared state.
            if (checkBIZDocsTray())
            {
                // The same counter is used first for the claim wait in 100 ms steps and then,
                // after being reset to zero, for the answer wait in 500 ms steps.
                int waitCount = 0;
                // The whole wait happens inside the lock, so requests that arrive later queue on
                // the lock rather than all polling the flag at once.
                lock (externalCallLock)
                {
                    // Waits for an earlier request to release the slot. 600 sleeps of 100 ms give
                    // roughly one minute.
                    while (waitforexternalcall)
                    {
                        System.Threading.Thread.Sleep(100);
                        waitCount++;
                        if (waitCount == 600)//1 minute
                        {
                            // On timeout the slot is forced free before throwing, so the next
                            // request does not inherit a slot stuck by an unanswered handoff.
                            waitforexternalcall = false;
                            throw new ArgumentException("BIZDOcs trayden cevap alınamadı");

                        }
                    }

                    // Claiming the slot is what CheckExternalCallExits looks for; from here on the
                    // tray sees a pending call.
                    waitforexternalcall = true;
                }
                // A fresh object carries only this request's fields; fields not set here keep
                // their defaults instead of values left over from an earlier call.
                externalCallParameters = new ExternalCallParameters();
                externalCallParameters.DocumentPath = sdocumentPath;
                externalCallParameters.Pin = spin;
                externalCallParameters.TimeStamp = tsElementsDescripted;
                externalCallParameters.MethodName = "SignStamp";
                externalcallmethod = "SignStamp";
                // Clears any previous error and marks the call as unanswered before waiting.
                // Without these resets, a leftover true or error text would end the wait at once
                // with a stale outcome.
                externalargumentexception = null;
                externalcallreturned = false;
                waitCount = 0;
                // Checks every 500 ms. The throw at the 120th check ends the wait after about 60
                // seconds, so the loop's bound of 121 is never reached.
                while (!externalcallreturned && waitCount < 121)//1 minute
                {
                    System.Threading.Thread.Sleep(500);
                    waitCount++;
                    // A timeout frees the slot. Because waitforexternalcall is now false, the
                    // tray's next poll gets a blank MethodName and drops the abandoned call.
                    if (waitCount == 120)
                    {
                        waitforexternalcall = false;
                        throw new ArgumentException("SmartCard yöneticisinden cevap alınamadı!");
                    }
                }

                // The tray answered. Both branches free the slot and reset the shared fields
                // before leaving, so the next request starts clean.
                if (externalargumentexception == null)
                {
                    waitforexternalcall = false;
                    externalcallmethod = null;
                    externalargumentexception = null;
                    externalcallreturned = false;
                    return externalcallresult;
                }
                else
                {
                    waitforexternalcall = false;
                    externalcallmethod = null;
                    // The message is copied before the shared field is cleared, because the field
                    // is reset ahead of the throw.
                    string trayError = externalargumentexception;
                    externalargumentexception = null;
                    externalcallreturned = false;
                    throw new ArgumentException(trayError);
                }
            }




            // Direct mode: the KamuSM library signs here in-process.
            Byte[] returnMessage;

            LOGGER.Debug("BEFORE " + tsElementsDescripted + "  " + sdocumentPath);

            // Restores the characters the caller encoded. For example, "aees*b" becomes "a+b", and
            // "xe*e*sy" becomes "x&y".
            tsElementsDescripted = tsElementsDescripted.Replace("ees*", "+");
            tsElementsDescripted = tsElementsDescripted.Replace("e*e*s", "&");
            LOGGER.Debug(tsElementsDescripted + "  " + sdocumentPath);

            // Signer failures become ArgumentException. The inner exception's message is preferred
            // when there is one, so the client sees the underlying cause rather than the wrapper.
            try
            {
                returnMessage = KamuSM.ESXLongSign.SignStamp(tsElementsDescripted, sdocumentPath, spin);
            }
            catch (Exception e)
            {
                if (e.InnerException == null)
                {
                    LOGGER.Debug(e.Message);

                    System.Diagnostics.Process.GetCurrentProcess().Refresh();
                    throw new ArgumentException(e.Message);
                }
                else
                {
                    LOGGER.Debug(e.InnerException.ToString());
                    throw new ArgumentException(e.InnerException.Message);
                }

            }

            // Sends the signed bytes to the server the document came from.
            try
            {
                WebRequest request = WebRequest.Create(sdocumentPath.Split('/')[0] + sdocumentPath.Split('/')[1] + "//" + sdocumentPath.Split('/')[2] + "/ESign/PostSigned.aspx?xlong=true&documentPath=" + sdocumentPath.Split('/')[4]);
                request.ContentType = "application/x-www-form-urlencoded";
                request.Method = "POST";
                // The body is the base64 text of the signature, encoded through GetBytes. For
                // example, 3 signed bytes give 4 base64 characters and an 8-byte body.
                string signedb64 = System.Convert.ToBase64String(returnMessage);
                byte[] bytebase64 = GetBytes(signedb64);
                // The length is set before the request stream is opened; HttpWebRequest rejects a
                // ContentLength change once writing has begun.
                request.ContentLength = bytebase64.Length;
                LOGGER.Debug("SignDocument.GetRequestStream before");
                using (Stream requestStream = request.GetRequestStream())
                    requestStream.Write(bytebase64, 0, bytebase64.Length);
                LOGGER.Debug("SignDocument.GetRequestStream after");
                // Only success matters here. The response body is not read, and closing the
                // response releases the connection.
                WebResponse response = request.GetResponse();
                response.Close();
            }
            catch (WebException ex)
            {
                // The response is null when the failure happened before any reply arrived, such as
                // a refused connection; Stream.Null then yields empty text.
                WebResponse errResp = ex.Response;
                using (Stream respStream = errResp?.GetResponseStream() ?? Stream.Null)
                {
                    StreamReader reader = new StreamReader(respStream);
                    string text = reader.ReadToEnd();
                    var xdoc = new XmlDocument();
                    // With no resolver, loading the reply cannot fetch external DTDs or entities
                    // it references.
                    xdoc.XmlResolver = null;
                    // Replies that are not XML, including the empty text, leave an empty document,
                    // so the faultstring search below finds nothing.
                    try { xdoc.LoadXml(text); } catch (XmlException) { }
                    // A SOAP fault's faultstring, when present and non-empty, is the most specific
                    // message the server gave, so it replaces the generic HTTP error.
                    var node = xdoc.GetElementsByTagName("faultstring");
                    if (node != null && node.Count > 0 && !String.IsNullOrEmpty(node[0].InnerText))
                    {
                        LOGGER.Debug("SignStamp exception " + node[0].InnerText);
                        throw new ArgumentException(node[0].InnerText);

                    }
                   
                    
                }
                // With no fault text, the WebException's own message, such as a status or
                // connection error, is what the client gets.
                LOGGER.Debug("SignStamp exception" + ex.ToString());
                throw new ArgumentException(ex.Message);

         

            }



            // True means the document was signed and the server accepted the POST; every failure
            // throws instead of returning false.
            return true;


        }


        /// <summary>
        /// Same handoff, liveness probe, error mapping and POST as SignStamp, but it signs through
        /// ESXLongSign.SignDocumentP4 and has no timestamp argument.
        /// </summary>
        [HttpGet]
        public Boolean SignDocumentP4(string documentPathP4, string pinP4)
        {
            if (!CheckIsLocalCall(false))
                return false;


            if (documentPathP4.Contains("testisalive")) //test call to service
                return true;
            // The tray is told Xlong is true and is given no TimeStamp, so that field keeps its
            // default in the fresh parameter object.
            if (checkBIZDocsTray())
            {

                int waitCount = 0;
                lock (externalCallLock)
                {
                    while (waitforexternalcall)
                    {
                        System.Threading.Thread.Sleep(100);
                        waitCount++;
                        if (waitCount == 600)//1 minute
                        {
                            waitforexternalcall = false;
                            throw new ArgumentException("BIZDOcs trayden cevap alınamadı");

                        }
                    }


                    waitforexternalcall = true;
                }
                externalCallParameters = new ExternalCallParameters();
                externalCallParameters.DocumentPath = documentPathP4;
                externalCallParameters.Pin = pinP4;
                externalCallParameters.Xlong = true;
                externalCallParameters.MethodName = "SignDocumentP4";
                externalcallmethod = "SignDocumentP4";
                externalargumentexception = null;
                externalcallreturned = false;
                waitCount = 0;
                // Like SignStamp, the answer wait ends after about 60 seconds at the 120th check.
                while (!externalcallreturned && waitCount < 121)//1 minute
                {
                    System.Threading.Thread.Sleep(500);
                    waitCount++;
                    if (waitCount == 120)
                    {
                        waitforexternalcall = false;
                        throw new ArgumentException("SmartCard yöneticisinden cevap alınamadı!");
                    }
                }

                if (externalargumentexception == null)
                {
                    waitforexternalcall = false;
                    externalcallmethod = null;
                    externalargumentexception = null;
                    externalcallreturned = false;
                    return externalcallresult;
                }
                else
                {
                    waitforexternalcall = false;
                    externalcallmethod = null;
                    string trayError = externalargumentexception;
                    externalargumentexception = null;
                    externalcallreturned = false;
                    throw new ArgumentException(trayError);
                }


            }
            Byte[] returnMessage;

            try
            {
                returnMessage = KamuSM.ESXLongSign.SignDocumentP4(documentPathP4, pinP4);
            }
            catch (Exception e)
            {
                if (e.InnerException == null)
                {
                    LOGGER.Debug(e.Message);

                    System.Diagnostics.Process.GetCurrentProcess().Refresh();
                    throw new ArgumentException(e.Message);
                }
                else
                {
                    LOGGER.Debug(e.InnerException.ToString());
                    throw new ArgumentException(e.InnerException.Message);
                }

            }

            try
            {
                // Same URL derivation as SignStamp, with xlong fixed to true in the query.
                WebRequest request = WebRequest.Create(documentPathP4.Split('/')[0] + documentPathP4.Split('/')[1] + "//" + documentPathP4.Split('/')[2] + "/ESign/PostSigned.aspx?xlong=true&documentPath=" + documentPathP4.Split('/')[4]);
                request.ContentType = "application/x-www-form-urlencoded";
                request.Method = "POST";
                string signedb64 = System.Convert.ToBase64String(returnMessage);
                byte[] bytebase64 = GetBytes(signedb64);
                request.ContentLength = bytebase64.Length;
                LOGGER.Debug("SignDocumentP4.GetRequestStream before");
                using (Stream requestStream = request.GetRequestStream())
                    requestStream.Write(bytebase64, 0, bytebase64.Length);
                LOGGER.Debug("SignDocumentP4.GetRequestStream after");
                WebResponse response = request.GetResponse();
                response.Close();
            }
            catch (WebException ex)
            {
                // Error mapping matches SignStamp: a non-empty SOAP faultstring wins, otherwise
                // the WebException message is used.
                WebResponse errResp = ex.Response;
                using (Stream respStream = errResp?.GetResponseStream() ?? Stream.Null)
                {
                    StreamReader reader = new StreamReader(respStream);
                    string text = reader.ReadToEnd();
                    var xdoc = new XmlDocument();
                    xdoc.XmlResolver = null;
                    try { xdoc.LoadXml(text); } catch (XmlException) { }
                    var node = xdoc.GetElementsByTagName("faultstring");
                    if (node != null && node.Count > 0 && !String.IsNullOrEmpty(node[0].InnerText))
                    {
                        LOGGER.Debug("SignDocumentP4 exception " + node[0].InnerText);
                        throw new ArgumentException(node[0].InnerText);

                    }
                    

                }
                LOGGER.Debug("SignDocumentP4 exception" + ex.ToString());
                throw new ArgumentException(ex.Message);

            }



            return true;


        }

        /// <summary>
        /// Signs one document, choosing the signer by xlong. Unlike SignStamp and SignDocumentP4,
        /// it has no "testisalive" probe.
        /// </summary>
        [HttpGet]
        public Boolean SignDocument(string documentPath, string pin, Boolean xlong)
        {
            if (!CheckIsLocalCall(false))
                return false;
 

            Byte[] returnMessage;

            // The tray receives the caller's xlong, so it also decides which signature form to
            // produce.
            if (checkBIZDocsTray())
            {


                int waitCount = 0;
                lock (externalCallLock)
                {
                    while (waitforexternalcall)
                    {
                        System.Threading.Thread.Sleep(100);
                        waitCount++;
                        if (waitCount == 600)//1 minute
                        {
                            waitforexternalcall = false;
                            throw new ArgumentException("BIZDOcs trayden cevap alınamadı");

                        }
                    }

                    waitforexternalcall = true;
                }
                externalCallParameters = new ExternalCallParameters();
                externalCallParameters.DocumentPath = documentPath;
                externalCallParameters.Pin = pin;
                externalCallParameters.Xlong = xlong;
                externalCallParameters.MethodName = "SignDocument";
                externalcallmethod = "SignDocument";
                externalargumentexception = null;
                externalcallreturned = false;
                waitCount = 0;
                while (!externalcallreturned && waitCount < 121)//1 minute
                {
                    System.Threading.Thread.Sleep(500);
                    waitCount++;
                    if (waitCount == 120)
                    {
                        waitforexternalcall = false;
                        throw new ArgumentException("SmartCard yöneticisinden cevap alınamadı!");
                    }
                }

                if (externalargumentexception == null)
                {
                    waitforexternalcall = false;
                    externalcallmethod = null;
                    externalargumentexception = null;
                    externalcallreturned = false;
                    return externalcallresult;
                }
                else
                {
                    waitforexternalcall = false;
                    externalcallmethod = null;
                    string trayError = externalargumentexception;
                    externalargumentexception = null;
                    externalcallreturned = false;
                    throw new ArgumentException(trayError);
                }
            }


            // When xlong is true, ESXLongSign.SignDocument is used and failures are logged. When
            // false, BESSign.SignDocumentForKEP is used and failures are rethrown without logging.
            if (xlong)
            {
                try
                {
                    returnMessage = KamuSM.ESXLongSign.SignDocument(documentPath, pin);
                }
                catch (Exception e)
                {
                    if (e.InnerException == null)
                    {
                        LOGGER.Debug(e.Message);

                        System.Diagnostics.Process.GetCurrentProcess().Refresh();
                        throw new ArgumentException(e.Message);
                    }
                    else
                    {
                        LOGGER.Debug(e.InnerException.ToString());
                        throw new ArgumentException(e.InnerException.Message);
                    }

                }
            }
            else
            {


                try
                {
                    // Inner-exception messages are preferred here too, matching the error mapping
                    // of the xlong branch.
                    returnMessage = KamuSM.BESSign.SignDocumentForKEP(documentPath, pin);

                }
                catch (Exception e)
                {
                    if (e.InnerException == null)
                    {                     
                        throw new ArgumentException(e.Message);
                    }
                    else
                    {                 
                        throw new ArgumentException(e.InnerException.Message);
                    }

                }
            }

            try
            {
                WebRequest request = WebRequest.Create(documentPath.Split('/')[0] + documentPath.Split('/')[1] + "//" + documentPath.Split('/')[2] + "/ESign/PostSigned.aspx?xlong=" + xlong.ToString() + "&documentPath=" + documentPath.Split('/')[4]);
                request.ContentType = "application/x-www-form-urlencoded";
                request.Method = "POST";
                string signedb64 = System.Convert.ToBase64String(returnMessage);
                byte[] bytebase64 = GetBytes(signedb64);
                request.ContentLength = bytebase64.Length;
                LOGGER.Debug("SignDocument.GetRequestStream before");
                using (Stream requestStream = request.GetRequestStream())
                    requestStream.Write(bytebase64, 0, bytebase64.Length);
                LOGGER.Debug("SignDocument.GetRequestStream after");
                WebResponse response = request.GetResponse();
                response.Close();
            }
            catch (WebException ex)
            {
                WebResponse errResp = ex.Response;
                using (Stream respStream = errResp?.GetResponseStream() ?? Stream.Null)
                {
                    StreamReader reader = new StreamReader(respStream);
                    string text = reader.ReadToEnd();
                    var xdoc = new XmlDocument();
                    xdoc.XmlResolver = null;
                    try { xdoc.LoadXml(text); } catch (XmlException) { }
                    var node = xdoc.GetElementsByTagName("faultstring");
                    if (node != null && node.Count > 0 && !String.IsNullOrEmpty(node[0].InnerText))
                    {
                        LOGGER.Debug("SignDocument exception " + node[0].InnerText);
                        throw new ArgumentException(node[0].InnerText);

                    }
                    

                }
                LOGGER.Debug("SignDocument exception" + ex.ToString());
                throw new ArgumentException(ex.Message);

            }

            return true;

        }

        /// <summary>
        /// Prepares the certificate for signing, either through the tray or by passing the
        /// timestamp elements to ESXLongSign.InitializeCert. Nothing is posted back to a server.
        /// </summary>
        [HttpGet]
        public Boolean InitiliazeCert(string timeStamp, Boolean xlong)
        {
            if (!CheckIsLocalCall(false))
                return false;



            try
            {
                // The tray gets empty DocumentPath and Pin values because only the timestamp and
                // xlong apply to this operation.
                if (checkBIZDocsTray())
                {
                    int waitCount = 0;
                    lock (externalCallLock)
                    {
                        while (waitforexternalcall)
                        {
                            System.Threading.Thread.Sleep(100);
                            waitCount++;
                            if (waitCount == 600)//1 minute
                            {
                                waitforexternalcall = false;
                                throw new ArgumentException("BIZDOcs trayden cevap alınamadı");

                            }
                        }

                        waitforexternalcall = true;
                    }
                    externalCallParameters = new ExternalCallParameters();
                    externalCallParameters.DocumentPath = "";
                    externalCallParameters.Pin = "";
                    externalCallParameters.Xlong = xlong;
                    externalCallParameters.MethodName = "InitiliazeCert";
                    externalCallParameters.TimeStamp = timeStamp;
                    externalcallmethod = "InitiliazeCert";
                    externalargumentexception = null;
                    externalcallreturned = false;
                    waitCount = 0;
                    while (!externalcallreturned && waitCount < 121)//1 minute
                    {
                        System.Threading.Thread.Sleep(500);
                        waitCount++;
                        if (waitCount == 120)
                        {
                            waitforexternalcall = false;
                            // This timeout message differs from the signing endpoints', but the
                            // slot is still freed first.
                            throw new ArgumentException("Sertifika yüklenemedi!");
                        }
                    }

                    if (externalargumentexception == null)
                    {
                        waitforexternalcall = false;
                        externalcallmethod = null;
                        externalargumentexception = null;
                        externalcallreturned = false;
                        return externalcallresult;
                    }
                    else
                    {
                        waitforexternalcall = false;
                        externalcallmethod = null;
                        string trayError = externalargumentexception;
                        externalargumentexception = null;
                        externalcallreturned = false;
                        // A tray error surfaces here as a plain Exception rather than
                        // ArgumentException, and the surrounding catch rethrows it unchanged.
                        throw new Exception(trayError);
                    }

                }

                // In direct mode only the xlong form needs certificate setup; otherwise the call
                // succeeds with no work done.
                if (!xlong)
                {
                    return true;
                }


                // Only the '+' marker matches SignStamp's. The '&' marker here is "ees%", so text
                // encoded for SignStamp's "e*e*s" is not restored by this method.
                timeStamp = timeStamp.Replace("ees*", "+");
                timeStamp = timeStamp.Replace("ees%", "&");
                // The literal word "timestamp" separates the elements. For example,
                // "AtimestampBtimestampC" gives ["A", "B", "C"]; input without the word gives a
                // single element.
                string[] elementsList = timeStamp.Split(new[] { "timestamp" }, StringSplitOptions.None).ToArray();
                KamuSM.ESXLongSign.InitializeCert(elementsList);
            }
            catch (Exception exc)
            {
                throw exc;
            }
            return true;


        }

        /// <summary>
        /// Downloads the document from the given URL, validates its signature, and returns the
        /// report reshaped for display in HTML.
        /// </summary>
        [HttpGet]
        public string ValidateSignature(string documentPath)
        {
            if (!CheckIsLocalCall(false))
                return null;



            try
            {


                WebClient webClient = new WebClient();
                byte[] documentContent = webClient.DownloadData(documentPath);
                // Line breaks become "</br>", tabs become "&nbsp" (written without a semicolon),
                // and carriage returns are dropped. For example, "ok\r\n\tx" becomes
                // "ok</br>&nbspx".
                return KamuSM.ESXLongSign.ValidateSignature(documentContent).Replace("\n", "</br>").Replace("\t", "&nbsp").Replace("\r", "");


            }
            catch (Exception exc)
            {
                throw exc;

            }


        }

        /// <summary>
        /// Signs several documents whose paths are given in one comma-separated string, all with
        /// the same PIN.
        /// </summary>
        [HttpGet]
        public Boolean MultiDocumentSignP4(string mdocumentPathsP4, string mpinP4)
        {
            if (!CheckIsLocalCall(false))
                return false;


            Byte[] returnMessage;


            if (checkBIZDocsTray())
            {

                int waitCount = 0;
                lock (externalCallLock)
                {
                    while (waitforexternalcall)
                    {
                        System.Threading.Thread.Sleep(100);
                        waitCount++;
                        if (waitCount == 600)//1 minute
                        {
                            waitforexternalcall = false;
                            throw new ArgumentException("BIZDOcs trayden cevap alınamadı");

                        }
                    }

                    waitforexternalcall = true;
                }
                externalCallParameters = new ExternalCallParameters();
                // Commas become "+++" for the tray. For example, "a,b" is sent as "a+++b".
                externalCallParameters.DocumentPath = mdocumentPathsP4.Replace(",", "+++");
                externalCallParameters.Pin = mpinP4;
                externalCallParameters.Xlong = true;
                externalCallParameters.TimeStamp = "";
                externalCallParameters.MethodName = "MultiDocumentSignP4";
                externalcallmethod = "MultiDocumentSignP4";
                externalargumentexception = null;
                externalcallreturned = false;
                waitCount = 0;
                // Several documents need more time, so the answer wait allows 1210 checks of 500
                // ms, about ten minutes, and throws on the last check.
                while (!externalcallreturned && waitCount < 1210)//10 minutes for multi docs
                {
                    System.Threading.Thread.Sleep(500);
                    waitCount++;
                    if (waitCount == 1210)
                    {
                        waitforexternalcall = false;
                        throw new ArgumentException("SmartCard yöneticisinden cevap alınamadı!");
                    }
                }

                if (externalargumentexception == null)
                {
                    waitforexternalcall = false;
                    externalcallmethod = null;
                    externalargumentexception = null;
                    externalcallreturned = false;
                    return externalcallresult;
                }
                else
                {
                    waitforexternalcall = false;
                    externalcallmethod = null;
                    string trayError = externalargumentexception;
                    externalargumentexception = null;
                    externalcallreturned = false;
                    throw new ArgumentException(trayError);
                }
            }








            // Direct mode signs and posts the documents one at a time, in list order. The first
            // failure throws, so documents before it have already been signed and posted while the
            // rest are not attempted.
            string[] documentPaths = mdocumentPathsP4.Split(',');
            for (int i = 0; i < documentPaths.Length; ++i)
            {
                try
                {
                    // Each document is signed with the same PIN through the same single-document
                    // P4 signer used by SignDocumentP4.
                    returnMessage = KamuSM.ESXLongSign.SignDocumentP4(documentPaths[i], mpinP4);
                }
                catch (Exception e)
                {
                    if (e.InnerException == null)
                    {
                        LOGGER.Debug(e.Message);
                        throw new ArgumentException(e.Message);
                    }
                    else
                    {
                        LOGGER.Debug(e.InnerException.ToString());
                        throw new ArgumentException(e.InnerException.Message);
                    }
                }

                try
                {
                    // Each path is split on its own, so documents in one call may point to
                    // different servers.
                    WebRequest request = WebRequest.Create(documentPaths[i].Split('/')[0] + documentPaths[i].Split('/')[1] + "//" + documentPaths[i].Split('/')[2] + "/ESign/PostSigned.aspx?xlong=true&documentPath=" + documentPaths[i].Split('/')[4]);
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.Method = "POST";
                    string signedb64 = System.Convert.ToBase64String(returnMessage);
                    byte[] bytebase64 = GetBytes(signedb64);
                    request.ContentLength = bytebase64.Length;
                    LOGGER.Debug("MultiSignDocumentP4.GetRequestStream before");
                    using (Stream requestStream = request.GetRequestStream())
                        requestStream.Write(bytebase64, 0, bytebase64.Length);
                    LOGGER.Debug("MultiSignDocumentP4.GetRequestStream after");
                    WebResponse response = request.GetResponse();
                    response.Close();
                }
                catch (WebException ex)
                {
                    WebResponse errResp = ex.Response;
                    using (Stream respStream = errResp?.GetResponseStream() ?? Stream.Null)
                    {
                        StreamReader reader = new StreamReader(respStream);
                        string text = reader.ReadToEnd();
                        var xdoc = new XmlDocument();
                        xdoc.XmlResolver = null;
                        try { xdoc.LoadXml(text); } catch (XmlException) { }
                        var node = xdoc.GetElementsByTagName("faultstring");
                        if (node != null && node.Count > 0 && !String.IsNullOrEmpty(node[0].InnerText))
                        {
                            LOGGER.Debug("MultSignDocumentP4 exception " + node[0].InnerText);
                            throw new ArgumentException(node[0].InnerText);

                        }
                        
                    }
                    LOGGER.Debug("MultiSignDocumentP4 exception" + ex.ToString());
                    throw new ArgumentException(ex.Message);

                }



            }

            return true;


        }

        /// <summary>
        /// Multi-document form of SignDocument. mxlong selects the signer for every document, and
        /// its string form goes into each post's query.
        /// </summary>
        [HttpGet]
        public Boolean MultiDocumentSign(string mdocumentPaths, string mpin, Boolean mxlong)
        {
            if (!CheckIsLocalCall(false))
                return false;



            Byte[] returnMessage;


            if (checkBIZDocsTray())
            {

                int waitCount = 0;
                lock (externalCallLock)
                {
                    while (waitforexternalcall)
                    {
                        System.Threading.Thread.Sleep(100);
                        waitCount++;
                        if (waitCount == 600)//1 minute
                        {
                            waitforexternalcall = false;
                            throw new ArgumentException("BIZDOcs trayden cevap alınamadı");

                        }
                    }

                    waitforexternalcall = true;
                }
                externalCallParameters = new ExternalCallParameters();
                // Paths are joined with "+++" for the tray, as in MultiDocumentSignP4, and the
                // caller's mxlong is passed along.
                externalCallParameters.DocumentPath = mdocumentPaths.Replace(",", "+++"); ;
                externalCallParameters.Pin = mpin;
                externalCallParameters.Xlong = mxlong;
                externalCallParameters.TimeStamp = "";
                externalCallParameters.MethodName = "MultiDocumentSign";
                externalcallmethod = "MultiDocumentSign";
                externalargumentexception = null;
                externalcallreturned = false;
                waitCount = 0;
                // Uses the same ten-minute answer wait as MultiDocumentSignP4.
                while (!externalcallreturned && waitCount < 1210)//10 minutes
                {
                    System.Threading.Thread.Sleep(500);
                    waitCount++;
                    if (waitCount == 1210)
                    {
                        waitforexternalcall = false;
                        throw new ArgumentException("SmartCard yöneticisinden cevap alınamadı!");
                    }
                }

                if (externalargumentexception == null)
                {
                    waitforexternalcall = false;
                    externalcallmethod = null;
                    externalargumentexception = null;
                    externalcallreturned = false;
                    return externalcallresult;
                }
                else
                {
                    waitforexternalcall = false;
                    externalcallmethod = null;
                    string trayError = externalargumentexception;
                    externalargumentexception = null;
                    externalcallreturned = false;
                    throw new ArgumentException(trayError);
                }
            }





            string[] documentPaths = mdocumentPaths.Split(',');
            for (int i = 0; i < documentPaths.Length; ++i)
            {
                // This mirrors SignDocument's choice of signer, except that the non-xlong branch
                // calls BESSign.SignDocument rather than SignDocumentForKEP.
                if (mxlong)
                {
                    try
                    {
                        returnMessage = KamuSM.ESXLongSign.SignDocument(documentPaths[i], mpin);

                    }
                    catch (Exception e)
                    {
                        if (e.InnerException == null)
                        {
                            LOGGER.Debug(e.Message);
                            throw new ArgumentException(e.Message);
                        }
                        else
                        {
                            LOGGER.Debug(e.InnerException.ToString());
                            throw new ArgumentException(e.InnerException.Message);
                        }

                    }
                }
                else
                {
                    try
                    {
                        returnMessage = KamuSM.BESSign.SignDocument(documentPaths[i], mpin);
                    }
                    catch (Exception e)
                    {
                        if (e.InnerException == null)
                        {
                            throw new ArgumentException(e.Message);
                        }
                        else
                        {
                            throw new ArgumentException(e.InnerException.Message);
                        }
                    }


                }

                try
                {
                    // The query carries "True" or "False" from mxlong.ToString(), as in
                    // SignDocument.
                    WebRequest request = WebRequest.Create(documentPaths[i].Split('/')[0] + documentPaths[i].Split('/')[1] + "//" + documentPaths[i].Split('/')[2] + "/ESign/PostSigned.aspx?xlong=" + mxlong.ToString() + "&documentPath=" + documentPaths[i].Split('/')[4]);
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.Method = "POST";
                    string signedb64 = System.Convert.ToBase64String(returnMessage);
                    byte[] bytebase64 = GetBytes(signedb64);
                    request.ContentLength = bytebase64.Length;
                    LOGGER.Debug("SignDocument.GetRequestStream before");
                    using (Stream requestStream = request.GetRequestStream())
                        requestStream.Write(bytebase64, 0, bytebase64.Length);
                    LOGGER.Debug("SignDocument.GetRequestStream after");
                    WebResponse response = request.GetResponse();
                    response.Close();
                }
                catch (WebException ex)
                {
                    WebResponse errResp = ex.Response;
                    using (Stream respStream = errResp?.GetResponseStream() ?? Stream.Null)
                    {
                        StreamReader reader = new StreamReader(respStream);
                        string text = reader.ReadToEnd();
                        var xdoc = new XmlDocument();
                        xdoc.XmlResolver = null;
                        try { xdoc.LoadXml(text); } catch (XmlException) { }
                        var node = xdoc.GetElementsByTagName("faultstring");
                        if (node != null && node.Count > 0 && !String.IsNullOrEmpty(node[0].InnerText))
                        {
                            LOGGER.Debug("MultiDocumentSign exception " + node[0].InnerText);
                            throw new ArgumentException(node[0].InnerText);

                        }
                        

                    }
                    LOGGER.Debug("MultiDocumentSign exception" + ex.ToString());
                    throw new ArgumentException(ex.Message);

                }

            }

            return true;


        }

        /// <summary>
        /// Produces a BES signature through BESSign.testSigningTimeAttrSign for a single document
        /// path, despite the parameter's plural name.
        /// </summary>
        [HttpGet]
        public Boolean BESSinger(string besdocumentPaths, string bespin)
        {
            if (!CheckIsLocalCall(false))
                return false;


            Byte[] returnMessage;
            if (checkBIZDocsTray())
            {

                int waitCount = 0;
                lock (externalCallLock)
                {
                    while (waitforexternalcall)
                    {
                        System.Threading.Thread.Sleep(100);
                        waitCount++;
                        if (waitCount == 600)//1 minute
                        {
                            waitforexternalcall = false;
                            throw new ArgumentException("BIZDOcs trayden cevap alınamadı");

                        }
                    }

                    waitforexternalcall = true;
                }
                externalCallParameters = new ExternalCallParameters();
                externalCallParameters.DocumentPath = besdocumentPaths;
                externalCallParameters.Pin = bespin;
                // The tray is always told Xlong is false for this operation.
                externalCallParameters.Xlong = false;
                externalCallParameters.MethodName = "BESSinger";
                externalcallmethod = "BESSinger";
                externalargumentexception = null;
                externalcallreturned = false;
                waitCount = 0;
                while (!externalcallreturned && waitCount < 121)//1 minute
                {
                    System.Threading.Thread.Sleep(500);
                    waitCount++;
                    if (waitCount == 120)
                    {
                        waitforexternalcall = false;
                        throw new ArgumentException("SmartCard yöneticisinden cevap alınamadı!");
                    }
                }

                if (externalargumentexception == null)
                {
                    waitforexternalcall = false;
                    externalcallmethod = null;
                    externalargumentexception = null;
                    externalcallreturned = false;
                    return externalcallresult;
                }
                else
                {
                    waitforexternalcall = false;
                    externalcallmethod = null;
                    string trayError = externalargumentexception;
                    externalargumentexception = null;
                    externalcallreturned = false;
                    throw new ArgumentException(trayError);
                }
            }





            // Any path containing "test" as a substring passes false to the signer. For example,
            // ".../testdoc" and ".../mytest" both do, while ".../doc1" passes true.
            Boolean sigSecond = true;
            if (besdocumentPaths.Contains("test"))
                sigSecond = false;
            try
            {
                returnMessage = KamuSM.BESSign.testSigningTimeAttrSign(besdocumentPaths, bespin, sigSecond);

            }
            catch (Exception e)
            {
                if (e.InnerException == null)
                {
                    throw new ArgumentException(e.Message);
                }
                else
                {
                    throw new ArgumentException(e.InnerException.Message);
                }

            }


            try
            {
                // The post uses the fixed query xlong=true, unlike SignDocument, which reports the
                // caller's choice.
                WebRequest request = WebRequest.Create(besdocumentPaths.Split('/')[0] + besdocumentPaths.Split('/')[1] + "//" + besdocumentPaths.Split('/')[2] + "/ESign/PostSigned.aspx?xlong=true&documentPath=" + besdocumentPaths.Split('/')[4]);
                request.ContentType = "application/x-www-form-urlencoded";
                request.Method = "POST";
                string signedb64 = System.Convert.ToBase64String(returnMessage);
                byte[] bytebase64 = GetBytes(signedb64);
                request.ContentLength = bytebase64.Length;
                LOGGER.Debug("SignDocument.GetRequestStream before");
                using (Stream requestStream = request.GetRequestStream())
                    requestStream.Write(bytebase64, 0, bytebase64.Length);
                LOGGER.Debug("SignDocument.GetRequestStream after");
                WebResponse response = request.GetResponse();
                response.Close();
            }
            catch (WebException ex)
            {
                WebResponse errResp = ex.Response;
                using (Stream respStream = errResp?.GetResponseStream() ?? Stream.Null)
                {
                    StreamReader reader = new StreamReader(respStream);
                    string text = reader.ReadToEnd();
                    var xdoc = new XmlDocument();
                    xdoc.XmlResolver = null;
                    try { xdoc.LoadXml(text); } catch (XmlException) { }
                    var node = xdoc.GetElementsByTagName("faultstring");
                    if (node != null && node.Count > 0 && !String.IsNullOrEmpty(node[0].InnerText))
                    {
                        LOGGER.Debug("SignDocument exception " + node[0].InnerText);
                        throw new ArgumentException(node[0].InnerText);

                    }
                    
                }
                LOGGER.Debug("SignDocument exception" + ex.ToString());
                throw new ArgumentException(ex.Message);

            }

            // As in the other direct-mode endpoints, true is returned only after the signer and
            // the POST both succeed.
            return true;

        }


    }
}
