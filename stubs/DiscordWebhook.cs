// Stand-in for Discord's webhook server: answers form posts as Discord does.
using System;
using System.IO;
using System.Net;
using System.Web;

// Answers each form post with 400 or 204, printing accepted messages.
var listener = new HttpListener();
listener.Prefixes.Add("http://localhost:5000/");
listener.Start();
while (true)
{
    var context = listener.GetContext();
    var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
    var name = form["username"];
    var refused = string.IsNullOrEmpty(form["content"]) || name == "";
    if (!refused) Console.WriteLine($"{name ?? "Webhook"}: {form["content"]} {form["avatar_url"]}");
    context.Response.StatusCode = refused ? 400 : 204;
    context.Response.Close();
}
