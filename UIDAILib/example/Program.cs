/*
 * Builds a sample UIDAI Auth request and prints it as XML, then reads an AuthRes XML file named by
 * the first argument and prints its ret, code and err. The Pid is serialized to UTF-8, a fresh
 * session key encrypts both the Pid and its SHA-256 hash, the certificate UidaiPublickey.cer
 * beside the program encrypts the session key, and that certificate's expiry day goes into the
 * skey.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UIDAILib;

namespace UIDAILibExample
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The "s" format gives a sortable local time with no offset.
            Pid pid = new Pid
            {
                ts = DateTime.Now.ToString("s"),
                demo = new Demo { Identity = new PersonalIdentity { name = "Anil Kumar", gender = Gender.M } },
                bios = new List<Bio> { new Bio { type = BiometricType.FMR, posh = BiometricPosition.LEFT_INDEX, value = "Rk1SACAyMAA=" } }
            };
            XMLUtils utility = new XMLUtils();
            byte[] pidBytes = Encoding.UTF8.GetBytes(utility.Serialize(typeof(Pid), pid));
            Encrypter encrypter = new Encrypter(File.ReadAllBytes(AppDomain.CurrentDomain.BaseDirectory + "UidaiPublickey.cer"));
            byte[] sessionKey = encrypter.generateSessionKey();
            // The hash is taken over the same pidBytes that are encrypted, so whoever decrypts
            // data can recompute it and compare it with the decrypted hmac.
            Auth auth = new Auth
            {
                uid = "999999990019",
                tid = "public",
                ac = "public",
                sa = "public",
                txn = "example:" + DateTime.Now.Ticks,
                uses = new Uses { pi = YesNoType.y, bio = YesNoType.y, bt = "FMR" },
                meta = new Meta { udc = "NITGEN01", fdc = "NC", idc = "NA", lov = "560103" },
                skey = new Skey { ci = encrypter.getCertificateIdentifier(), value = Convert.ToBase64String(encrypter.encryptUsingPublicKey(sessionKey)) },
                data = new Data { type = DataType.X, value = Convert.ToBase64String(encrypter.encryptUsingSessionKey(sessionKey, pidBytes)) },
                hmac = new Hmac { value = Convert.ToBase64String(encrypter.encryptUsingSessionKey(sessionKey, encrypter.generateSha256Hash(pidBytes))) }
            };
            Console.WriteLine(utility.Serialize(typeof(Auth), auth));

            // args[0] must name an AuthRes file; with no argument, indexing throws
            // IndexOutOfRangeException after the request has been printed.
            using (FileStream authResFile = File.OpenRead(args[0]))
            {
                AuthRes authRes = (AuthRes)new XmlSerializer(typeof(AuthRes)).Deserialize(authResFile);
                Console.WriteLine("ret=" + authRes.ret + " code=" + authRes.code + " err=" + authRes.err);
            }
        }
    }
}
