/*
 * Checks comments and the latest, hottest and ranked lists of DataAccess against a shared
 * database. Each test makes fresh accounts and posts through the TestData helpers, so it can pick
 * out its own rows among those other tests leave behind. Lists limited to one account are compared
 * exactly. Site-wide lists are checked only for membership, order and row limits. Site statistics
 * are compared as differences before and after adding.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using static BLOGBLL.Tests.TestData;

namespace BLOGBLL.Tests
{
    public class CommentAndListTests
    {
        /// <summary>
        /// Every value goes through ToString, so callers parse numeric columns such as Clicks or
        /// Score back to int.
        /// </summary>
        static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        [Fact]
        public void CommentOnAPostAndReadTheComments()
        {
            string postID = NewPost(NewAccount());
            Assert.True(Data.CreateComment(postID, "reader", "first", "one"));
            Assert.True(Data.CreateComment(postID, "reader", "second", "two"));
            Assert.Equal(new[] { "first", "second" }, Column(Data.GetPostComments(postID), "Title"));
            // GetPostDetail gives the title, and that title, unique to this post, is passed as the
            // keyword filter, so the single listed row carries the post's comment count: two after
            // two comments.
            Assert.Equal(2, Convert.ToInt32(Data.GetPostList(null, null, null, null, Data.GetPostDetail(postID)["Title"].ToString()).Rows[0]["Comments"]));
        }

        [Fact]
        public void APostThatAllowsNoCommentsGetsNone()
        {
            string postID = NewPost(NewAccount(), comment: "0");
            // The comment flag is "0", and the test requires only that no comment is listed
            // afterwards, whatever CreateComment returns.
            Data.CreateComment(postID, "reader", "re", "text");
            Assert.Empty(Data.GetPostComments(postID).Rows);
        }

        [Fact]
        public void LatestCommentsOnAnAccountsPosts()
        {
            string account = NewAccount();
            string first = NewPost(account), second = NewPost(account);
            Data.CreateComment(first, "reader", "c1", "x");
            Data.CreateComment(second, "reader", "c2", "x");
            Data.CreateComment(NewPost(NewAccount()), "reader", "elsewhere", "x");
            DataTable latest = Data.GetLatestComments(account, 10);
            // The comment on another account's post is left out, and the newest comment, c2, comes
            // first.
            Assert.Equal(new[] { "c2", "c1" }, Column(latest, "Title"));
            Assert.Equal(new[] { second, first }, Column(latest, "PostID"));
            Assert.Equal(Data.GetPostDetail(second)["Title"], latest.Rows[0]["PostTitle"]);
            // The count argument caps the rows: asking for 1 returns just the newest of the two.
            Assert.Single(Data.GetLatestComments(account, 1).Rows);
        }

        [Fact]
        public void AccountsPostsByCommentsAndByClicks()
        {
            string account = NewAccount();
            string quiet = NewPost(account), talked = NewPost(account), clicked = NewPost(account);
            Data.CreateComment(talked, "reader", "re", "x");
            Data.PostClick(clicked);
            // Talked has one comment and the others none; clicked, made after quiet, is expected
            // ahead of it, so ties put the newer post first.
            Assert.Equal(new[] { talked, clicked, quiet }, Column(Data.GetHotCommentsPostsList(account, 10), "PostID"));
            Assert.Equal("1", Data.GetHotCommentsPostsList(account, 10).Rows[0]["Comments"].ToString());
            // By clicks, clicked has one and the rest none; talked, newer than quiet, leads the
            // tie.
            Assert.Equal(new[] { clicked, talked, quiet }, Column(Data.GetHotClickPostsList(account, 10), "PostID"));
            Assert.Equal(2, Data.GetHotClickPostsList(account, 2).Rows.Count);
        }

        [Fact]
        public void SiteWidePostListsHoldPublicPostsOnly()
        {
            string account = NewAccount();
            string hidden = NewPost(account, showToPublic: "0"), shown = NewPost(account);
            Data.PostClick(hidden);
            Data.PostClick(shown);

            // Both posts were made after all earlier tests' posts, and tests run one at a time, so
            // the newest public post on the site must be shown; hidden is never listed because it
            // is not public.
            Assert.Equal(shown, Data.GetLatestPostsList(1).Rows[0]["PostID"].ToString());
            Assert.DoesNotContain(hidden, Column(Data.GetLatestPostsList(10), "PostID"));

            // short.MaxValue asks for as many rows as the count can express, so shown must appear
            // however many posts the database already holds.
            DataTable hot = Data.GetHotPostsList(short.MaxValue);
            Assert.Contains(shown, Column(hot, "PostID"));
            Assert.DoesNotContain(hidden, Column(hot, "PostID"));
            int[] clicks = Column(hot, "Clicks").Select(int.Parse).ToArray();
            Assert.Equal(clicks.OrderByDescending(c => c), clicks);
            Assert.Single(Data.GetHotPostsList(1).Rows);
        }

        [Fact]
        public void LatestUpdatedBloggers()
        {
            string earlier = NewAccount(), later = NewAccount();
            NewPost(earlier);
            NewPost(later);
            // Later wrote the more recent post, so it is expected ahead of earlier.
            Assert.Equal(new[] { later, earlier }, Column(Data.GetLatestUpdatedBloggerList(2), "Account"));
            Assert.Equal("Name " + later, Data.GetLatestUpdatedBloggerList(1).Rows[0]["UserName"]);
        }

        [Fact]
        public void RankListAndMyStatistics()
        {
            string account = NewAccount();
            for (int i = 0; i < 3; i++)
                NewPost(account);
            Data.CreateComment(NewPost(account), "reader", "re", "x");
            // GetUserInfoByAccount records a visit, which gives the account its one click.
            Data.GetUserInfoByAccount(account);

            DataTable ranks = Data.GetUserRankList(short.MaxValue);
            int[] scores = Column(ranks, "Score").Select(int.Parse).ToArray();
            Assert.Equal(scores.OrderByDescending(s => s), scores);
            // With four posts, one comment and one click, the account's expected score is 4.
            // DataTable.Select finds its row by account among all bloggers.
            Assert.Equal("4", ranks.Select("Account = '" + account + "'")[0]["Score"].ToString());
            Assert.Single(Data.GetUserRankList(1).Rows);

            int score = 0, rank = 0, posts = 0, clicks = 0, comments = 0;
            Data.GetMyStatisticInfo(ref score, ref rank, ref posts, ref clicks, ref comments, account);
            // Rank counts the higher scores plus one: if two bloggers score above 4, the expected
            // rank is 3.
            Assert.Equal(new[] { 4, 1 + scores.Count(s => s > 4), 4, 1, 1 }, new[] { score, rank, posts, clicks, comments });

            string newcomer = NewAccount();
            Data.GetMyStatisticInfo(ref score, ref rank, ref posts, ref clicks, ref comments, newcomer);
            // The ref variables are reused; every one is overwritten, so a blogger with nothing
            // ranks behind all bloggers with a positive score.
            Assert.Equal(new[] { 0, 1 + scores.Count(s => s > 0), 0, 0, 0 }, new[] { score, rank, posts, clicks, comments });
        }

        [Fact]
        public void SiteStatisticsCountWhatIsAdded()
        {
            int bloggers = 0, posts = 0, comments = 0, clicks = 0;
            Data.GetStatisticInfo(ref bloggers, ref posts, ref comments, ref clicks);
            string account = NewAccount();
            Data.CreateComment(NewPost(account), "reader", "re", "x");
            // PageClick takes the user ID that NewAccount builds, so the site's click total rises
            // by one.
            Data.PageClick("id" + account);

            int bloggersNow = 0, postsNow = 0, commentsNow = 0, clicksNow = 0;
            Data.GetStatisticInfo(ref bloggersNow, ref postsNow, ref commentsNow, ref clicksNow);
            // Each total must grow by exactly one, which holds only because no other test runs at
            // the same time.
            Assert.Equal(new[] { bloggers + 1, posts + 1, comments + 1, clicks + 1 }, new[] { bloggersNow, postsNow, commentsNow, clicksNow });
        }
    }
}
