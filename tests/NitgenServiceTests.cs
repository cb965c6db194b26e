/*
 * Integration tests that run the built NitgenClient.exe under Mono, one process shared by the test
 * class, and call its HTTP routes with JSON. A temporary file stands for the finger on the reader:
 * each capture first writes a seeded random 260 x 330 image there, so templates differ by seed,
 * and templates from earlier captures feed verify and match. Further tests check CORS preflight
 * answers, the error codes of bad requests, and that getpiddata's block decrypts with the UIDAI
 * private key.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using NitgenClient;
using NITGEN.SDK.NBioBSP;
using UIDAILib;
using Xunit;

namespace Security.Tests
{
    // Starts the built NitgenClient.exe under Mono, as the README does, with the reader stand-in's finger image.
    public class NitgenClientProcess : IDisposable
    {
        /// <summary>
        /// Directory of the test assembly, where NitgenClient.exe and UidaiPrivatekey.pfx are
        /// expected.
        /// </summary>
        public readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// GetTempFileName creates an empty file, so any capture times out until a test writes an
        /// image into it.
        /// </summary>
        public readonly string FingerImage = Path.GetTempFileName();
        public readonly string BaseAddress;
        private readonly Process process;

        public NitgenClientProcess()
        {
            // Port 0 lets the OS pick a free port; the listener is stopped at once so the client
            // process can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            BaseAddress = "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            ProcessStartInfo startInfo = new ProcessStartInfo("mono", "NitgenClient.exe " + BaseAddress)
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            // The child process reads the finger file's path from the variable the reader library
            // looks up.
            startInfo.EnvironmentVariables[NBioAPI.FingerVariable] = FingerImage;
            process = Process.Start(startInfo);
            // Blocks on the child's first output line; a failed start prints a different line, or
            // none, and the fixture fails.
            Assert.StartsWith("NitgenClient listens on", process.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            // The empty line ends Console.ReadLine in the client's Main, which then stops the
            // host.
            process.StandardInput.WriteLine();
            // Waits at most 10000 ms before the finger file is deleted.
            process.WaitForExit(10000);
            File.Delete(FingerImage);
        }
    }

    public class NitgenServiceTests : IClassFixture<NitgenClientProcess>
    {
        private readonly NitgenClientProcess nitgenClient;

        public NitgenServiceTests(NitgenClientProcess nitgenClient)
        {
            this.nitgenClient = nitgenClient;
        }

        /// <summary>
        /// Sends a POST with the request as JSON, or a GET when request is null; WebClient throws
        /// WebException on an HTTP error status, so an error code only reaches a test when it comes
        /// with a success status.
        /// </summary>
        private NitgenResponse Call(string route, NitgenRequest request)
        {
            using (WebClient client = new WebClient())
            {
                MemoryStream body = new MemoryStream();
                new DataContractJsonSerializer(typeof(NitgenRequest)).WriteObject(body, request);
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                string answer = request == null ? client.DownloadString(nitgenClient.BaseAddress + route)
                    : client.UploadString(nitgenClient.BaseAddress + route, Encoding.UTF8.GetString(body.ToArray()));
                return (NitgenResponse)new DataContractJsonSerializer(typeof(NitgenResponse)).ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(answer)));
            }
        }

        private NitgenResponse Capture(byte[] fingerImage, int timeOut)
        {
            // Overwrites the shared finger file before each capture; xUnit runs the tests of one
            // class one after another, so captures never see each other's images.
            File.WriteAllBytes(nitgenClient.FingerImage, fingerImage);
            return Call("capture", new NitgenRequest { Quality = 50, TimeOut = timeOut });
        }

        /// <summary>
        /// A uniform random image has a pixel standard deviation near 74, and the reader library's
        /// quality, twice that capped at 100, gives 100, above the 50 asked.
        /// </summary>
        private static byte[] Finger(int seed)
        {
            byte[] image = new byte[260 * 330];
            new Random(seed).NextBytes(image);
            return image;
        }

        /// <summary>
        /// Reverses Encrypter.encryptUsingSessionKey; Aes defaults to PKCS7 padding, which the
        /// decryptor strips.
        /// </summary>
        private static byte[] DecryptUsingSessionKey(byte[] key, string data)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Key = key;
                byte[] bytes = Convert.FromBase64String(data);
                return aes.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length);
            }
        }

        [Fact]
        public void InfoDescribesTheReader()
        {
            // A null request makes Call send a GET to info.
            DeviceInfo deviceInfo = Call("info", null).DeviceInfo;

            Assert.False(string.IsNullOrEmpty(deviceInfo.SerialNo));
            Assert.Equal("Nitgen", deviceInfo.Make);
            Assert.Equal("eNBioScan-C1", deviceInfo.Model);
            Assert.Equal(260, deviceInfo.Width);
            Assert.Equal(330, deviceInfo.Height);
        }

        [Fact]
        public void CaptureGivesAnIsoTemplateAndABitmap()
        {
            NitgenResponse response = Capture(Finger(1), 5);
            byte[] bitmap = Convert.FromBase64String(response.BitmapData);

            Assert.Equal("0", response.ErrorCode);
            Assert.NotEmpty(Convert.FromBase64String(response.IsoTemplate));
            Assert.Equal("BM", Encoding.ASCII.GetString(bitmap, 0, 2));
            // In a bitmap, bytes 18 and 22 hold the 32-bit width and height of the info header,
            // and byte 28 the 16-bit bits per pixel.
            Assert.Equal(260, BitConverter.ToInt32(bitmap, 18));
            Assert.Equal(330, BitConverter.ToInt32(bitmap, 22));
            Assert.Equal(8, BitConverter.ToInt16(bitmap, 28));
        }

        [Fact]
        public void VerifyFindsTheProbeOnlyInAGalleryThatHoldsIt()
        {
            string probe = Capture(Finger(2), 5).IsoTemplate;
            string unrelated = Capture(Finger(3), 5).IsoTemplate;

            // The gallery is comma-separated and verify succeeds when any entry matches; identical
            // templates correlate to 1, which the reader library scores 100000, while two random
            // images correlate near 0.
            Assert.True(Call("verify", new NitgenRequest { ProbTemplate = probe, GalleryTemplate = unrelated + "," + probe }).Status);
            Assert.False(Call("verify", new NitgenRequest { ProbTemplate = probe, GalleryTemplate = unrelated }).Status);
        }

        [Fact]
        public void MatchFindsTheLiveFingerInTheGallery()
        {
            string unrelated = Capture(Finger(4), 5).IsoTemplate;
            string live = Capture(Finger(5), 5).IsoTemplate;

            // Match captures a live finger itself, and the finger file still holds the seed 5
            // image, so it matches the second gallery entry.
            NitgenResponse response = Call("match", new NitgenRequest { Quality = 50, TimeOut = 5, GalleryTemplate = unrelated + "," + live });

            Assert.Equal("0", response.ErrorCode);
            Assert.True(response.Status);
        }

        /// <summary>
        /// Sends a CORS preflight for capture with the given Origin header.
        /// </summary>
        private WebResponse Preflight(string origin)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(nitgenClient.BaseAddress + "capture");
            request.Method = "OPTIONS";
            request.Headers["Origin"] = origin;
            return request.GetResponse();
        }

        [Fact]
        public void OptionsAnswersTheCorsPreflightOfAnAllowedOriginOnly()
        {
            using (WebResponse response = Preflight("http://localhost"))
            {
                Assert.Equal("http://localhost", response.Headers["Access-Control-Allow-Origin"]);
                Assert.Equal("POST, GET, OPTIONS", response.Headers["Access-Control-Allow-Methods"]);
                Assert.Equal("Content-Type", response.Headers["Access-Control-Allow-Headers"]);
            }
            // GetResponse would throw on an error status, so a disallowed origin still gets a
            // success answer, just without Allow-Origin.
            using (WebResponse response = Preflight("http://elsewhere.example"))
            {
                Assert.Null(response.Headers["Access-Control-Allow-Origin"]);
            }
        }

        [Fact]
        public void BadRequestsAndAnUnusableFingerAnswerTheirErrorCodes()
        {
            // The template comes from a real capture, so each call below fails only on the part
            // the test spoils.
            string template = Capture(Finger(6), 5).IsoTemplate;

            // An empty probe gives -1121, an empty gallery entry -1101, and a gallery of 11
            // templates -1001.
            Assert.Equal("-1121", Call("verify", new NitgenRequest { ProbTemplate = "", GalleryTemplate = template }).ErrorCode);
            Assert.Equal("-1101", Call("verify", new NitgenRequest { ProbTemplate = template, GalleryTemplate = "," + template }).ErrorCode);
            Assert.Equal("-1001", Call("verify", new NitgenRequest { ProbTemplate = template, GalleryTemplate = string.Join(",", Enumerable.Repeat(template, 11)) }).ErrorCode);
            // An all-zero image has quality 0, below 50, so the capture waits out its timeout and
            // returns CAPTURE_TIMEOUT, 0x204, written in decimal as 516.
            Assert.Equal(NBioAPI.CAPTURE_TIMEOUT.ToString(), Capture(new byte[260 * 330], 1).ErrorCode);
        }

        [Fact]
        public void GetPidDataAnswersAPidBlockThatUidaisKeyDecrypts()
        {
            Biometric[] biometrics =
            {
                new Biometric { BiometricData = "AAEC", BioType = "FMR", Pos = "LEFT_INDEX" },
                new Biometric { BiometricData = "AwQF", BioType = "FMR", Pos = "RIGHT_THUMB" }
            };
            // Decrypts the block as UIDAI would: RSA PKCS#1 on Sessionkey with the private key
            // from UidaiPrivatekey.pfx, then AES-ECB on Pid and Hmac.
            NitgenResponse response = Call("getpiddata", new NitgenRequest { Biometrics = biometrics });
            X509Certificate2 uidai = new X509Certificate2(Path.Combine(nitgenClient.Folder, "UidaiPrivatekey.pfx"), "");
            byte[] sessionKey = uidai.GetRSAPrivateKey().Decrypt(Convert.FromBase64String(response.PidData.Sessionkey), RSAEncryptionPadding.Pkcs1);
            byte[] pidXml = DecryptUsingSessionKey(sessionKey, response.PidData.Pid);
            Pid pid = UIDAILibTests.Read<Pid>(Encoding.UTF8.GetString(pidXml));

            Assert.Equal("0", response.ErrorCode);
            Assert.Equal(32, sessionKey.Length);
            Assert.Equal(response.PidData.PidTs, pid.ts);
            // Each Bio must come back with its type, position and value, in request order.
            Assert.Equal(new[] { "FMR LEFT_INDEX AAEC", "FMR RIGHT_THUMB AwQF" }, pid.bios.Select(bio => bio.type + " " + bio.posh + " " + bio.value));
            // The Hmac must decrypt to the SHA-256 of the decrypted Pid XML, and Ci must equal the
            // certificate's expiry day.
            Assert.Equal(SHA256.Create().ComputeHash(pidXml), DecryptUsingSessionKey(sessionKey, response.PidData.Hmac));
            Assert.Equal(uidai.NotAfter.ToString("yyyyMMdd"), response.PidData.Ci);
        }

        [Fact]
        public void GetPidDataRefusesMissingBiometrics()
        {
            // Both an empty list and a biometric without data are refused with -1101.
            Assert.Equal("-1101", Call("getpiddata", new NitgenRequest { Biometrics = new Biometric[0] }).ErrorCode);
            Assert.Equal("-1101", Call("getpiddata", new NitgenRequest { Biometrics = new[] { new Biometric { BioType = "FMR", Pos = "LEFT_INDEX" } } }).ErrorCode);
        }
    }
}
