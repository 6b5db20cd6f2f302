/*
 * xUnit tests that run PartMasterDefineApp against the database behind RemotingProxy. xUnit builds
 * a new instance for every test, so the constructor empties and reseeds the five tables before
 * each one. Writes go through Exec, which fails the test unless its statement commits. Reads go
 * through the app and are compared by column with Column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ApServerProvider;
using Com.Garravik.MES.App;
using Xunit;

namespace Com.Garravik.MES.App.Tests
{
    // 所有测试共用一个数据库，放在同一个类中依次执行
    public class PartMasterDefineAppTests
    {
        private RemotingProxy _remotingProxy = new RemotingProxy();
        private PartMasterDefineApp _app;

        public PartMasterDefineAppTests()
        {
            _app = new PartMasterDefineApp(_remotingProxy);
            foreach (string table in new[] { "sys_part", "sys_model", "sys_route", "sys_locate", "sys_enum" })
            {
                Exec("delete from " + table);
            }
            // Ids 1 and 2 map to M1/M2, L1/L2 and W1/W2, and route 2 and workshop 2 are seeded
            // disabled ('N').
            Exec("insert into sys_model values (@p0, @p1), (@p2, @p3)", 1, "M1", 2, "M2");
            Exec("insert into sys_route values (@p0, @p1, 'Y'), (@p2, @p3, 'N')", 1, "L1", 2, "L2");
            Exec("insert into sys_locate values (@p0, @p1, 'Y'), (@p2, @p3, 'N')", 1, "W1", 2, "W2");
            Exec("insert into sys_enum values (@p0, @p1), (@p2, @p3)", "label_type", "btw", "uom", "pcs");
        }

        private void Exec(string strSql, params object[] values)
        {
            Hashtable ht = new Hashtable();
            for (int i = 0; i < values.Length; i++)
            {
                ht.Add("@p" + i, values[i]);
            }
            Assert.True(_remotingProxy.ExecuteSqlTransaction(new List<string> { strSql }, new List<Hashtable> { ht }));
        }

        private void AddPart(string partNo, string modelId, string enabled)
        {
            // @p1 fills model, route and workshop, so modelId "2" links the part to M2, L2 and W2.
            Exec("insert into sys_part (part_no, model_id, route_id, locate_id, enabled) values (@p0, @p1, @p1, @p1, @p2)", partNo, modelId, enabled);
        }

        private static string[] Column(DataTable dt, string name)
        {
            // Every cell goes through ToString, so DBNull becomes "" and ids compare as strings
            // such as "1".
            return dt.Rows.Cast<DataRow>().Select(r => r[name].ToString()).ToArray();
        }

        [Fact]
        public void GetAll_PicksRowsByStatus_WithJoinedNames_OrderedByPartNo()
        {
            // Inserted out of order to check the sort by part_no, with P-3 disabled to check the
            // status filter. P-2 links the disabled L2 and W2, yet their names are expected.
            AddPart("P-2", "2", "Y");
            AddPart("P-1", "1", "Y");
            AddPart("P-3", "1", "N");

            DataTable dt = _app.GetAll(RemotingProxy.RecordStatus.Enabled);
            Assert.Equal(new[] { "P-1", "P-2" }, Column(dt, "part_no"));
            Assert.Equal(new[] { "M1", "M2" }, Column(dt, "model_name"));
            Assert.Equal(new[] { "L1", "L2" }, Column(dt, "route_name"));
            Assert.Equal(new[] { "W1", "W2" }, Column(dt, "locate_name"));
            Assert.Equal(new[] { "P-3" }, Column(_app.GetAll(RemotingProxy.RecordStatus.Disabled), "part_no"));
            Assert.Equal(new[] { "P-1", "P-2", "P-3" }, Column(_app.GetAll(RemotingProxy.RecordStatus.All), "part_no"));
        }

        [Fact]
        public void GetAllWithCondition_AppliesWhereAndSort_LeavesOutEmptyOnes()
        {
            AddPart("P-1", "1", "Y");
            AddPart("P-2", "2", "Y");
            AddPart("P-3", "1", "Y");

            // The strings name aliases a and b, which the query must define. Only P-1 and P-3 have
            // model M1, and part_no desc gives P-3, P-1.
            DataTable dt = _app.GetAll(RemotingProxy.RecordStatus.Enabled, "a.part_no desc", "b.model_name='M1'");
            Assert.Equal(new[] { "P-3", "P-1" }, Column(dt, "part_no"));
            Assert.Equal(new[] { "M1", "M1" }, Column(dt, "model_name"));
            // The empty sort and null condition are expected to be left out; since no order is
            // asked for, the result is sorted before comparing.
            dt = _app.GetAll(RemotingProxy.RecordStatus.Enabled, "", null);
            Assert.Equal(new[] { "P-1", "P-2", "P-3" }, Column(dt, "part_no").OrderBy(s => s).ToArray());
        }

        [Fact]
        public void ExistsPartNo_TellsWhetherThePartIsThere()
        {
            // P-1 is disabled, so ExistsPartNo must find parts of any status.
            AddPart("P-1", "1", "N");

            Assert.True(_app.ExistsPartNo("P-1"));
            Assert.False(_app.ExistsPartNo("P-9"));
        }

        [Fact]
        public void LocateQueries_ListEnabledWorkshopsOnly()
        {
            Assert.Equal(new[] { "W1" }, Column(_app.GetLocateId(), "locate_name"));
            Assert.Equal(new[] { "1" }, Column(_app.GetLocateList(), "locate_id"));
        }

        [Fact]
        public void GetModelList_ListsAllModels()
        {
            Assert.Equal(new[] { "M1", "M2" }, Column(_app.GetModelList(), "model_name").OrderBy(s => s).ToArray());
        }

        [Fact]
        public void GetSysEnum_ListsValuesOfOneType()
        {
            Assert.Equal(new[] { "btw" }, Column(_app.GetSysEnum("label_type"), "enum_value"));
        }

        [Fact]
        public void GetDataTable_ListsEnabledRoutesOnly()
        {
            Assert.Equal(new[] { "L1" }, Column(_app.GetDataTable(), "route_name"));
        }

        /// <summary>
        /// Columns.Add() with no name gives Column1 to Column33. Rows are filled by position, and
        /// cells left unset stay DBNull.
        /// </summary>
        private static DataTable NewImportTable()
        {
            DataTable dt = new DataTable();
            for (int i = 0; i < 33; i++)
            {
                dt.Columns.Add();
            }
            return dt;
        }

        [Fact]
        public void ImportData_InsertsRows_EmptyQuantitiesBecomeZero()
        {
            DataTable dt = NewImportTable();
            // The test expects index 1 as part_spec, index 4 ("2") as model M2, index 23 as
            // min_pack_qty 5 and index 32 as default_set_qty 7.
            DataRow row = dt.Rows.Add("P-1", "spec");
            row[4] = "2";
            row[23] = "5";
            row[32] = "7";
            // P-2 carries only a part number and is expected to come back enabled, with empty spec
            // and model name and all six quantities 0.
            dt.Rows.Add("P-2");

            Assert.True(_app.ImportData(dt));
            DataTable parts = _app.GetAll(RemotingProxy.RecordStatus.Enabled);
            Assert.Equal(new[] { "P-1", "P-2" }, Column(parts, "part_no"));
            Assert.Equal(new[] { "spec", "" }, Column(parts, "part_spec"));
            Assert.Equal(new[] { "M2", "" }, Column(parts, "model_name"));
            string[] quantities = { "min_pack_qty", "min_stock_qty", "max_stock_qty", "default_box_qty", "default_reel_qty", "default_set_qty" };
            Assert.Equal(new[] { 5m, 0m, 0m, 0m, 0m, 7m }, quantities.Select(q => (decimal)parts.Rows[0][q]));
            Assert.Equal(new[] { 0m, 0m, 0m, 0m, 0m, 0m }, quantities.Select(q => (decimal)parts.Rows[1][q]));
        }

        [Fact]
        public void ImportData_RowFailingInDatabase_ReturnsFalseAndKeepsNoRow()
        {
            DataTable dt = NewImportTable();
            dt.Rows.Add("P-1");
            // Rows.Add returns the new row, so P-2 gets a 21-digit value at index 24 that the
            // database is expected to reject. ImportData must then return false, with P-1 rolled
            // back too.
            dt.Rows.Add("P-2")[24] = "100000000000000000000";

            Assert.False(_app.ImportData(dt));
            Assert.Equal(0, _app.GetAll(RemotingProxy.RecordStatus.All).Rows.Count);
        }
    }
}
