/*
 * Helpers that every test class uses to run the example program with scripted steps, capture its
 * console output and read back the requests PhotonServer recorded, plus two tests of the print,
 * call, answer and event steps. Run resets all shared state, puts fixed settings before the test's
 * arguments and asserts the exit code. Continue runs more steps without a reset, on what the last
 * Run left. Sent and AllSent decode recorded request parameters into the requested operation type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using ExitGames.Client.Photon;
using MMO.Client.Unity.Reseption;
using MMO.Common.Operations;
using Reseption;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The example program as the README runs it: the level table and the command line's steps
    public class HostTests
    {
        const string c_login = "{\"m_eLoginType\":\"LoginType_Base\",\"m_sales\":{},\"m_iAccontId\":7,\"m_strUserName\":\"Ann\",\"m_vehicles\":{\"1\":{\"m_vehicleId\":0,\"m_weaponId\":-1,\"m_customItemId\":-1,\"m_count\":1}},\"m_friends\":{},\"m_friendsStates\":{}}";

        // A new run: the engine, the stand-in servers, the stored prefs, the client and the controls as at the start
        internal static void Reset()
        {
            // Each reset clears state one run would otherwise leave to the next: the engine loop,
            // recorded connections and requests, stored prefs and the reception client.
            EngineLoop.Reset();
            PhotonServer.Reset();
            PlayerPrefs.DeleteAll();
            RcClient.Instance = null;
            // Zeroing the controls stops input left by one test from moving the next one.
            foreach (string control in new[] { "move", "attack", "sprint", "jump" })
                Utils.Joystick.Joystick.SetValue(control, Vector4.zero);
        }

        internal static string Run(int expected, params string[] args)
        {
            Reset();
            // These settings come before the test's own arguments in the combined array.
            string[] settings = { "Server_v1.0=localhost:5055", "Protocol_1.0.4=true", "--frames", "50" };
            string[] all = new string[settings.Length + args.Length];
            settings.CopyTo(all, 0);
            args.CopyTo(all, settings.Length);
            // A wrong exit code throws from inside Capture, after the console has been restored.
            return Capture(delegate { Assert.Equal(expected, Program.Main(all)); });
        }

        // More steps on the run before
        internal static string Continue(params string[] steps)
        {
            // No Reset here, so the steps act on the world, client and recorded requests of the
            // run before.
            return Capture(delegate { Program.Run(new List<string>(steps)); });
        }

        // A run in the garage over the stand-in server's sample account
        internal static string Garage(params string[] steps)
        {
            List<string> args = new List<string> { "--server", "wait", "MechAngar" };
            args.AddRange(steps);
            return Run(0, args.ToArray());
        }

        // The requests of that operation the client sent, in order
        internal static List<T> AllSent<T>(EType op) where T : OperationData
        {
            // Requests are recorded as pairs of operation code and parameters; matching pairs are
            // decoded into T in the order sent.
            return PhotonServer.Requests.FindAll(r => r.Key == (byte)op).ConvertAll(r => (T)OperationData.From(typeof(T), r.Value));
        }

        // The last request of that operation the client sent
        internal static T Sent<T>(EType op) where T : OperationData
        {
            List<T> sent = AllSent<T>(op);
            // Fails the test when the operation was never sent, then returns the last one.
            Assert.NotEmpty(sent);
            return sent[sent.Count - 1];
        }

        internal static int Count(EType op)
        {
            return PhotonServer.Requests.FindAll(r => r.Key == (byte)op).Count;
        }

        static string Capture(Action run)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Console output goes to the buffer while the run executes.
            Console.SetOut(output);
            try
            {
                run();
            }
            finally
            {
                // Restored in finally, so a failing run cannot leave later output captured.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void PrintShowsTheStartScreenAndAnUnknownTypeFailsTheRun()
        {
            // The Message setting appears on the start screen; a call to an unknown type fails the
            // step and makes the run exit with 1.
            string output = Run(1, "Message=Servers are updating", "frames", "5", "print", "StartScreen", "call", "NoSuchType.Method");

            Assert.Contains("StartScreen:" + Environment.NewLine + "  m_serverWorksText: Servers are updating", output);
            Assert.Contains("Step failed: no type NoSuchType", output);
        }

        [Fact]
        public void AnsweredLoginAndPushedEventReachRc()
        {
            // The Login answer sets the account, then a pushed chat event on channel 1002 is
            // handled in one frame before "rc" prints the account.
            string output = Run(0, "answer", "Login", c_login, "wait", "MechAngar",
                "event", "Rc2Cl_ChatMessage", "{\"m_messageType\":1,\"m_channelId\":1002,\"m_name\":\"Bob\",\"m_message\":\"hello\"}", "frames", "1", "print", "rc");

            Assert.Equal(7, Rc.Instance.AccountId);
            Assert.Equal("hello", Assert.Single(Rc.Instance.GetChatMessages(1002)).m_strMessage);
            Assert.Contains("Account 7 \"Ann\"", output);
            Assert.Contains("Unread chat 1002: Bob: hello", output);
        }
    }
}
