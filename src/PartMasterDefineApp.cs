/*
 * Queries the sys_part table and imports rows into it, running every statement through the
 * RemotingProxy passed to the constructor. The two GetAll methods list parts joined to their
 * model, route and locate names. ExistsPartNo checks whether a part number is already stored. The
 * smaller lookups return enabled locates and routes, all models, or the values of one enum type.
 * ImportData turns each row of a DataTable into a parameterized INSERT and submits the whole batch
 * in a single ExecuteSqlTransaction call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using ApServerProvider;
using System.Collections;

namespace Com.Garravik.MES.App
{
    /// <summary>
    /// Inherits from BaseApp and passes the proxy to the base constructor, so every query below
    /// goes through the inherited _remotingProxy.
    /// </summary>
    public class PartMasterDefineApp:BaseApp
    {
        public PartMasterDefineApp(RemotingProxy remotingProxy)
            : base(remotingProxy)
        {
            // Sets the inherited table and key names to sys_part and part_id, the same table that
            // the queries read and ImportData writes.
            TABLE_NAME = "sys_part";
            PK_NAME = "part_id";
        }
        //获取所有器件信息
        public override DataTable GetAll(RemotingProxy.RecordStatus status)
        {
            // Left joins keep parts whose model, route or locate id has no match, with a null name
            // in that column. The status string is appended right after the "a." alias, so its
            // leading column is read from sys_part.
            string strSql = "select a.*, b.model_name,c.route_name,d.locate_name from sys_part a left join sys_model b on a.model_id=b.model_id left join sys_route c on a.route_id=c.route_id left join sys_locate d on a.locate_id=d.locate_id where a." + _remotingProxy.GetStatusString(status) + " order by a.part_no";
            return _remotingProxy.GetDataTable(strSql);
        }

        //获取所有器件信息 带条件
        public DataTable GetAll(RemotingProxy.RecordStatus status, string sortStr, string whereStr)
        {
            string strSql = "select a.*, b.model_name,c.route_name,d.locate_name from sys_part a left join sys_model b on a.model_id=b.model_id left join sys_route c on a.route_id=c.route_id left join sys_locate d on a.locate_id=d.locate_id where a." + _remotingProxy.GetStatusString(status);
            // whereStr is added as raw SQL after " and ", so it must be a complete condition that
            // can use the a, b, c and d aliases; for example "a.part_type='X'".
            if (!string.IsNullOrEmpty(whereStr))
            {
                strSql += " and " + whereStr;
            }
            // sortStr is used as written; when it is empty no order by is added, so the query
            // leaves row order unset, unlike the other GetAll.
            if (!string.IsNullOrEmpty(sortStr))
                strSql = strSql + " order by " + sortStr;

            return _remotingProxy.GetDataTable(strSql);
        }

        //由部件编码判断
        public bool ExistsPartNo(string partNo)
        {
            // count(1) with no group by returns exactly one row, so Rows[0] exists whenever the
            // proxy returns a table; the part number goes in as a parameter.
            string strSql = "select count(1) from sys_part where part_no=@part_no";

            Hashtable ht = new Hashtable(1);
            ht.Add("@part_no", partNo);

            DataTable dt = _remotingProxy.GetDataTable(strSql, ht);

            // A null table from the proxy is treated as "not found".
            if (dt == null)
                return false;

            // The count is converted through its string form, and any value above zero means the
            // part number is already stored.
            return Convert.ToInt16(dt.Rows[0][0].ToString()) > 0;
        }
       
        //查询车间编码
        public DataTable GetLocateId()
        {
            // Returns id and name pairs only for locates whose enabled flag is 'Y'.
            string sql = "select locate_id,locate_name from sys_locate where enabled='Y'";
            return _remotingProxy.GetDataTable(sql);
        }

        // 取得机种列表
        public DataTable GetModelList()
        {
            // Unlike the locate and route lists, this one has no enabled filter, so every model
            // row is returned.
            string sql = "select model_id, model_name from sys_model";
            return _remotingProxy.GetDataTable(sql);
        }

        // 取得车间列表
        public DataTable GetLocateList()
        {
            string sql = "select locate_id, locate_name from sys_locate where enabled='Y'";
            return _remotingProxy.GetDataTable(sql);
        }

        // 取得标签文件类型列表
        public DataTable GetSysEnum(string enumType)
        {
            // Returns only the enum_value column for the given type. An unknown type gives an
            // empty table.
            string sql = "select enum_value from sys_enum where enum_type=@enum_type";
            Hashtable ht = new Hashtable(1);
            ht.Add("@enum_type", enumType);
            return _remotingProxy.GetDataTable(sql, ht);
        }

        // 取得生产线列表
        public DataTable GetDataTable()
        {
            // Despite its generic name, this returns the enabled routes as route_id and route_name
            // pairs.
            string sql = "select route_id, route_name from sys_route where enabled='Y'";
            return _remotingProxy.GetDataTable(sql);
        }

        // 数据集表中的所有数据插入数据库
        public bool ImportData(DataTable dt)
        {
            decimal minPackQty;
            decimal minStockQty;
            decimal maxStockQty;
            decimal defaultBoxQty;
            decimal defaultReelQty;
            decimal defaultSetQty;
            // The two lists stay aligned by index: the SQL at position i uses the parameters in
            // the Hashtable at position i.
            List<string> lstSql = new List<string>(dt.Rows.Count);
            List<Hashtable> lstHt = new List<Hashtable>(dt.Rows.Count);

            // Columns are read by position, not by name, so the source table must have its columns
            // in exactly this order, up to at least index 32.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // A DBNull cell gives "" from ToString, so empty and null quantity cells both
                // become 0.
                if (string.IsNullOrEmpty(dt.Rows[i][23].ToString()))
                {
                    minPackQty = 0;
                }
                else
                {
                    // Text that is not a number makes Convert.ToDecimal throw. Because execution
                    // happens only after the loop, nothing has been sent for any row when this
                    // happens.
                    minPackQty = Convert.ToDecimal(dt.Rows[i][23].ToString());
                }

                if (string.IsNullOrEmpty(dt.Rows[i][24].ToString()))
                {
                    minStockQty = 0;
                }
                else
                {
                    minStockQty = Convert.ToDecimal(dt.Rows[i][24].ToString());
                }

                if (string.IsNullOrEmpty(dt.Rows[i][25].ToString()))
                {
                    maxStockQty = 0;
                }
                else
                {
                    maxStockQty = Convert.ToDecimal(dt.Rows[i][25].ToString());
                }

                if (string.IsNullOrEmpty(dt.Rows[i][30].ToString()))
                {
                    defaultBoxQty = 0;
                }
                else
                {
                    defaultBoxQty = Convert.ToDecimal(dt.Rows[i][30].ToString());
                }

                if (string.IsNullOrEmpty(dt.Rows[i][31].ToString()))
                {
                    defaultReelQty = 0;
                }
                else
                {
                    defaultReelQty = Convert.ToDecimal(dt.Rows[i][31].ToString());
                }

                if (string.IsNullOrEmpty(dt.Rows[i][32].ToString()))
                {
                    defaultSetQty = 0;
                }
                else
                {
                    defaultSetQty = Convert.ToDecimal(dt.Rows[i][32].ToString());
                }
                // A new builder is made for each row, so every row gets its own copy of the same
                // INSERT text.
                StringBuilder strSql = new StringBuilder(1024);
                strSql.Append("INSERT  INTO dbo.sys_part ");
                strSql.Append("        ( part_no , ");
                strSql.Append("          part_spec , ");
                strSql.Append("          part_location , ");
                strSql.Append("          part_type , ");
                strSql.Append("          model_id , ");
                strSql.Append("          label_file , ");
                strSql.Append("          label_type , ");
                strSql.Append("          erp_part_no , ");
                strSql.Append("          rule_set , ");
                strSql.Append("          uom , ");
                strSql.Append("          route_id , ");
                strSql.Append("          locate_id , ");
                strSql.Append("          upc_code , ");
                strSql.Append("          ucc_code , ");
                strSql.Append("          ean_code , ");
                strSql.Append("          burnin_time , ");
                strSql.Append("          version , ");
                strSql.Append("          cust_part_no , ");
                strSql.Append("          vendor_part_no , ");
                strSql.Append("          mfger_part_no , ");
                strSql.Append("          subboard_qty , ");
                strSql.Append("          split_flag , ");
                strSql.Append("          batch_control , ");
                strSql.Append("          min_pack_qty , ");
                strSql.Append("          min_stock_qty , ");
                strSql.Append("          max_stock_qty , ");
                strSql.Append("          indate_flag , ");
                strSql.Append("          indate , ");
                strSql.Append("          sampling_plan_id , ");
                strSql.Append("          over_request , ");
                strSql.Append("          default_box_qty , ");
                strSql.Append("          default_reel_qty , ");
                strSql.Append("          default_set_qty ");
                strSql.Append("        ) ");
                strSql.Append("VALUES  ( @part_no , ");
                strSql.Append("          @part_spec , ");
                strSql.Append("          @part_location , ");
                strSql.Append("          @part_type , ");
                strSql.Append("          @model_id , ");
                strSql.Append("          @label_file , ");
                strSql.Append("          @label_type , ");
                strSql.Append("          @erp_part_no , ");
                strSql.Append("          @rule_set , ");
                strSql.Append("          @uom , ");
                strSql.Append("          @route_id , ");
                strSql.Append("          @locate_id , ");
                strSql.Append("          @upc_code , ");
                strSql.Append("          @ucc_code , ");
                strSql.Append("          @ean_code , ");
                strSql.Append("          @burnin_time , ");
                strSql.Append("          @version , ");
                strSql.Append("          @cust_part_no , ");
                strSql.Append("          @vendor_part_no , ");
                strSql.Append("          @mfger_part_no , ");
                strSql.Append("          @subboard_qty , ");
                strSql.Append("          @split_flag , ");
                strSql.Append("          @batch_control , ");
                strSql.Append("          @min_pack_qty , ");
                strSql.Append("          @min_stock_qty , ");
                strSql.Append("          @max_stock_qty , ");
                strSql.Append("          @indate_flag , ");
                strSql.Append("          @indate , ");
                strSql.Append("          @sampling_plan_id , ");
                strSql.Append("          @over_request , ");
                strSql.Append("          @default_box_qty , ");
                strSql.Append("          @default_reel_qty , ");
                strSql.Append("          @default_set_qty ");
                strSql.Append("        ) ");

                // Each key must match a placeholder in the SQL text exactly. Thirty-three columns
                // are listed, and the same number of keys are added.
                Hashtable ht = new Hashtable(33);
                // Positions 0 to 22 map one to one onto the column list and are passed as strings,
                // leaving any type conversion to the database.
                ht.Add("@part_no", dt.Rows[i][0].ToString());
                ht.Add("@part_spec", dt.Rows[i][1].ToString());
                ht.Add("@part_location", dt.Rows[i][2].ToString());
                ht.Add("@part_type", dt.Rows[i][3].ToString());
                ht.Add("@model_id", dt.Rows[i][4].ToString());
                ht.Add("@label_file", dt.Rows[i][5].ToString());
                ht.Add("@label_type", dt.Rows[i][6].ToString());
                ht.Add("@erp_part_no", dt.Rows[i][7].ToString());
                ht.Add("@rule_set", dt.Rows[i][8].ToString());
                ht.Add("@uom", dt.Rows[i][9].ToString());
                ht.Add("@route_id", dt.Rows[i][10].ToString());
                ht.Add("@locate_id", dt.Rows[i][11].ToString());
                ht.Add("@upc_code", dt.Rows[i][12].ToString());
                ht.Add("@ucc_code", dt.Rows[i][13].ToString());
                ht.Add("@ean_code", dt.Rows[i][14].ToString());
                ht.Add("@burnin_time", dt.Rows[i][15].ToString());
                ht.Add("@version", dt.Rows[i][16].ToString());
                ht.Add("@cust_part_no", dt.Rows[i][17].ToString());
                ht.Add("@vendor_part_no", dt.Rows[i][18].ToString());
                ht.Add("@mfger_part_no", dt.Rows[i][19].ToString());
                ht.Add("@subboard_qty", dt.Rows[i][20].ToString());
                ht.Add("@split_flag", dt.Rows[i][21].ToString());
                ht.Add("@batch_control", dt.Rows[i][22].ToString());
                // The six quantity fields, from positions 23 to 25 and 30 to 32, are the only ones
                // passed as decimals. For example, a cell "12.5" becomes 12.5m and a blank cell
                // becomes 0.
                ht.Add("@min_pack_qty", minPackQty);
                ht.Add("@min_stock_qty", minStockQty);
                ht.Add("@max_stock_qty", maxStockQty);
                // Positions 26 to 29 are passed as strings too, so an empty indate cell is sent as
                // "" rather than as null.
                ht.Add("@indate_flag", dt.Rows[i][26].ToString());
                ht.Add("@indate", dt.Rows[i][27].ToString());
                ht.Add("@sampling_plan_id", dt.Rows[i][28].ToString());
                ht.Add("@over_request", dt.Rows[i][29].ToString());
                ht.Add("@default_box_qty", defaultBoxQty);
                ht.Add("@default_reel_qty", defaultReelQty);
                ht.Add("@default_set_qty", defaultSetQty);

                lstSql.Add(strSql.ToString());
                lstHt.Add(ht);
            }

            // All statements are passed in one call and its boolean result is returned. An empty
            // table still makes the call, with two empty lists.
            return _remotingProxy.ExecuteSqlTransaction(lstSql, lstHt);
        }
    }
}
