// Stand-in for SafetyLib's sensor helpers (the safety-configuration library can't be had here):
// the password check and the sensor's password replies.
using System.Net;
using System.Text;
using LiDarHelper.Public.Function;

namespace SafetyLib.Public
{
    public static class Common
    {
        /// <summary>
        /// The token that names an upload ("SA" + token + ".sa"): here the password's MD5 in hex,
        /// as the password dialogs send it, made without asking the sensor at ep.
        /// </summary>
        public static string GsCheckPassword(IPEndPoint ep, string pw)
        {
            return IrCommon.GetMd5(Encoding.UTF8.GetBytes(pw));
        }
    }

    /// <summary>
    /// The sensor's reply to a reset request, e.g. {"Code":200,"ErrMsg":"","Key":"..."}; the key
    /// is what the user is shown.
    /// </summary>
    public class ResetPwd
    {
        public int Code { get; set; }
        public string ErrMsg { get; set; }
        public string Key { get; set; }

        public override string ToString() => Key;
    }

    /// <summary>
    /// The sensor's reply to a password change or reset, e.g. {"Code":200,"ErrMsg":"..."}.
    /// </summary>
    public class Pwd
    {
        public int Code { get; set; }
        public string ErrMsg { get; set; }
    }
}
