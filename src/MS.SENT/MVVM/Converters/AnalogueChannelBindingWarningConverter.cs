/*
 * Declares a class with no base type and no members.
 */
using System.Windows;
using System.Windows.Controls;
using TorvoTo.JallaFen.App.Models;
using TorvoTo.JallaFen.Api.Misc;

namespace MS.SENT.MVVM.Converters
{
    public class AnalogueChannelBindingWarningConverter
    {
    }
}
