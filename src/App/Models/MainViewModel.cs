#region Using Directives

using System;
using TorvoTo.JallaFen.App.MVVM;

#endregion

namespace TorvoTo.JallaFen.App.Models;

public partial class MainViewModel : CommandModelBase, IDisposable
{
}
