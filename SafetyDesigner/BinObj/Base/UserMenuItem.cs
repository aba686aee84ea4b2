/*
 * Menu item whose header is its translated Tag, or null without a Tag; LangUpdate also passes to
 * each child implementing ILangUpdate.
 */
using System.Linq;
using System.Windows.Controls;
using SafetyDesigner.I18n;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.BinObj.Base
{
    public class UserMenuItem : MenuItem, ILangUpdate
    {
        
        public void LangUpdate()
        {
            Header = Tag != null ? Lang.ToI18N(Tag.ToString()) : null;
            foreach (var item in Items.OfType<ILangUpdate>()) item.LangUpdate();
        }
    }
}
