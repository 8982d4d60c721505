// Stand-in for the app's REST backend, which can't be had here. Serves login, logout, getNavigation,
// getLayoutInfo and privacy under the base path of Constants.baseURL, with the users, menus, layout rules
// and privacy text of data.json; login tokens are random and held in memory.
// Start: dotnet run --project stubs/ApiServer -- http://127.0.0.1:5080 [data file]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ApiServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly JObject data;
    readonly Dictionary<string, JObject> sessions = new Dictionary<string, JObject>();

    public ApiServer(string origin, string dataFile)
    {
        data = JObject.Parse(File.ReadAllText(dataFile));
        listener.Prefixes.Add(origin.TrimEnd('/') + "/");
        listener.Start();
        Task.Run(Serve);
    }

    public static void Main(string[] args)
    {
        using (new ApiServer(args[0], args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.json")))
        {
            Console.WriteLine("ApiServer listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            using (var response = context.Response)
            {
                var answer = Answer(context.Request);
                Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " -> " + (answer == null ? "404" : answer.Value<string>("state")));
                response.StatusCode = answer == null ? 404 : 200;
                response.ContentType = "application/json; charset=utf-8";
                var body = Encoding.UTF8.GetBytes(answer == null ? "{}" : answer.ToString(Formatting.None));
                await response.OutputStream.WriteAsync(body, 0, body.Length);
            }
        }
    }

    JObject Answer(HttpListenerRequest request)
    {
        var basePath = data.Value<string>("basePath");
        if (!request.Url.AbsolutePath.StartsWith(basePath))
            return null;
        var endpoint = request.Url.AbsolutePath.Substring(basePath.Length);
        var token = request.Headers["XD-LOGIN-TOKEN"] ?? "";
        lock (sessions)
        {
            var user = sessions.TryGetValue(token, out var u) ? u : null;
            switch (request.HttpMethod + " " + endpoint)
            {
                case "POST login":
                    return Login(JObject.Parse(new StreamReader(request.InputStream).ReadToEnd()));
                case "POST logout":
                    return sessions.Remove(token) ? Success() : Failure("Sie sind nicht angemeldet.");
                case "GET getNavigation":
                    return Success("data", data["menus"][user == null ? "loggedOut" : "loggedIn"]);
                case "GET getLayoutInfo":
                    return Success("data", data["layouts"]);
                case "GET privacy":
                    return Success("privacy", data["privacy"]);
                default:
                    return null;
            }
        }
    }

    JObject Login(JObject credentials)
    {
        var name = credentials.Value<string>("username") ?? "";
        var password = credentials.Value<string>("password") ?? "";
        if (name == "" || password == "")
            return Failure("Bitte geben Sie Benutzername und Passwort ein.");
        var user = data["users"].Cast<JObject>().FirstOrDefault(u => u.Value<string>("name") == name);
        if (user == null)
            return Failure("Der Benutzer " + name + " ist nicht bekannt.");
        if (user.Value<string>("password") != password)
            return Failure("Das Passwort ist nicht korrekt.");
        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        sessions[token] = user;
        var profile = new JObject(user.Properties().Where(p => p.Name != "name" && p.Name != "password"));
        return Success("data", new JObject { ["user"] = profile, ["logintoken"] = token });
    }

    static JObject Success(string key = null, JToken value = null)
    {
        var answer = new JObject { ["state"] = "success" };
        if (key != null)
            answer[key] = value;
        return answer;
    }

    static JObject Failure(string error) => new JObject { ["state"] = "error", ["error"] = error };

    public void Dispose() => listener.Close();
}
