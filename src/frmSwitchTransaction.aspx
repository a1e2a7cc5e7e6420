<%@ Page Language="C#" MasterPageFile="~/MasterPages/Transactions.master" Inherits="MF_frmSwitchTransaction" %>
<asp:Content ID="cntSwitch" ContentPlaceHolderID="cphMain" runat="server">
<style>.hidden { display: none; }</style>
<script>
    function SwitchField(strId) { return document.getElementById('<%= divSubmit.NamingContainer.ClientID %>_' + strId); }
    function EnableSwitchText() {
        SwitchField('txtUnitsSwitched').disabled = !SwitchField('rUnitsToBeSwitched').checked;
        SwitchField('txtAmountSwitched').disabled = !SwitchField('rAmountToBeSwitched').checked;
    }
    function ValidateSwitch(source, args) {
        args.IsValid = SwitchField('ddlSchemeName').selectedIndex > 0 && SwitchField('chkTC').checked
            && !(SwitchField('rUnitsToBeSwitched').checked && SwitchField('txtUnitsSwitched').value.trim() == '')
            && !(SwitchField('rAmountToBeSwitched').checked && SwitchField('txtAmountSwitched').value.trim() == '');
    }
</script>
<p><ft:FTWebLiteral ID="lblAMC" runat="server" Text="Switch into (same AMC)" /> <asp:DropDownList ID="ddlSchemeName" runat="server" /></p>
<p><input type="radio" id="rSwitchAllUnit" name="rSwitch" runat="server" onclick="EnableSwitchText()" /> <ft:FTWebLiteral ID="FTWebLiteral1" runat="server" Text="Switch all units" /></p>
<p><input type="radio" id="rUnitsToBeSwitched" name="rSwitch" runat="server" onclick="EnableSwitchText()" /> <ft:FTWebLiteral ID="FTWebLiteral2" runat="server" Text="Units to be switched" />
    <input type="text" id="txtUnitsSwitched" runat="server" disabled="disabled" /></p>
<p><input type="radio" id="rAmountToBeSwitched" name="rSwitch" runat="server" onclick="EnableSwitchText()" /> <ft:FTWebLiteral ID="FTWebLiteral3" runat="server" Text="Amount to be switched" />
    <input type="text" id="txtAmountSwitched" runat="server" disabled="disabled" /></p>
<p><asp:CheckBox ID="chkTC" runat="server" Text="I accept the terms and conditions" /></p>
<asp:CustomValidator ID="cvSwitch" runat="server" ControlToValidate="ddlSchemeName" ClientValidationFunction="ValidateSwitch" Display="Dynamic" ErrorMessage="Choose a scheme, fill in the option and accept the terms." />
<input type="hidden" id="hidSchemeCode" runat="server" />
<input type="hidden" id="hidAMCCode" runat="server" />
<input type="hidden" id="hidTransactionMode" runat="server" />
<input type="hidden" id="hidTransactionNo" runat="server" />
<input type="hidden" id="hidOrderTime" runat="server" />
<input type="hidden" id="hidBackMenuId" runat="server" />
<div id="divSubmit" runat="server">
    <ft:FTWebButton ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
    <ft:FTWebButton ID="btnBack" runat="server" Text="Back" OnClick="btnBack_Click" CausesValidation="false" />
</div>
<div id="divConfirm" runat="server" class="hidden">
    <ft:FTWebButton ID="btnConfirm" runat="server" Text="Confirm" OnClick="btnConfirm_Click" />
    <ft:FTWebButton ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" CausesValidation="false" />
</div>
</asp:Content>
