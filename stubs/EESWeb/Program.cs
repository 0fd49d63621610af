// Stand-in for the document web application that SignerController talks to (a server that cannot
// be had here). Usage: EESWeb.exe <port> <folder>. It listens on localhost only:
//   GET  /ESign/<name>                                  serves <folder>/<name>
//   POST /ESign/PostSigned.aspx?xlong=..&documentPath=<name>
//        takes the body as the controller writes it (the UTF-16 bytes of base64 text) and stores
//        the signature as <folder>/<name>.p7s, where a GET can fetch it again. A document that the
//        folder does not hold answers HTTP 500 with a SOAP fault whose faultstring says so.
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;

namespace EESWeb
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string folder = Path.GetFullPath(args[1]);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("EESWeb serving " + folder + " on port " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                // One request a connection: a kept-alive connection left the controller's next
                // POST waiting forever under Mono.
                context.Response.KeepAlive = false;
                try
                {
                    Answer(context, folder);
                }
                catch (Exception e)
                {
                    Reply(context.Response, 500, "text/xml", Fault(e.Message));
                }
            }
        }

        private static void Answer(HttpListenerContext context, string folder)
        {
            string path = context.Request.Url.AbsolutePath;
            if (!path.StartsWith("/ESign/"))
            {
                Reply(context.Response, 404, "text/plain", "not found");
                return;
            }
            if (context.Request.HttpMethod == "POST" && path == "/ESign/PostSigned.aspx")
            {
                string name = Path.GetFileName(context.Request.QueryString["documentPath"] ?? "");
                if (name == "" || !File.Exists(Path.Combine(folder, name)))
                    throw new FileNotFoundException("Document " + name + " was not found");
                string base64;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.Unicode))
                    base64 = reader.ReadToEnd();
                File.WriteAllBytes(Path.Combine(folder, name + ".p7s"), Convert.FromBase64String(base64));
                Reply(context.Response, 200, "text/plain", "OK");
                return;
            }
            string file = Path.Combine(folder, Path.GetFileName(path));
            if (context.Request.HttpMethod != "GET" || !File.Exists(file))
            {
                Reply(context.Response, 404, "text/plain", "not found");
                return;
            }
            byte[] content = File.ReadAllBytes(file);
            context.Response.ContentType = "application/octet-stream";
            context.Response.ContentLength64 = content.Length;
            context.Response.OutputStream.Write(content, 0, content.Length);
            context.Response.Close();
        }

        private static string Fault(string message)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soap:Body><soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(message) +
                "</faultstring></soap:Fault></soap:Body></soap:Envelope>";
        }

        private static void Reply(HttpListenerResponse response, int status, string contentType, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
