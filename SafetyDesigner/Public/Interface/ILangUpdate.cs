/*
 * Lets a control refresh its texts when the language changes.
 */
namespace SafetyDesigner.Public.Interface
{
    public interface ILangUpdate
    {
        void LangUpdate();
    }
}
