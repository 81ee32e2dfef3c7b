/*
 * StorageTests works on the encrypted preference store and the log kept in it, inside the engine
 * collection. Its static constructor points GAME_DATA at a new folder before any of its tests run.
 * RuleTests checks the account field validators at their length bounds and allowed characters. It
 * also checks the mail list: newest first, the filters for usable, unread and title, and marking
 * posts as read or used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StorageTests
{
	/// <summary>
	/// Runs once, before the first test here, so both tests write into a folder of their own.
	/// </summary>
	static StorageTests() { Environment.SetEnvironmentVariable("GAME_DATA", Run.NewData()); }

	[Fact]
	public void CryptoGrapherStoresValuesEncryptedAndReadsThemBack()
	{
		CryptoGrapher.SetString("T_ID", "player01");
		CryptoGrapher.SetInt("T_INT", 42);
		CryptoGrapher.AddInt("T_INT", 8);
		CryptoGrapher.AddString("T_MISSING", "x");
		// Under the same key, the raw store holds something other than the plain text.
		Assert.NotEqual("player01", PlayerPrefs.GetString("T_ID"));
		Assert.Equal("player01", CryptoGrapher.GetString("T_ID"));
		// SetInt 42 followed by AddInt 8 gives 50.
		Assert.Equal(50, CryptoGrapher.GetInt("T_INT"));
		// AddString on a key that does not exist stores nothing, and reading that key gives an
		// empty string.
		Assert.False(CryptoGrapher.HasKey("T_MISSING"));
		Assert.Equal(string.Empty, CryptoGrapher.GetString("T_MISSING"));
		CryptoGrapher.SetString("T_WORD", "abc");
		// A stored value that is not a number reads back as 0.
		Assert.Equal(0, CryptoGrapher.GetInt("T_WORD"));
	}

	[Fact]
	public void SecretaryAppendsToItsLogAndTheDrainEmptiesIt()
	{
		// Empties the log first, so earlier entries in the shared store do not show up.
		CryptoGrapher.SetString("SECRETARY", string.Empty);
		Secretary.AddLog_GAMESTART();
		Secretary.AddLog_USETICKET(4);
		string log = Secretary.UploadLogString();
		Assert.Contains(" : Game Started\r\n", log);
		Assert.Contains("Ticket Use, Left Ticket is 4", log);
		Assert.True(log.IndexOf("Game Started") < log.IndexOf("Ticket Use"));
		// UploadLogString returns the log and empties it, so a second call gives an empty string.
		Assert.Equal(string.Empty, Secretary.UploadLogString());
	}
}

public class RuleTests
{
	[Theory]
	[InlineData("ab", true)]
	[InlineData("abcdef123456", true)]
	[InlineData("a", false)]
	[InlineData("abcdef1234567", false)]
	[InlineData("abc_def", false)]
	[InlineData("", false)]
	public void IdIsTwoToTwelveLettersOrDigits(string id, bool valid)
	{
		// The bounds 2 and 12 are inclusive; an underscore or the empty string fails.
		Assert.Equal(valid, ValidationMember.IsValidID(id));
	}

	[Theory]
	[InlineData("abc123", true)]
	[InlineData("abc12", false)]
	[InlineData("abc123!", false)]
	[InlineData(null, false)]
	public void PasswordIsSixToTwelveLettersOrDigits(string pass, bool valid)
	{
		// Six characters is the minimum, and null returns false instead of throwing.
		Assert.Equal(valid, ValidationMember.IsValidPass(pass));
	}

	[Theory]
	[InlineData("홍길동", true)]
	[InlineData("a", false)]
	[InlineData("name with space", false)]
	public void NameAllowsHangulLettersAndDigits(string name, bool valid)
	{
		Assert.Equal(valid, ValidationMember.IsValidName(name));
	}

	[Theory]
	[InlineData("player@example.com", true)]
	[InlineData("first.last@sub.example.org", true)]
	[InlineData("Player@Example.com", true)]
	[InlineData("player@", false)]
	[InlineData("pla..yer@example.com", false)]
	[InlineData("", false)]
	public void EmailRule(string email, bool valid)
	{
		Assert.Equal(valid, ValidationMember.IsValidEmail(email));
	}

	[Fact]
	public void PostManKeepsNewestFirstAndFilters()
	{
		Post old = new Post { PostSeq = 1, Title = "gift gold", CanUse = true, GetDate = new DateTime(2026, 1, 1) };
		Post mid = new Post { PostSeq = 2, Title = "notice", CanUse = false, IsRead = true, GetDate = new DateTime(2026, 2, 1) };
		Post last = new Post { PostSeq = 3, Title = "gift jewel", CanUse = true, GetDate = new DateTime(2026, 3, 1) };
		// The posts are added out of order and come back sorted by GetDate, newest first.
		PostMan.Summon(new List<Post> { old, last, mid });
		Assert.Equal(new[] { last, mid, old }, PostMan.GetPostListAll());
		// GetPostList keeps only posts with CanUse set, so mid is left out.
		Assert.Equal(new[] { last, old }, PostMan.GetPostList());
		Assert.Equal(new[] { last, old }, PostMan.GetPostListInCondition("gift"));
		Assert.True(PostMan.NewPostCheck());

		PostMan.ReadPost(last);
		PostMan.ReadPost(old);
		// Once both usable posts are read, none is unread and NewPostCheck turns false.
		Assert.Empty(PostMan.GetNotReadPostList(true));
		Assert.False(PostMan.NewPostCheck());

		PostMan.UsePost(old);
		Assert.False(old.CanUse);
		// After UsePost, CanUse is false and the post is no longer found by its number.
		Assert.Null(PostMan.GetPostBySeq(1));
		PostMan.AddPost(new Post { PostSeq = 4, Title = "new", GetDate = new DateTime(2026, 4, 1) });
		Assert.Equal(4, PostMan.GetPostListAll()[0].PostSeq);
		// The added post goes to the front of the list and sets HaveNewPost.
		Assert.True(PostMan.HaveNewPost);
	}
}
