/*
 * Exercises post categories, posts, the monthly archive, click counting and the ownership checks
 * of DataAccess and Security on the shared database. Each test makes fresh accounts through
 * TestData, so lists filtered by account hold only that test's rows and can be compared exactly,
 * newest first. Flags are passed as strings, "1" or "0", for public display, comments and pinning.
 * Both null and "" are passed where a list filter should not apply.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using static BLOGBLL.Tests.TestData;

namespace BLOGBLL.Tests
{
    public class PostTests
    {
        static string[] Titles(DataTable table)
        {
            // The cast, unlike ToString, throws for a DBNull title.
            return table.Rows.Cast<DataRow>().Select(r => (string)r["Title"]).ToArray();
        }

        [Fact]
        public void BlogCategoryList()
        {
            DataTable categories = Data.GetBlogCategoryList();
            // No blog category is created here, so the database must already hold at least one.
            Assert.True(categories.Rows.Count > 0);
            Assert.False(string.IsNullOrEmpty(categories.Rows[0]["BlogCategoryTitle"].ToString()));
        }

        [Fact]
        public void AddRenameListAndDeletePostCategory()
        {
            string account = NewAccount();
            Assert.True(Data.CreatePostCategory("Notes", account));
            DataTable categories = Data.GetPostCategoryList(account);
            // Assert.Single both checks that only one category exists and returns its row.
            Assert.Equal("Notes", Assert.Single(categories.Rows.Cast<DataRow>())["PostCategoryTitle"]);
            string id = categories.Rows[0]["PostCategoryID"].ToString();
            Assert.True(Data.ModifyPostCategory("Diary", id));
            Assert.Equal("Diary", Data.GetPostCategoryList(account).Rows[0]["PostCategoryTitle"]);
            Assert.True(Data.DeletePostCategory(id));
            Assert.Empty(Data.GetPostCategoryList(account).Rows);
        }

        [Fact]
        public void WriteReadEditAndDeletePost()
        {
            string account = NewAccount();
            string categoryID = NewPostCategory(account);
            // The second argument picks blog category 2; the post detail is expected to join its
            // title, the post category title and the author's name.
            Assert.True(Data.CreatePost(account, "2", categoryID, "First", "Hello", "1", "1", "0"));
            string postID = Data.GetPostList(account, null, null, null, null).Rows[0]["PostID"].ToString();

            DataRow post = Data.GetPostDetail(postID);
            Assert.Equal("Hello", post["Content"]);
            Assert.Equal("Name " + account, post["UserName"]);
            Assert.Equal("Notes", post["PostCategoryTitle"]);
            Assert.Equal(Data.GetBlogCategoryList().Select("BlogCategoryID = 2")[0]["BlogCategoryTitle"], post["BlogCategoryTitle"]);

            // ModifyPost takes the blog category first and the post ID last: here public "0",
            // comments "0" and pinned "1".
            Assert.True(Data.ModifyPost("1", categoryID, "Edited", "Bye", "0", "0", "1", postID));
            post = Data.GetPostDetail(postID);
            Assert.Equal("Edited", post["Title"]);
            Assert.Equal("Bye", post["Content"]);
            // Flags come back as the strings that were written, so they are compared as text.
            Assert.Equal("0", post["ShowToPublic"]);
            Assert.Equal("1", post["SetStick"]);

            Assert.True(Data.DeletePost(postID));
            // A deleted post's detail gives null rather than an empty row.
            Assert.Null(Data.GetPostDetail(postID));
        }

        [Fact]
        public void ArchiveCountsPostsByMonth()
        {
            string account = NewAccount();
            NewPost(account);
            NewPost(account);
            DataRow month = Assert.Single(Data.GetPostArchiveList(account).Rows.Cast<DataRow>());
            Assert.Equal(DateTime.Now.ToString("yyyy-MM"), month["Archive"]);
            // Both posts fall in the current month, so there is a single archive row counting 2.
            Assert.Equal(2, Convert.ToInt32(month["Posts"]));
        }

        [Fact]
        public void PostListOfAnAccount()
        {
            string account = NewAccount();
            string postID = NewPost(account);
            NewPost(NewAccount());
            // Empty-string filters act like null, and the other account's post is left out.
            DataRow row = Assert.Single(Data.GetPostList(account, "", "", "", "").Rows.Cast<DataRow>());
            Assert.Equal(postID, row["PostID"].ToString());
            Assert.Equal("Name " + account, row["UserName"]);
            Assert.Equal(0, Convert.ToInt32(row["Comments"]));
        }

        [Fact]
        public void PostClickCountsAView()
        {
            string postID = NewPost(NewAccount());
            Assert.True(Data.PostClick(postID));
            Assert.True(Data.PostClick(postID));
            // Each PostClick adds one: two calls give 2.
            Assert.Equal(2, Convert.ToInt32(Data.GetPostDetail(postID)["Clicks"]));
        }

        [Fact]
        public void OnlyTheOwnerMayManagePostsAndCategories()
        {
            string owner = NewAccount(), other = NewAccount();
            string postID = NewPost(owner);
            string categoryID = NewPostCategory(owner);
            var security = new Security();
            Assert.True(security.CheckAccountManagePost(owner, postID));
            Assert.False(security.CheckAccountManagePost(other, postID));
            Assert.True(security.CheckAccountManagePostCategory(owner, categoryID));
            Assert.False(security.CheckAccountManagePostCategory(other, categoryID));
        }

        [Fact]
        public void PostListFilters()
        {
            string account = NewAccount();
            string word = Guid.NewGuid().ToString("N");
            string categoryID = NewPostCategory(account);
            Data.CreatePost(account, "1", categoryID, "a " + word, "x", "1", "1", "0");
            // Post b has no post category and is not public; its apostrophe tests that a quote in
            // the text is matched as plain text.
            Data.CreatePost(account, "2", "", "b", "it's " + word, "0", "1", "0");
            Data.CreatePost(account, "2", "", "c", "y", "1", "1", "0");
            string month = DateTime.Now.ToString("yyyy-MM");

            // Newest first: c, then b, then a.
            Assert.Equal(new[] { "c", "b", "a " + word }, Titles(Data.GetPostList(account, null, "", null, "")));
            // Blog category "2" selects b and c only.
            Assert.Equal(new[] { "c", "b" }, Titles(Data.GetPostList(account, "2", null, null, null)));
            Assert.Equal(new[] { "a " + word }, Titles(Data.GetPostList(account, null, categoryID, null, null)));
            // All three were written this month; a month with no posts gives an empty list.
            Assert.Equal(3, Data.GetPostList(account, null, null, month, null).Rows.Count);
            Assert.Empty(Data.GetPostList(account, null, null, "2000-01", null).Rows);
            // The keyword matches the title of a and the content of b.
            Assert.Equal(new[] { "b", "a " + word }, Titles(Data.GetPostList(account, null, null, null, word)));
            Assert.Equal(new[] { "b" }, Titles(Data.GetPostList(account, null, null, null, "it's")));
            // Without an account only public posts are listed, those of every blogger.
            Assert.Equal(new[] { "a " + word }, Titles(Data.GetPostList(null, null, null, null, word)));
        }

        [Fact]
        public void PinnedPostsComeFirst()
        {
            string account = NewAccount();
            Data.CreatePost(account, "1", "", "pinned", "x", "1", "1", "1");
            Data.CreatePost(account, "1", "", "newer", "x", "1", "1", "0");
            // The pinned post is older yet listed first.
            Assert.Equal(new[] { "pinned", "newer" }, Titles(Data.GetPostList(account, null, null, null, null)));
        }

        [Fact]
        public void UnknownPost()
        {
            Assert.Null(Data.GetPostDetail("999999999"));
            // ModifyPost gives false when no post has the ID.
            Assert.False(Data.ModifyPost("1", "", "t", "c", "1", "1", "0", "999999999"));
        }

        [Fact]
        public void DeletingACategoryKeepsItsPosts()
        {
            string account = NewAccount();
            string categoryID = NewPostCategory(account);
            string postID = NewPost(account, postCategoryID: categoryID);
            Data.DeletePostCategory(categoryID);
            // The post survives its category's deletion, with PostCategoryID set to DBNull.
            Assert.Equal(DBNull.Value, Data.GetPostDetail(postID)["PostCategoryID"]);
        }

        [Fact]
        public void DeletingAPostRemovesItsComments()
        {
            string postID = NewPost(NewAccount());
            string otherPostID = NewPost(NewAccount());
            Data.CreateComment(postID, "reader", "re", "nice");
            Data.CreateComment(otherPostID, "reader", "re", "nice");
            Data.DeletePost(postID);
            // Only the deleted post's comments go; the other post keeps its single comment.
            Assert.Empty(Data.GetPostComments(postID).Rows);
            Assert.Single(Data.GetPostComments(otherPostID).Rows);
        }
    }
}
