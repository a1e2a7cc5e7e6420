using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;

namespace FT.GenericBL
{
    /// <summary>
    /// Answer of a business call: its status, its data and its messages
    /// </summary>
    public class GenericResponse
    {
        public bool ResponseStatus;
        public DataSet ResponseDataset;
        public List<string> Messages = new List<string>();
    }

    /// <summary>
    /// Values shared by the site's pages
    /// </summary>
    public static class GenericData
    {
        public enum TransactionMode { New, Altered }
        public static class OEUIMode { public const string Submit = "Submit", Confirm = "Confirm"; }
        public static class MFOrderType { public const string Switch = "Switch"; }
        public static class StatusNew { public const string Y = "Y"; }
    }

    /// <summary>
    /// The signed-in user as the session keeps it
    /// </summary>
    public class LoggedinUser
    {
        public string UserId, GroupId, XPlazaGroupId;
        public bool IsAdmin;
        public UserInfo UserInfo = new UserInfo();
    }

    /// <summary>
    /// The signed-in user's settings
    /// </summary>
    public class UserInfo
    {
        public string MFConString;
    }

    /// <summary>
    /// Reads the signed-in user from the session
    /// </summary>
    public static class SessionManager
    {
        public const string LoggedinUserKey = "LoggedinUser";

        /// <summary>
        /// The signed-in user, or null when nobody is signed in
        /// </summary>
        public static LoggedinUser GetLoggedinUser
        {
            get { return HttpContext.Current.Session[LoggedinUserKey] as LoggedinUser; }
        }
    }

    /// <summary>
    /// The signed-in user's rights
    /// </summary>
    public static class GenericConfigManager
    {
        public static bool IsAdminUser
        {
            get { return SessionManager.GetLoggedinUser.IsAdmin; }
        }
    }

    /// <summary>
    /// Texts of the message codes, from App_Data/Messages.txt
    /// </summary>
    public static class MsgManager
    {
        private static Dictionary<string, string> _dicMessages;

        public static string GetMsgCodeValue(string strMsgCode)
        {
            _dicMessages = _dicMessages ?? File.ReadAllLines(HttpContext.Current.Server.MapPath("~/App_Data/Messages.txt")).Select(l => l.Split(new[] { '=' }, 2)).Where(a => a.Length == 2).ToDictionary(a => a[0], a => a[1]);
            return _dicMessages[strMsgCode];
        }
    }

    /// <summary>
    /// The site's error log, App_Data/ErrorLog.txt
    /// </summary>
    public static class ErrorLog
    {
        public static void WriteLog(string strPage, string strMethod, string strText)
        {
            File.AppendAllText(HttpContext.Current.Server.MapPath("~/App_Data/ErrorLog.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + strPage + " " + strMethod + ": " + strText + Environment.NewLine);
        }
    }

    /// <summary>
    /// Reads the request
    /// </summary>
    public static class RequestManager
    {
        /// <summary>
        /// The request's parameters, or null when it has none
        /// </summary>
        public static NameValueCollection GetNameValueCollection()
        {
            NameValueCollection _nvcQuery = HttpContext.Current.Request.QueryString;
            return _nvcQuery.Count > 0 ? _nvcQuery : null;
        }
    }
}
