// Stand-in for the game's web hosts, bound to 127.0.0.1: GET serves FOLDER's files as they are (the quiz manifest and
// bundle); a POST to a path ending in /formResponse (a Google Forms response) stores its form fields as one line in
// FOLDER/responses.txt, prints them and answers 200.
// Usage: dotnet run --project stubs/WebServer -- PORT FOLDER
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public static class WebServer
{
    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args[1]);
        Console.WriteLine("Serving " + args[1] + " on http://127.0.0.1:" + args[0] + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port, string folder)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                Answer(context, folder);
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context, string folder)
    {
        HttpListenerRequest request = context.Request;
        HttpListenerResponse response = context.Response;
        byte[] body = new byte[0];
        string file = Path.Combine(folder, request.Url.AbsolutePath.TrimStart('/'));
        if (request.HttpMethod == "POST" && request.Url.AbsolutePath.EndsWith("/formResponse"))
        {
            string form = new StreamReader(request.InputStream).ReadToEnd();
            string line = string.Join("\t", form.Split('&').Select(WebUtility.UrlDecode));
            lock (folder) File.AppendAllText(Path.Combine(folder, "responses.txt"), line + "\n");
            Console.WriteLine("Form response: " + line);
        }
        else if (request.HttpMethod == "GET" && File.Exists(file))
        {
            body = File.ReadAllBytes(file);
        }
        else
        {
            response.StatusCode = 404;
            body = Encoding.UTF8.GetBytes("Not found");
        }
        Console.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + " " + response.StatusCode);
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }
}
