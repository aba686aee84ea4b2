/*
 * Checks that Lang.ToI18N, called as a static method or as a string extension, gives the Chinese
 * text under zh-CN and the key itself under en-US, and returns an unknown key unchanged in both
 * cultures.
 */
using SafetyDesigner.I18n;
using Xunit;

namespace SafetyDesigner.Tests
{
    public class LangTests
    {
        [Fact]
        public void ChineseShowsTheTextOfTheDataFileAndEnglishShowsTheKey()
        {
            Lang.SetCurrentCulture("zh-CN");
            Assert.Equal("首页", Lang.ToI18N("Home"));
            Assert.Equal("cn", "lang".ToI18N());

            Lang.SetCurrentCulture("en-US");
            Assert.Equal("Home", "Home".ToI18N());
            Assert.Equal("en", Lang.ToI18N("lang"));

            // Switching back shows that each SetCurrentCulture call takes effect, not only the
            // first.
            Lang.SetCurrentCulture("zh-CN");
            Assert.Equal("首页", "Home".ToI18N());

            // The lowercase culture name must still give the English result.
            Lang.SetCurrentCulture("en-us");
            Assert.Equal("Home", Lang.ToI18N("Home"));
        }

        [Fact]
        public void AnUnknownKeyShowsItselfInBothLanguages()
        {
            Lang.SetCurrentCulture("zh-CN");
            Assert.Equal("No such key", Lang.ToI18N("No such key"));
            Lang.SetCurrentCulture("en-US");
            Assert.Equal("No such key", "No such key".ToI18N());
        }
    }
}
