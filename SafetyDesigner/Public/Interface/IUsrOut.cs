/*
 * Contract for an output with a title, an integer Text, and a change event.
 */
using System;
using System.Windows;

namespace SafetyDesigner.Public.Interface
{
    public interface IUsrOut
    {
        event EventHandler<string> TextChanged;

        string Title { get; set; }
        int Text { get; set; }
        object Tag { get; set; }
    }
}
