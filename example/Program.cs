/*
 * Command-line sample that queues each argument part number ExistsPartNo does not report into a
 * table and passes it to ImportData. It then prints the enabled parts with their model, line and
 * workshop names, followed by four lookup lists, all through one PartMasterDefineApp over a
 * default RemotingProxy.
 */
using System;
using System.Data;
using ApServerProvider;
using Com.Garravik.MES.App;

namespace Example
{
    class Program
    {
        // 导入参数中尚不存在的器件编码，再列出启用的器件与各下拉列表
        static void Main(string[] args)
        {
            PartMasterDefineApp app = new PartMasterDefineApp(new RemotingProxy());

            // The table has 33 unnamed columns, the same shape the tests build. Each queued row
            // sets only the first cell to the part number and leaves the other 32 as DBNull.
            DataTable dt = new DataTable();
            for (int i = 0; i < 33; i++)
            {
                dt.Columns.Add();
            }
            foreach (string partNo in args)
            {
                if (!app.ExistsPartNo(partNo))
                {
                    dt.Rows.Add(partNo);
                }
            }
            // The count is of queued rows, printed whatever ImportData returns, and ImportData is
            // called even when no argument was queued.
            Console.WriteLine("imported " + dt.Rows.Count + ": " + app.ImportData(dt));

            foreach (DataRow row in app.GetAll(RemotingProxy.RecordStatus.Enabled).Rows)
            {
                Console.WriteLine("part " + row["part_no"] + " model=" + row["model_name"] + " line=" + row["route_name"] + " workshop=" + row["locate_name"]);
            }
            Print("models", app.GetModelList());
            Print("lines", app.GetDataTable());
            Print("workshops", app.GetLocateList());
            Print("label file types", app.GetSysEnum("label_file_type"));
        }

        /// <summary>
        /// Writes the title and then every row on one line, with each row's fields joined by '/'.
        /// </summary>
        static void Print(string title, DataTable dt)
        {
            Console.Write(title + ":");
            foreach (DataRow row in dt.Rows)
            {
                Console.Write(" " + string.Join("/", row.ItemArray));
            }
            Console.WriteLine();
        }
    }
}
