/*
 * Tests registration, reading and editing profiles, visit counting and blog configuration through
 * DataAccess and Security, with fresh accounts built from a Guid. Unknown accounts or IDs must
 * give null on reading and false on editing. CreateUser must throw when either the account or the
 * user ID is already taken.
 */
using System;
using Xunit;
using static BLOGBLL.Tests.TestData;

namespace BLOGBLL.Tests
{
    public class UserTests
    {
        [Fact]
        public void RegistrationCheck()
        {
            // The name is built as NewAccount builds it, but no user is created, so the account
            // starts unregistered.
            string account = "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Assert.False(new Security().IsRegistered(account));
            Assert.True(Data.CreateUser("id" + account, "Ann", "msn", "mail", "project", "job", account));
            Assert.True(new Security().IsRegistered(account));
        }

        [Fact]
        public void CreateAndReadUser()
        {
            string account = NewAccount();
            var row = Data.GetUserOriginalInfoByAccount(account);
            Assert.Equal("id" + account, row["UserID"]);
            Assert.Equal("Name " + account, row["UserName"]);
            Assert.Equal("mail", row["UserEmail"]);
            Assert.Equal(0, Clicks(account));
            // GetUserInfoByID looks the user up by UserID, the first CreateUser argument.
            Assert.Equal(account, Data.GetUserInfoByID("id" + account)["Account"]);
        }

        [Fact]
        public void EditProfile()
        {
            string account = NewAccount();
            Assert.True(Data.ModifyUser("id" + account, "Bob", "msn2", "mail2", "project2", "job2"));
            var row = Data.GetUserOriginalInfoByAccount(account);
            Assert.Equal("Bob", row["UserName"]);
            Assert.Equal("job2", row["UserJobTitle"]);
            // No row matches the ID, so ModifyUser gives false.
            Assert.False(Data.ModifyUser("no such id", "Bob", "", "", "", ""));
        }

        [Fact]
        public void VisitsAreCountedByGetUserInfoByAccountAndPageClick()
        {
            string account = NewAccount();
            // GetUserInfoByAccount counts a visit, and the row it returns already shows it: clicks
            // go from 0 to 1. The Clicks helper reads without counting, and PageClick brings the
            // total to 2.
            Assert.Equal(1, Convert.ToInt32(Data.GetUserInfoByAccount(account)["Clicks"]));
            Assert.Equal(1, Clicks(account));
            Assert.True(Data.PageClick("id" + account));
            Assert.Equal(2, Clicks(account));
        }

        [Fact]
        public void ReadAndEditConfiguration()
        {
            string account = NewAccount();
            var row = Data.GetUserConfiguration(account);
            // A new account's blog title is its user name, and ten hot posts are shown by default.
            Assert.Equal("Name " + account, row["BlogTitle"]);
            Assert.Equal(10, Convert.ToInt32(row["HotPostsNumber"]));
            // The five numbers go in as strings: HomepagePostsNumber takes the first, 5, and
            // HotCommentsNumber the last, 9.
            Assert.True(Data.ModifyUserConfiguration(account, "My blog", "sub", "news", "body{}", "5", "6", "7", "8", "9"));
            row = Data.GetUserConfiguration(account);
            Assert.Equal("My blog", row["BlogTitle"]);
            Assert.Equal(5, Convert.ToInt32(row["HomepagePostsNumber"]));
            Assert.Equal(9, Convert.ToInt32(row["HotCommentsNumber"]));
        }

        [Fact]
        public void UnknownUsersAndDuplicates()
        {
            Assert.Null(Data.GetUserInfoByAccount("no such account"));
            Assert.Null(Data.GetUserOriginalInfoByAccount("no such account"));
            Assert.Null(Data.GetUserInfoByID("no such id"));
            Assert.Null(Data.GetUserConfiguration("no such account"));
            Assert.False(Data.ModifyUserConfiguration("no such account", "t", "", "", "", "1", "1", "1", "1", "1"));
            string account = NewAccount();
            // A reused account throws, and so does a reused user ID with a new account.
            Assert.ThrowsAny<Exception>(() => Data.CreateUser("other" + account, "n", "", "", "", "", account));
            Assert.ThrowsAny<Exception>(() => Data.CreateUser("id" + account, "n", "", "", "", "", "other" + account));
        }
    }
}
