using System;
using System.Data;
using Xunit;

// The tests share one database, so each makes its own accounts and they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BLOGBLL.Tests
{
    static class TestData
    {
        public static readonly DataAccess Data = new DataAccess();

        public static string NewAccount()
        {
            string account = "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Data.CreateUser("id" + account, "Name " + account, "msn", "mail", "project", "job", account);
            return account;
        }

        // Writes a post whose title is unique and returns its PostID.
        public static string NewPost(string account, string showToPublic = "1", string comment = "1", string setStick = "0", string postCategoryID = "")
        {
            string title = "post " + Guid.NewGuid().ToString("N");
            Data.CreatePost(account, "1", postCategoryID, title, "text of " + title, showToPublic, comment, setStick);
            return Data.GetPostList(account, null, null, null, title).Rows[0]["PostID"].ToString();
        }

        // Adds the post category "Notes" to the account and returns its PostCategoryID.
        public static string NewPostCategory(string account)
        {
            Data.CreatePostCategory("Notes", account);
            return Data.GetPostCategoryList(account).Rows[0]["PostCategoryID"].ToString();
        }

        public static int Clicks(string account)
        {
            return Convert.ToInt32(Data.GetUserOriginalInfoByAccount(account)["Clicks"]);
        }
    }
}
