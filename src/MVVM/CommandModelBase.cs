using System.Collections.Generic;
using System.Windows.Input;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.App.MVVM
{
    /// <summary>
    /// Model that offers its commands by name
    /// </summary>
    public class CommandModelBase : ModelBase
    {
        public Dictionary<string, ICommand> Commands { get; } = new Dictionary<string, ICommand>();
    }
}
