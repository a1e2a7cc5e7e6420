using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Drives the started site as a browser does: a GET, then postbacks of the page's form with its fields
/// </summary>
public class SwitchTransactionTests
{
    /// <summary>
    /// Cph is the name prefix that ASP.NET gives to controls in the master page's cphMain
    /// placeholder.
    /// </summary>
    const string Cph = "ctl00$cphMain$", Page = "frmSwitchTransaction.aspx?";
    /// <summary>
    /// FromOrderBook opens order 1 with TransactionMode=1, which is Altered, while the other two
    /// open a new order, with or without the holding's client, group and folio.
    /// </summary>
    const string FromMarketWatch = Page + "SchemeCode=101&AMCCode=A1&EC=1", FromHoldings = FromMarketWatch + "&ClientId=C001&GroupId=G01&FolioNo=F100", FromOrderBook = Page + "TransactionMode=1&TransactionNo=1";
    static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
    /// <summary>
    /// The cookie container keeps the session cookie, so the sign-in carries over; each instance is
    /// a separate session.
    /// </summary>
    readonly HttpClient _client = new(new HttpClientHandler { CookieContainer = new() }) { BaseAddress = new Uri("http://127.0.0.1:8080/") };
    string _strHtml = "";

    string Get(string strUrl) => _strHtml = _client.GetStringAsync(strUrl).Result;

    /// <summary>
    /// HttpClient follows the redirect to ReturnUrl, so _strHtml ends up as the page itself.
    /// </summary>
    string SignIn(string strUserId, string strAdmin, string strUrl) => Get("SignIn.axd?UserId=" + strUserId + "&GroupId=G01&XPlazaGroupId=1&Admin=" + strAdmin + "&ReturnUrl=" + Uri.EscapeDataString("/" + strUrl));

    /// <summary>Posts the form as a browser does, by the button, with the fields changed (name, value, ...)</summary>
    string Post(string strButton, params string[] arrChanges)
    {
        Dictionary<string, string> dicForm = new();
        foreach (Match m in Regex.Matches(_strHtml, "<input[^>]*>|<select[^>]*>.*?</select>", RegexOptions.Singleline))
        {
            // The pattern reads only within the opening tag and needs a space before the name, so,
            // for example, value= inside an option does not count.
            string Attr(string n) { Match a = Regex.Match(m.Value, "^[^>]* " + n + "=\"([^\"]*)\""); return a.Success ? WebUtility.HtmlDecode(a.Groups[1].Value) : null; }
            Match o = Regex.Match(m.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            // A select posts its selected option, or else its first option, as a browser does.
            o = o.Success ? o : Regex.Match(m.Value, "<option value=\"([^\"]*)\"");
            string strType = Attr("type"), strValue = m.Value.StartsWith("<select") ? (o.Success ? o.Groups[1].Value : null) : Attr("value") ?? (Attr("checked") != null ? "on" : "");
            // Disabled fields, submit buttons and unchecked radios or checkboxes are not posted; a
            // checkbox without a value posts "on".
            if (strValue != null && Attr("disabled") == null && strType != "submit" && (strType is not ("radio" or "checkbox") || Attr("checked") != null)) dicForm[Attr("name")] = strValue;
        }
        for (int i = 0; i < arrChanges.Length; i += 2) dicForm[arrChanges[i]] = arrChanges[i + 1];
        // Posting the button's name marks it as the one that was clicked; any value works.
        dicForm[strButton] = "x";
        // The action is HTML-decoded because &amp; in its query string must become &.
        string strAction = WebUtility.HtmlDecode(Regex.Match(_strHtml, "<form[^>]* action=\"([^\"]*)\"").Groups[1].Value);
        return _strHtml = _client.PostAsync(strAction, new FormUrlEncodedContent(dicForm)).Result.Content.ReadAsStringAsync().Result;
    }

    static string Msg(string strCode) => File.ReadLines(Path.Combine(Root, "src/App_Data/Messages.txt")).First(l => l.StartsWith(strCode + "=")).Substring(strCode.Length + 1);

    /// <summary>psql's answer; -f db/schema.sql loads the seed data anew</summary>
    static string Sql(params string[] arrArgs)
    {
        // -qtA prints bare, unaligned rows without headers, so a single value comes back as plain
        // text.
        ProcessStartInfo psi = new("psql", ["-h", "127.0.0.1", "-U", "mf", "-d", "mf", "-qtA", .. arrArgs]) { RedirectStandardOutput = true, WorkingDirectory = Root, Environment = { ["PGPASSWORD"] = "mf" } };
        using Process p = Process.Start(psi);
        return p.StandardOutput.ReadToEnd().Trim();
    }

    /// <summary>
    /// Gives out scheme, in scheme, folio, units and amount of the newest order, for example "101
    /// 103 F100 12.5 0".
    /// </summary>
    static string LastOrder() => Sql("-c", "SELECT concat_ws(' ', o.nSchemeCode, i.nSchemeCode, o.sFolioNo, o.nUnits, o.nAmount) FROM orders o JOIN orders i ON i.nBaseTransactionSeqNo = o.nTransactionSeqNo ORDER BY o.nTransactionSeqNo DESC LIMIT 1");

    bool Confirming => Regex.IsMatch(_strHtml, "divConfirm\"[^>]*display:block");

    [Fact]
    public void OpenFromUnitHoldingsOrMarketWatchShowsSchemeHoldingAndSchemesToSwitchInto()
    {
        SignIn("C001", "N", FromHoldings);
        Assert.Contains("Growth Equity Fund", _strHtml);
        Assert.Contains("F100 : 100.0000 units", _strHtml);
        Assert.DoesNotContain("F200", _strHtml);
        Assert.Matches("\"Select\">Select</option>\\s*<option value=\"103\">Liquid Fund</option>\\s*<option value=\"102\">Short Term Debt Fund</option>\\s*</select>", _strHtml);
        Assert.Matches("rSwitchAllUnit\"[^>]*checked", _strHtml);
        SignIn("C001", "N", FromMarketWatch);
        Assert.Contains("F200 : 40.5000 units", _strHtml);
        Assert.DoesNotContain("ctl00_pnlClient", _strHtml);
    }

    [Fact]
    public void AdminSeesNoHoldingUntilPickingAClient()
    {
        SignIn("ADM", "Y", FromMarketWatch);
        Assert.DoesNotContain("units</option>", _strHtml);
        Post(Cph + "btnSubmit", Cph + "chkTC", "on");
        Assert.Contains(Msg("MF201"), _strHtml);
        Post("ctl00$btnGo", "ctl00$ddlGroupId", "G01", "ctl00$txtClientId", "C001");
        Assert.Contains("F200 : 40.5000 units", _strHtml);
        Assert.Contains(">Short Term Debt Fund</option>", _strHtml);
    }

    [Fact]
    public void OrderFromOrderBookIsFilledInAndSavedOverItsLegs()
    {
        // Order 1 must be unchanged since seeding, so that its saved values and dLastUpdateTime
        // match.
        Sql("-f", "db/schema.sql");
        SignIn("C001", "N", FromOrderBook);
        Assert.Contains("<option selected=\"selected\" value=\"F200\">", _strHtml);
        Assert.Contains("<option selected=\"selected\" value=\"102\">", _strHtml);
        Assert.Matches("rUnitsToBeSwitched\"[^>]*checked", _strHtml);
        Assert.Contains("type=\"text\" value=\"20.00\"", _strHtml);
        Post(Cph + "btnSubmit", Cph + "ddlSchemeName", "103", Cph + "txtUnitsSwitched", "30", Cph + "chkTC", "on");
        Post(Cph + "btnConfirm");
        Assert.Contains(Msg("MF145"), _strHtml);
        Assert.Equal("101 103 F200 30 0", LastOrder());
        // Two rows, one order with two legs: the change overwrote both legs and added none.
        Assert.Equal("2", Sql("-c", "SELECT count(*) FROM orders"));
    }

    [Fact]
    public void NoParametersShowsMF38AndBackGoesToUnitHoldings()
    {
        SignIn("C001", "N", "frmSwitchTransaction.aspx");
        Assert.Contains(Msg("MF38"), _strHtml);
        Post(Cph + "btnBack");
        Assert.Contains("<h2>Unit Holdings</h2>", _strHtml);
    }

    [Fact]
    public void NobodySignedInGoesToSignIn() => Assert.Contains("Sign-in stand-in", Get(FromHoldings));

    [Theory]
    [InlineData("rSwitchAllUnit", "", "101 103 F100 100 0")]
    [InlineData("rUnitsToBeSwitched", "12.5", "101 103 F100 12.5 0")]
    [InlineData("rAmountToBeSwitched", "500", "101 103 F100 0 500")]
    public void SubmitCancelSubmitThenConfirmSavesBothLegs(string strOption, string strValue, string strRow)
    {
        SignIn("C001", "N", FromHoldings);
        // rSwitch is posted without the Cph prefix, because that is its name in the form.
        Post(Cph + "btnSubmit", Cph + "ddlSchemeName", "103", "rSwitch", strOption, Cph + "txtUnitsSwitched", strValue, Cph + "txtAmountSwitched", strValue, Cph + "chkTC", "on");
        Post(Cph + "btnCancel");
        Assert.False(Confirming);
        // No aspNetDisabled class means that Cancel made the fields editable again.
        Assert.DoesNotContain("aspNetDisabled", _strHtml);
        Post(Cph + "btnSubmit");
        Assert.True(Confirming);
        Post(Cph + "btnConfirm");
        Assert.Contains(Msg("MF46"), _strHtml);
        Assert.Equal(strRow, LastOrder());
    }

    [Theory]
    [InlineData("Select", "rUnitsToBeSwitched", "0", "MF202 MF203")]
    [InlineData("102", "rUnitsToBeSwitched", "100.0001", "MF204")]
    [InlineData("102", "rAmountToBeSwitched", "2550.01", "MF204")]
    [InlineData("102", "rUnitsToBeSwitched", "x", "MF45")]
    public void WrongOrderComesBackEditableWithItsMessages(string strScheme, string strOption, string strValue, string strCodes)
    {
        SignIn("C001", "N", FromHoldings);
        Post(Cph + "btnSubmit", Cph + "ddlSchemeName", strScheme, "rSwitch", strOption, Cph + "txtUnitsSwitched", strValue, Cph + "txtAmountSwitched", strValue, Cph + "chkTC", "on");
        Assert.All(strCodes.Split(' '), c => Assert.Contains(Msg(c), _strHtml));
        Assert.False(Confirming);
        Assert.DoesNotContain("aspNetDisabled", _strHtml);
    }

    [Fact]
    public void OrderChangedSinceItWasOpenedIsRefusedAndEditableAgain()
    {
        // A second instance has its own cookies and therefore its own session, acting as a second
        // browser.
        SwitchTransactionTests other = new();
        foreach (SwitchTransactionTests browser in new[] { this, other })
        {
            browser.SignIn("C001", "N", FromOrderBook);
            browser.Post(Cph + "btnSubmit", Cph + "chkTC", "on");
        }
        // The other session saves first and so gives the order a new dLastUpdateTime, which makes
        // this session's kept value stale and leads to MF205.
        other.Post(Cph + "btnConfirm");
        Post(Cph + "btnConfirm");
        Assert.Contains(Msg("MF205"), _strHtml);
        Assert.False(Confirming);
    }
}
