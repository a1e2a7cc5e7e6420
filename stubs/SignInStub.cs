// Sign-in stand-in: the larger program's sign-in service is not part of this project.
// SignIn.axd?UserId=..&GroupId=..&XPlazaGroupId=..&Admin=Y|N&ReturnUrl=.. signs that user into the
// session as SessionManager reads it, with web.config's MFConString, then goes on to ReturnUrl.
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using FT.GenericBL;

public class SignInStub : IHttpHandler, IRequiresSessionState
{
    public bool IsReusable { get { return true; } }

    public void ProcessRequest(HttpContext context)
    {
        HttpRequest _objRequest = context.Request;
        if (string.IsNullOrEmpty(_objRequest["UserId"]))
        {
            context.Response.Write("Sign-in stand-in: add UserId, GroupId, XPlazaGroupId and Admin=Y|N to this address.");
            return;
        }
        LoggedinUser _objUser = new LoggedinUser { UserId = _objRequest["UserId"], GroupId = _objRequest["GroupId"], XPlazaGroupId = _objRequest["XPlazaGroupId"], IsAdmin = _objRequest["Admin"] == "Y" };
        _objUser.UserInfo.MFConString = ConfigurationManager.ConnectionStrings["MFConString"].ConnectionString;
        context.Session[SessionManager.LoggedinUserKey] = _objUser;
        context.Response.Redirect(_objRequest["ReturnUrl"] ?? "~/frmUnitHoldings.aspx");
    }
}
