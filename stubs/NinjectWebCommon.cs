// Stand-in for the Ninject.Web.Common package (not served here): the bootstrapper that keeps the
// application's Ninject kernel, and the HTTP modules that NinjectWebCommon registers.
using System;
using System.Linq;
using System.Web;
using Ninject.Activation.Caching;

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernelInstance;

        public IKernel Kernel => kernelInstance;

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernelInstance = createKernelCallback();
        }

        public void ShutDown()
        {
            kernelInstance?.Dispose();
            kernelInstance = null;
        }
    }

    /// <summary>Starts every IHttpModule bound in the kernel with the application.</summary>
    public sealed class NinjectHttpModule : IHttpModule
    {
        private IHttpModule[] modules = new IHttpModule[0];

        public void Init(HttpApplication context)
        {
            modules = new Bootstrapper().Kernel.GetAll<IHttpModule>().ToArray();
            foreach (var module in modules)
                module.Init(context);
        }

        public void Dispose()
        {
            foreach (var module in modules)
                module.Dispose();
        }
    }

    /// <summary>Releases what the kernel kept for a request when that request ends.</summary>
    public sealed class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.EndRequest += (sender, e) => new Bootstrapper().Kernel?.Components.Get<ICache>().Clear(HttpContext.Current);
        }

        public void Dispose() { }
    }

    /// <summary>Injects the kernel's bindings into the HttpApplication.</summary>
    public sealed class HttpApplicationInitializationHttpModule : IHttpModule
    {
        private readonly Func<IKernel> lazyKernel;

        public HttpApplicationInitializationHttpModule(Func<IKernel> lazyKernel)
        {
            this.lazyKernel = lazyKernel;
        }

        public void Init(HttpApplication context)
        {
            lazyKernel().Inject(context);
        }

        public void Dispose() { }
    }
}
