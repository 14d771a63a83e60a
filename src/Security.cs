/*
 * Answers yes/no security questions (does an account exist, may it manage a given post, may it
 * manage a given category) by calling SQL Server stored procedures. Each public method builds its
 * own database object, binds its string inputs as named parameters, runs the procedure with
 * ExecuteScalar and converts the first returned cell to bool. The methods share no state, so they
 * can be called in any order.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Configuration;

namespace BLOGBLL
{
    /// <summary>
    /// 用于检查用户权限、表单有效性等安全验证工作
    /// </summary>
    public class Security
    {
        /// <summary>
        /// 返回已创建的Database实例。用于处理数据
        /// </summary>
        private SqlDatabase GetDb()
        {
            // Reads the "conn" connection string and creates a new instance on every call.
            SqlDatabase db = new SqlDatabase(ConfigurationManager.AppSettings["conn"]);
            return db;
        }

        /// <summary>
        /// 检查指定账户是否存在
        /// </summary>
        /// <param name="sAccount">指定账户名</param>
        /// <returns>返回检查结果 True：存在；False：不存在</returns>
        public bool IsRegistered(string sAccount)
        {
            SqlDatabase db = GetDb();

            DbCommand dbCommand = db.GetStoredProcCommand("CheckUserIsRegistered");
            db.AddInParameter(dbCommand, "Account", DbType.String, sAccount);
            // When no row comes back, ExecuteScalar yields null, which Convert.ToBoolean turns
            // into false. A numeric 1 gives true and 0 gives false. A database NULL throws
            // InvalidCastException.
            return Convert.ToBoolean(db.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// 检查用户是否有管理改博文的权力
        /// </summary>
        /// <param name="sAccount">当前用户</param>
        /// <param name="sPostID">指定博文ID</param>
        /// <returns>True：有权限；False：无权限</returns>
        public bool CheckAccountManagePost(string sAccount, string sPostID)
        {
            SqlDatabase db = GetDb();

            DbCommand dbCommand = db.GetStoredProcCommand("CheckAccountManagePost");
            db.AddInParameter(dbCommand, "Account", DbType.String, sAccount);
            db.AddInParameter(dbCommand, "PostID", DbType.String,sPostID);
            // The procedure's first cell is converted by the same rules as in IsRegistered.
            return Convert.ToBoolean(db.ExecuteScalar(dbCommand));
        }

        /// <summary>
        /// 检查用户是否有管理该分类的权力
        /// </summary>
        /// <param name="sAccount">当前用户</param>
        /// <param name="sCategoryID">指定分类</param>
        /// <returns>True：有权限；False：无权限</returns>
        public bool CheckAccountManagePostCategory(string sAccount, string sCategoryID)
        {
            SqlDatabase db = GetDb();

            DbCommand dbCommand = db.GetStoredProcCommand("CheckAccountManagePostCategory");
            db.AddInParameter(dbCommand, "Account", DbType.String, sAccount);
            db.AddInParameter(dbCommand, "CategoryID", DbType.String, sCategoryID);
            // The result is converted by the same rules, so no row means no permission.
            return Convert.ToBoolean(db.ExecuteScalar(dbCommand));
        }
    }
}
