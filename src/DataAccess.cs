/*
 * Runs a blog site's SQL Server stored procedures, with one method for each procedure. Each method
 * gets a SqlDatabase from GetDb, builds a stored-procedure command by name, attaches typed input
 * or output parameters, and runs it. Queries return the first result set as a DataTable, or its
 * first row as a DataRow. Commands return a bool or write integers into ref arguments read from
 * output parameters. No state is kept between calls, so the methods can be called in any order and
 * on any instance.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Data;
using System.Data.Common;

namespace BLOGBLL
{
    /// <summary>
    /// Has no fields: every method builds its own SqlDatabase through GetDb, so one instance can
    /// serve any number of calls and nothing carries over from one call to the next.
    /// </summary>
    public class DataAccess
    {

        /// <summary>
        /// Reads the connection string from the appSettings key "conn" each time it is called and
        /// wraps it in a new SqlDatabase. This is the only place the connection source is chosen,
        /// so pointing the class at another database means changing that key or this method.
        /// </summary>
        private SqlDatabase GetDb()
        {
            SqlDatabase db = new SqlDatabase(System.Configuration.ConfigurationManager.AppSettings["conn"]);
            return db;
        }

        /// <summary>
        /// 取博客分类列表
        /// </summary>
        /// <returns>取博客分类列表</returns>
        public DataTable GetBlogCategoryList() 
        {
            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            // The procedure is called with no parameters, so the command name alone decides which
            // rows come back and in what order.
            DbCommand dbCommand = db.GetStoredProcCommand("GetBlogCategoryList");
            // ExecuteDataSet returns a new DataSet holding every result set the procedure
            // produces. The DataSet created above is replaced, not filled.
            ds = db.ExecuteDataSet(dbCommand);
            // Only the first result set is kept. If the procedure returns no result set at all,
            // the Tables indexer throws IndexOutOfRangeException instead of giving null. A result
            // set with no rows still comes back as an empty table.
            dt = ds.Tables[0];

            if (dt != null)
                return dt;

            return null;
        }

        /// <summary>
        /// 取文章分类列表
        /// </summary>
        /// <param name="sAccount">账号</param>
        /// <returns>文章分类列表</returns>
        public DataTable GetPostCategoryList(string sAccount) {

            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            // Follows the same steps as GetBlogCategoryList, with the account string as the one
            // value passed to the procedure.
            DbCommand dbCommand = db.GetStoredProcCommand("GetPostCategoryList");
            // The parameter name is given without the @ prefix. SqlDatabase adds it, so the
            // procedure receives this value as @Account.
            db.AddInParameter(dbCommand, "Account", System.Data.DbType.String, sAccount);
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            if (dt != null)
                return dt;

            return null;
        }

        /// <summary>
        /// 取存档列表
        /// </summary>
        /// <param name="sAccount">账号</param>
        /// <returns>文章存档列表</returns>
        public DataTable GetPostArchiveList(string sAccount)
        {
            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            // The procedure name differs from the method name: this runs GetPostArchive, not
            // GetPostArchiveList. Keep that in mind when looking for its definition in the
            // database.
            DbCommand dbCommand = db.GetStoredProcCommand("GetPostArchive");
            db.AddInParameter(dbCommand, "Account", System.Data.DbType.String, sAccount);
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            if (dt != null)
                return dt;

            return null;
        }

        /// <summary>
        /// 取热门文章列表
        /// </summary>
        /// <param name="iRecords">记录条数</param>
        /// <returns>热门文章列表</returns>
        public DataTable GetHotPostsList(int iRecords)
        {
            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            // No account is passed here, only a record count, so the procedure has nothing to
            // narrow the list to a single blogger.
            DbCommand dbCommand = db.GetStoredProcCommand("GetHotPostsList");
            // iRecords is an int but is declared as DbType.Int16, so it must lie between -32768
            // and 32767. A value such as 40000 fails when the command runs, not when the parameter
            // is added.
            db.AddInParameter(dbCommand, "Records", System.Data.DbType.Int16, iRecords);
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            if (dt != null)
                return dt;

            return null;
        }

        /// <summary>
        /// 取最新文章列表
        /// </summary>
        /// <param name="iRecords">记录条数</param>
        /// <returns>最新文章列表</returns>
        public DataTable GetLatestPostsList(int iRecords)
        {
            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            // Has the same shape as GetHotPostsList; only the procedure name differs. Which rows
            // are chosen and how they are ordered is decided entirely inside the procedure.
            DbCommand dbCommand = db.GetStoredProcCommand("GetLatestPostsList");
            db.AddInParameter(dbCommand, "Records", System.Data.DbType.Int16, iRecords);
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            if (dt != null)
                return dt;

            return null;
        }




        /// <summary>
        /// 取最新更新记录的用户列表
        /// </summary>
        /// <param name="iRecords">记录条数</param>
        /// <returns>最新更新记录的用户列表</returns>
        public DataTable GetLatestUpdatedBloggerList(int iRecords)
        {
            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            DbCommand dbCommand = db.GetStoredProcCommand("GetLatestUpdatedBloggerList");
            // The same Int16 range limit on iRecords applies here as in the other methods that
            // take a record count.
            db.AddInParameter(dbCommand, "Records", System.Data.DbType.Int16, iRecords);
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            if (dt != null)
                return dt;

            return null;
        }

        /// <summary>
        /// 取写作排行榜列表
        /// </summary>
        /// <param name="iRecords">记录条数</param>
        /// <returns>写作排行榜列表</returns>
        public DataTable GetUserRankList(int iRecords)
        {
            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            // Takes only a record count. Any ranking order among the returned users comes from the
            // procedure, and this method passes the table through unchanged.
            DbCommand dbCommand = db.GetStoredProcCommand("GetUserRankList");
            db.AddInParameter(dbCommand, "Records", System.Data.DbType.Int16, iRecords);
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            if (dt != null)
                return dt;

            return null;
        }



        /// <summary>
        /// 以账号返回用户原始数据,不更新用户的Clicks值
        /// </summary>
        /// <param name="sAccount">账号</param>
        /// <returns>用户原始数据</returns>
        public DataRow GetUserOriginalInfoByAccount(string sAccount)
        {
            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            // Takes the same single account input as GetUserInfoByAccount but calls a different
            // procedure. Choose between the two by which procedure's side effects the read should
            // have.
            DbCommand dbCommand = db.GetStoredProcCommand("GetUserOriginalInfoByAccount");
            db.AddInParameter(dbCommand, "Account", System.Data.DbType.String, sAccount);
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            // Only the first row is returned. If the procedure yields several rows the rest are
            // dropped, and zero rows give null, so callers must test for null before reading
            // columns.
            if (dt != null && dt.Rows.Count > 0)
                return dt.Rows[0];

            return null;


        }

        /// <summary>
        /// 返回用户信息
        /// </summary>
        /// <param name="sAccount">用户账户</param>
        /// <returns>用户信息</returns>
        public DataRow GetUserInfoByAccount(string sAccount)
        {
            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            DbCommand dbCommand = db.GetStoredProcCommand("GetUserInfoByAccount");
            // Looks the user up by account string. GetUserInfoByID below does the same kind of
            // lookup keyed by user ID.
            db.AddInParameter(dbCommand, "Account", System.Data.DbType.String, sAccount);
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            if (dt != null && dt.Rows.Count > 0)
                return dt.Rows[0];

            return null;
        }

        /// <summary>
        /// 根据UserID返回用户信息
        /// </summary>
        /// <returns>用户信息</returns>
        public DataRow GetUserInfoByID(string sUserID)
        {
            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            DbCommand dbCommand = db.GetStoredProcCommand("GetUserInfoByID");
            // The user ID is passed as a string, so any check on its format is left to the
            // procedure and the database column type.
            db.AddInParameter(dbCommand, "UserID", System.Data.DbType.String, sUserID);
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            if (dt != null && dt.Rows.Count > 0)
                return dt.Rows[0];

            return null;
        }

        /// <summary>
        /// 创建用户,用户数据添加到数据库中
        /// </summary>
        /// <param name="sUserID">用户ID</param>
        /// <param name="sUserName">用户名称</param>
        /// <param name="sUserMSN">用户MSN</param>
        /// <param name="sUserEmail">用户邮箱</param>
        /// <param name="sAccount">用户账户</param>
        /// <returns>True/False</returns>
        public bool CreateUser(string sUserID, string sUserName, string sUserMSN, string sUserEmail, string sUserProject, string sUserJobTitle, string sAccount)
        {
            SqlDatabase db = this.GetDb();

            // Seven inputs are bound by name, so the order of these calls need not match the
            // procedure's parameter order. The account goes in under the name "UserAccount", not
            // "Account" as in the other methods.
            DbCommand dbCommand = db.GetStoredProcCommand("CreateUser");
            db.AddInParameter(dbCommand, "UserID", System.Data.DbType.String, sUserID);
            db.AddInParameter(dbCommand, "UserName", System.Data.DbType.String, sUserName);
            db.AddInParameter(dbCommand, "UserMSN", System.Data.DbType.String, sUserMSN);
            db.AddInParameter(dbCommand, "UserEmail", System.Data.DbType.String, sUserEmail);
            db.AddInParameter(dbCommand, "UserProject", System.Data.DbType.String, sUserProject);
            db.AddInParameter(dbCommand, "UserJobTitle", System.Data.DbType.String, sUserJobTitle);
            db.AddInParameter(dbCommand, "UserAccount", System.Data.DbType.String, sAccount);
            // The affected-row count is not read. The method returns true whenever the call
            // finishes, and a database error surfaces as an exception rather than as false.
            db.ExecuteNonQuery(dbCommand);

            return true;
        }

        /// <summary>
        /// 修改个人档案
        /// </summary>
        public bool ModifyUser(string sUserID, string sUserName, string sUserMSN, string sUserEmail, string sUserProject, string sUserJobTitle)
        {
            SqlDatabase db = this.GetDb();

            // Takes the same profile fields as CreateUser except the account, and the procedure
            // receives UserID to pick the row.
            DbCommand dbCommand = db.GetStoredProcCommand("ModifyUser");
            db.AddInParameter(dbCommand, "UserID", System.Data.DbType.String, sUserID);
            db.AddInParameter(dbCommand, "UserName", System.Data.DbType.String, sUserName);
            db.AddInParameter(dbCommand, "UserMSN", System.Data.DbType.String, sUserMSN);
            db.AddInParameter(dbCommand, "UserEmail", System.Data.DbType.String, sUserEmail);
            db.AddInParameter(dbCommand, "UserProject", System.Data.DbType.String, sUserProject);
            db.AddInParameter(dbCommand, "UserJobTitle", System.Data.DbType.String, sUserJobTitle);


            // Success requires ExecuteNonQuery to report exactly one affected row; 0 and any count
            // above 1 both give false. The count is the one SQL Server reports for the whole
            // procedure, so it depends on how the procedure reports row counts.
            if (db.ExecuteNonQuery(dbCommand) != 1)
                return false;

            return true;
        }


        /// <summary>
        /// 返回个人配置信息
        /// </summary>
        /// <param name="sAccount">用户账户</param>
        /// <returns>返回个人配置信息</returns>
        public DataRow GetUserConfiguration(string sAccount)
        {
            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            // Returns the account's first configuration row, or null when the procedure returns no
            // rows.
            DbCommand dbCommand = db.GetStoredProcCommand("GetUserConfiguration");
            db.AddInParameter(dbCommand, "Account", System.Data.DbType.String, sAccount);
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            if (dt != null && dt.Rows.Count > 0)
                return dt.Rows[0];

            return null;
        }

        /// <summary>
        /// 修改用户配置信息
        /// </summary>
        /// <param name="sAccount">用户账户</param>
        /// <param name="sBlogTitle">博客标题</param>
        /// <param name="sBlogSubTitle">博客子标题</param>
        /// <param name="sAnnouncement">公告</param>
        /// <param name="sCSS">CSS</param>
        /// <param name="sHomepagePostsNumber">首页列表数</param>
        /// <param name="sCategoryPostsNumber">分类列表数</param>
        /// <param name="sLatestCommentsNumber">最近回应数</param>
        /// <param name="sHotPostsNumber">热贴数</param>
        /// <param name="sHotCommentsNumber">热门回应数</param>
        /// <returns>True/False</returns>
        public bool ModifyUserConfiguration(string sAccount, string sBlogTitle, string sBlogSubTitle, string sAnnouncement, string sCSS,
            string sHomepagePostsNumber, string sCategoryPostsNumber, string sLatestCommentsNumber, string sHotPostsNumber, string sHotCommentsNumber)
        {
            SqlDatabase db = this.GetDb();

            DbCommand dbCommand = db.GetStoredProcCommand("ModifyUserConfiguration");
            db.AddInParameter(dbCommand, "Account", System.Data.DbType.String, sAccount);
            db.AddInParameter(dbCommand, "BlogTitle", System.Data.DbType.String, sBlogTitle);
            db.AddInParameter(dbCommand, "BlogSubTitle", System.Data.DbType.String, sBlogSubTitle);
            db.AddInParameter(dbCommand, "Announcement", System.Data.DbType.String, sAnnouncement);
            db.AddInParameter(dbCommand, "CSS", System.Data.DbType.String, sCSS);
            // These five counts arrive as strings but are declared Int16. Each must hold text that
            // converts to a 16-bit integer, such as "10". Text like "ten" makes the conversion
            // fail when the command runs.
            db.AddInParameter(dbCommand, "HomepagePostsNumber", System.Data.DbType.Int16, sHomepagePostsNumber);
            db.AddInParameter(dbCommand, "CategoryPostsNumber", System.Data.DbType.Int16, sCategoryPostsNumber);
            db.AddInParameter(dbCommand, "LatestCommentsNumber", System.Data.DbType.Int16, sLatestCommentsNumber);
            db.AddInParameter(dbCommand, "HotPostsNumber", System.Data.DbType.Int16, sHotPostsNumber);
            db.AddInParameter(dbCommand, "HotCommentsNumber", System.Data.DbType.Int16, sHotCommentsNumber);

            // Uses the same one-row rule as ModifyUser: any affected-row count other than exactly
            // 1 returns false.
            if (db.ExecuteNonQuery(dbCommand) != 1)
                return false;

            return true;
        }

        /// <summary>
        /// 创建文章分类
        /// </summary>
        /// <param name="sPostCategoryTitle">文章分类标题</param>
        /// <param name="sAccount">用户账户</param>
        public bool CreatePostCategory(string sPostCategoryTitle, string sAccount)
        {
            SqlDatabase db = this.GetDb();

            // Unlike CreateUser, this create method reports false when the affected-row count is
            // not 1, so callers should check its result.
            DbCommand dbCommand = db.GetStoredProcCommand("CreatePostCategory");
            db.AddInParameter(dbCommand, "Account", System.Data.DbType.String, sAccount);
            db.AddInParameter(dbCommand, "PostCategoryTitle", System.Data.DbType.String, sPostCategoryTitle);

            if (db.ExecuteNonQuery(dbCommand) != 1)
                return false;

            return true;
        }

        /// <summary>
        /// 修改文章分类
        /// </summary>
        /// <param name="sPostCategoryTitle">文章分类标题</param>
        /// <param name="sPostCategoryID">文章分类ID</param>
        /// <returns>True/False</returns>
        public bool ModifyPostCategory(string sPostCategoryTitle, string sPostCategoryID)
        {
            SqlDatabase db = this.GetDb();

            DbCommand dbCommand = db.GetStoredProcCommand("ModifyPostCategory");
            // The category ID selects the row, and the title is the only new value passed to the
            // procedure.
            db.AddInParameter(dbCommand, "PostCategoryID", System.Data.DbType.String, sPostCategoryID);
            db.AddInParameter(dbCommand, "PostCategoryTitle", System.Data.DbType.String, sPostCategoryTitle);

            if (db.ExecuteNonQuery(dbCommand) != 1)
                return false;

            return true;
        }

        /// <summary>
        /// 删除文章分类
        /// </summary>
        /// <param name="sPostCategoryID">文章分类ID</param>
        /// <returns>True/False</returns>
        public bool DeletePostCategory(string sPostCategoryID)
        {
            SqlDatabase db = this.GetDb();

            DbCommand dbCommand = db.GetStoredProcCommand("DeletePostCategory");
            db.AddInParameter(dbCommand, "PostCategoryID", System.Data.DbType.String, sPostCategoryID);
            // The row count is not checked. Deleting an ID that matches nothing still returns true
            // unless the call throws.
            db.ExecuteNonQuery(dbCommand);

            return true;
        }

        /// <summary>
        /// 创建文章
        /// </summary>
        /// <param name="sTitle">文章标题</param>
        /// <param name="sAccount">用户账户</param>
        public bool CreatePost(string sAccount, string sBlogCategoryID, string sPostCategoryID, string sTitle, string sContent, string sShowToPublic, string sComment, string sSetStick)
        {
            SqlDatabase db = this.GetDb();

            // ShowToPublic, Comment and SetStick are passed as strings, not booleans. The values
            // they accept are whatever the procedure and its column types allow.
            DbCommand dbCommand = db.GetStoredProcCommand("CreatePost");
            db.AddInParameter(dbCommand, "Account", System.Data.DbType.String, sAccount);
            db.AddInParameter(dbCommand, "BlogCategoryID", System.Data.DbType.String, sBlogCategoryID);
            db.AddInParameter(dbCommand, "PostCategoryID", System.Data.DbType.String, sPostCategoryID);
            db.AddInParameter(dbCommand, "Title", System.Data.DbType.String, sTitle);
            db.AddInParameter(dbCommand, "Content", System.Data.DbType.String, sContent);
            db.AddInParameter(dbCommand, "ShowToPublic", System.Data.DbType.String, sShowToPublic);
            db.AddInParameter(dbCommand, "Comment", System.Data.DbType.String, sComment);
            db.AddInParameter(dbCommand, "SetStick", System.Data.DbType.String, sSetStick);
            // Returns true once the call completes. No new post ID is read back, so a caller that
            // needs the created post must find it afterwards, for example through GetPostList.
            db.ExecuteNonQuery(dbCommand);

            return true;
        }

        /// <summary>
        /// 取文章列表
        /// </summary>
        /// <param name="sAccount">用户账户</param>
        /// <param name="sBlogCategoryID">博客分类ID</param>
        /// <param name="sPostCategoryID">文章分类ID</param>
        /// <param name="sArchive">存档参数</param>
        /// <param name="sSearch">搜索参数</param>
        /// <returns>文章列表</returns>
        public DataTable GetPostList(string sAccount, string sBlogCategoryID, string sPostCategoryID, string sArchive, string sSearch)
        {

            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            // All five filters go to a single procedure as strings. How an empty or null filter
            // changes the result is decided inside the procedure, not here.
            DbCommand dbCommand = db.GetStoredProcCommand("GetPostList");
            db.AddInParameter(dbCommand, "Account", System.Data.DbType.String, sAccount);
            db.AddInParameter(dbCommand, "BlogCategoryID", System.Data.DbType.String, sBlogCategoryID);
            db.AddInParameter(dbCommand, "PostCategoryID", System.Data.DbType.String, sPostCategoryID);
            db.AddInParameter(dbCommand, "Archive", System.Data.DbType.String, sArchive);
            db.AddInParameter(dbCommand, "Search", System.Data.DbType.String, sSearch );
            
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            if (dt != null)
                return dt;

            return null;
        }

        /// <summary>
        /// 返回文章内容
        /// </summary>
        /// <param name="sPostID">文章ID</param>
        /// <returns>文章内容</returns>
        public DataRow GetPostDetail(string sPostID)
        {

            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            DbCommand dbCommand = db.GetStoredProcCommand("GetPostDetail");
            // Asks for one post by its ID, passed as a string like every other ID in this class.
            db.AddInParameter(dbCommand, "PostID", System.Data.DbType.String, sPostID);

            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            // As with the user lookups, an unknown post ID gives null rather than an exception,
            // and any extra rows are ignored.
            if (dt != null && dt.Rows.Count > 0)
                return dt.Rows[0];

            return null;
        }

        /// <summary>
        /// 修改文章信息
        /// </summary>
        /// <param name="sBlogCategoryID">博客分类ID</param>
        /// <param name="sPostCategoryID">文章分类ID</param>
        /// <param name="sTitle">文章标题</param>
        /// <param name="sContent">文章内容</param>
        /// <param name="sShowToPublic">公开</param>
        /// <param name="sComment">允许回复</param>
        /// <param name="sSetStick">置顶</param>
        /// <param name="sPostID">文章ID</param>
        /// <returns>True/False</returns>
        public bool ModifyPost(string sBlogCategoryID, string sPostCategoryID, string sTitle, string sContent, string sShowToPublic, string sComment, string sSetStick, string sPostID)
        {
            SqlDatabase db = this.GetDb();

            // PostID is bound last here, but parameters bind by name, so the order of these calls
            // does not change which value reaches which procedure parameter.
            DbCommand dbCommand = db.GetStoredProcCommand("ModifyPost");
            db.AddInParameter(dbCommand, "BlogCategoryID", System.Data.DbType.String, sBlogCategoryID);
            db.AddInParameter(dbCommand, "PostCategoryID", System.Data.DbType.String, sPostCategoryID);
            db.AddInParameter(dbCommand, "Title", System.Data.DbType.String, sTitle);
            db.AddInParameter(dbCommand, "Content", System.Data.DbType.String, sContent);
            db.AddInParameter(dbCommand, "ShowToPublic", System.Data.DbType.String, sShowToPublic);
            db.AddInParameter(dbCommand, "Comment", System.Data.DbType.String, sComment);
            db.AddInParameter(dbCommand, "SetStick", System.Data.DbType.String, sSetStick);
            db.AddInParameter(dbCommand, "PostID", System.Data.DbType.String, sPostID);

            // The one-row rule applies: false unless exactly one affected row is reported.
            if (db.ExecuteNonQuery(dbCommand) != 1)
                return false;

            return true;
        }


        /// <summary>
        /// 取统计数据
        /// </summary>
        /// <param name="iBloggers">博主个数</param>
        /// <param name="iPosts">文章数</param>
        /// <param name="iComments">回应数</param>
        /// <param name="iClick">人次数</param>
        public void GetStatisticInfo(ref int iBloggers, ref int iPosts, ref int iComments, ref int iClick)
        {
            SqlDatabase db = this.GetDb();

            DbCommand dbCommand = db.GetStoredProcCommand("GetStatisticInfo");
            // Four output parameters are declared Int32 with a size of 4 bytes. None of them
            // carries an input value, so the procedure must assign each one.
            db.AddOutParameter(dbCommand, "Bloggers", System.Data.DbType.Int32, 4 );
            db.AddOutParameter(dbCommand, "Posts", System.Data.DbType.Int32, 4);
            db.AddOutParameter(dbCommand, "Comments", System.Data.DbType.Int32, 4);
            db.AddOutParameter(dbCommand, "Clicks", System.Data.DbType.Int32, 4);

            // Output parameter values are filled in only after the command executes, so this call
            // has to come before any GetParameterValue read below.
            db.ExecuteNonQuery(dbCommand);

            // Whatever the ref variables held before the call is overwritten, so callers can pass
            // zeros. An output the procedure leaves unset comes back as DBNull, and
            // Convert.ToInt32 then throws InvalidCastException.
            iBloggers   = Convert.ToInt32(db.GetParameterValue(dbCommand, "Bloggers"));
            iPosts      = Convert.ToInt32(db.GetParameterValue(dbCommand, "Posts"));
            iComments   = Convert.ToInt32(db.GetParameterValue(dbCommand, "Comments"));
            iClick      = Convert.ToInt32(db.GetParameterValue(dbCommand, "Clicks"));
        }

        /// <summary>
        /// 删除文章
        /// </summary>
        /// <param name="sPostID">文章ID</param>
        public bool DeletePost(string sPostID)
        {
            SqlDatabase db = this.GetDb();

            DbCommand dbCommand = db.GetStoredProcCommand("DeletePost");
            db.AddInParameter(dbCommand, "PostID", System.Data.DbType.String, sPostID);
            // Returns true whenever the call completes. A missing post is not reported, because
            // the affected-row count is not read.
            db.ExecuteNonQuery(dbCommand);

            return true;
        }

        /// <summary>
        /// 取得最近回复记录
        /// </summary>
        /// <param name="sAccount">用户账户</param>
        /// <param name="iRecords">记录数</param>
        /// <returns>最近回复记录</returns>
        public DataTable GetLatestComments(string sAccount, int iRecords)
        {
            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            DbCommand dbCommand = db.GetStoredProcCommand("GetLatestComments");
            // Combines an account filter with a record count. Records uses Int16 like the other
            // count parameters, so iRecords must fit in 16 bits.
            db.AddInParameter(dbCommand, "Account", System.Data.DbType.String, sAccount);
            db.AddInParameter(dbCommand, "Records", System.Data.DbType.Int16, iRecords);
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            if (dt != null)
                return dt;

            return null;
        }

        /// <summary>
        /// 取得热门回复列表
        /// </summary>
        /// <param name="sAccount">用户账户</param>
        /// <param name="iRecords">记录数</param>
        /// <returns>热门回复列表</returns>
        public DataTable GetHotCommentsPostsList(string sAccount, int iRecords)
        {
            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            // Has the same account-plus-count shape as GetLatestComments. What counts as a hot
            // comment is decided by the procedure.
            DbCommand dbCommand = db.GetStoredProcCommand("GetHotCommentsPostsList");
            db.AddInParameter(dbCommand, "Account", System.Data.DbType.String, sAccount);
            db.AddInParameter(dbCommand, "Records", System.Data.DbType.Int16, iRecords);
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            if (dt != null)
                return dt;

            return null;
        }

        /// <summary>
        /// 取点击列表
        /// </summary>
        /// <param name="sAccount">用户账户</param>
        /// <param name="iRecords">记录数</param>
        /// <returns>点击列表</returns>
        public DataTable GetHotClickPostsList(string sAccount, int iRecords)
        {
            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            // Has the same shape as GetHotCommentsPostsList. Only the procedure name changes, and
            // with it the ranking the rows come back in.
            DbCommand dbCommand = db.GetStoredProcCommand("GetHotClickPostsList");
            db.AddInParameter(dbCommand, "Account", System.Data.DbType.String, sAccount);
            db.AddInParameter(dbCommand, "Records", System.Data.DbType.Int16, iRecords);
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            if (dt != null)
                return dt;

            return null;
        }

        /// <summary>
        /// 文章点击
        /// </summary>
        /// <param name="sPostID">文章ID</param>
        public bool PostClick(string sPostID)
        {
            SqlDatabase db = this.GetDb();

            // Returns true once the call completes and does not read back any updated click total.
            DbCommand dbCommand = db.GetStoredProcCommand("PostClick");
            db.AddInParameter(dbCommand, "PostID", System.Data.DbType.String, sPostID);
            db.ExecuteNonQuery(dbCommand);

            return true;
        }

        /// <summary>
        /// 页面点击
        /// </summary>
        /// <param name="sUserID">用户ID</param>
        public bool PageClick(string sUserID)
        {
            SqlDatabase db = this.GetDb();

            // The click is keyed by user ID rather than account. The result is always true unless
            // the call throws.
            DbCommand dbCommand = db.GetStoredProcCommand("PageClick");
            db.AddInParameter(dbCommand, "UserID", System.Data.DbType.String, sUserID);
            db.ExecuteNonQuery(dbCommand);

            return true;
        }

        /// <summary>
        /// 返回文章回应
        /// </summary>
        /// <param name="sPostID">文章ID</param>
        /// <returns>文章回应</returns>
        public DataTable GetPostComments(string sPostID)
        {
            // Returns every row of the first result set for the post. A post with no comments
            // gives an empty table.
            SqlDatabase db = this.GetDb();
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();

            DbCommand dbCommand = db.GetStoredProcCommand("GetPostComments");
            db.AddInParameter(dbCommand, "PostID", System.Data.DbType.String, sPostID);
            ds = db.ExecuteDataSet(dbCommand);
            dt = ds.Tables[0];

            if (dt != null)
                return dt;

            return null;
        }
        /// <summary>
        /// 创建文章回应
        /// </summary>
        /// <param name="sPostID">文章ID</param>
        /// <param name="sAccount">回应者账户</param>
        /// <param name="sTitle">回应标题</param>
        /// <param name="sContent">回应内容</param>
        public bool CreateComment(string sPostID, string sAccount, string sTitle, string sContent)
        {
            SqlDatabase db = this.GetDb();

            // Passes the commenter's account, not a user ID. As in CreatePost, the affected-row
            // count is not checked, so only an exception signals failure.
            DbCommand dbCommand = db.GetStoredProcCommand("CreateComment");
            db.AddInParameter(dbCommand, "PostID", System.Data.DbType.String, sPostID);
            db.AddInParameter(dbCommand, "Account", System.Data.DbType.String, sAccount);
            db.AddInParameter(dbCommand, "Title", System.Data.DbType.String, sTitle);
            db.AddInParameter(dbCommand, "Content", System.Data.DbType.String, sContent);
            db.ExecuteNonQuery(dbCommand);

            return true;
        }
        /// <summary>
        /// 取个人统计数据
        /// </summary>
        /// <param name="iScore">总积分</param>
        /// <param name="iRank">总排名</param>
        /// <param name="iPosts">文章数</param>
        /// <param name="iClicks">点击数</param>
        /// <param name="iComments">回复数</param>
        /// <param name="sAccount">当前登录账户</param>
        public void GetMyStatisticInfo(ref int iScore, ref int iRank, ref int iPosts, ref int iClicks, ref int iComments, string sAccount)
        {
            SqlDatabase db = this.GetDb();

            DbCommand dbCommand = db.GetStoredProcCommand("GetMyStatisticInfo");
            // Five outputs and one input share the command. Account is added last, yet binding by
            // name means it still reaches @Account whatever its position.
            db.AddOutParameter(dbCommand, "Score", System.Data.DbType.Int32, 4);
            db.AddOutParameter(dbCommand, "Rank", System.Data.DbType.Int32, 4);
            db.AddOutParameter(dbCommand, "Posts", System.Data.DbType.Int32, 4);
            db.AddOutParameter(dbCommand, "Clicks", System.Data.DbType.Int32, 4);
            db.AddOutParameter(dbCommand, "Comments", System.Data.DbType.Int32, 4);
            db.AddInParameter(dbCommand, "Account", System.Data.DbType.String, sAccount);
            // This call must run before any output is read, for the same reason as in
            // GetStatisticInfo.
            db.ExecuteNonQuery(dbCommand);

            // Each value is read by name after execution. For example, if the procedure sets @Rank
            // to 3, iRank becomes 3. Any output left NULL makes Convert.ToInt32 throw.
            iScore    = Convert.ToInt32(db.GetParameterValue(dbCommand, "Score"));
            iRank     = Convert.ToInt32(db.GetParameterValue(dbCommand, "Rank"));
            iPosts    = Convert.ToInt32(db.GetParameterValue(dbCommand, "Posts"));
            iClicks   = Convert.ToInt32(db.GetParameterValue(dbCommand, "Clicks"));
            iComments = Convert.ToInt32(db.GetParameterValue(dbCommand, "Comments"));
        }
    }
}
