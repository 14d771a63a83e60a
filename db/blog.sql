-- BLOGBLL's tables and stored procedures, in MariaDB's dialect (MariaDB stands in for SQL Server).
-- Each procedure takes its parameters under the names that src/ passes. A parameter hides a
-- column of the same name, so columns are always qualified with the table's alias.

CREATE TABLE Users (
    UserID       VARCHAR(50)  NOT NULL PRIMARY KEY,
    UserName     VARCHAR(50),
    UserMSN      VARCHAR(100),
    UserEmail    VARCHAR(100),
    UserProject  VARCHAR(100),
    UserJobTitle VARCHAR(100),
    Account      VARCHAR(50)  NOT NULL UNIQUE,
    Clicks       INT          NOT NULL DEFAULT 0
);

CREATE TABLE UserConfiguration (
    Account              VARCHAR(50) NOT NULL PRIMARY KEY,
    BlogTitle            VARCHAR(100),
    BlogSubTitle         VARCHAR(200),
    Announcement         TEXT,
    CSS                  TEXT,
    HomepagePostsNumber  SMALLINT,
    CategoryPostsNumber  SMALLINT,
    LatestCommentsNumber SMALLINT,
    HotPostsNumber       SMALLINT,
    HotCommentsNumber    SMALLINT
);

CREATE TABLE BlogCategory (
    BlogCategoryID    INT AUTO_INCREMENT PRIMARY KEY,
    BlogCategoryTitle VARCHAR(50) NOT NULL
);

INSERT INTO BlogCategory (BlogCategoryTitle) VALUES ('Technology'), ('Life'), ('Reading'), ('Travel');

CREATE TABLE PostCategory (
    PostCategoryID    INT AUTO_INCREMENT PRIMARY KEY,
    Account           VARCHAR(50) NOT NULL,
    PostCategoryTitle VARCHAR(100)
);

CREATE TABLE Posts (
    PostID         INT AUTO_INCREMENT PRIMARY KEY,
    Account        VARCHAR(50) NOT NULL,
    BlogCategoryID INT,
    PostCategoryID INT,
    Title          VARCHAR(200),
    Content        TEXT,
    ShowToPublic   CHAR(1),
    Comment        CHAR(1),
    SetStick       CHAR(1),
    Clicks         INT      NOT NULL DEFAULT 0,
    PostTime       DATETIME NOT NULL
);

CREATE TABLE Comments (
    CommentID   INT AUTO_INCREMENT PRIMARY KEY,
    PostID      INT NOT NULL,
    Account     VARCHAR(50),
    Title       VARCHAR(200),
    Content     TEXT,
    CommentTime DATETIME NOT NULL
);

DELIMITER //

-- Users and their configuration

CREATE PROCEDURE CheckUserIsRegistered(IN Account VARCHAR(50))
BEGIN
    SELECT EXISTS (SELECT 1 FROM Users u WHERE u.Account = Account);
END //

CREATE PROCEDURE CreateUser(IN UserID VARCHAR(50), IN UserName VARCHAR(50), IN UserMSN VARCHAR(100),
    IN UserEmail VARCHAR(100), IN UserProject VARCHAR(100), IN UserJobTitle VARCHAR(100), IN UserAccount VARCHAR(50))
BEGIN
    INSERT INTO Users (UserID, UserName, UserMSN, UserEmail, UserProject, UserJobTitle, Account, Clicks)
    VALUES (UserID, UserName, UserMSN, UserEmail, UserProject, UserJobTitle, UserAccount, 0);
    INSERT INTO UserConfiguration (Account, BlogTitle, BlogSubTitle, Announcement, CSS, HomepagePostsNumber,
        CategoryPostsNumber, LatestCommentsNumber, HotPostsNumber, HotCommentsNumber)
    VALUES (UserAccount, UserName, '', '', '', 10, 10, 10, 10, 10);
END //

CREATE PROCEDURE ModifyUser(IN UserID VARCHAR(50), IN UserName VARCHAR(50), IN UserMSN VARCHAR(100),
    IN UserEmail VARCHAR(100), IN UserProject VARCHAR(100), IN UserJobTitle VARCHAR(100))
BEGIN
    UPDATE Users u
    SET u.UserName = UserName, u.UserMSN = UserMSN, u.UserEmail = UserEmail,
        u.UserProject = UserProject, u.UserJobTitle = UserJobTitle
    WHERE u.UserID = UserID;
END //

CREATE PROCEDURE GetUserInfoByAccount(IN Account VARCHAR(50))
BEGIN
    UPDATE Users u SET u.Clicks = u.Clicks + 1 WHERE u.Account = Account;
    SELECT u.* FROM Users u WHERE u.Account = Account;
END //

CREATE PROCEDURE GetUserOriginalInfoByAccount(IN Account VARCHAR(50))
BEGIN
    SELECT u.* FROM Users u WHERE u.Account = Account;
END //

CREATE PROCEDURE GetUserInfoByID(IN UserID VARCHAR(50))
BEGIN
    SELECT u.* FROM Users u WHERE u.UserID = UserID;
END //

CREATE PROCEDURE PageClick(IN UserID VARCHAR(50))
BEGIN
    UPDATE Users u SET u.Clicks = u.Clicks + 1 WHERE u.UserID = UserID;
END //

CREATE PROCEDURE GetUserConfiguration(IN Account VARCHAR(50))
BEGIN
    SELECT c.* FROM UserConfiguration c WHERE c.Account = Account;
END //

CREATE PROCEDURE ModifyUserConfiguration(IN Account VARCHAR(50), IN BlogTitle VARCHAR(100), IN BlogSubTitle VARCHAR(200),
    IN Announcement TEXT, IN CSS TEXT, IN HomepagePostsNumber SMALLINT, IN CategoryPostsNumber SMALLINT,
    IN LatestCommentsNumber SMALLINT, IN HotPostsNumber SMALLINT, IN HotCommentsNumber SMALLINT)
BEGIN
    UPDATE UserConfiguration c
    SET c.BlogTitle = BlogTitle, c.BlogSubTitle = BlogSubTitle, c.Announcement = Announcement, c.CSS = CSS,
        c.HomepagePostsNumber = HomepagePostsNumber, c.CategoryPostsNumber = CategoryPostsNumber,
        c.LatestCommentsNumber = LatestCommentsNumber, c.HotPostsNumber = HotPostsNumber,
        c.HotCommentsNumber = HotCommentsNumber
    WHERE c.Account = Account;
END //

-- Categories, posts and permissions

CREATE PROCEDURE GetBlogCategoryList()
BEGIN
    SELECT bc.* FROM BlogCategory bc ORDER BY bc.BlogCategoryID;
END //

CREATE PROCEDURE GetPostCategoryList(IN Account VARCHAR(50))
BEGIN
    SELECT pc.* FROM PostCategory pc WHERE pc.Account = Account ORDER BY pc.PostCategoryID;
END //

CREATE PROCEDURE CreatePostCategory(IN Account VARCHAR(50), IN PostCategoryTitle VARCHAR(100))
BEGIN
    INSERT INTO PostCategory (Account, PostCategoryTitle) VALUES (Account, PostCategoryTitle);
END //

CREATE PROCEDURE ModifyPostCategory(IN PostCategoryID INT, IN PostCategoryTitle VARCHAR(100))
BEGIN
    UPDATE PostCategory pc SET pc.PostCategoryTitle = PostCategoryTitle WHERE pc.PostCategoryID = PostCategoryID;
END //

CREATE PROCEDURE DeletePostCategory(IN PostCategoryID INT)
BEGIN
    UPDATE Posts p SET p.PostCategoryID = NULL WHERE p.PostCategoryID = PostCategoryID;
    DELETE pc FROM PostCategory pc WHERE pc.PostCategoryID = PostCategoryID;
END //

CREATE PROCEDURE CreatePost(IN Account VARCHAR(50), IN BlogCategoryID VARCHAR(20), IN PostCategoryID VARCHAR(20),
    IN Title VARCHAR(200), IN Content TEXT, IN ShowToPublic CHAR(1), IN Comment CHAR(1), IN SetStick CHAR(1))
BEGIN
    INSERT INTO Posts (Account, BlogCategoryID, PostCategoryID, Title, Content, ShowToPublic, Comment, SetStick, Clicks, PostTime)
    VALUES (Account, NULLIF(BlogCategoryID, ''), NULLIF(PostCategoryID, ''), Title, Content, ShowToPublic, Comment, SetStick, 0, NOW());
END //

CREATE PROCEDURE ModifyPost(IN BlogCategoryID VARCHAR(20), IN PostCategoryID VARCHAR(20), IN Title VARCHAR(200),
    IN Content TEXT, IN ShowToPublic CHAR(1), IN Comment CHAR(1), IN SetStick CHAR(1), IN PostID INT)
BEGIN
    UPDATE Posts p
    SET p.BlogCategoryID = NULLIF(BlogCategoryID, ''), p.PostCategoryID = NULLIF(PostCategoryID, ''),
        p.Title = Title, p.Content = Content, p.ShowToPublic = ShowToPublic, p.Comment = Comment, p.SetStick = SetStick
    WHERE p.PostID = PostID;
END //

CREATE PROCEDURE DeletePost(IN PostID INT)
BEGIN
    DELETE c FROM Comments c WHERE c.PostID = PostID;
    DELETE p FROM Posts p WHERE p.PostID = PostID;
END //

CREATE PROCEDURE GetPostDetail(IN PostID INT)
BEGIN
    SELECT p.*, u.UserName, bc.BlogCategoryTitle, pc.PostCategoryTitle
    FROM Posts p
    LEFT JOIN Users u ON u.Account = p.Account
    LEFT JOIN BlogCategory bc ON bc.BlogCategoryID = p.BlogCategoryID
    LEFT JOIN PostCategory pc ON pc.PostCategoryID = p.PostCategoryID
    WHERE p.PostID = PostID;
END //

CREATE PROCEDURE GetPostArchive(IN Account VARCHAR(50))
BEGIN
    SELECT DATE_FORMAT(p.PostTime, '%Y-%m') AS Archive, COUNT(*) AS Posts
    FROM Posts p WHERE p.Account = Account
    GROUP BY Archive ORDER BY Archive DESC;
END //

CREATE PROCEDURE GetPostList(IN Account VARCHAR(50), IN BlogCategoryID VARCHAR(20), IN PostCategoryID VARCHAR(20),
    IN Archive VARCHAR(7), IN Search VARCHAR(200))
BEGIN
    SELECT p.*, u.UserName, (SELECT COUNT(*) FROM Comments c WHERE c.PostID = p.PostID) AS Comments
    FROM Posts p
    LEFT JOIN Users u ON u.Account = p.Account
    WHERE (p.Account = Account OR IFNULL(Account, '') = '' AND p.ShowToPublic = '1')
      AND (IFNULL(BlogCategoryID, '') = '' OR p.BlogCategoryID = BlogCategoryID)
      AND (IFNULL(PostCategoryID, '') = '' OR p.PostCategoryID = PostCategoryID)
      AND (IFNULL(Archive, '') = '' OR DATE_FORMAT(p.PostTime, '%Y-%m') = Archive)
      AND (IFNULL(Search, '') = '' OR LOCATE(Search, p.Title) > 0 OR LOCATE(Search, p.Content) > 0)
    ORDER BY p.SetStick = '1' DESC, p.PostTime DESC, p.PostID DESC;
END //

CREATE PROCEDURE PostClick(IN PostID INT)
BEGIN
    UPDATE Posts p SET p.Clicks = p.Clicks + 1 WHERE p.PostID = PostID;
END //

CREATE PROCEDURE CheckAccountManagePost(IN Account VARCHAR(50), IN PostID INT)
BEGIN
    SELECT EXISTS (SELECT 1 FROM Posts p WHERE p.PostID = PostID AND p.Account = Account);
END //

CREATE PROCEDURE CheckAccountManagePostCategory(IN Account VARCHAR(50), IN CategoryID INT)
BEGIN
    SELECT EXISTS (SELECT 1 FROM PostCategory pc WHERE pc.PostCategoryID = CategoryID AND pc.Account = Account);
END //

-- Comments, lists and statistics

CREATE PROCEDURE CreateComment(IN PostID INT, IN Account VARCHAR(50), IN Title VARCHAR(200), IN Content TEXT)
BEGIN
    INSERT INTO Comments (PostID, Account, Title, Content, CommentTime)
    SELECT p.PostID, Account, Title, Content, NOW() FROM Posts p WHERE p.PostID = PostID AND p.Comment = '1';
END //

CREATE PROCEDURE GetPostComments(IN PostID INT)
BEGIN
    SELECT c.* FROM Comments c WHERE c.PostID = PostID ORDER BY c.CommentTime, c.CommentID;
END //

CREATE PROCEDURE GetLatestComments(IN Account VARCHAR(50), IN Records SMALLINT)
BEGIN
    SELECT c.*, p.Title AS PostTitle
    FROM Comments c JOIN Posts p ON p.PostID = c.PostID
    WHERE p.Account = Account
    ORDER BY c.CommentTime DESC, c.CommentID DESC LIMIT Records;
END //

CREATE PROCEDURE GetHotCommentsPostsList(IN Account VARCHAR(50), IN Records SMALLINT)
BEGIN
    SELECT p.*, (SELECT COUNT(*) FROM Comments c WHERE c.PostID = p.PostID) AS Comments
    FROM Posts p WHERE p.Account = Account
    ORDER BY Comments DESC, p.PostID DESC LIMIT Records;
END //

CREATE PROCEDURE GetHotClickPostsList(IN Account VARCHAR(50), IN Records SMALLINT)
BEGIN
    SELECT p.* FROM Posts p WHERE p.Account = Account ORDER BY p.Clicks DESC, p.PostID DESC LIMIT Records;
END //

CREATE PROCEDURE GetHotPostsList(IN Records SMALLINT)
BEGIN
    SELECT p.*, u.UserName FROM Posts p LEFT JOIN Users u ON u.Account = p.Account
    WHERE p.ShowToPublic = '1' ORDER BY p.Clicks DESC, p.PostID DESC LIMIT Records;
END //

CREATE PROCEDURE GetLatestPostsList(IN Records SMALLINT)
BEGIN
    SELECT p.*, u.UserName FROM Posts p LEFT JOIN Users u ON u.Account = p.Account
    WHERE p.ShowToPublic = '1' ORDER BY p.PostTime DESC, p.PostID DESC LIMIT Records;
END //

CREATE PROCEDURE GetLatestUpdatedBloggerList(IN Records SMALLINT)
BEGIN
    SELECT u.Account, u.UserName, MAX(p.PostTime) AS PostTime
    FROM Users u JOIN Posts p ON p.Account = u.Account
    GROUP BY u.Account, u.UserName
    ORDER BY PostTime DESC, MAX(p.PostID) DESC LIMIT Records;
END //

CREATE PROCEDURE GetUserRankList(IN Records SMALLINT)
BEGIN
    SELECT u.Account, u.UserName, COUNT(p.PostID) AS Score
    FROM Users u LEFT JOIN Posts p ON p.Account = u.Account
    GROUP BY u.Account, u.UserName
    ORDER BY Score DESC, u.Account LIMIT Records;
END //

CREATE PROCEDURE GetStatisticInfo(OUT Bloggers INT, OUT Posts INT, OUT Comments INT, OUT Clicks INT)
BEGIN
    SET Bloggers = (SELECT COUNT(*) FROM Users);
    SET Posts = (SELECT COUNT(*) FROM Posts);
    SET Comments = (SELECT COUNT(*) FROM Comments);
    SET Clicks = (SELECT IFNULL(SUM(u.Clicks), 0) FROM Users u);
END //

CREATE PROCEDURE GetMyStatisticInfo(OUT Score INT, OUT `Rank` INT, OUT Posts INT, OUT Clicks INT, OUT Comments INT,
    IN Account VARCHAR(50))
BEGIN
    SET Score = (SELECT COUNT(*) FROM Posts p WHERE p.Account = Account);
    SET Posts = Score;
    SET `Rank` = 1 + (SELECT COUNT(*) FROM (SELECT p.Account FROM Posts p GROUP BY p.Account HAVING COUNT(*) > Score) t);
    SET Clicks = IFNULL((SELECT u.Clicks FROM Users u WHERE u.Account = Account), 0);
    SET Comments = (SELECT COUNT(*) FROM Comments c JOIN Posts p ON p.PostID = c.PostID WHERE p.Account = Account);
END //

DELIMITER ;
