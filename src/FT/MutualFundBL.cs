/*
 * Reads schemes, holdings and switch orders from a PostgreSQL database through Npgsql and writes
 * orders back. Every read goes through MFManager.GetDataset, which binds name/value pairs as query
 * parameters and fills a DataSet. A switch order is stored as two rows of orders: the out leg, and
 * an in leg whose nBaseTransactionSeqNo holds the out leg's number. The TransactionDetails
 * constructor loads both legs by joining on that link, and Save writes both inside one database
 * transaction.
 */
using System;
using System.Data;
using FT.GenericBL;
using Npgsql;

namespace FT.MutualFundBL
{
    /// <summary>
    /// Schemes and holdings of the mutual fund database
    /// </summary>
    public static class MFManager
    {
        /// <summary>
        /// Runs a query with its parameters (name, value, ...) and answers its rows
        /// </summary>
        internal static GenericResponse GetDataset(string strSql, string strConString, params object[] arrParameters)
        {
            // ResponseStatus starts true; a failing query throws rather than setting it false.
            GenericResponse _objResponse = new GenericResponse { ResponseStatus = true, ResponseDataset = new DataSet() };
            using (NpgsqlCommand _objCommand = new NpgsqlCommand(strSql, new NpgsqlConnection(strConString)))
            {
                // Parameters are read two at a time, a name at the even index and its value after
                // it; an odd count throws IndexOutOfRangeException at the last name.
                for (int i = 0; i < arrParameters.Length; i += 2)
                {
                    _objCommand.Parameters.AddWithValue((string)arrParameters[i], arrParameters[i + 1]);
                }
                new NpgsqlDataAdapter(_objCommand).Fill(_objResponse.ResponseDataset);
            }
            return _objResponse;
        }

        /// <summary>
        /// The scheme's name, AMC and NAV; ResponseStatus false when there is none
        /// </summary>
        public static GenericResponse GetSchemeDetails(int intExchangeCode, string strSchemeCode, string strType, string strConString, string strXPlazaGroupId)
        {
            GenericResponse _objResponse = GetDataset("SELECT * FROM scheme WHERE nSchemeCode = @scheme", strConString, "scheme", strSchemeCode);
            // False on zero rows, so a caller can check it before reading Rows[0].
            _objResponse.ResponseStatus = _objResponse.ResponseDataset.Tables[0].Rows.Count > 0;
            return _objResponse;
        }

        /// <summary>
        /// The client's folios and units in the scheme, all folios when strFolioNo is empty
        /// </summary>
        public static GenericResponse GetUserAMCDetails(string strUserId, string strGroupId, int intExchangeCode, string strSchemeCode, string strAMCCode, string strFolioNo, string strHoldingType, string strStatus, string strType, string strConString)
        {
            // @folio IN ('', sFolioNo) is true for every row when the folio is empty, and
            // otherwise only where sFolioNo matches: "F100" gives just F100's row. A null folio is
            // passed as "", so it also lists all folios.
            return GetDataset("SELECT h.* FROM holding h JOIN scheme s USING (nSchemeCode) WHERE sUserId = @user AND sGroupId = @group AND nSchemeCode = @scheme AND sAMCCode = @amc AND @folio IN ('', sFolioNo) ORDER BY sFolioNo", strConString,
                "user", strUserId, "group", strGroupId, "scheme", strSchemeCode, "amc", strAMCCode, "folio", strFolioNo ?? "");
        }
    }

    /// <summary>
    /// Lists that the order pages choose from
    /// </summary>
    public static class MFCommonMethods
    {
        /// <summary>
        /// The AMC's other schemes open for switch: nSchemeCode, sSchemeName
        /// </summary>
        public static GenericResponse GetAMCWiseSchemeList(string strAMCCode, string strXPlazaGroupId, string strSchemeCode, string strTransactionType, string strConString)
        {
            // Leaves out the scheme being switched from and any scheme without sSwitchAllowed =
            // 'Y'; SubmitTransaction checks the chosen in scheme against this list.
            return MFManager.GetDataset("SELECT nSchemeCode, sSchemeName FROM scheme WHERE sAMCCode = @amc AND nSchemeCode <> @scheme AND sSwitchAllowed = 'Y' ORDER BY sSchemeName", strConString, "amc", strAMCCode, "scheme", strSchemeCode);
        }
    }

    /// <summary>
    /// An order of the order book: a switch is its out leg with its in leg
    /// </summary>
    public class TransactionDetails
    {
        public string TransactionSeqNo, BaseTransactionSeqNo, InTransactionSeqNo, TransactionMode, TransactionType, InTransactionType, SubTransactionType;
        public string UserId, GroupId, SchemeCode = "", InSchemeCode, AMCCode, FolioNo, CloseAccount, SwitchOption, LastUpdateTime;
        public int ExchangeCode;
        public double Units, Amount;

        public TransactionDetails()
        {
        }

        /// <summary>
        /// Loads the order by its out leg's number; SchemeCode stays empty when there is none
        /// </summary>
        public TransactionDetails(string strTransactionNo, string strOrderType, string strConString)
        {
            // The self join keeps only out legs that have an in leg. dLastUpdateTime is read as
            // text so SubmitTransaction can compare it as a string with the value the page kept.
            // If no row matches, the loop never runs and every field keeps its default.
            foreach (DataRow _drOrder in MFManager.GetDataset("SELECT o.*, o.dLastUpdateTime::text AS sLastUpdateTime, i.nTransactionSeqNo AS nInTransactionSeqNo, i.nSchemeCode AS nInSchemeCode FROM orders o JOIN orders i ON i.nBaseTransactionSeqNo = o.nTransactionSeqNo WHERE o.nTransactionSeqNo = @no AND o.sSubTransactionType = @type", strConString,
                "no", Convert.ToInt32(strTransactionNo), "type", strOrderType).ResponseDataset.Tables[0].Rows)
            {
                InTransactionSeqNo = _drOrder["nInTransactionSeqNo"].ToString();
                UserId = _drOrder["sUserId"].ToString();
                GroupId = _drOrder["sGroupId"].ToString();
                ExchangeCode = Convert.ToInt32(_drOrder["nExchangeCode"]);
                SchemeCode = _drOrder["nSchemeCode"].ToString();
                InSchemeCode = _drOrder["nInSchemeCode"].ToString();
                AMCCode = _drOrder["sAMCCode"].ToString();
                FolioNo = _drOrder["sFolioNo"].ToString();
                Units = Convert.ToDouble(_drOrder["nUnits"]);
                Amount = Convert.ToDouble(_drOrder["nAmount"]);
                CloseAccount = _drOrder["sCloseAccount"].ToString();
                LastUpdateTime = _drOrder["sLastUpdateTime"].ToString();
            }
        }

        /// <summary>
        /// Saves both legs in one transaction: a new order as new rows, the in leg pointing at the out leg;
        /// a changed order over its old rows. Each saved row gets a new dLastUpdateTime.
        /// </summary>
        public GenericResponse Save(string strConString)
        {
            // TransactionMode holds the enum's number as text, so "1" means Altered and any other
            // value is saved as a new order.
            bool _blnAltered = TransactionMode == Convert.ToString((int)GenericData.TransactionMode.Altered);
            // nSchemeCode is last and has no entry in _arrValues, because the two legs differ in
            // it; SaveLeg binds it for each leg.
            string[] _arrColumns = { "sSubTransactionType", "sUserId", "sGroupId", "nExchangeCode", "sAMCCode", "sFolioNo", "nUnits", "nAmount", "sCloseAccount", "sSwitchOption", "nSchemeCode" };
            object[] _arrValues = { SubTransactionType, UserId, GroupId, ExchangeCode, AMCCode, FolioNo, Units, Amount, CloseAccount ?? "N", SwitchOption };
            string _strColumns = string.Join(", ", _arrColumns), _strValues = "@" + string.Join(", @", _arrColumns);
            // One statement serves both legs. @no and @type pick the row to update, or on insert
            // fill nBaseTransactionSeqNo and sTransactionType. RETURNING makes ExecuteScalar
            // answer the row's number, or null when an UPDATE matches no row.
            string _strSql = _blnAltered
                ? "UPDATE orders SET (" + _strColumns + ", dLastUpdateTime) = (" + _strValues + ", now()) WHERE nTransactionSeqNo = @no AND sTransactionType = @type RETURNING nTransactionSeqNo"
                : "INSERT INTO orders (" + _strColumns + ", nBaseTransactionSeqNo, sTransactionType) VALUES (" + _strValues + ", @no, @type) RETURNING nTransactionSeqNo";
            using (NpgsqlConnection _objConnection = new NpgsqlConnection(strConString))
            {
                _objConnection.Open();
                NpgsqlTransaction _objTransaction = _objConnection.BeginTransaction();
                object SaveLeg(object objNo, string strType, string strSchemeCode)
                {
                    NpgsqlCommand _objCommand = new NpgsqlCommand(_strSql, _objConnection, _objTransaction);
                    _objCommand.Parameters.AddWithValue("no", objNo);
                    _objCommand.Parameters.AddWithValue("type", strType);
                    _objCommand.Parameters.AddWithValue("nSchemeCode", strSchemeCode);
                    // Only the ten shared values are bound here, so nSchemeCode is never added
                    // twice.
                    for (int i = 0; i < _arrValues.Length; i++)
                    {
                        _objCommand.Parameters.AddWithValue(_arrColumns[i], _arrValues[i]);
                    }
                    return _objCommand.ExecuteScalar();
                }
                object _objOutNo = SaveLeg(_blnAltered ? (object)Convert.ToInt32(TransactionSeqNo) : DBNull.Value, TransactionType, SchemeCode);
                // The in leg is saved only if the out leg gave a number, because && stops early.
                // For a new order the out leg's returned number, for example 7, becomes the in
                // leg's nBaseTransactionSeqNo; for a changed order the in leg is found by
                // InTransactionSeqNo.
                GenericResponse _objResponse = new GenericResponse { ResponseStatus = _objOutNo != null && SaveLeg(_blnAltered ? Convert.ToInt32(InTransactionSeqNo) : _objOutNo, InTransactionType, InSchemeCode) != null };
                // Changes are committed only when both legs answered.
                if (_objResponse.ResponseStatus)
                {
                    _objTransaction.Commit();
                }
                return _objResponse;
            }
        }
    }
}
