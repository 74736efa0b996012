using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EvlaVik.MAPI;
using EvlaVik.MAPI.Mail;
using Newtonsoft.Json.Linq;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EvlaVik.Tests
{
    /// <summary>
    /// Runs the program's Main on a queue file, as a user does, with VBMAPI_HOME at a fresh copy of the
    /// sample profiles.json, and reads back what it printed and the item files the stand-in wrote.
    /// </summary>
    internal sealed class MailQueueProgram
    {
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "EvlaVikTests", Guid.NewGuid().ToString("N"));
        public string Output { get; private set; }

        public MailQueueProgram()
        {
            Directory.CreateDirectory(Folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vbMAPI", "profiles.json"), Path.Combine(Folder, "profiles.json"));
            Environment.SetEnvironmentVariable("VBMAPI_HOME", Folder);
        }

        public string Write(string name, string content)
        {
            string path = Path.Combine(Folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// Runs Main and returns the last list of responses it printed.
        /// </summary>
        public JArray Run(params string[] args)
        {
            MAPIHandler.Responses = new List<Response>();
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                typeof(MAPIHandler).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
                EvlaVik.MAPI.Logger.Close();
            }
            Output = output.ToString();
            string last = Output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault(l => l.StartsWith("["));
            return last == null ? new JArray() : JArray.Parse(last);
        }

        public JArray RunQueue(string queueJson)
        {
            return Run(Write("queue.json", queueJson));
        }

        /// <summary>
        /// The items in a folder of a store, e.g. ("Mailbox - Ann Smith", "Outbox").
        /// </summary>
        public List<JObject> Items(string store, string folder)
        {
            string path = Path.Combine(Folder, store, folder);
            return Directory.Exists(path)
                ? Directory.GetFiles(path, "*.json").Select(f => JObject.Parse(File.ReadAllText(f))).ToList()
                : new List<JObject>();
        }

        public static JToken Response(JArray responses, string code)
        {
            return responses.FirstOrDefault(r => (string)r["ResponseCode"] == code);
        }
    }
}
