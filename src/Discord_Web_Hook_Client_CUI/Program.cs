/*
 * Asks on the console for a webhook address, a message and an optional name and icon address, then
 * posts them once as a form. It prints a confirmation only after the post succeeds; a failed
 * request throws and ends the program.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Discord_Web_Hook_Client_CUI
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Welcome To Discord Web Hook Client \nTest build 20221113-1");
            Console.Write("webhook url:");
            string webhookUrl = Console.ReadLine(); 
            Console.WriteLine();
            Console.Write("メッセージ:");
            string message = Console.ReadLine();
            Console.WriteLine();
            Console.Write("(変えない場合は空欄)名前:");
            string userName = Console.ReadLine();
            Console.WriteLine();
            Console.Write("(変えない場合は空欄)アイコンurl:");
            string userIcon = Console.ReadLine();
            HttpClient client = new HttpClient();
            // Blank name or icon answers are left out, so the webhook keeps its own.
            var parameters = new Dictionary<string, string>{ { "content", message }, { "username", userName }, { "avatar_url", userIcon} };
            if (string.IsNullOrEmpty(userName)) parameters.Remove("username");
            if (string.IsNullOrEmpty(userIcon)) parameters.Remove("avatar_url");
            // Form encoding sends each remaining field as key=value, so a message alone goes out
            // as just the content field.
            var encodedContent = new FormUrlEncodedContent(parameters);
            // Blocks until the post completes; an invalid address or an error status throws here.
            var response = client.PostAsync(webhookUrl, encodedContent).GetAwaiter().GetResult();
            // Only a success status lets the run reach the confirmation below; any other status
            // throws HttpRequestException.
            response.EnsureSuccessStatusCode();
            Console.WriteLine("\n送信しました");
        }
    }
}
