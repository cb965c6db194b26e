/*
 * Exposes the scanner as an asynchronous web service with CORS headers. Each Begin method runs its
 * work method on a new thread and signals WCF through the callback, and the matching End method
 * adds CORS headers and returns the stored result. Every work method starts from a response preset
 * to code "1000" and "Internal server error". It overwrites that with the scanner's code and
 * description, and logs exceptions instead of throwing them. Info reports device and host details,
 * and Capture returns encoded images and an ISO template. Verify and Match compare a template
 * against up to ten comma-separated gallery templates. GetPidData builds an encrypted record from
 * submitted biometric data.
 */
namespace NitgenClient
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Web;
    using UIDAILib;
    using System.Threading;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Net;

    /// <summary>
    /// A single instance serves every request, so instance fields such as response are shared by
    /// all calls in progress.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single, MaxItemsInObjectGraph = int.MaxValue)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class NitgenService : INitgenService
    {
        /// <summary>
        /// Reassigned by each Begin method. Inside the work methods, a local variable named
        /// response hides this field.
        /// </summary>
        private OutgoingWebResponseContext response;
        /// <summary>
        /// Echoes the Origin header only when it exactly equals one AllowedOrigins entry. A missing
        /// header is null and never matches. The method, header and max-age headers are added
        /// unconditionally, with Max-Age set to int.MaxValue seconds. Each End method calls this
        /// before returning its result.
        /// </summary>
        public void GetOptions()
        {
            string origin = WebOperationContext.Current.IncomingRequest.Headers["Origin"];
            if (HostService.AllowedOrigins.Contains(origin))
            {
                WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Origin", origin);
            }
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Methods", "POST, GET, OPTIONS");
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Allow-Headers", "Content-Type");
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Access-Control-Max-Age", "2147483647");
        }

        /// <summary>
        /// Returns at once with an unfinished NitgenAsyncResult while a dedicated thread runs info.
        /// IsCompleted is set before the callback, so EndInfo, which WCF calls from that callback,
        /// always finds the result in place.
        /// </summary>
        public IAsyncResult BeginInfo(AsyncCallback callback, object asyncState)
        {
            response = WebOperationContext.Current.OutgoingResponse;
            NitgenAsyncResult<NitgenResponse> asyncResult = new NitgenAsyncResult<NitgenResponse>(asyncState);
            Thread thread = new Thread(() =>
            {
                asyncResult.Result = info();
                asyncResult.IsCompleted = true;
                callback.Invoke(asyncResult);
            });
            thread.Start();

            return asyncResult;
        }

        /// <summary>
        /// The cast requires the object returned by BeginInfo. The CORS headers are added here
        /// because this call produces the HTTP response.
        /// </summary>
        public NitgenResponse EndInfo(IAsyncResult asyncResult)
        {
            GetOptions();
            return ((NitgenAsyncResult<NitgenResponse>)asyncResult).Result;
        }

        /// <summary>
        /// Init's return code and description become the response code and description. Device
        /// details are filled in only when the code is 0, using fixed make, model and 260 by 330
        /// size values plus the serial number, MAC address and IPv4 address. If GetLocalIPAddress
        /// throws, the catch logs it, but the response keeps code 0 with LocalIP left unset.
        /// </summary>
        private NitgenResponse info()
        {
            NitgenResponse response = new NitgenResponse();
            response.ErrorCode = "1000";
            response.ErrorDescription = "Internal server error";
            try
            {
                string errorDescription = "";
                int errorCode = HostService.scanner.Init(ref errorDescription);

                response.ErrorCode = errorCode.ToString();
                response.ErrorDescription = errorDescription;
                if (errorCode == 0)
                {
                    HostService.WriteLog("T_Version 1.0.0.5" + errorCode);
                    response.DeviceInfo = new DeviceInfo();
                    response.DeviceInfo.SerialNo = HostService.scanner.getserialno();
                    response.DeviceInfo.Make = "Nitgen";
                    response.DeviceInfo.Model = "eNBioScan-C1";
                    response.DeviceInfo.Width = 260;
                    response.DeviceInfo.Height = 330;
                    response.DeviceInfo.LocalMac = GetMacAddress();
                    response.DeviceInfo.LocalIP = GetLocalIPAddress();
                }

            }
            catch (Exception ex)
            {
                HostService.WriteLog("NitgenService.info.ex:" + ex.ToString());
            }

            return response;
        }

        /// <summary>
        /// Picks the adapter with the highest reported Speed among those whose address has at least
        /// 12 characters, keeping the first on ties. For example, given 100 Mbit and 1 Gbit
        /// adapters, it returns the 1 Gbit one. Starting from -1 lets an adapter with speed 0 still
        /// qualify. Returns an empty string when none qualify.
        /// </summary>
        private string GetMacAddress()
        {
            string macAddresses = string.Empty;
            long maxSpeed = -1;

            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                string tempMac = nic.GetPhysicalAddress().ToString();
                if (nic.Speed > maxSpeed &&
                    !string.IsNullOrEmpty(tempMac) &&
                    tempMac.Length >= 12)
                {
                    maxSpeed = nic.Speed;
                    macAddresses = tempMac;
                }
            }

            return macAddresses;
        }
        /// <summary>
        /// Returns the first IPv4 address of the host and throws when there is none. The only
        /// caller shown, info, catches that exception.
        /// </summary>
        public static string GetLocalIPAddress()
        {
            var host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (var ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork )
                {
                    return ip.ToString();
                }
            }
            throw new Exception("Local IP Address Not Found!");
        }

        /// <summary>
        /// Same pattern as BeginInfo. The lambda captures req, so the worker thread reads the
        /// request object after this method has returned.
        /// </summary>
        public IAsyncResult BeginCapture(NitgenRequest req, AsyncCallback callback, object asyncState)
        {
            response = WebOperationContext.Current.OutgoingResponse;
            NitgenAsyncResult<NitgenResponse> asyncResult = new NitgenAsyncResult<NitgenResponse>(asyncState);
            Thread thread = new Thread(() =>
            {
                asyncResult.Result = this.Capture(req);
                asyncResult.IsCompleted = true;
                callback.Invoke(asyncResult);
            });
            thread.Start();

            return asyncResult;
        }

        public NitgenResponse EndCapture(IAsyncResult asyncResult)
        {
            GetOptions();
            return ((NitgenAsyncResult<NitgenResponse>)asyncResult).Result;
        }

        /// <summary>
        /// TimeOut is taken in seconds and passed in milliseconds, so 10 becomes 10000. Quality is
        /// passed through unchanged. On code 0 all five buffers are base64-encoded along with
        /// quality and NFIQ. Any other code returns only the code and description. A null req
        /// throws inside the try and leaves code 1000.
        /// </summary>
        private NitgenResponse Capture(NitgenRequest req)
        {
            NitgenResponse response = new NitgenResponse();
            response.ErrorCode = "1000";
            response.ErrorDescription = "Internal server error";
            try
            {
                string errorDescription = "";

                byte[] rawImage = null;
                byte[] bmpImage = null;
                byte[] isoBuffer = null;
                byte[] isoImageBuffer = null;
                byte[] wsqImageBuffer = null;
                int quality = 0;
                int nfiq = 0;

                int errorCode = HostService.scanner.Capture(req.Quality, req.TimeOut * 1000, ref errorDescription, ref rawImage, ref bmpImage, ref quality, ref nfiq, ref isoBuffer, ref isoImageBuffer, ref wsqImageBuffer);
                response.ErrorCode = errorCode.ToString();
                response.ErrorDescription = errorDescription;

                if (errorCode == 0)
                {
                    response.RawData = HostService.scanner.BytesToBase64EncodedString(rawImage);
                    response.BitmapData = HostService.scanner.BytesToBase64EncodedString(bmpImage);
                    response.IsoTemplate = HostService.scanner.BytesToBase64EncodedString(isoBuffer);
                    response.IsoImage = HostService.scanner.BytesToBase64EncodedString(isoImageBuffer);
                    response.WsqImage = HostService.scanner.BytesToBase64EncodedString(wsqImageBuffer);
                    response.Quality = quality;
                    response.Nfiq = nfiq;

                }

            }
            catch (Exception ex)
            {
                HostService.WriteLog("NitgenService.Capture.ex:" + ex.ToString());
            }

            return response;
        }

        public IAsyncResult BeginVerify(NitgenRequest req, AsyncCallback callback, object asyncState)
        {
            response = WebOperationContext.Current.OutgoingResponse;
            NitgenAsyncResult<NitgenResponse> asyncResult = new NitgenAsyncResult<NitgenResponse>(asyncState);
            Thread thread = new Thread(() =>
            {
                asyncResult.Result = Verify(req);
                asyncResult.IsCompleted = true;
                callback.Invoke(asyncResult);
            });
            thread.Start();

            return asyncResult;
        }

        public NitgenResponse EndVerify(IAsyncResult asyncResult)
        {
            GetOptions();
            return ((NitgenAsyncResult<NitgenResponse>)asyncResult).Result;
        }
        ////Method to get Verify result
        private NitgenResponse Verify(NitgenRequest req)
        {
            // Checks run in a fixed order, each returning at once. First, a missing probe or
            // gallery gives -1121. Next, a gallery starting with a comma gives -1101, and more
            // than ten parts gives -1001. Last, a blank part gives -1101 when the loop reaches it.
            // The loop stops at the first non-zero scanner code, or at the first part whose
            // description is exactly "Success", which sets Status to true. The final code and
            // description come from the last part compared.
            NitgenResponse response = new NitgenResponse();
            response.ErrorCode = "1000";
            response.ErrorDescription = "Internal server error";
            response.Status = false;
            try
            {
                if (req.ProbTemplate == null || req.ProbTemplate.Length == 0 || req.GalleryTemplate == null || req.GalleryTemplate.Length == 0)
                {
                    response.ErrorCode = "-1121";
                    response.ErrorDescription = "Parameter is null";
                    return response;
                }
                //Passing empty values , comma seperated values 
                if (req.GalleryTemplate.Substring(0, 1) == ",")
                {
                    response.ErrorCode = "-1101";
                    response.ErrorDescription = "Invalid Parameters";
                    return response;
                }
                string errorDescription = "";
                int errorCode = 0;
                int score = 0;

                string[] galleryTemplateArray = req.GalleryTemplate.Split(',');
                // Ten commas give eleven parts and are rejected; nine commas, giving ten parts,
                // are allowed.
                if (galleryTemplateArray.Length > 10)
                {
                    response.ErrorCode = "-1001";
                    response.ErrorDescription = "Parameter length exceed, you can pass maximum ten comma seperated fingers";
                    return response;
                }

                for (int i = 0; i < galleryTemplateArray.Length; i++)
                {
                    errorDescription = "";
                    // Blank parts are detected only during the loop. With "A,,B", A is compared
                    // first, and -1101 is returned unless A already matched and broke out.
                    if (galleryTemplateArray[i] == null || galleryTemplateArray[i].Trim().Length == 0)
                    {
                        response.ErrorCode = "-1101";
                        response.ErrorDescription = "Invalid Parameters";
                        return response;
                    }

                    // The score is only written to the log. Whether a part matches is decided by
                    // the description text checked below.
                    errorCode = HostService.scanner.MatchISO(req.ProbTemplate, galleryTemplateArray[i], ref errorDescription, ref score);
                    HostService.WriteLog("HostService.MatchThreshold::" + HostService.MatchThreshold + "num2" + score + "errorDescription" + errorDescription);
                    if (errorCode != 0)
                    {
                        break;
                    }

                    if (errorDescription == "Success")
                    {
                        response.Status = true;
                        break;
                    }
                }
                response.ErrorCode = errorCode.ToString();
                response.ErrorDescription = errorDescription;
            }
            catch (Exception ex)
            {
                HostService.WriteLog("NitgenService.Verify.ex:" + ex.ToString());
            }

            return response;
        }

        public IAsyncResult BeginMatch(NitgenRequest req, AsyncCallback callback, object asyncState)
        {
            response = WebOperationContext.Current.OutgoingResponse;
            NitgenAsyncResult<NitgenResponse> asyncResult = new NitgenAsyncResult<NitgenResponse>(asyncState);
            Thread thread = new Thread(() =>
            {
                asyncResult.Result = Match(req);
                asyncResult.IsCompleted = true;
                callback.Invoke(asyncResult);
            });
            thread.Start();

            return asyncResult;
        }

        public NitgenResponse EndMatch(IAsyncResult asyncResult)
        {
            GetOptions();
            return ((NitgenAsyncResult<NitgenResponse>)asyncResult).Result;
        }
        /////////Method to get match result
        private NitgenResponse Match(NitgenRequest req)
        {
            // Checks the gallery the same way Verify does. It captures only after those checks
            // pass, so bad input does not wait for a finger. The capture uses req's Quality and
            // TimeOut, and a non-zero capture code is returned as it is. The captured base64 ISO
            // template then serves as the probe, with the same first-"Success" or first-error loop
            // as Verify.
            NitgenResponse response = new NitgenResponse();
            response.ErrorCode = "1000";
            response.ErrorDescription = "Internal server error";
            response.Status = false;
            try
            {
                if (req.GalleryTemplate == null || req.GalleryTemplate.Length == 0)
                {
                    response.ErrorCode = "-1121";
                    response.ErrorDescription = "Parameter is null";
                    return response;
                }
                //Passing empty values , comma seperated values 
                if (req.GalleryTemplate.Substring(0, 1) == ",")
                {
                    response.ErrorCode = "-1101";
                    response.ErrorDescription = "Invalid Parameters";
                    return response;
                }
                string errorDescription = "";
                int errorCode = 0;
                int score = 0;

                string[] galleryTemplateArray = req.GalleryTemplate.Split(',');
                if (galleryTemplateArray.Length > 10)
                {
                    response.ErrorCode = "-1001";
                    response.ErrorDescription = "Parameter length exceed, you can pass maximum ten comma seperated fingers";
                    return response;
                }

                // Runs the capture directly on the current worker thread, so the whole Match
                // request waits for the finger or the timeout.
                NitgenResponse captureResponse = this.Capture(req);
                if (captureResponse.ErrorCode != "0")
                {
                    response.ErrorCode = captureResponse.ErrorCode;
                    response.ErrorDescription = captureResponse.ErrorDescription;
                    return response;
                }

                for (int i = 0; i < galleryTemplateArray.Length; i++)
                {
                    errorDescription = "";
                    if (galleryTemplateArray[i] == null || galleryTemplateArray[i].Trim().Length == 0)
                    {
                        response.ErrorCode = "-1101";
                        response.ErrorDescription = "Invalid Parameters";
                        return response;
                    }
                    // Blank gallery parts are still rejected only here, after a finger has already
                    // been captured.
                    errorCode = HostService.scanner.MatchISO(captureResponse.IsoTemplate, galleryTemplateArray[i], ref errorDescription, ref score);
                    if (errorCode != 0)
                    {
                        break;
                    }

                    if (errorDescription == "Success")
                    {
                        response.Status = true;
                        break;
                    }
                }
                response.ErrorCode = errorCode.ToString();
                response.ErrorDescription = errorDescription;
            }
            catch (Exception ex)
            {
                // Resets the code and description explicitly, so any exception yields code 1000
                // whatever fields were set before it.
                response.ErrorCode = "1000";
                response.ErrorDescription = "Internal server error";
                HostService.WriteLog("NitgenService.Verify.ex:" + ex.ToString());
            }

            return response;
        }

        public IAsyncResult BeginGetPidData(NitgenRequest req, AsyncCallback callback, object asyncState)
        {
            response = WebOperationContext.Current.OutgoingResponse;
            NitgenAsyncResult<NitgenResponse> asyncResult = new NitgenAsyncResult<NitgenResponse>(asyncState);
            Thread thread = new Thread(() =>
            {
                asyncResult.Result = GetPidData(req);
                asyncResult.IsCompleted = true;
                callback.Invoke(asyncResult);
            });
            thread.Start();

            return asyncResult;
        }

        public NitgenResponse EndGetPidData(IAsyncResult asyncResult)
        {
            GetOptions();
            return ((NitgenAsyncResult<NitgenResponse>)asyncResult).Result;
        }
        /////Method to get pid data
        private NitgenResponse GetPidData(NitgenRequest req)
        {
            // The timestamp is taken once at entry and used both inside the encrypted record and
            // as PidTs. A request with zero or more than ten entries, or any null or blank entry,
            // gives -1101. An unknown position or type name makes Enum.Parse throw, leaving code
            // 1000. On success, ErrorCode is "0" while ErrorDescription keeps the fixed text set
            // below.
            DateTime dateTime = DateTime.Now;
            NitgenResponse response = new NitgenResponse();
            response.ErrorCode = "1000";
            response.ErrorDescription = "Internal server error";

            try
            {
                Biometric[] biometrics = req.Biometrics;
                if (biometrics == null || biometrics.Length <= 0 || biometrics.Length > 10)
                {
                    response.ErrorCode = "-1101";
                    response.ErrorDescription = "Error:Contact Provider";
                    return response;
                }
                //added for NULL checks on request json like {"biometrics":[{"biometric_data":null,"bio_type":"FMR","pos":"LEFT_INDEX"}]}
                int nullBiometricCount = (from n in biometrics
                                          where n == null || n.BiometricData == null || n.BiometricData.Trim().Length == 0
                                          select n
                            ).Count();

                if (nullBiometricCount > 0)
                {
                    response.ErrorCode = "-1101";
                    response.ErrorDescription = "Error:Contact Provider";
                    return response;
                }
                System.Collections.Generic.List<Bio> bios = new System.Collections.Generic.List<Bio>();
                for (int i = 0; i < biometrics.Length; i++)
                {
                    bios.Add(new Bio()
                    {
                        posh = this.ParseEnum<BiometricPosition>(biometrics[i].Pos),
                        @type = this.ParseEnum<BiometricType>(biometrics[i].BioType),
                        value = biometrics[i].BiometricData
                    });
                }
                Pid pid = new Pid();
                pid.ver = "1.0";
                // The "s" format gives local time as yyyy-MM-ddTHH:mm:ss with no zone offset.
                string ts = dateTime.ToString("s");
                pid.ts = ts;
                pid.bios = bios;
                // Reads the certificate file from the application folder on every call. A missing
                // file throws and leaves code 1000.
                Encrypter encr = new Encrypter(System.IO.File.ReadAllBytes(GetApplicationDirPath() + "UidaiPublickey.cer"));
                var utility = new XMLUtils();

                string pidXmlInput = utility.Serialize(typeof(Pid), pid);
                // Encoding.Default uses the system ANSI code page. The hash and the encrypted
                // payload are built from these same bytes, so they stay consistent with each
                // other.
                byte[] pidBytes = System.Text.Encoding.Default.GetBytes(pidXmlInput);
                // A fresh session key per request encrypts both the record and its SHA-256 hash.
                // Only the session key itself is encrypted with the certificate's public key.
                byte[] sessionKey = encr.generateSessionKey();
                byte[] EncryptedSessionKey = encr.encryptUsingPublicKey(sessionKey);
                //encrypt pid XML using session key
                byte[] EncryptedpidXml = encr.encryptUsingSessionKey(sessionKey, pidBytes);
                byte[] hashedData = encr.generateSha256Hash(pidBytes);
                byte[] EncryptedHMAC = encr.encryptUsingSessionKey(sessionKey, hashedData);
                string certExpiryDate = encr.getCertificateIdentifier();
                response.PidData = new PidData()
                {
                    Pid = Convert.ToBase64String(EncryptedpidXml),
                    Sessionkey = Convert.ToBase64String(EncryptedSessionKey),
                    Hmac = Convert.ToBase64String(EncryptedHMAC),
                    Ci = certExpiryDate,
                    PidTs = ts
                };
                response.ErrorCode = "0";
                response.ErrorDescription = "Error:Contact Provider";
            }
            catch (Exception ex)
            {
                HostService.WriteLog("NitgenService.GetPidData.ex:" + ex.ToString());
            }
            return response;
        }

        /// <summary>
        /// Matches names case-insensitively, so "left_index" parses like "LEFT_INDEX". Enum.Parse
        /// also accepts numeric strings, so "3" parses even when no member has that value. A null
        /// value throws ArgumentNullException.
        /// </summary>
        private T ParseEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// Works like HostService.GetApplicationDirPath. In a desktop process the startup folder,
        /// with "/" appended, wins over the web bin path.
        /// </summary>
        private string GetApplicationDirPath()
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
                path = System.Windows.Forms.Application.StartupPath;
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
