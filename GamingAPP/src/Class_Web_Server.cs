/*
 * Runs a small HTTP server that accepts Basic-authenticated commands from the local network.
 * StartListener picks the first IPv4 address of the host and the first candidate port that refuses
 * a probe connection, then opens a firewall rule and binds an HttpListener there. It publishes the
 * address and port to the registry and then blocks, handling one request at a time through
 * ListenerCallback and ProcessRequestData. Dispose clears those registry values and stops the
 * listener so the loop can end.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;
using System.Collections.Generic;
using System.Diagnostics;

namespace Gaming_APP
{
    class Class_Web_Server
    {
        #region "Declare"

        private const string ERR_UNKNOWN_COMMAND = "Unknown Command";
        private const string ERR_ACCESS_DENIED = "Access denied";
        private const string SETTINGS_SUCCESSFUL = "Successfully applied new settings";
        private const string SETTINGS_FAILED = "Failed to apply new settings on host";
        private const string UNKNOWN_STATE = "Press Refresh to get the latest values.";

        private App App_Content = null;
        private Class_LogMessage LogMessage = null;
        private Class_Registry Registry = null;

        private HttpListener HttpServer = null;
        private String HttpServer_HostName = "";
        private List<String> List_Local_IPAddress=new List<string>();
        /// <summary>
        /// Candidate ports, tried in order; the listener uses the first one that refuses a probe
        /// connection.
        /// </summary>
        private int [] HttpServer_Port= { 13077, 20327, 24137, 26647, 26827 };
        /// <summary>
        /// Stays -1 until a free port is found; StartListener checks for -1 before indexing
        /// HttpServer_Port.
        /// </summary>
        private int HttpServer_Port_Index = -1;

        /// <summary>
        /// Read by the blocking loop in StartListener; cleared by Dispose or by a failure inside
        /// that loop.
        /// </summary>
        private Boolean Listening = true;

        #endregion
        #region"Class_Web_Server"

        public Class_Web_Server(App App_Content)
        {
            this.App_Content = App_Content;
            LogMessage = App_Content.LogMessage;
            Registry = App_Content.Registry;
        }

        #endregion
        #region"Dispose"

        /// <summary>
        /// Removes the published address and port first, so readers of the registry stop seeing an
        /// endpoint that is going away. Listening is cleared before Stop so the loop exits when its
        /// current wait returns instead of registering another request.
        /// </summary>
        public void Dispose()
        {
            Registry.DeleteKeyValue("", "LocalIP");
            Registry.DeleteKeyValue("", "Port");

            Listening = false;
            if (HttpServer != null)
                HttpServer.Stop();
        }
        #endregion
        #region"StartListener"

        /// <summary>
        /// Blocks the calling thread until Listening becomes false. If the host has no IPv4
        /// address, or every candidate port accepts a connection, HttpServer stays null and the
        /// method returns without listening.
        /// </summary>
        public void StartListener()
        {
            HttpServer_HostName = Dns.GetHostName();
            LogMessage.PrintValueLog("HttpServer_HostName : "+ HttpServer_HostName);
            IPHostEntry host = Dns.GetHostEntry(HttpServer_HostName);
            foreach (IPAddress ip in host.AddressList)
            {
                // Keeps only 4-byte (IPv4) addresses; only the first one kept is ever used for
                // probing and binding.
                if (ip.GetAddressBytes().Length == 4)
                    List_Local_IPAddress.Add(ip.ToString());
            }

            foreach (String local_ipAddress in List_Local_IPAddress)
                LogMessage.PrintValueLog("LocalIP : " + local_ipAddress);

            /*Find available port*/
            if (List_Local_IPAddress.Count > 0)
            {
                TcpClient Client_Bind = null;
                for (int i = 0; i < HttpServer_Port.Length; i++)
                {
                    Client_Bind = new TcpClient();
                    Client_Bind.SendTimeout = 100;
                    Client_Bind.ReceiveTimeout = 100;
                    try
                    {
                        // A successful connect means something already listens on this port, so
                        // the loop moves to the next one. For example, if 13077 accepts and 20327
                        // refuses, the catch sets the index to 1 and the server binds 20327.
                        Client_Bind.Connect(List_Local_IPAddress[0], HttpServer_Port[i]);
                        Client_Bind.Close();
                    }
                    catch (Exception err)
                    {
                        Client_Bind.Close();
                        LogMessage.PrintValueLog("Bind port : "+ HttpServer_Port[i] + ", "+ err.ToString());
                        HttpServer_Port_Index = i;
                        break;
                    }
                }

                LogMessage.PrintValueLog("Bind port index : " + HttpServer_Port_Index);
                if (HttpServer_Port_Index > -1)
                {
                    // The firewall rule is added before the listener is created, so clients can
                    // reach the chosen port once Start runs.
                    OpenFirewall(HttpServer_Port[HttpServer_Port_Index]);
                    HttpServer = new HttpListener();
                    HttpServer.Prefixes.Add("http://" + List_Local_IPAddress[0] + ":" + HttpServer_Port[HttpServer_Port_Index] + "/");
                    LogMessage.PrintValueLog("Listen : http://" + List_Local_IPAddress[0] + ":" + HttpServer_Port[HttpServer_Port_Index] + "/");
                }
                else
                    LogMessage.PrintValueLog("Can't bind socket.");
            }
            if (HttpServer == null)
                return;
            // Basic authentication makes the listener fill in a HttpListenerBasicIdentity, which
            // ListenerCallback casts and checks.
            HttpServer.AuthenticationSchemes = AuthenticationSchemes.Basic;
            HttpServer.IgnoreWriteExceptions = true;
            HttpServer.Start();

            if (HttpServer.Prefixes.Count > 0)
            {
                while (Listening)
                {
                    try
                    {
                        // The address and port are rewritten on every pass, so they are restored
                        // if another component removes them while the server runs.
                        Registry.SetKeyValue("", "LocalIP", List_Local_IPAddress[0], RegistryValueKind.String);
                        LogMessage.PrintValueLog("Update LocalIP : "+ List_Local_IPAddress[0]);
                        Registry.SetKeyValue("", "Port", HttpServer_Port[HttpServer_Port_Index].ToString(), RegistryValueKind.String);
                        LogMessage.PrintValueLog("Update Port : " + HttpServer_Port[HttpServer_Port_Index]);
                        IAsyncResult iAsyncResult = HttpServer.BeginGetContext(ListenerCallback, HttpServer);
                        // Waiting for the accept to complete before the loop repeats means only
                        // one BeginGetContext is pending at any time.
                        iAsyncResult.AsyncWaitHandle.WaitOne();
                    }
                    catch (Exception err)
                    {
                        // Any failure in the loop is fatal: the firewall rule is removed and the
                        // loop ends.
                        CloseFirewall(HttpServer_Port[HttpServer_Port_Index]);
                        Listening = false;
                        LogMessage.WriteErrLog(err);
                    }
                }
                LogMessage.PrintValueLog("Stop listening.");
            }
        }

        /// <summary>
        /// Runs once per accepted connection. A failed EndGetContext, as happens when the listener
        /// is stopped, is logged and ends the callback without any response.
        /// </summary>
        void ListenerCallback(IAsyncResult iAsyncResult)
        {
            HttpListener httpListener = (HttpListener)iAsyncResult.AsyncState;
            HttpListenerContext httpListenerContext;
            try
            {
                httpListenerContext = httpListener.EndGetContext(iAsyncResult);
            }
            catch (Exception err)
            {
                LogMessage.WriteErrLog(err);
                return;
            }
            HttpListenerRequest httpListenerRequest = httpListenerContext.Request;
            HttpListenerResponse httpListenerResponse = httpListenerContext.Response;

            HttpListenerBasicIdentity identity = (HttpListenerBasicIdentity)httpListenerContext.User.Identity;

            // The request is handled only when both the name and the password match these fixed
            // values; otherwise a 401 with a plain-text body is sent.
            if (identity.Name.Equals("<username>") && identity.Password.Equals("<password>"))
            {
                try
                {
                    ProcessRequestData(httpListenerRequest, httpListenerResponse);
                }
                catch (Exception err)
                {
                    LogMessage.WriteErrLog(err);
                }
            }
            else
            {
                LogMessage.WriteErrLog(ERR_ACCESS_DENIED);
                setResponseStatus(httpListenerResponse, HttpStatusCode.Unauthorized, ERR_ACCESS_DENIED);
                Byte[] buffer = Encoding.UTF8.GetBytes(ERR_ACCESS_DENIED);
                httpListenerResponse.ContentLength64 = buffer.Length;
                Stream stream = httpListenerResponse.OutputStream;
                stream.Write(buffer, 0, buffer.Length);
                stream.Close();
            }
            // Closing is wrapped separately so a failure here is logged instead of escaping the
            // callback.
            try
            {
                httpListenerContext.Response.Close();
            }
            catch (Exception err)
            {
                LogMessage.WriteErrLog(err);
            }
        }

        /// <summary>
        /// Builds a UTF-8 text reply from the first path segment and closes the response itself. An
        /// empty path, such as a request for "/", gets an empty body with the default status.
        /// </summary>
        void ProcessRequestData(HttpListenerRequest httpListenerRequest, HttpListenerResponse httpListenerResponse)
        {
            String ResponseString = "";
            // Drops the leading slash, so "/test1" becomes "test1".
            String UrlValue = httpListenerRequest.Url.LocalPath.Remove(0, 1);
            if (!String.IsNullOrEmpty(UrlValue))
            {
                LogMessage.PrintValueLog("UrlValue : "+ UrlValue);
                // Echo command: every "!Print:" is removed and the rest is sent back, so
                // "/!Print:hello" replies "hello". It is checked before the switch, so it wins
                // over the named commands.
                if (UrlValue.IndexOf("!Print:")>-1)
                    ResponseString = UrlValue.Replace("!Print:", "");
                else
                {
                    switch (UrlValue)
                    {
                        case "test1":
                            try
                            {
                                ResponseString = "Test1";
                            }
                            catch (Exception err)
                            {
                                ResponseString = err.ToString();
                                setResponseStatus(httpListenerResponse, HttpStatusCode.InternalServerError, ResponseString);
                            }
                            break;
                        case "test2":
                            ResponseString = SETTINGS_SUCCESSFUL;
                            break;
                        case "test3":
                            /*http value*/
                            string PostData = new StreamReader(httpListenerRequest.InputStream).ReadToEnd();
                            LogMessage.PrintValueLog("RequestBody : " + PostData);
                            var postdata = System.Web.HttpUtility.ParseQueryString(PostData);
                            LogMessage.PrintValueLog("postdata counts : "+ postdata.Count);
                            ResponseString = "";
                            for (int i = 0; i < postdata.Count; i++)
                            {
                                var key = postdata.GetKey(i);
                                var value = postdata.GetValues(i);
                                String totalvalue = "";
                                for (int j = 0; j < value.Length; j++)
                                {
                                    // Several values for one key are joined with no separator, so
                                    // "a=1&a=2" gives the value "12".
                                    totalvalue = totalvalue + value[j];
                                }
                                LogMessage.PrintValueLog("Key : " + key + ", Value : " + totalvalue);
                                // Entries are appended with no separator between them.
                                ResponseString += "Key : " + key + ", Value : " + totalvalue;
                            }
                            break;
                        default:
                            // Anything unrecognised gets a 404; setResponseStatus gives it the
                            // description "404 Unknown Error".
                            ResponseString = ERR_UNKNOWN_COMMAND;
                            setResponseStatus(httpListenerResponse, HttpStatusCode.NotFound, ResponseString);
                            break;
                    }
                }
            }


            LogMessage.PrintValueLog("Http Response String : "+ ResponseString);
            Byte[] buf = Encoding.UTF8.GetBytes(ResponseString);
            httpListenerResponse.ContentLength64 = buf.Length;
            Stream responseStream = httpListenerResponse.OutputStream;
            responseStream.Write(buf, 0, buf.Length);
            responseStream.Close();
            httpListenerResponse.Close();
        }

        /// <summary>
        /// Sets the numeric status and a description. Only 401, 403 and 503 have named
        /// descriptions; any other code, such as 500, becomes "500 Unknown Error". The description
        /// argument is not used for the text.
        /// </summary>
        void setResponseStatus(HttpListenerResponse httpListenerResponse, HttpStatusCode httpStatusCode, String description)
        {
            httpListenerResponse.StatusCode = (int)httpStatusCode;
            switch ((int)httpStatusCode)
            {
                case 401:
                    httpListenerResponse.StatusDescription = "401 Unauthorized";
                    break;
                case 403:
                    httpListenerResponse.StatusDescription = "403 Forbidden";
                    break;
                case 503:
                    httpListenerResponse.StatusDescription = "503 Service unavailable";
                    break;
                default:
                    httpListenerResponse.StatusDescription = ((int)httpStatusCode).ToString() + " Unknown Error";
                    break;
            }
        }
        #endregion
        /// <summary>
        /// Runs the system netsh twice with the same Process object, each run awaited. The first
        /// run deletes any rule with this name, and the second adds an inbound TCP allow rule for
        /// the given port. Deleting first keeps a single rule even if an earlier run left one
        /// behind.
        /// </summary>
        private void OpenFirewall(int port)
        {
            String system_path = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\";
            String ruleName = "Companion Host Service";
            Process netsh = new Process();
            netsh.StartInfo.FileName = system_path + "netsh.exe";
            netsh.StartInfo.Arguments = "advfirewall firewall del rule name=\"" + ruleName + "\"";
            netsh.StartInfo.UseShellExecute = false;
            netsh.StartInfo.CreateNoWindow = true;
            netsh.Start();
            netsh.WaitForExit();
            netsh.StartInfo.Arguments = "advfirewall firewall add rule name=\"" + ruleName + "\" dir=in protocol=tcp localport=" + port+" action=allow";//port
            netsh.StartInfo.UseShellExecute = false;
            netsh.StartInfo.CreateNoWindow = true;
            netsh.Start();
            netsh.WaitForExit();
        }
        /// <summary>
        /// Deletes the rule by name only, so it removes whatever port OpenFirewall last opened
        /// under that name.
        /// </summary>
        private void CloseFirewall(int port)
        {
            String system_path = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\";
            String ruleName = "Companion Host Service";
            Process netsh = new Process();
            netsh.StartInfo.FileName = system_path + "netsh.exe";
            netsh.StartInfo.Arguments = "advfirewall firewall del rule name=\"" + ruleName + "\"";
            netsh.StartInfo.UseShellExecute = false;
            netsh.StartInfo.CreateNoWindow = true;
            netsh.Start();
            netsh.WaitForExit();
        }
    }
}
