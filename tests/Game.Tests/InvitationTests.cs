/*
 * Checks the Invitation scene's email and invite-code flow against the InviteServer.Server class
 * on a loopback port. The static constructor picks the port once, trusts the server's certificate
 * and points the HTTPS proxy variables at that port, before any test runs. Tests that start a
 * Server get answers from it and stop it in finally, so the port is free again. The
 * unreachable-server test starts none, so its request fails.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using InviteServer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class InvitationTests
    {
        // The engine's HttpClient reads HTTPS_PROXY and the trusted certificates once, at its first
        // request: so one free loopback port for the whole run, where the stand-in server listens
        // during a test, or nothing does; set before the first test of this class runs.
        static readonly int Port;

        static InvitationTests()
        {
            // Binding port 0 lets the OS choose a free port; the listener stops at once so that
            // Server can bind the same port later.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // The certificate file is named after the port. SSL_CERT_FILE is set through libc so
            // that native code sees it, and the proxy is set in both the upper and lower case
            // spellings.
            string pem = Path.Combine(Path.GetTempPath(), "invite-" + Port + ".pem");
            File.WriteAllText(pem, Server.Certificate.ExportCertificatePem());
            setenv("SSL_CERT_FILE", pem, 1);
            Environment.SetEnvironmentVariable("HTTPS_PROXY", "http://127.0.0.1:" + Port);
            Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:" + Port);
        }

        // The certificate store is read in native code, which does not see the managed environment.
        [DllImport("libc")]
        static extern int setenv(string name, string value, int overwrite);

        static string Status => Play.Find("Status").GetComponent<TextMeshProUGUI>().text;

        /// <summary>
        /// The status must read "Requesting..." as soon as the click fires, before any reply; the
        /// 0.1-second wait then lets the response arrive.
        /// </summary>
        static void Press(string button)
        {
            Play.Find(button).GetComponent<Button>().onClick.Invoke();
            Assert.Equal("Requesting...", Status);
            Play.Do("wait 0.1");
        }

        [Fact]
        public void CheckEmailShowsTheInviteCodePanel()
        {
            var server = new Server(Port);
            try
            {
                Play.Start("Invitation");
                Play.Do("click CheckEmail");
                // An empty email is rejected before any request and before the analytics line is
                // printed.
                Assert.Equal("Please enter your email id!", Status);
                Assert.False(Play.Printed("fb: Entered Email"));
                Play.Do("type Email a@b.example");
                Press("CheckEmail");
                Assert.True(Play.Printed("fb: Entered Email"));
                Assert.True(Play.Find("InviteCodePanel").activeSelf);
                Assert.False(Play.Find("CheckEmail").activeSelf);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void SubmitInviteCodeShowsTheRefusalAndUnlocksNothing()
        {
            var server = new Server(Port);
            try
            {
                Play.Start("Invitation");
                Play.Do("type Email a@b.example", "click CheckEmail", "wait 0.1", "click SubmitInviteCode");
                Assert.Equal("Please enter the invite code!", Status);
                // Typing Email with no text clears the field, so the email check runs even though
                // a code is entered.
                Play.Do("type InviteCode 1234", "type Email", "click SubmitInviteCode");
                Assert.Equal("Please enter your email id!", Status);
                Assert.False(Play.Printed("fb: Entered Invite Code"));
                Play.Do("type Email a@b.example");
                Press("SubmitInviteCode");
                Assert.True(Play.Printed("fb: Entered Invite Code"));
                // The server's refusal text is shown, GameUnlocked stays 0 and the scene does not
                // change.
                Assert.Equal(Server.Refusal, Status);
                Assert.Equal(0, PlayerPrefs.GetInt(K.GameUnlocked));
                Assert.Equal("Invitation", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void UnreachableServerShowsTheErrorAndAsksToCheckTheConnection()
        {
            Play.Start("Invitation");
            Play.Do("type Email a@b.example");
            Press("CheckEmail");
            // With nothing listening on the port, the error text ends with the connection hint and
            // the code panel stays hidden.
            Assert.EndsWith("\nPlease Check Your Internet Connection", Status);
            Assert.False(Play.Find("InviteCodePanel").activeSelf);
        }

        [Fact]
        public void AcceptClosesTheNoticeAndEscapeQuits()
        {
            Play.Start("Invitation");
            // Accept hides the notice panel, and Escape prints quit.
            Play.Do("click Accept");
            Assert.False(Play.Find("NoticePanel").activeSelf);
            Play.Do("key escape");
            Assert.True(Play.Printed("quit"));
        }
    }
}
