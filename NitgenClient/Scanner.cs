/*
 * Wraps one NBioAPI instance for the service: the device is opened on the first capture and
 * counted as open once an open succeeds, a capture returns the raw image together with its bitmap,
 * ISO template, ISO image and WSQ forms, and matching decodes two Base64 ISO templates and
 * compares the score with HostService.MatchThreshold. Init, Capture and MatchISO return the SDK's
 * error code as an int and pass its text back through a ref description.
 */
namespace NitgenClient
{
    using System;
    using NITGEN.SDK.NBioBSP;

    public class Scanner
    {
        private NBioAPI nbioApi = new NBioAPI();
        private bool deviceOpened = false;

        public int Init(ref string errorDescription)
        {
            uint errorCode = nbioApi.OpenDevice();
            // Only a success code marks the device open, so a failed open is tried again on the
            // next Capture.
            deviceOpened = errorCode == NBioAPI.NONE;
            errorDescription = NBioAPI.GetErrorDescription(errorCode);
            return (int)errorCode;
        }

        public string getserialno()
        {
            return nbioApi.GetSerialNo();
        }

        public int Capture(int minQuality, int timeOut, ref string errorDescription, ref byte[] rawImage, ref byte[] bmpImage, ref int quality, ref int nfiq, ref byte[] isoTemplate, ref byte[] isoImage, ref byte[] wsqImage)
        {
            // A failed Init returns its code at once and leaves every image and quality output as
            // the caller passed it.
            int errorCode = deviceOpened ? 0 : Init(ref errorDescription);
            if (errorCode != 0)
            {
                return errorCode;
            }

            errorCode = (int)nbioApi.Capture(minQuality, timeOut, out rawImage, out quality);
            errorDescription = NBioAPI.GetErrorDescription((uint)errorCode);
            // The derived forms are built only from a successful capture; on failure only
            // rawImage, quality and the description change.
            if (errorCode == 0)
            {
                bmpImage = nbioApi.GetBmp(rawImage);
                nfiq = nbioApi.GetNfiq(rawImage);
                isoTemplate = nbioApi.GetIsoTemplate(rawImage);
                isoImage = nbioApi.GetIsoImage(rawImage);
                wsqImage = nbioApi.GetWsq(rawImage);
            }
            return errorCode;
        }

        public string BytesToBase64EncodedString(byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        public int MatchISO(string probeIso, string galleryIso, ref string errorDescription, ref int score)
        {
            uint errorCode = nbioApi.MatchIso(Convert.FromBase64String(probeIso), Convert.FromBase64String(galleryIso), out score);
            errorDescription = NBioAPI.GetErrorDescription(errorCode);
            // A comparison below the threshold keeps the success code and changes only the
            // description, so callers must check the score; with a threshold of 40000, for
            // example, a score of 12000 returns 0 with "Not matched".
            if (errorCode == NBioAPI.NONE && score < HostService.MatchThreshold)
            {
                errorDescription = "Not matched";
            }
            return (int)errorCode;
        }
    }
}
