// Stand-in for System.Web.Cors.CorsPolicy of Microsoft.AspNet.Cors, which NuGet does not serve here:
// the origins a web host allows, and what it allows them to send.
using System.Collections.Generic;

namespace System.Web.Cors
{
    public class CorsPolicy
    {
        public IList<string> Origins { get; } = new List<string>();

        public bool AllowAnyHeader { get; set; }

        public bool AllowAnyMethod { get; set; }

        public bool SupportsCredentials { get; set; }
    }
}
