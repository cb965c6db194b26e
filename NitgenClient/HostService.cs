/*
 * Hosts a WCF web-HTTP service at a given base address and provides helpers for logging, machine
 * identity and HTTPS setup. Start switches to HTTPS when the address begins with "https". In that
 * case it deletes and re-adds a netsh certificate binding on the static port, then builds a
 * WebHttpBinding with maximal quotas, adds metadata, throttling and debug behaviors, and opens the
 * host. Stop closes the host that Start stored in the static field, so Start must run first. The
 * static fields hold the scanner, the port and the comma-split allowed CORS origins, and the
 * service class reads them too. Most helpers swallow failures and return false or an empty string,
 * and some log to an hourly text file under the startup folder.
 */
namespace NitgenClient
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    using System.Windows.Forms;

    public static class HostService
    {
        /// <summary>
        /// Nothing in this class assigns the scanner. While it is null, each scanner-based service
        /// operation throws inside its own try block and answers with error code 1000.
        /// </summary>
        public static Scanner scanner;
        /// <summary>
        /// The single host shared by Start and Stop. A second Start overwrites this reference
        /// without closing the host it held before.
        /// </summary>
        private static ServiceHost sh;
        /// <summary>
        /// Used only for the netsh certificate commands. Start never reads the port from
        /// baseAddress, so for HTTPS the two must agree.
        /// </summary>
        public static int port = 9101;
        public static int MatchThreshold = 14000;
        /// <summary>
        /// Prefixed to the hourly log file name in WriteLog.
        /// </summary>
        public static string PathSeparator = @"\";
        /// <summary>
        /// Read once during type initialization. If the app setting is missing, Split runs on null,
        /// and the first access to any HostService member throws a TypeInitializationException.
        /// Entries are not trimmed, so "a, b" yields " b" with a leading space, which never equals
        /// an Origin header.
        /// </summary>
        public static string[] AllowedOrigins = ConfigurationManager.AppSettings["AllowedOrigins"].Split(',');
        /// <summary>
        /// Read by the finally blocks to decide whether the host must be aborted instead of left as
        /// it is.
        /// </summary>
        private static bool openSucceeded = false;
        private static bool closeSucceeded = false;

        /// <summary>
        /// TService is the implementation type, while the endpoint contract is always
        /// INitgenService. Returns true only when the host reaches the Opened state. Exception
        /// messages go into error, but an SSL binding failure returns false and leaves error
        /// untouched.
        /// </summary>
        public static bool Start<TService>(Uri baseAddress, ref string error)
        {
            bool isHttps = false;
            if (baseAddress.ToString().ToLower().StartsWith("https"))
            {
                isHttps = true;
            }

            if (isHttps)
            {
                RemoveSSL();
                // BindSSL reports success as soon as netsh exits, whatever its exit code. False
                // only means the certificate could not be loaded or netsh could not be started.
                if (BindSSL() == false)
                {
                    return false;
                }
            }

            sh = new ServiceHost(typeof(TService), baseAddress);
            openSucceeded = false;
            try
            {
                // Each timeout is TimeSpan(10, 15, 0), which is 10 hours 15 minutes.
                // StreamedRequest streams request bodies but buffers responses, so MaxBufferSize
                // limits the size of returned images.
                WebHttpBinding httpBinding = new WebHttpBinding()
                {
                    OpenTimeout = new TimeSpan(10, 15, 0),
                    CloseTimeout = new TimeSpan(10, 15, 0),
                    SendTimeout = new TimeSpan(10, 15, 0),
                    ReceiveTimeout = new TimeSpan(10, 15, 0),
                    MaxBufferPoolSize = int.MaxValue,
                    MaxBufferSize = int.MaxValue,
                    HostNameComparisonMode = HostNameComparisonMode.WeakWildcard,
                    TransferMode = TransferMode.StreamedRequest,
                    MaxReceivedMessageSize = int.MaxValue,
                };

                // The reader quotas are lifted so that long base64 image and template strings in
                // request bodies are not rejected by the XML reader defaults.
                httpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                httpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                httpBinding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                httpBinding.ReaderQuotas.MaxDepth = int.MaxValue;
                httpBinding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue; 

                if (isHttps)
                {
                    // Transport mode makes the endpoint demand HTTPS. It is set only for https
                    // addresses because it would fail against an http base address.
                    httpBinding.Security.Mode = WebHttpSecurityMode.Transport;
                }

                WebHttpBehavior webHttpBehavior = new WebHttpBehavior();
                // The empty relative address puts the endpoint directly at the base address.
                // WebHttpBehavior maps the contract's operations to plain HTTP requests instead of
                // SOAP messages.
                sh.AddServiceEndpoint(typeof(INitgenService), httpBinding, "").Behaviors.Add(webHttpBehavior);

                ServiceMetadataBehavior metadataBehavior;
                // The metadata GET switch must match the scheme: with only an https base address,
                // enabling HttpGetEnabled would make Open throw because there is no http base
                // address.
                if (isHttps)
                {
                    metadataBehavior = new ServiceMetadataBehavior
                    {
                        HttpGetEnabled = false,
                        HttpsGetEnabled = true,
                    };
                }
                else
                {
                    metadataBehavior = new ServiceMetadataBehavior
                    {
                        HttpGetEnabled = true,
                    };
                }
                sh.Description.Behaviors.Add(metadataBehavior);
                ServiceThrottlingBehavior throttlingBehavior = new ServiceThrottlingBehavior
                {
                    MaxConcurrentCalls = int.MaxValue,
                    MaxConcurrentInstances = int.MaxValue,
                    MaxConcurrentSessions = int.MaxValue
                };
                sh.Description.Behaviors.Add(throttlingBehavior);

                // Relies on a ServiceDebugBehavior already being in the description; a null result
                // would throw here and be reported through error. With this setting, fault
                // responses carry exception details to callers.
                sh.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
                sh.Open();
                openSucceeded = true;
            }
            catch (Exception ex)
            {
                openSucceeded = false;
                error = ex.Message;
            }
            finally
            {
                // Any failure, including one raised while building the binding or behaviors,
                // aborts the host so it does not stay half-configured or holding the address.
                if (openSucceeded == false)
                {
                    sh.Abort();
                }
            }

            // Returns from the host state rather than from openSucceeded, so a host that was
            // aborted reads as not started.
            return (sh.State == CommunicationState.Opened);
        }

        /// <summary>
        /// Tries a graceful Close, and if that throws, returns false and aborts in the finally
        /// block. Exceptions from Abort are swallowed. If Start never ran, Close throws on the null
        /// host and the method returns false.
        /// </summary>
        public static bool Stop()
        {
            closeSucceeded = false;

            try
            {
                sh.Close();
                closeSucceeded = true;
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                try
                {
                    if (closeSucceeded == false)
                    {
                        sh.Abort();
                    }
                }
                catch (Exception)
                {
                }

            }

        }

        /// <summary>
        /// Appends one entry per call to a file named by date and hour, so an entry written during
        /// hour 14 goes to a file whose name ends in "14.txt". Each entry starts on a new line with
        /// a millisecond timestamp and a tab. All I/O errors are swallowed, so logging never throws
        /// into callers.
        /// </summary>
        public static void WriteLog(string log)
        {
            try
            {
                string strPath = Application.StartupPath + "\\NitgenClientService_Log";
                string fileName = HostService.PathSeparator + System.DateTime.Now.ToString("yyyyMMddHH") + ".txt";
                if (System.IO.Directory.Exists(strPath) == false)
                {
                    System.IO.Directory.CreateDirectory(strPath);
                }
                System.IO.File.AppendAllText(strPath + fileName, Environment.NewLine + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t" + log);
            }
            catch
            {
            }
        }
      

        /// <summary>
        /// Tries three sources in turn, each used only when the previous one gave an empty string.
        /// The first is the first Ethernet adapter that is up. The second is the first adapter with
        /// any non-empty address. The third is WMI. Any exception yields an empty string.
        /// </summary>
        public static string GetMacAddress()
        {
            try
            {
                string macAddress = "";
                NetworkInterface[] nis = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                for (int i = 0; i < nis.Length; i++)
                {
                    NetworkInterface ni = nis[i];

                    if (ni.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet && ni.OperationalStatus == OperationalStatus.Up)
                    {
                        // PhysicalAddress.ToString already gives bare hex digits such as
                        // "001122334455". Removing colons keeps the format the same as the WMI
                        // fallback.
                        macAddress = ni.GetPhysicalAddress().ToString().Trim().Replace(":", "");
                        break;
                    }
                }

                if (macAddress == "")
                {
                    macAddress = HostService.GetFirstAdapterMacAddress();
                }

                if (macAddress == "")
                {
                    macAddress = GetMacAddressFromWmi();
                }

                return macAddress;
            }
            catch (Exception)
            {
                return "";
            }

        }

        /// <summary>
        /// Takes the first non-null MacAddress from the adapter configurations and strips its
        /// colons, so "00:11:22:33:44:55" becomes "001122334455". Returns an empty string when no
        /// adapter reports one or the query fails.
        /// </summary>
        public static string GetMacAddressFromWmi()
        {
            try
            {
                System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("Select * FROM Win32_NetworkAdapterConfiguration");
                System.Management.ManagementObjectCollection objReturnCollection = searcher.Get();
                string sMacAddress = string.Empty;
                foreach (System.Management.ManagementObject objReturn in objReturnCollection)
                {
                    object oMacValue = objReturn["MacAddress"];
                    if (oMacValue != null)
                    {
                        if (sMacAddress == string.Empty)
                        {
                            sMacAddress = oMacValue.ToString();
                        }
                        // Only objects with a non-null MacAddress are disposed here.
                        objReturn.Dispose();
                    }
                }
                sMacAddress = sMacAddress.Replace(":", "");
                return sMacAddress;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// The empty check keeps the loop overwriting until an adapter yields a non-empty address.
        /// Adapters without one, such as loopback, are therefore skipped rather than returned.
        /// </summary>
        public static string GetFirstAdapterMacAddress()
        {
            try
            {
                NetworkInterface[] oNetworkInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                string sMacAddress = string.Empty;
                foreach (System.Net.NetworkInformation.NetworkInterface adapter in oNetworkInterfaces)
                {
                    if (sMacAddress == string.Empty)
                    {
                        sMacAddress = adapter.GetPhysicalAddress().ToString().Trim().Replace(":", "");
                    }

                }
                return sMacAddress;
            }
            catch (Exception)
            {
                return "";
            }

        }
   
        /// <summary>
        /// Returns the first address the host name resolves to, or an empty string when the list is
        /// empty. Unlike the MAC helpers, it lets DNS exceptions reach the caller.
        /// </summary>
        public static string GetIPAddress()
        {
            IPHostEntry IPHost = Dns.GetHostByName(Dns.GetHostName());

            IPAddress[] arr = IPHost.AddressList;

            if (arr != null && arr.Length > 0)
            {
                return arr[0].ToString();
            }
            else
            {
                return "";
            }

        }

      

        #region SSL

        /// <summary>
        /// Runs netsh from the system folder and blocks until it exits. It returns true even when
        /// netsh reports an error, such as there being no binding to delete.
        /// </summary>
        private static bool RemoveSSL()
        {
            try
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"netsh.exe");
                process.StartInfo.Arguments = string.Format(@"http delete sslcert ipport=0.0.0.0:{0}", port);
                process.Start();
                process.WaitForExit();
                return true;
            }
            catch (Exception ex)
            {
                WriteLog("RemoveSSL.ex: " + ex.ToString());
                return false;
            }
        }

        private static bool BindSSL()
        {
            try
            {
                // GetApplicationDirPath ends with "/", so the certificate file is expected
                // directly in the startup folder.
                string certificate = GetApplicationDirPath() + "SSL.cer";
                var _Certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate);

                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"netsh.exe");
                // certhash takes the certificate thumbprint. The format "{{{2}}}" expands to the
                // GUID wrapped in literal braces, and a fresh random GUID is used as the appid on
                // each start.
                process.StartInfo.Arguments = string.Format(@"http add sslcert ipport=0.0.0.0:{0} certhash={1} appid={{{2}}}", port, _Certificate.Thumbprint, Guid.NewGuid().ToString());
                process.Start();
                process.WaitForExit();
                return true;
            }
            catch (Exception ex)
            {
                WriteLog("BindSSL.ex: " + ex.ToString());
                return false;
            }
        }

        #endregion SSL

        /// <summary>
        /// First tries the ASP.NET bin folder; outside a web request HttpContext.Current is null
        /// and the exception is swallowed. Application.StartupPath then overwrites the path
        /// whenever it succeeds. A trailing "/" is appended, so "C:\App" becomes "C:\App/". An
        /// empty result stays empty, and file names are then resolved against the current
        /// directory.
        /// </summary>
        public static string GetApplicationDirPath()
        {
            string path = "";
            try
            {
                //for web
                path = System.Web.HttpContext.Current.Server.MapPath(@"~/bin");
            }
            catch { }
            //for windows application
            try
            {
                path = Application.StartupPath;
            }
            catch { }


            if (path.Trim().Length > 0 && path.EndsWith("/") == false)
            {
                path += "/";
            }

            return path;
        }
    }
}
