/*
 * Stand-in for the host tester, which is not part of this project: the server side of the named
 * pipes that IpcClient's PipeConnector and Dispatcher talk to. It accepts one client after another,
 * performs both handshakes, prints every message the client sends, answers the synchronous requests
 * with the values in its config file (appSettings, keyed by message type) and sends an event for
 * each line typed on standard input: "<type> [field|field...]", e.g. "0100 fr-FR".
 */
using System;
using System.Configuration;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using com.bravarex.piwis.Common.Ipc;

namespace TesterStandIn
{
    internal static class Program
    {
        private static StreamWriter _events;

        private static void Main()
        {
            new Thread(SendEvents) { IsBackground = true }.Start();
            for (var clientId = 1; ; clientId++)
            {
                Serve(clientId.ToString());
            }
        }

        private static void Serve(string clientId)
        {
            using (var s2c = new NamedPipeServerStream("ipcPipeS2C", PipeDirection.Out))
            using (var s2cSync = new NamedPipeServerStream("ipcPipeS2CSync", PipeDirection.Out))
            using (var c2s = new NamedPipeServerStream("ipcPipeC2S", PipeDirection.InOut))
            {
                var hello = new IPCMessage(ErrorTypes.NO_ERROR, MessageTypes.HANDSHAKE, clientId).RawMessage;
                Console.WriteLine("ready");
                s2c.WaitForConnection();
                var events = new StreamWriter(s2c) { AutoFlush = true };
                events.WriteLine(hello);
                c2s.WaitForConnection();
                var reader = new StreamReader(c2s);
                Console.WriteLine("handshake: " + reader.ReadLine());
                s2cSync.WaitForConnection();
                var answers = new StreamWriter(s2cSync) { AutoFlush = true };
                answers.WriteLine(hello);
                var handshake = reader.ReadLine();
                _events = events;
                Console.WriteLine("handshake sync: " + handshake);

                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    Console.WriteLine("received: " + line);
                    var request = new IPCMessage(line);
                    var answer = ConfigurationManager.AppSettings[request.MsgType];
                    if (request.MsgData.Length == 0 && answer != null)
                    {
                        answers.WriteLine(new IPCMessage(ErrorTypes.NO_ERROR, request.MsgType, answer.Split('|')).RawMessage);
                    }
                }
                _events = null;
                Console.WriteLine("disconnected");
            }
        }

        private static void SendEvents()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Trim().Split(new[] { ' ' }, 2);
                var data = parts.Length > 1 ? parts[1].Split('|') : new string[0];
                _events?.WriteLine(new IPCMessage(ErrorTypes.NO_ERROR, parts[0], data).RawMessage);
            }
        }
    }
}
