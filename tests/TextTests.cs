/*
 * Checks the text helpers on small inline strings: filtering lines by prefix, configuration keys
 * looked up without regard to case and read by column index, and picking the language column of a
 * text table.
 */
using Supersonic;
using Xunit;

[Collection("game")]
public class TextTests
{
	[Fact]
	public void LinesIgnoresAndRequiresByPrefix()
	{
		var filter = new TextUtils.LineFilter();
		filter.m_StartsWith.m_Ignore = new[] { "//" };
		// Only the line that starts with "//" is dropped.
		Assert.Equal(new[] { "a", "c" }, TextUtils.Lines("a\n//b\nc\n", filter));
		filter.m_StartsWith.m_Require = new[] { "ROW" };
		// With a required prefix added as well, only the lines starting with ROW are kept.
		Assert.Equal(new[] { "ROW1", "ROW2" }, TextUtils.Lines("ROW1\nx\nROW2", filter));
	}

	[Fact]
	public void ConfigKeysAreCaseInsensitiveAndMissingKeysReadZeroOrEmpty()
	{
		ConfigHandler.Init("// comment\nCoinsAtStart\t250\t7\nname\thello\n");
		Assert.Equal(250, ConfigHandler.GetInt("coinsatstart"));
		// The optional index picks the later tab-separated value, so index 1 reads 7 where the
		// default reads 250.
		Assert.Equal(7, ConfigHandler.GetInt("COINSATSTART", 1));
		Assert.Equal("hello", ConfigHandler.GetString("Name"));
		Assert.Equal(0, ConfigHandler.GetInt("missing"));
		Assert.Equal("", ConfigHandler.GetString("missing"));
	}

	[Fact]
	public void TextPicksTheLanguageColumnAndMarksGaps()
	{
		string text = "languagefilenames\tENGLISH\tFRENCH\t1\nhelloMess\tHello\tBonjour\nonlyMess\tOnly\n";
		TextHandler.SetUpTextFile(text, "FRENCH");
		Assert.Equal("Bonjour", TextHandler.GetString("HELLOMESS"));
		// A key that has no French cell gives "TEXT ERROR", and a key that does not exist at all
		// gives "@@@@".
		Assert.Equal("TEXT ERROR", TextHandler.GetString("onlyMess"));
		Assert.Equal("@@@@", TextHandler.GetString("absentMess"));
		TextHandler.SetUpTextFile(text, "ENGLISH");
		Assert.Equal("Hello", TextHandler.GetString("helloMess"));
	}
}
