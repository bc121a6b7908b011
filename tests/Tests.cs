/*
 * These tests run the client program in-process by loading its assembly and invoking its entry
 * point, with console input scripted and console output captured. A one-shot local HttpListener
 * records the posted form body and replies with a status chosen by the test. Https.Post is also
 * checked directly for returning the response body.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using WebHook;
using Xunit;

namespace Tests
{
    public class Tests
    {
        const string Url = "http://localhost:5001/";
        /// <summary>
        /// xUnit builds a new Tests instance for each test, so this capture starts empty every
        /// time.
        /// </summary>
        StringWriter output = new StringWriter();

        // Answers one post with the status and "ok"; returns the form.
        static string Serve(int status, Action send)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            var server = Task.Run(() =>
            {
                var context = listener.GetContext();
                var form = new StreamReader(context.Request.InputStream).ReadToEnd();
                context.Response.StatusCode = status;
                context.Response.Close(Encoding.UTF8.GetBytes("ok"), false);
                return form;
            });
            // The listener is closed even if send throws, freeing the port for the next test.
            try { send(); return server.GetAwaiter().GetResult(); }
            finally { listener.Close(); }
        }

        string Run(int status, string name, string icon)
        {
            // The client reads, in order, the URL, the content "hi", the name and the icon; with
            // empty answers only content is posted.
            Console.SetIn(new StringReader($"{Url}\nhi\n{name}\n{icon}\n"));
            Console.SetOut(output);
            // Exceptions from the entry point reach the caller wrapped in
            // TargetInvocationException.
            return Serve(status, () => Assembly.Load("Discord_Web_Hook_Client_CUI").EntryPoint.Invoke(null, new object[] { null }));
        }

        [Theory]
        [InlineData("Bot", "i.png", "content=hi&username=Bot&avatar_url=i.png")]
        [InlineData("", "", "content=hi")]
        public void ClientPostsForm(string name, string icon, string form)
        {
            Assert.Equal(form, Run(200, name, icon));
            Assert.Contains("送信しました", output.ToString());
        }

        [Fact]
        public void ClientFailsOnErrorStatus()
        {
            Assert.Throws<TargetInvocationException>(() => Run(400, "", ""));
            Assert.DoesNotContain("送信しました", output.ToString());
        }

        [Fact]
        public void PostReturnsBody()
        {
            byte[] body = null;
            // Form encoding turns the space in "a b" into "+".
            Assert.Equal("content=a+b", Serve(200, () => body = Https.Post(Url, new NameValueCollection { { "content", "a b" } })));
            Assert.Equal("ok", Encoding.UTF8.GetString(body));
        }
    }
}
