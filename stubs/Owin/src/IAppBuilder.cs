// Stand-in for Owin.dll (the OWIN startup interface), which NuGet does not serve here.
// Only IAppBuilder, the one type that Microsoft.Owin and Microsoft.AspNet.SignalR.Core are built against.
using System;
using System.Collections.Generic;

namespace Owin
{
    public interface IAppBuilder
    {
        IDictionary<string, object> Properties { get; }

        IAppBuilder Use(object middleware, params object[] args);

        object Build(Type returnType);

        IAppBuilder New();
    }
}
