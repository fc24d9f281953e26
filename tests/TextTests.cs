/*
 * Tests localized text lookup by key and language column, and masking of sensitive words with
 * stars.
 */
using Xunit;

public class TextTests
{
	[Fact]
	public void LocalizedTextComesFromTheChineseColumnByKey()
	{
		Game.Fresh();
		Assert.Equal("购买成功", MyLocalization.getMessageByKey("BUYSUCCESS", Language.chinese));
		// The languageKey column gives back the key itself, and an unknown key gives an empty
		// string.
		Assert.Equal("BUYSUCCESS", MyLocalization.getMessageByKey("BUYSUCCESS", Language.languageKey));
		Assert.Equal(string.Empty, MyLocalization.getMessageByKey("NO_SUCH_KEY", Language.chinese));
	}

	[Fact]
	public void SensitiveWordsAreMaskedWithStarsOfTheSameLength()
	{
		Game.Fresh();
		// Seven characters in, seven out: the first two and last three become stars.
		Assert.Equal("**车队***", SensitiveWordControl.getSensitiveWordHashTableControlWord("官方车队管理员"));
		Assert.Equal("闪电车队", SensitiveWordControl.getSensitiveWordHashTableControlWord("闪电车队"));
	}
}
