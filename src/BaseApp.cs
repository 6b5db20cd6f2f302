/*
 * Shared base for table apps: a subclass sets TABLE_NAME and PK_NAME, and GetAll selects every
 * column of that table under the proxy's status condition, sorted by that key.
 */
using System.Data;
using ApServerProvider;

namespace Com.Garravik.MES.App
{
    public class BaseApp
    {
        protected RemotingProxy _remotingProxy;
        protected string TABLE_NAME;
        protected string PK_NAME;

        public BaseApp(RemotingProxy remotingProxy)
        {
            _remotingProxy = remotingProxy;
        }

        //获取表中所有记录
        public virtual DataTable GetAll(RemotingProxy.RecordStatus status)
        {
            string strSql = "select * from " + TABLE_NAME + " where " + _remotingProxy.GetStatusString(status) + " order by " + PK_NAME;
            return _remotingProxy.GetDataTable(strSql);
        }
    }
}
