/*
 * Contract for controls that supply menu items and need an owner window.
 */
using SafetyDesigner.BinObj.Base;
using System.Collections.Generic;
using System.Windows;

namespace SafetyDesigner.Public.Interface
{
    public interface IUsrMenu
    {
        Window Owner { get; set; }
        List<UserMenuItem> GetMenu();
    }
}
