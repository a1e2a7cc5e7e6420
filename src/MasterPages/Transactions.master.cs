using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using FT.GenericBL;
using FT.MutualFundBL;

/// <summary>
/// Master page of the order pages: title, messages, choice of client, scheme, holding, and the order's checks
/// </summary>
public class MF_MasterPages_Transactions : System.Web.UI.MasterPage
{
    protected Literal litPageTitle, litMessage, litSchemeName, litAMCName, litNAV;
    protected Panel pnlClient;
    protected DropDownList ddlGroupId, ddlExchange, ddlFolio;
    protected TextBox txtClientId;

    /// <summary>
    /// Raised when the admin has chosen a client
    /// </summary>
    public event EventHandler<EventArgs> btnClickedEvent;

    public string TransactionType { get; set; }
    public string PageTitle { set { Page.Title = litPageTitle.Text = value; } }
    public string ClientId { get { return txtClientId.Text.Trim(); } set { txtClientId.Text = value; } }
    public bool EnabledClientId { set { txtClientId.Enabled = value; } }
    public string GroupId { get { return ddlGroupId.SelectedValue; } set { ddlGroupId.SelectedValue = value; } }
    public string ExchangeCode { get { return ddlExchange.SelectedValue; } set { ddlExchange.SelectedValue = value; } }
    public string FolioNo { get { return ddlFolio.SelectedValue; } }

    /// <summary>
    /// Page_Load Event: the choice of client is for admin users
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        pnlClient.Visible = GenericConfigManager.IsAdminUser;
    }

    /// <summary>
    /// Client chosen: tells the page
    /// </summary>
    protected void btnGo_Click(object sender, EventArgs e)
    {
        btnClickedEvent?.Invoke(this, e);
    }

    /// <summary>
    /// Fills the client groups
    /// </summary>
    public void BindGroupId()
    {
        ddlGroupId.DataSource = MFManager.GetDataset("SELECT DISTINCT sGroupId FROM holding ORDER BY 1", SessionManager.GetLoggedinUser.UserInfo.MFConString).ResponseDataset;
        ddlGroupId.DataBind();
    }

    /// <summary>
    /// Fills the exchanges
    /// </summary>
    public void BindExchange()
    {
        ddlExchange.DataSource = MFManager.GetDataset("SELECT * FROM exchange ORDER BY 1", SessionManager.GetLoggedinUser.UserInfo.MFConString).ResponseDataset;
        ddlExchange.DataBind();
    }

    /// <summary>
    /// Shows a message, as success or as error
    /// </summary>
    public void SetErrorMessage(string strMessage, bool blnSuccess)
    {
        litMessage.Text = "<div class=\"" + (blnSuccess ? "success" : "error") + "\">" + strMessage + "</div>";
    }

    /// <summary>
    /// Shows the scheme's name, AMC and NAV
    /// </summary>
    public void SetSchemeBasicDetails(DataSet dsSchemeDetails)
    {
        DataRow _drScheme = dsSchemeDetails.Tables[0].Rows[0];
        litSchemeName.Text = HttpUtility.HtmlEncode(_drScheme["sSchemeName"]);
        litAMCName.Text = HttpUtility.HtmlEncode(_drScheme["sAMCName"]);
        litNAV.Text = _drScheme["nNAV"].ToString();
        ViewState["NAV"] = Convert.ToDouble(_drScheme["nNAV"]);
    }

    /// <summary>
    /// Shows the client's folios and units; when an order is changed, its folio is chosen
    /// </summary>
    public void SetUserSchemeDetails(DataSet dsUserDetails, string strTransactionMode, TransactionDetails objTransactionDetails)
    {
        ViewState["Holding"] = dsUserDetails.Tables[0];
        ddlFolio.Items.Clear();
        foreach (DataRow _drFolio in dsUserDetails.Tables[0].Rows)
        {
            ddlFolio.Items.Add(new ListItem(_drFolio["sFolioNo"] + " : " + Convert.ToDouble(_drFolio["nUnits"]).ToString("0.0000") + " units", _drFolio["sFolioNo"].ToString()));
        }
        if (strTransactionMode == Convert.ToString((int)GenericData.TransactionMode.Altered) && ddlFolio.Items.FindByValue(objTransactionDetails.FolioNo) != null)
        {
            ddlFolio.SelectedValue = objTransactionDetails.FolioNo;
        }
    }

    /// <summary>
    /// The chosen folio's row of the holding shown, or null
    /// </summary>
    private DataRow GetFolioRow()
    {
        foreach (DataRow _drFolio in ((ViewState["Holding"] as DataTable) ?? new DataTable()).Rows)
        {
            if (_drFolio["sFolioNo"].ToString() == FolioNo) { return _drFolio; }
        }
        return null;
    }

    /// <summary>
    /// Units of the chosen folio
    /// </summary>
    public double GetRedeemUnits()
    {
        DataRow _drFolio = GetFolioRow();
        return _drFolio == null ? 0 : Convert.ToDouble(_drFolio["nUnits"]);
    }

    /// <summary>
    /// Whether a client's folio is there to switch from; else says so
    /// </summary>
    public bool OnSubmit()
    {
        bool _blnFolio = GetFolioRow() != null;
        if (!_blnFolio)
        {
            SetErrorMessage(MsgManager.GetMsgCodeValue("MF201"), false);
        }
        return _blnFolio;
    }

    /// <summary>
    /// Puts the shown holding's client, group, exchange and folio on the order and checks it;
    /// in Confirm mode saves it when it is right
    /// </summary>
    public GenericResponse SubmitTransaction(TransactionDetails objTransactionDetails, string strOEUIMode)
    {
        GenericResponse _objResponse = new GenericResponse();
        LoggedinUser _objUser = SessionManager.GetLoggedinUser;
        DataRow _drFolio = GetFolioRow();
        if (_drFolio == null)
        {
            _objResponse.Messages.Add(MsgManager.GetMsgCodeValue("MF201"));
            return _objResponse;
        }
        objTransactionDetails.UserId = _drFolio["sUserId"].ToString();
        objTransactionDetails.GroupId = _drFolio["sGroupId"].ToString();
        objTransactionDetails.FolioNo = FolioNo;
        objTransactionDetails.ExchangeCode = Convert.ToInt32(ExchangeCode);
        double _dblUnits = GetRedeemUnits();

        bool _blnListed = false;
        foreach (DataRow _drScheme in MFCommonMethods.GetAMCWiseSchemeList(objTransactionDetails.AMCCode, _objUser.XPlazaGroupId, objTransactionDetails.SchemeCode, TransactionType, _objUser.UserInfo.MFConString).ResponseDataset.Tables[0].Rows)
        {
            _blnListed |= _drScheme["nSchemeCode"].ToString() == objTransactionDetails.InSchemeCode;
        }
        if (!_blnListed)
        {
            _objResponse.Messages.Add(MsgManager.GetMsgCodeValue("MF202"));
        }
        if (objTransactionDetails.Units <= 0 && objTransactionDetails.Amount <= 0)
        {
            _objResponse.Messages.Add(MsgManager.GetMsgCodeValue("MF203"));
        }
        else if (objTransactionDetails.Units > _dblUnits || objTransactionDetails.Amount > _dblUnits * (double)ViewState["NAV"])
        {
            _objResponse.Messages.Add(MsgManager.GetMsgCodeValue("MF204"));
        }
        if (objTransactionDetails.TransactionMode == Convert.ToString((int)GenericData.TransactionMode.Altered)
            && new TransactionDetails(objTransactionDetails.TransactionSeqNo, TransactionType, _objUser.UserInfo.MFConString).LastUpdateTime != objTransactionDetails.LastUpdateTime)
        {
            _objResponse.Messages.Add(MsgManager.GetMsgCodeValue("MF205"));
        }

        _objResponse.ResponseStatus = _objResponse.Messages.Count == 0;
        if (_objResponse.ResponseStatus && strOEUIMode == GenericData.OEUIMode.Confirm)
        {
            _objResponse = objTransactionDetails.Save(_objUser.UserInfo.MFConString);
            if (!_objResponse.ResponseStatus)
            {
                _objResponse.Messages.Add(MsgManager.GetMsgCodeValue("MF45"));
            }
        }
        return _objResponse;
    }
}
