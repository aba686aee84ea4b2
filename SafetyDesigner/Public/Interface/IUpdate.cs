/*
 * Contract for views that reload from flash data or refresh themselves.
 */
using SafetyLib.BinObj.Base;

namespace SafetyDesigner.Public.Interface
{
    internal interface IUpdate
    {
        bool Update(FlashObj data);

        void Update();
    }
}
