// Uses BLOGBLL as a web page would: registers the account given as the argument when it isn't
// yet, writes a post category, a post in it and a comment, then prints lists and statistics.
using System;
using System.Data;
using BLOGBLL;

class Program
{
    static void Main(string[] args)
    {
        // Exactly one argument, the account name, is accepted; anything else prints the usage line
        // and ends the program.
        if (args.Length != 1)
        {
            Console.WriteLine("usage: mono BLOGBLL.Example.exe ACCOUNT");
            return;
        }
        string account = args[0];
        Security security = new Security();
        DataAccess data = new DataAccess();

        // Registration happens only on a first run, because CreateUser throws for an account that
        // already exists, as the tests check; the Guid serves as the user ID and the account as
        // the user name.
        if (!security.IsRegistered(account))
            data.CreateUser(Guid.NewGuid().ToString(), account, "", account + "@example.com", "", "", account);

        data.CreatePostCategory("Notes", account);
        DataTable categories = data.GetPostCategoryList(account);
        // Every run adds another category named Notes, so the last row is taken as the one just
        // made; this relies on GetPostCategoryList listing categories oldest first.
        string categoryID = categories.Rows[categories.Rows.Count - 1]["PostCategoryID"].ToString();
        // Arguments: blog category "1", the new post category, title, content, then ShowToPublic
        // "1", comments allowed "1" and not pinned "0".
        data.CreatePost(account, "1", categoryID, "Hello from " + account, "My first words.", "1", "1", "0");
        // GetPostList lists pinned posts first and then the newest, and no post here is pinned, so
        // Rows[0] is the post just written.
        string postID = data.GetPostList(account, null, categoryID, null, null).Rows[0]["PostID"].ToString();
        data.CreateComment(postID, account, "Re: hello", "Welcome!");

        Console.WriteLine("Posts of {0}:", account);
        // Null for every filter after the account lists all of the account's posts.
        foreach (DataRow post in data.GetPostList(account, null, null, null, null).Rows)
            Console.WriteLine("  #{0} {1:yyyy-MM-dd HH:mm} {2} ({3} comments)", post["PostID"], post["PostTime"], post["Title"], post["Comments"]);

        Console.WriteLine("Comments on post #{0}:", postID);
        foreach (DataRow comment in data.GetPostComments(postID).Rows)
            Console.WriteLine("  {0}: {1} {2}", comment["Account"], comment["Title"], comment["Content"]);

        int score = 0, rank = 0, posts = 0, clicks = 0, comments = 0;
        data.GetMyStatisticInfo(ref score, ref rank, ref posts, ref clicks, ref comments, account);
        Console.WriteLine("{0}: score {1}, rank {2}, posts {3}, clicks {4}, comments {5}", account, score, rank, posts, clicks, comments);

        int bloggers = 0, sitePosts = 0, siteComments = 0, siteClicks = 0;
        data.GetStatisticInfo(ref bloggers, ref sitePosts, ref siteComments, ref siteClicks);
        Console.WriteLine("Site: bloggers {0}, posts {1}, comments {2}, clicks {3}", bloggers, sitePosts, siteComments, siteClicks);
    }
}
