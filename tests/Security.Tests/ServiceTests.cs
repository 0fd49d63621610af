/*
 * Drives the running service from ServiceFixture over HTTP GET queries to the Signer address and
 * checks its answers, its CORS headers, its caller checks, the signatures EESWeb stores as .p7s
 * files beside the documents, and the tray hand-off. One fixture instance is shared by every test
 * of the class, so each test cleans up what it changes: stored signatures are deleted once read,
 * and configuration values and the controller's static cache are put back in finally blocks. The
 * plug-in is never referenced, so its controller type, methods and fields are reached by
 * reflection through service.Plugin. StopLast makes the test that stops the service run after all
 * the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography.Pkcs;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

/// <summary>Runs in name order, but the test that stops the service comes last.</summary>
public class StopLast : ITestCaseOrderer
{
    /// <summary>
    /// False sorts before true, so only the stop test lands in the second group; ThenBy keeps name
    /// order inside each group.
    /// </summary>
    public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
    {
        return testCases.OrderBy(t => t.TestMethod.Method.Name == nameof(ServiceTests.ProjectProgramsRunWhileTheServiceRuns))
            .ThenBy(t => t.TestMethod.Method.Name);
    }
}

/// <summary>
/// The orderer is named by type and assembly name, and the attribute is how xunit finds and uses
/// it.
/// </summary>
[TestCaseOrderer("StopLast", "Security.Tests")]
public class ServiceTests : IClassFixture<ServiceFixture>
{
    private readonly ServiceFixture service;

    public ServiceTests(ServiceFixture service_)
    {
        service = service_;
    }

    private string Ok(string query)
    {
        Tuple<int, string, HttpResponseMessage> answer = service.Get(query);
        // The answer body is the assertion's message, so a failure shows the service's own error
        // text.
        Assert.True(answer.Item1 == 200, answer.Item2);
        return answer.Item2;
    }

    private string Refused(string query)
    {
        Tuple<int, string, HttpResponseMessage> answer = service.Get(query);
        // Failed calls come back as status 500, with the error text in the body for the caller to
        // check.
        Assert.Equal(500, answer.Item1);
        return answer.Item2;
    }

    /// <summary>The signature EESWeb stored for a document, checked and taken away.</summary>
    private SignedCms Signature(string name)
    {
        SignedCms cms = new SignedCms();
        // A missing file throws here, so a call that reported success but posted nothing back
        // fails the test.
        cms.Decode(File.ReadAllBytes(Path.Combine(service.Documents, name + ".p7s")));
        // With true only the signature value is verified, not the signer's certificate chain.
        cms.CheckSignature(true);
        // Deleting the file makes the next check in the same test see only a newly posted
        // signature.
        File.Delete(Path.Combine(service.Documents, name + ".p7s"));
        return cms;
    }

    private byte[] Signed(string name)
    {
        return Signature(name).ContentInfo.Content;
    }

    private byte[] Document(string name)
    {
        return File.ReadAllBytes(Path.Combine(service.Documents, name));
    }

    [Fact]
    public void PluginFromTheControllerFolderAnswers()
    {
        Assert.Equal("true", Ok("?cilCall=true"));
        // The location shows the loaded assembly is the copy in the controller folder.
        Assert.Contains(@"C:\EESSigner\ControllerAssemblies", service.Plugin.Location);
    }

    [Fact]
    public void ResponsesCarryTheCorsHeaders()
    {
        foreach (HttpResponseMessage response in new[] { FromPage(ServiceFixture.Signer + "?cilCall=true", "http://localhost:18085"),
            FromPage("http://127.0.0.1:19090/ees/Signer?gccShort=true", "http://localhost:18085") })
        {
            Assert.Equal("http://localhost:18085", response.Headers.GetValues("Access-Control-Allow-Origin").Single());
            Assert.Equal("POST, GET, OPTIONS, DELETE, PUT", response.Headers.GetValues("Access-Control-Allow-Methods").Single());
            // 3628800 seconds is 42 days.
            Assert.Equal("3628800", response.Headers.GetValues("Access-Control-Max-Age").Single());
            Assert.Contains("client-security-token", response.Headers.GetValues("Access-Control-Allow-Headers").Single());
        }
        // A page of an origin that AllowedOrigins does not list may not read the answer.
        Assert.False(FromPage(ServiceFixture.Signer + "?cilCall=true", "http://pages.example").Headers.Contains("Access-Control-Allow-Origin"));
    }

    private HttpResponseMessage FromPage(string address, string origin)
    {
        HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, address);
        // The Origin header is what a browser page would send; the answer's Allow-Origin is
        // checked against it.
        request.Headers.Add("Origin", origin);
        return service.Client.SendAsync(request).Result;
    }

    [Fact]
    public void ProjectProgramsRunWhileTheServiceRuns()
    {
        string pidFile = Path.Combine(service.Projects, "TestRun/pid");
        // Waits up to 100 × 100 ms = 10 s for the started program to write its PID.
        for (int i = 0; i < 100 && !File.Exists(pidFile); i++)
            Thread.Sleep(100);
        int pid = int.Parse(File.ReadAllText(pidFile).Trim());
        Assert.True(Directory.Exists("/proc/" + pid));
        // The TestSetup program must not have been started.
        Assert.False(File.Exists(Path.Combine(service.Projects, "TestSetup/pid")));

        // OnStop is called directly; Stopped keeps the fixture's Dispose from stopping the service
        // a second time.
        service.Call("OnStop");
        service.Stopped = true;
        // Gives the program up to 50 × 100 ms = 5 s to exit.
        for (int i = 0; i < 50 && Directory.Exists("/proc/" + pid); i++)
            Thread.Sleep(100);
        Assert.False(Directory.Exists("/proc/" + pid));
        Assert.ThrowsAny<Exception>(() =>
        {
            // Requests are retried up to 50 times; the assertion passes once any of them throws,
            // and fails if all 50 still succeed.
            for (int i = 0; i < 50; i++, Thread.Sleep(100))
                new HttpClient().GetAsync(ServiceFixture.Signer + "?cilCall=true").Wait();
        });
    }

    [Fact]
    public void OnlyLocalOrAllowedCallersAreServed()
    {
        // A call through localhost is served even though no AllowedIPS setting exists.
        Assert.Contains("Request is OK AllowedIPS NOT exist", Ok("?testPrm=x"));
        // The log's current length is kept so only lines written by the next call are searched.
        int logged = Log().Length;
        Tuple<int, string, HttpResponseMessage> remote = service.Get("?cilCall=true", "http://127.0.0.1:19090/ees/Signer");
        Assert.Equal(500, remote.Item1);
        Assert.Contains("Sadece", remote.Item2);
        Assert.Contains("AllowedRemoteIPs  NOT exist . Request is DENIED", Log().Substring(logged));

        // Mono's self-host gives no remote endpoint, so these calls get a request carrying one.
        // A caller from another machine that names the service localhost is not local.
        Refuse(() => CheckFrom("203.0.113.5", "localhost"));
        // The value is changed in memory only; the finally block sets it back to empty for the
        // other tests.
        ServiceFixture.SetSetting("AllowedRemoteIPs", "127.0.0.21;127.0.0.3");
        try
        {
            Assert.True(CheckFrom("127.0.0.3"));
            // Only a whole entry of the list allows, not a part of one.
            Refuse(() => CheckFrom("127.0.0.2"));
        }
        finally
        {
            ServiceFixture.SetSetting("AllowedRemoteIPs", "");
        }
    }

    /// <summary>The plug-in's log4net file, which the service's config puts in its own folder.</summary>
    private static string Log()
    {
        // Sharing for read and write lets the file be opened while a writer still has it open.
        using (StreamReader log = new StreamReader(new FileStream("EESServiceHost.log", FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            return log.ReadToEnd();
    }

    private static void Refuse(Func<bool> check)
    {
        // Invoke wraps what the method throws in TargetInvocationException; the inner
        // ArgumentException is the refusal.
        Exception refused = Assert.Throws<TargetInvocationException>(() => check());
        Assert.IsType<ArgumentException>(refused.InnerException);
    }

    private bool CheckFrom(string address, string host = "signer.example")
    {
        // The controller type is fetched from the loaded plug-in assembly and built by reflection.
        Type type = service.Plugin.GetType("KamuSMController.SignerController");
        ApiController controller = (ApiController)Activator.CreateInstance(type);
        controller.Request = new HttpRequestMessage(HttpMethod.Get, "http://" + host + "/ees/Signer?cilCall=true");
        // The endpoint property sets the caller's address, with port 5000, on the request the
        // controller reads.
        controller.Request.Properties[RemoteEndpointMessageProperty.Name] = new RemoteEndpointMessageProperty(address, 5000);
        return (bool)type.GetMethod("CheckIsLocalCall").Invoke(controller, new object[] { true });
    }

    [Fact]
    public void InitialisedCertificateIsDescribed()
    {
        // The timeStamp call reads the card's certificate, which the two gcc queries then
        // describe.
        Assert.Equal("true", Ok("?timeStamp=http://tsa.exampleees*1timestamp2&xlong=true"));
        // The answer is JSON, so the certificate's simple name arrives in quotes.
        Assert.Equal("\"Test Signer\"", Ok("?gccShort=true"));
        Assert.Contains("CN=Test Signer", Ok("?gccFull=true"));
    }

    [Fact]
    public void SignedDocumentIsPostedBack()
    {
        string doc = ServiceFixture.Web + "doc1.txt";
        // The plain, xlong, P4 and stamp forms each must post back a signature whose content
        // equals the document.
        foreach (string query in new[] { "?documentPath=" + doc + "&pin=1234&xlong=true", "?documentPath=" + doc + "&pin=1234&xlong=false",
            "?documentPathP4=" + doc + "&pinP4=1234", "?tsElementsDescripted=aees*b&sdocumentPath=" + doc + "&spin=1234" })
        {
            Assert.Equal("true", Ok(query));
            Assert.Equal(Document("doc1.txt"), Signed("doc1.txt"));
        }
        // This query answers true though its path is no URL and its PIN is not the card's.
        Assert.Equal("true", Ok("?documentPathP4=testisalive&pinP4=0"));
    }

    [Fact]
    public void SigningErrorsReachTheCaller()
    {
        // The card's refusal of the PIN reaches the caller as the error text.
        Assert.Contains("Wrong PIN", Refused("?documentPath=" + ServiceFixture.Web + "doc1.txt&pin=0000&xlong=false"));
        // The document downloads, but PostSigned.aspx does not hold "other": its SOAP fault is the error.
        Assert.Contains("Document other was not found", Refused("?documentPathP4=" + ServiceFixture.Web + "other/doc1.txt&pinP4=1234"));
        // The 404 of the document download reaches the caller.
        Assert.Contains("404", Refused("?documentPath=" + ServiceFixture.Web + "missing.txt&pin=1234&xlong=true"));
    }

    [Fact]
    public void EveryDocumentOfTheListIsSigned()
    {
        // Document URLs are listed in one parameter, separated by a comma.
        string docs = ServiceFixture.Web + "doc1.txt," + ServiceFixture.Web + "doc2.txt";
        foreach (string query in new[] { "?mdocumentPaths=" + docs + "&mpin=1234&mxlong=false", "?mdocumentPaths=" + docs + "&mpin=1234&mxlong=true",
            "?mdocumentPathsP4=" + docs + "&mpinP4=1234" })
        {
            // Each document of the list must get its own signature.
            Assert.Equal("true", Ok(query));
            Assert.Equal(Document("doc1.txt"), Signed("doc1.txt"));
            Assert.Equal(Document("doc2.txt"), Signed("doc2.txt"));
        }
    }

    [Fact]
    public void DocumentIsSignedWithItsSigningTime()
    {
        Assert.Equal("true", Ok("?besdocumentPaths=" + ServiceFixture.Web + "test.txt&bespin=1234"));
        SignedCms cms = Signature("test.txt");
        Assert.Equal(Document("test.txt"), cms.ContentInfo.Content);
        // Single fails if the signer carries no signing-time attribute or more than one.
        Pkcs9SigningTime time = cms.SignerInfos[0].SignedAttributes.Cast<System.Security.Cryptography.CryptographicAttributeObject>()
            .SelectMany(a => a.Values.Cast<System.Security.Cryptography.AsnEncodedData>()).OfType<Pkcs9SigningTime>().Single();
        // A "test" document path asks for a signing time without seconds.
        Assert.Equal(0, time.SigningTime.Second);
    }

    [Fact]
    public void ValidationReportsTheSigner()
    {
        // The document is signed first so a .p7s file exists for the validation below.
        Assert.Equal("true", Ok("?documentPath=" + ServiceFixture.Web + "doc2.txt&pin=1234&xlong=true"));
        string report = Ok("?documentPath=" + ServiceFixture.Web + "doc2.txt.p7s");
        // The report's line breaks arrive as </br> and its tab as &nbsp inside a JSON string.
        Assert.StartsWith("\"Signature is valid</br>Signer:</br>&nbsp", report);
        Assert.Contains("CN=Test Signer", report);
        // The unsigned document fails to decode as CMS, so the report starts with NOT valid.
        Assert.StartsWith("\"Signature is NOT valid</br>&nbsp", Ok("?documentPath=" + ServiceFixture.Web + "doc2.txt"));
    }

    [Fact]
    public void TrayProgramAnswersForTheService()
    {
        // Setting the cached field to null makes the controller read BIZDocsTray again on its next
        // call; the finally block does the same after restoring the setting.
        FieldInfo cache = service.Plugin.GetType("KamuSMController.SignerController").GetField("isbizdocsthinclienttrayexist", BindingFlags.Static | BindingFlags.NonPublic);
        ServiceFixture.SetSetting("BIZDocsTray", "true");
        cache.SetValue(null, null);
        try
        {
            Assert.Equal("true", Tray("SignDocument", "&result=true&eError=").Item2);
            // With the tray program answering, the service itself posts no signature.
            Assert.False(File.Exists(Path.Combine(service.Documents, "doc1.txt.p7s")));
            Tuple<int, string, HttpResponseMessage> failed = Tray("SignDocument", "&result=false&eError=Kart bulunamadi");
            Assert.Equal(500, failed.Item1);
            // The error text from the tray's answer reaches the caller with status 500.
            Assert.Contains("Kart bulunamadi", failed.Item2);
        }
        finally
        {
            ServiceFixture.SetSetting("BIZDocsTray", "false");
            cache.SetValue(null, null);
        }
    }

    /// <summary>Plays the tray program: waits for the service's call, then answers it.</summary>
    private Tuple<int, string, HttpResponseMessage> Tray(string method, string answer)
    {
        // The signing call blocks until the tray answers, so it runs on its own task.
        Task<Tuple<int, string, HttpResponseMessage>> call = Task.Run(() => service.Get("?documentPath=" + ServiceFixture.Web + "doc1.txt&pin=1234&xlong=true"));
        string waiting = "";
        // Polls the bare query up to 100 × 200 ms = 20 s until the waiting call lists the method.
        for (int i = 0; i < 100 && !waiting.Contains("\"MethodName\":\"" + method + "\""); i++)
        {
            Thread.Sleep(200);
            waiting = Ok("?");
        }
        Assert.Contains("doc1.txt", waiting);
        // Answering with externalMethod releases the waiting call, whose result is returned.
        Ok("?externalMethod=" + method + answer);
        return call.Result;
    }
}
