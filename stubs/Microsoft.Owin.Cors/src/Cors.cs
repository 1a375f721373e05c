// Stand-in for Microsoft.Owin.Cors, which NuGet does not serve here: app.UseCors(CorsOptions) with a policy
// provider. A request whose Origin the policy lists gets that origin back in Access-Control-Allow-Origin;
// any other origin gets no CORS headers, so a browser keeps the response from its page.
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Cors;
using Microsoft.Owin;
using Microsoft.Owin.Cors;

namespace Microsoft.Owin.Cors
{
    public interface ICorsPolicyProvider
    {
        Task<CorsPolicy> GetCorsPolicyAsync(IOwinRequest request);
    }

    public class CorsPolicyProvider : ICorsPolicyProvider
    {
        public Func<IOwinRequest, Task<CorsPolicy>> PolicyResolver { get; set; } = request => Task.FromResult<CorsPolicy>(null);

        public virtual Task<CorsPolicy> GetCorsPolicyAsync(IOwinRequest request)
        {
            return PolicyResolver(request);
        }
    }

    public class CorsOptions
    {
        public ICorsPolicyProvider PolicyProvider { get; set; }
    }

    public class CorsMiddleware : OwinMiddleware
    {
        private readonly CorsOptions options;

        public CorsMiddleware(OwinMiddleware next, CorsOptions options) : base(next)
        {
            this.options = options;
        }

        public override async Task Invoke(IOwinContext context)
        {
            string origin = context.Request.Headers.Get("Origin");
            CorsPolicy policy = origin == null || options.PolicyProvider == null
                ? null : await options.PolicyProvider.GetCorsPolicyAsync(context.Request);
            if (policy == null)
            {
                await Next.Invoke(context);
                return;
            }

            bool allowed = policy.Origins.Any(o => string.Equals(o, origin, StringComparison.OrdinalIgnoreCase));
            string preflightMethod = context.Request.Headers.Get("Access-Control-Request-Method");
            var headers = context.Response.Headers;
            if (allowed)
            {
                headers.Set("Access-Control-Allow-Origin", origin);
                if (policy.SupportsCredentials)
                    headers.Set("Access-Control-Allow-Credentials", "true");
            }

            if (context.Request.Method != "OPTIONS" || preflightMethod == null)
            {
                await Next.Invoke(context);
                return;
            }

            // A preflight is answered here, with the method and headers asked for when the policy allows any.
            string preflightHeaders = context.Request.Headers.Get("Access-Control-Request-Headers");
            if (allowed && policy.AllowAnyMethod)
                headers.Set("Access-Control-Allow-Methods", preflightMethod);
            if (allowed && policy.AllowAnyHeader && preflightHeaders != null)
                headers.Set("Access-Control-Allow-Headers", preflightHeaders);
            context.Response.StatusCode = 200;
        }
    }
}

namespace Owin
{
    public static class CorsExtensions
    {
        public static IAppBuilder UseCors(this IAppBuilder app, CorsOptions options)
        {
            return app.Use(typeof(CorsMiddleware), options);
        }
    }
}
