/*
 * Places a new mutual fund switch order or edits an existing one, working through the Transactions
 * master page for scheme, investor and submission handling. On first load it reads the request's
 * name/value collection and follows one of two paths. One path uses the scheme, AMC and exchange
 * codes passed from holdings. The other, with TransactionMode and TransactionNo, reloads a stored
 * order for editing. Hidden inputs carry the scheme, AMC, transaction mode, composite transaction
 * number and order time across postbacks. Submit validates through the master, builds the order
 * and, on success, locks the inputs and shows the confirm panel; Confirm resends the same order in
 * Confirm mode, and Cancel unlocks the inputs.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FTWebControl;
using FT;
using FT.GenericBL;
using FT.MutualFundBL;
using System.Collections.Specialized;

public partial class MF_frmSwitchTransaction : FT.BasePage
{

    #region Properties
    protected FTWebLiteral lblAMC;
    protected DropDownList ddlSchemeName;
    protected HtmlInputRadioButton rSwitchAllUnit;
    protected FTWebLiteral FTWebLiteral1;
    protected HtmlInputRadioButton rUnitsToBeSwitched;
    protected FTWebLiteral FTWebLiteral2;
    protected HtmlInputText txtUnitsSwitched;
    protected HtmlInputRadioButton rAmountToBeSwitched;
    protected FTWebLiteral FTWebLiteral3;
    protected HtmlInputText txtAmountSwitched;
    protected CheckBox chkTC;
    /// <summary>
    /// Holds the source scheme code for every later postback, because nvcCollection is read only on
    /// the first request.
    /// </summary>
    protected HtmlInputHidden hidSchemeCode;
    protected HtmlInputHidden hidAMCCode;
    protected HtmlInputHidden hidTransactionMode;
    /// <summary>
    /// Holds "TransactionNo|InTransactionSeqNo", composed during the edit load and split again in
    /// SubmitTransactionToMaster.
    /// </summary>
    protected HtmlInputHidden hidTransactionNo;
    /// <summary>
    /// Keeps the edited order's LastUpdateTime so it can be sent back unchanged when the order is
    /// resubmitted.
    /// </summary>
    protected HtmlInputHidden hidOrderTime;
    /// <summary>
    /// Set to "UH", "MW" or "OB" depending on which entry path Page_Load took.
    /// </summary>
    protected HtmlInputHidden hidBackMenuId;
    protected FTWebButton btnSubmit; // Submit
    protected FTWebButton btnBack;
    protected HtmlGenericControl divSubmit;
    protected FTWebButton btnConfirm;  //Confirm
    protected FTWebButton btnCancel;   // Cancel
    protected HtmlGenericControl divConfirm;
    protected CustomValidator cvSwitch;
    /// <summary>
    /// Filled only inside the first-load branch of Page_Load, so it stays null on postbacks.
    /// </summary>
    private NameValueCollection nvcCollection;

    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// Every scheme display, investor lookup and submission on this page goes through this typed
    /// master, so the page must run under MF_MasterPages_Transactions.
    /// </summary>
    public new MF_MasterPages_Transactions Master
    {
        get { return ((MF_MasterPages_Transactions)base.Master); }
    }

    #endregion Properties
    /// <summary>
    /// Page_Load Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Subscribed on every request, postbacks included, because event handler attachments
            // are not kept between requests; Master_btnClickedEvent would not fire on a postback
            // otherwise.
            Master.btnClickedEvent += new EventHandler<EventArgs>(Master_btnClickedEvent);
            Master.TransactionType = "Switch";
            Master.PageTitle = "Mutual Fund - Place Order Switch";

            // Everything below runs once per page visit; postbacks rely on the hidden fields and
            // view state instead.
            if (!Page.IsPostBack)
            {
                ddlSchemeName.Focus();
                nvcCollection = RequestManager.GetNameValueCollection();
                // A null collection means no entry parameters at all, which shows message MF38
                // instead of loading anything.
                if (nvcCollection != null)
                {
                    // Group and exchange lists are bound before any path assigns
                    // Master.ExchangeCode, ClientId or GroupId.
                    Master.BindGroupId();
                    Master.BindExchange();
                    string _strSchemeCode = string.Empty, _strAMCCode = string.Empty, _strClientId = string.Empty, _strGroupId = string.Empty, _strFolioNo = string.Empty, _strExchangeCode = string.Empty;

                    //// Start:Used to get call from unitholding scheme detail on click of switch
                    if (!string.IsNullOrEmpty(nvcCollection["SchemeCode"]) && !string.IsNullOrEmpty(nvcCollection["AMCCode"]) && !string.IsNullOrEmpty(nvcCollection["EC"]))
                    {
                        // This holdings path needs all three of SchemeCode, AMCCode and EC; if any
                        // is missing, control falls to the TransactionMode check.
                        _strSchemeCode = nvcCollection["SchemeCode"];
                        _strAMCCode = nvcCollection["AMCCode"];
                        hidSchemeCode.Value = _strSchemeCode;
                        hidAMCCode.Value = _strAMCCode;
                        _strExchangeCode = nvcCollection["EC"];
                        Master.ExchangeCode = _strExchangeCode;
                        if (_strSchemeCode.Length > 0 && _strAMCCode.Length > 0)
                        {
                            // "UH" is the default for this path; it is replaced by "MW" below when
                            // no client and group are supplied.
                            hidBackMenuId.Value = "UH";
                            SetSchemeDetails(_strSchemeCode, _strExchangeCode);
                            if (!string.IsNullOrEmpty(nvcCollection["ClientId"]) && !string.IsNullOrEmpty(nvcCollection["GroupId"]))
                            {
                                // FolioNo is not checked and may be null or empty when passed on.
                                _strClientId = nvcCollection["ClientId"];
                                _strGroupId = nvcCollection["GroupId"];
                                _strFolioNo = nvcCollection["FolioNo"];
                                SetUserAMCTransactionDetails(_strClientId, _strGroupId, _strExchangeCode, _strSchemeCode, _strAMCCode, _strFolioNo, Convert.ToString((int)GenericData.TransactionMode.New), null);
                                // Only admins have the master's client and group set from the
                                // request, but the client selector is locked for every user.
                                if (GenericConfigManager.IsAdminUser)
                                {
                                    Master.ClientId = _strClientId;
                                    Master.GroupId = _strGroupId;
                                }
                                Master.EnabledClientId = false;
                            }
                            else
                            {
                                // For a non-admin the logged-in user's own ids are used. For an
                                // admin nothing more is loaded here, and details arrive only when
                                // the master raises Master_btnClickedEvent.
                                hidBackMenuId.Value = "MW";
                                if (!GenericConfigManager.IsAdminUser)
                                {
                                    _strClientId = SessionManager.GetLoggedinUser.UserId;
                                    _strGroupId = SessionManager.GetLoggedinUser.GroupId;
                                    SetUserAMCTransactionDetails(_strClientId, _strGroupId, _strExchangeCode, _strSchemeCode, _strAMCCode, Master.FolioNo, Convert.ToString((int)GenericData.TransactionMode.New), null);
                                }
                            }
                        }
                        else
                        {
                            Master.SetErrorMessage(MsgManager.GetMsgCodeValue("MF19"), false);
                        }
                    }
                    //// End :Used to get call from unitholding scheme detail on click of switch
                    //// Start:Used to get call from Unitholingin on click of Edit
                    else if (!string.IsNullOrEmpty(nvcCollection["TransactionMode"])) //Call from order book
                    {
                        // This is the order book edit path; a TransactionMode without a
                        // TransactionNo leaves the page empty with no message.
                        hidTransactionMode.Value = nvcCollection["TransactionMode"];
                        if (!string.IsNullOrEmpty(nvcCollection["TransactionNo"]))
                        {
                            // Only Altered mode is handled; any other mode value also leaves the
                            // page unloaded and silent.
                            if (hidTransactionMode.Value == Convert.ToString((int)GenericData.TransactionMode.Altered))
                            {
                                hidBackMenuId.Value = "OB";
                                string _strTransactionNo = nvcCollection["TransactionNo"];
                                if (_strTransactionNo.Length > 0)
                                {
                                    // Loads the stored switch order; the scheme, AMC, exchange,
                                    // user and folio shown below all come from it, not from the
                                    // request.
                                    TransactionDetails _objTransactionDetails = new TransactionDetails(_strTransactionNo, "Switch", SessionManager.GetLoggedinUser.UserInfo.MFConString);
                                    // The order number and its in-leg sequence number are packed
                                    // into one hidden value, for example "1234" and "5" become
                                    // "1234|5".
                                    hidTransactionNo.Value = _strTransactionNo + "|" + _objTransactionDetails.InTransactionSeqNo;
                                    _strSchemeCode = _objTransactionDetails.SchemeCode;
                                    hidSchemeCode.Value = _strSchemeCode;
                                    hidAMCCode.Value = _objTransactionDetails.AMCCode;
                                    _strExchangeCode = _objTransactionDetails.ExchangeCode.ToString();
                                    Master.ExchangeCode = _objTransactionDetails.ExchangeCode.ToString();
                                    if (GenericConfigManager.IsAdminUser)
                                    {
                                        Master.ClientId = _objTransactionDetails.UserId;
                                        Master.GroupId = _objTransactionDetails.GroupId;
                                    }
                                    Master.EnabledClientId = false;
                                    if (_strSchemeCode.Length > 0)
                                    {
                                        SetSchemeDetails(_strSchemeCode, _strExchangeCode);
                                        // Passing the loaded order lets
                                        // SetUserAMCTransactionDetails preselect the target scheme
                                        // and restore the switch option.
                                        SetUserAMCTransactionDetails(_objTransactionDetails.UserId, _objTransactionDetails.GroupId, _objTransactionDetails.ExchangeCode.ToString(), _strSchemeCode, _objTransactionDetails.AMCCode, _objTransactionDetails.FolioNo, Convert.ToString((int)GenericData.TransactionMode.Altered), _objTransactionDetails);
                                    }
                                    else
                                    {
                                        // An order whose scheme code is empty shows MF19, the same
                                        // message as an incomplete holdings request.
                                        Master.SetErrorMessage(MsgManager.GetMsgCodeValue("MF19"), false);
                                    }
                                }
                                else
                                {
                                    // MF37 is shown when the transaction number is present but
                                    // empty.
                                    Master.SetErrorMessage(MsgManager.GetMsgCodeValue("MF37"), false);
                                }
                            }
                        }
                    }
                    //// End:Used to get call from Unitholingin on click of Edit 
                }
                else
                {
                    Master.SetErrorMessage(MsgManager.GetMsgCodeValue("MF38"), false);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception during loading is logged and replaced by the generic MF45 message, so
            // a partly filled page can remain.
            ErrorLog.WriteLog("frmSwitchTransaction.aspx", "Page_Load", ex.ToString());
            Master.SetErrorMessage(MsgManager.GetMsgCodeValue("MF45"), false);
        }
    }

    /// <summary>
    /// Master_btnClickedEvent
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Master_btnClickedEvent(object sender, EventArgs e)
    {
        // Reloads investor details and the target scheme list from the master's current client,
        // group, exchange and folio. Because it passes New mode, the choice is reset to switching
        // all units.
        SetUserAMCTransactionDetails(Master.ClientId, Master.GroupId, Master.ExchangeCode, hidSchemeCode.Value, hidAMCCode.Value, Master.FolioNo, Convert.ToString((int)GenericData.TransactionMode.New), null);
    }

    /// <summary>
    /// Get Scheme Details
    /// </summary>
    /// <param name="strSchemeCode"></param>
    /// <param name="strExchCode"></param>
    private void SetSchemeDetails(string strSchemeCode, string strExchCode)
    {
        // The exchange code must be numeric, since Convert.ToInt32 throws otherwise, and the
        // scheme block is shown only when the call succeeds with at least one table.
        GenericResponse _objGenericResponse = MFManager.GetSchemeDetails(Convert.ToInt32(strExchCode), strSchemeCode, "SIP", SessionManager.GetLoggedinUser.UserInfo.MFConString, SessionManager.GetLoggedinUser.XPlazaGroupId);
        if (_objGenericResponse.ResponseStatus && _objGenericResponse.ResponseDataset.Tables.Count > 0)
        {
            Master.SetSchemeBasicDetails(_objGenericResponse.ResponseDataset);
        }
    }

    /// <summary>
    /// Get Investor Deatils
    /// </summary>
    /// <param name="strUserId"></param>
    /// <param name="strGroupId"></param>
    /// <param name="strExchCode"></param>
    /// <param name="strSchemeCode"></param>
    /// <param name="strAMCCode"></param>
    /// <param name="strFolioNo"></param>
    /// <param name="strTransactionMode"></param>
    private void SetUserAMCTransactionDetails(string strUserId, string strGroupId, string strExchCode, string strSchemeCode, string strAMCCode, string strFolioNo, string strTransactionMode, TransactionDetails objTransactionDetails)
    {
        // Fetches the investor's holding details for the scheme; the master receives the mode and
        // the optional stored order to fill its own fields.
        GenericResponse _objGenericResponse = MFManager.GetUserAMCDetails(strUserId, strGroupId, 1, strSchemeCode, strAMCCode, strFolioNo, "P", "Y", "SIP", SessionManager.GetLoggedinUser.UserInfo.MFConString);
        Master.TransactionType = "Switch";
        if (_objGenericResponse.ResponseStatus && _objGenericResponse.ResponseDataset.Tables.Count > 0)
        {
            Master.SetUserSchemeDetails(_objGenericResponse.ResponseDataset, strTransactionMode, objTransactionDetails);
        }

        // The target scheme list is filtered by AMC, group and the source scheme code, using
        // "Switch" as the transaction type.
        GenericResponse _objGenericResponseGetSchemes = MFCommonMethods.GetAMCWiseSchemeList(strAMCCode, SessionManager.GetLoggedinUser.XPlazaGroupId, strSchemeCode,"Switch",SessionManager.GetLoggedinUser.UserInfo.MFConString);

        if(_objGenericResponseGetSchemes.ResponseStatus && _objGenericResponseGetSchemes.ResponseDataset.Tables.Count >0)
        {
            // Column sSchemeName supplies the visible text and nSchemeCode the value of each
            // target scheme.
            ddlSchemeName.DataSource = _objGenericResponseGetSchemes.ResponseDataset.Tables[0];
            ddlSchemeName.DataTextField = "sSchemeName";
            ddlSchemeName.DataValueField = "nSchemeCode";
            ddlSchemeName.DataBind();
            // The placeholder is inserted after DataBind, because binding clears existing items;
            // Insert(0, string) gives it the text and value "Select".
            ddlSchemeName.Items.Insert(0, "Select");
        }

        //For Edit transaction 
        if (strTransactionMode == Convert.ToString((int)GenericData.TransactionMode.Altered))
        {
            // The dropdown's target scheme is preselected from the stored order, and the order
            // time is saved for the resubmission check.
            ddlSchemeName.SelectedValue = objTransactionDetails.InSchemeCode;
            hidOrderTime.Value = objTransactionDetails.LastUpdateTime;
            if (objTransactionDetails != null)
            {
                // A close-account order selects "switch all" and returns at once, so neither text
                // box is filled.
                if (objTransactionDetails.CloseAccount == "Y")
                {
                    rSwitchAllUnit.Checked = true;
                    return;
                }
                else if (objTransactionDetails.Units > 0)
                {
                    // A unit-based order shows its units to two decimals, for example 10.5 becomes
                    // "10.50", and only the units box is enabled.
                    rUnitsToBeSwitched.Checked = true;
                    txtUnitsSwitched.Value = objTransactionDetails.Units.ToString("0.00");
                    txtUnitsSwitched.Disabled = false;
                    txtAmountSwitched.Disabled = true;
                }

                // This check runs after the units check, so an order with both values positive
                // ends with the amount radio checked and the units box disabled. For example,
                // Amount 5000 shows "5000.00".
                if (objTransactionDetails.Amount > 0)
                {
                    rAmountToBeSwitched.Checked = true;
                    txtAmountSwitched.Value = objTransactionDetails.Amount.ToString("0.00");
                    txtAmountSwitched.Disabled = false;
                    txtUnitsSwitched.Disabled = true;
                    return;
                }

            }
        }
        else
        {
            // New orders start with "switch all" selected and both text boxes disabled.
            rSwitchAllUnit.Checked = true;
            txtAmountSwitched.Disabled = true;
            txtUnitsSwitched.Disabled = true;
        }
    }

    /// <summary>
    /// Submit button click event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            // The master's OnSubmit acts as the gate; when it returns false, nothing is built or
            // sent.
            if (Master.OnSubmit())
            {
                GenericResponse _objResponse = SubmitTransactionToMaster(GenericData.OEUIMode.Submit);
                // Messages are shown whether or not the submit succeeded, so a successful response
                // can still carry notices.
                if (_objResponse.Messages.Count > 0)
                {
                    Master.SetErrorMessage(PrepareDisplayMessage(_objResponse.Messages), false);
                }

                // Success locks the form and shows the confirm panel; failure keeps it editable.
                if (_objResponse.ResponseStatus)
                {
                    DisableFields();
                }
                else
                {
                    EnableFields();
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmSwitchTransaction.aspx", "btnSubmit_Click", ex.ToString());
            Master.SetErrorMessage(MsgManager.GetMsgCodeValue("MF45"), false);
        }
    }

    /// <summary>
    /// Prepare Error Message Readable format
    /// </summary>
    /// <param name="lstMessages"></param>
    /// <returns></returns>
    private string PrepareDisplayMessage(List<string> lstMessages)
    {
        // Each message becomes "<br/><li>" followed by its text; for example, ["A","B"] gives
        // "<br/><li>A<br/><li>B", and an empty list gives an empty string.
        StringBuilder sbMessages = new StringBuilder();
        foreach (string _strMessage in lstMessages)
        {
            sbMessages.Append("<br/><li>");
            sbMessages.Append(_strMessage);
        }
        return sbMessages.ToString();
    }

    /// <summary>
    /// Common Method to save transaction details to Master LLC
    /// </summary>
    /// <param name="strOEUIMode"></param>
    private GenericResponse SubmitTransactionToMaster(string strOEUIMode)
    {
        // Builds the order from the current controls and hidden fields; both Submit and Confirm
        // call this builder, so they send the same content in different modes.
        TransactionDetails _objTransactionDetails = new TransactionDetails();
        _objTransactionDetails.SchemeCode = hidSchemeCode.Value.Trim();
        _objTransactionDetails.AMCCode = hidAMCCode.Value.Trim();
        // The held scheme from the hidden fields is sent with type "SO", while the dropdown's
        // scheme goes as InSchemeCode with type "SI".
        _objTransactionDetails.TransactionType = "SO";
        _objTransactionDetails.SubTransactionType = GenericData.MFOrderType.Switch;
        if (hidTransactionMode.Value == Convert.ToString((int)GenericData.TransactionMode.Altered))
        {
            _objTransactionDetails.TransactionMode = Convert.ToString((int)GenericData.TransactionMode.Altered);
            // Splits the value composed in Page_Load, so "1234|5" gives TransactionSeqNo "1234"
            // and InTransactionSeqNo "5". The value must contain the separator or index 1 throws.
            string[] _arrTransactionNo = hidTransactionNo.Value.Split("|".ToCharArray());
            _objTransactionDetails.TransactionSeqNo = _arrTransactionNo[0].Trim();
            // For an edit, the base sequence number is the same as the order's own number.
            _objTransactionDetails.BaseTransactionSeqNo = _arrTransactionNo[0].Trim();
            _objTransactionDetails.InTransactionSeqNo = _arrTransactionNo[1].Trim();
            _objTransactionDetails.LastUpdateTime = hidOrderTime.Value.Trim();
        }
        else
        {
            _objTransactionDetails.TransactionMode = Convert.ToString((int)GenericData.TransactionMode.New);
        }

        // When the placeholder is still selected, this sends the literal "Select".
        _objTransactionDetails.InSchemeCode = ddlSchemeName.SelectedValue;
        _objTransactionDetails.InTransactionType = "SI";
        // If no radio is checked, units and amount stay 0 and SwitchOption is not set.
        double _dblRedeemUnits = 0;
        double _dblRedeemAmount = 0;
        if (rSwitchAllUnit.Checked)
        {
            // Switching all units takes the unit count from the master, marks the account for
            // closing and uses option "1", the same option as a unit-based switch.
            _dblRedeemUnits = Master.GetRedeemUnits();
            _objTransactionDetails.CloseAccount = GenericData.StatusNew.Y;
            _objTransactionDetails.SwitchOption = "1";
        }
        else if (rUnitsToBeSwitched.Checked)
        {
            // Units are rounded to four decimals, so 12.34567 becomes 12.3457. Text that is not
            // numeric throws FormatException, which the calling handler turns into MF45.
            _dblRedeemUnits = Math.Round(Convert.ToDouble(txtUnitsSwitched.Value), 4);
            _objTransactionDetails.SwitchOption = "1";
        }
        else if (rAmountToBeSwitched.Checked)
        {
            // Amounts are rounded to two decimals, so 1000.456 becomes 1000.46, and SwitchOption
            // "2" marks the order as amount-based.
            _dblRedeemAmount = Math.Round(Convert.ToDouble(txtAmountSwitched.Value), 2);
            _objTransactionDetails.SwitchOption = "2";
        }

        _objTransactionDetails.Units = _dblRedeemUnits;
        _objTransactionDetails.Amount = _dblRedeemAmount;

        // The mode string decides whether the master performs the submit step or the confirm step
        // for this order.
        return Master.SubmitTransaction(_objTransactionDetails, strOEUIMode);
    }

    /// <summary>
    /// Button Confirm Click event 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnConfirm_Click(object sender, EventArgs e)
    {
        try
        {
            // Confirm rebuilds the order from the same controls instead of reusing the submitted
            // object, since nothing is stored between the two postbacks.
            GenericResponse _objResponse = SubmitTransactionToMaster(GenericData.OEUIMode.Confirm);
            // On failure the messages are listed and the form returns to its editable state.
            if (!_objResponse.ResponseStatus)
            {
                Master.SetErrorMessage(PrepareDisplayMessage(_objResponse.Messages), false);
                EnableFields();
            }
            else
            {
                // On success an edit shows MF145 and a new order shows MF46, both passed with the
                // flag set to true.
                if (hidTransactionMode.Value == Convert.ToString((int)GenericData.TransactionMode.Altered))
                {
                    Master.SetErrorMessage(MsgManager.GetMsgCodeValue("MF145"), true);
                }
                else
                {
                    Master.SetErrorMessage(MsgManager.GetMsgCodeValue("MF46"), true);
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmSwitchTransaction.aspx", "btnConfirm_Click", ex.ToString());
            Master.SetErrorMessage(MsgManager.GetMsgCodeValue("MF45"), false);
        }
    }
    /// <summary>
    /// Disable Mandatory Fields after submitting details 
    /// </summary>
    private void DisableFields()
    {
        // Locks every input that affects the order so the values confirmed are the ones that were
        // submitted.
        rSwitchAllUnit.Disabled = true;
        rAmountToBeSwitched.Disabled = true;
        rUnitsToBeSwitched.Disabled = true;
        txtUnitsSwitched.Disabled = true;
        txtAmountSwitched.Disabled = true;
        ddlSchemeName.Enabled = false;
        chkTC.Enabled = false;

        // Hides the submit panel and shows the confirm panel through inline styles, which take
        // part in the page's rendering on the next response.
        divSubmit.Style.Add("display", "none");
        divConfirm.Style.Add("display", "block");

    }

    /// <summary>
    /// Enable Mandatory Fields after couldn't submit details 
    /// </summary>
    private void EnableFields()
    {
        rSwitchAllUnit.Disabled = false;
        rAmountToBeSwitched.Disabled = false;
        rUnitsToBeSwitched.Disabled = false;
        // Only the text box matching the checked radio is re-enabled; with "switch all" checked,
        // both stay disabled.
        if (rUnitsToBeSwitched.Checked) { txtUnitsSwitched.Disabled = false; }
        if (rAmountToBeSwitched.Checked) { txtAmountSwitched.Disabled = false; }

        ddlSchemeName.Enabled = true;
        chkTC.Enabled = true;

        // Swaps the panels back so Submit is available again and Confirm is hidden.
        divSubmit.Style.Add("display", "block");
        divConfirm.Style.Add("display", "none");
    }

    /// <summary>
    /// Button back click event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnBack_Click(object sender, EventArgs e)
    {
        // Passing false for preserveForm clears the Form and QueryString collections before
        // control moves to frmUnitHoldings.aspx.
        Server.Transfer("frmUnitHoldings.aspx", false);
    }

    /// <summary>
    /// Cancel button click event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Cancel makes no server call for the order; it only returns the form to its editable
        // state after a successful submit.
        EnableFields();
    }
}
